/*
 * On every entry by the player, turns footstep sounds on, plays the heartbeat and swaps the tagged
 * spot light between intensities 0.6 and 1.5.
 */
using UnityEngine;

public class HouseEnter : MonoBehaviour
{
    GameObject spotLight;
    public AudioSource heartBeatSound;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player"))
        {
            VRWalk.enableFootstepsSounds = true;
            heartBeatSound.Play();
            spotLight = GameObject.FindGameObjectWithTag("SpotLight");
            // Swaps only when the light is enabled and at one of the two exact values; otherwise
            // intensity is unchanged.
            if (spotLight.GetComponent<Light>().enabled && spotLight.GetComponent<Light>().intensity == 0.6f)
            {
                spotLight.GetComponent<Light>().intensity = 1.5f;
            }
            else if(spotLight.GetComponent<Light>().enabled && spotLight.GetComponent<Light>().intensity == 1.5f)
            {
                spotLight.GetComponent<Light>().intensity = 0.6f;
            }
        }


    }
}
