/*
 * The first time the player enters this trigger, plays the door's sound and shows "Hello?". Every
 * exit clears the message, whether or not the sound has played.
 */
using UnityEngine;
using TMPro;

public class RockingChair : MonoBehaviour {

    public GameObject door;
    bool played;

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player") && !played )
        {
            door.GetComponent<AudioSource>().Play();
            GameObject.FindGameObjectWithTag("Message").GetComponent<TMP_Text>().text = "Hello?";
            played = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            GameObject.FindGameObjectWithTag("Message").GetComponent<TMP_Text>().text = string.Empty;
        }
    }
}
