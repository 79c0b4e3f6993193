/*
 * The first time the player enters, shows a line of text and plays the chair's spatial sound;
 * every exit clears the message, so the line stays only while the player is inside.
 */
using UnityEngine;

public class LivingRoom : MonoBehaviour
{
    public GameObject chair;
    private bool done = false;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !done)
        {
            GameObject.FindGameObjectWithTag("Message").GetComponent<TMPro.TMP_Text>().text = "Escape convict murders woman and child.";
            chair.GetComponent<GvrAudioSource>().Play();
            done = true;
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            GameObject.FindGameObjectWithTag("Message").GetComponent<TMPro.TMP_Text>().text = string.Empty;
        }
    }
}
