/*
 * Guards a gate that opens only after the shared SelectionFunctions reports the axe taken. Without
 * the axe, entering shows "Locked!" and leaving clears it. With the axe, PlayAnimation places the
 * player at a fixed spot, attaches the axe to the camera and plays a cut, then sets openDoor so
 * that Update swings the door toward the to rotation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
public class Scene3Gate : MonoBehaviour {
    GameObject message;
    public SelectionFunctions functions;
    bool done;
	// Use this for initialization
	void Start () {
        message = GameObject.FindGameObjectWithTag("Message");
	}

    bool openDoor;
    public AudioSource doorCreak;
    public GameObject door;
    public Transform to;
    public GameObject axe;
    private void OnTriggerEnter(Collider other)
    {
        // done is set only on the success path, so the locked message can appear on every visit
        // until the axe is taken.
        if(other.CompareTag("Player") && !done)
        {
            if(!functions.axeTaken)
            {
                message.GetComponent<TextMeshPro>().text = "Locked!";
            }
            else
            {
                StartCoroutine(PlayAnimation());
                done = true;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.CompareTag("Player") && !done)
        {
            message.GetComponent<TextMeshPro>().text = string.Empty;
        }
    }

    IEnumerator PlayAnimation()
    {
        yield return new WaitForSeconds(1f);
        GameObject.FindGameObjectWithTag("Player").GetComponent<VRWalk>().enabled = false;
        // Walking stays off during the cut, and the player is placed at a fixed position, turned
        // 180 degrees about the vertical axis.
        GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(40.34f, 1.44f, 41.461f);
        GameObject.FindGameObjectWithTag("Player").transform.rotation = Quaternion.Euler(new Vector3(0f, 180f, 0f));
        // Parented to the main camera at zero local offset, the axe follows the view, and its
        // BoxCollider is destroyed before the cut animation is triggered.
        axe.transform.SetParent(Camera.main.transform);
        axe.SetActive(true);
        axe.transform.localPosition = Vector3.zero;
        Destroy(axe.GetComponent<BoxCollider>());
        axe.GetComponent<Animator>().SetTrigger("Cut");
        axe.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(4f);
        print("Trigger has been set");
        axe.GetComponent<AudioSource>().Stop();
        GameObject.FindGameObjectWithTag("Player").GetComponent<VRWalk>().enabled = true;
        openDoor = true;
        Destroy(axe);
        doorCreak.Play();
        print("Opening the door");
        yield return null;

    }
	
	// Update is called once per frame
	void Update () {
		// The null check also stops the rotation once the door object has been destroyed.
		if(openDoor && door != null)
        {
            door.transform.rotation = Quaternion.Slerp(door.transform.rotation, to.rotation, Time.deltaTime * 3f );
            print("Opening the door");
        }
	}
}
