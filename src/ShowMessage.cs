/*
 * Shows this object's name as the message while the player is inside its trigger and clears it on
 * exit. With shouldDisable set, entering stops walking and shows the reticle. Exiting restores
 * walking and hides the reticle regardless of shouldDisable.
 */
using UnityEngine;
using TMPro;
public class ShowMessage : MonoBehaviour {

    GameObject message;
    public bool shouldDisable;
	void Start () {
        message = GameObject.FindGameObjectWithTag("Message");
        if(message == null)
        {
            print("The message tag gameobject is not found");
            return;
        }
	}
	
    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            // This runs on every entry, since nothing limits it to once.
            message.GetComponent<TMP_Text>().text = gameObject.name;
            if(shouldDisable)
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<VRWalk>().enabled = false;
                GameObject.FindGameObjectWithTag("Reticle").GetComponent<MeshRenderer>().enabled = true;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            message.GetComponent<TMP_Text>().text = string.Empty;
            GameObject.FindGameObjectWithTag("Player").GetComponent<VRWalk>().enabled = true;
            GameObject.FindGameObjectWithTag("Reticle").GetComponent<MeshRenderer>().enabled = false;
        }
    }
}
