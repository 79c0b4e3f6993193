/*
 * Opens the garage door once the player enters holding the garage keys, playing the door's spatial
 * sound and swinging it toward a target rotation every frame; without the keys it shows "Locked!".
 * Leaving the trigger always clears the message, even after the door is open.
 */
using UnityEngine;

public class Garage : MonoBehaviour
{
    public SelectionFunctions function;
    public GameObject door;
    private bool doorOpen = false;
    private bool done;
    public Transform to;

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !done)
        {
            if (!function.garageKeysTaken)
            {
                GameObject.FindGameObjectWithTag("Message").GetComponent<TMPro.TMP_Text>().text = "Locked!";
            }
            else
            {
                done = true;
                doorOpen = true;
                door.GetComponent<GvrAudioSource>().Play();
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            GameObject.FindGameObjectWithTag("Message").GetComponent<TMPro.TMP_Text>().text = string.Empty;
        }
    }

    private void Update()
    {
        if (doorOpen)
        {
            // The factor 3 × deltaTime moves the door a share of the remaining turn each frame,
            // about 5% at 60 fps.
            door.transform.rotation = Quaternion.Slerp(door.transform.rotation, to.rotation, 3 * Time.deltaTime);
        }
    }
}
