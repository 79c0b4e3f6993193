/*
 * Resizes the player's character controller and shows or hides a group of objects each time the
 * player walks through this trigger.
 */
using UnityEngine;

public class ChangeHeight : MonoBehaviour
{
    // Start is called before the first frame update
    private GameObject player;
    public GameObject firstFloorItems;
    void Start()
    {
        player = GameObject.FindGameObjectWithTag("Player");
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Flips the height between 2 and 1.8 on each pass; any other height is left as it is.
            if(player.GetComponent<CharacterController>().height == 2f)
            {
                player.GetComponent<CharacterController>().height = 1.8f;
            }
            else if(player.GetComponent<CharacterController>().height == 1.8f)
            {
                player.GetComponent<CharacterController>().height = 2f;
            }

            // Only the trigger object with exactly this name toggles the first-floor items.
            if(gameObject.name == "ChangeHeight_Bottom")
            {
                firstFloorItems.SetActive(!firstFloorItems.activeSelf);
            }
        }
    }
}
