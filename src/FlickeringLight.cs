/*
 * Makes the attached light flicker forever from Start: each cycle it is on at a random intensity
 * between 0 and 0.75 for 0.01–0.1 seconds, then off for another 0.01–0.1 seconds, so one cycle
 * lasts 0.02–0.2 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlickeringLight : MonoBehaviour
{
    // Start is called before the first frame update
    private Light light;
    public float timeOn;
    public float timeOff;
    private float changeTime;
    IEnumerator Start()
    {
        light = GetComponent<Light>();
        float minFlickerSpeed = 0.01f;
        float maxFlickerSpeed = 0.1f;
        float minLightIntensity = 0f;
        float maxLightIntensity = 0.75f;
        // The loop never ends; only deactivating or destroying the game object stops it.
        while (true)
        {
            light.enabled = true;
            light.intensity = Random.Range(minLightIntensity, maxLightIntensity);
            yield return new WaitForSeconds(Random.Range(minFlickerSpeed, maxFlickerSpeed));
            light.enabled = false;
            yield return new WaitForSeconds(Random.Range(minFlickerSpeed, maxFlickerSpeed));
        }
    }

}
