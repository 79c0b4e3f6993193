/*
 * Runs the same endless flicker as the dimmer light but up to intensity 2.5: on at a random level
 * for 0.01–0.1 seconds, then off for 0.01–0.1 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FlickeringLight1 : MonoBehaviour
{
    // Start is called before the first frame update
    private Light light;
    public float timeOn;
    public float timeOff;
    private float changeTime;
    /// <summary>
    /// Start runs the first time the component is enabled, so when it begins disabled, as the
    /// closing scare enables it, flickering starts only then.
    /// </summary>
    IEnumerator Start()
    {
        light = GetComponent<Light>();
        float minFlickerSpeed = 0.01f;
        float maxFlickerSpeed = 0.1f;
        float minLightIntensity = 0f;
        float maxLightIntensity = 2.5f;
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
