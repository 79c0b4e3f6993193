/*
 * The first time the player enters, plays the tension sound and switches on a light; every exit
 * flips the tagged spot light on or off.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class GarageEnter : MonoBehaviour
{
    public GameObject tension;
    private bool played = false;
    public GameObject light;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !played)
        {
            tension.GetComponent<AudioSource>().Play();
            light.SetActive(true);
            played = true;
        }

    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            // Each exit toggles, so leaving twice puts the spot light back where it was.
            GameObject.FindGameObjectWithTag("SpotLight").GetComponent<Light>().enabled = !GameObject.FindGameObjectWithTag("SpotLight").GetComponent<Light>().enabled;
        }
    }
}
