/*
 * Plays a scripted intro through a coroutine Start. After ten seconds it lowers the night
 * ambience, starts the tension track and stops walking, then runs three cycles of fade out,
 * teleport and fade in by changing the alpha of fadeMaterial. Every fade lasts two seconds and
 * reuses the same color and elapsed-time field, which is reset before each fade. After the last
 * fade it restores walking, shows a goal message for four seconds and returns the night volume to
 * full.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
public class Scene4Start : MonoBehaviour {

    public GameObject police;
    public Material fadeMaterial;
    /// <summary>
    /// Stays black throughout; only its alpha changes during the fades.
    /// </summary>
    Color color = Color.black;
    private float fadeOutElapsedTime = 0f;
    public AudioSource night;
    public AudioSource tension;
    IEnumerator Start()
    {
        yield return new WaitForSeconds(10f);
        night.volume = 0.2f;
        tension.Play();
        GameObject.FindGameObjectWithTag("Player").GetComponent<VRWalk>().enabled = false;

        // Yielding before adding deltaTime means the first alpha is set one frame in. Alpha is
        // elapsed / 2 clamped to 0..1, so it is 0.5 at 1 second, and the clamp holds it at 1 when
        // the last frame passes 2 seconds.
        while (fadeOutElapsedTime < 2f)
        {
            yield return null;

            fadeOutElapsedTime += Time.deltaTime;
            print("Fade in to black working progress" + fadeOutElapsedTime + "Fade in time: " + 2f);
            color.a = Mathf.Clamp01(fadeOutElapsedTime / 2f);
            fadeMaterial.color = color;
        }
        GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(118.8f, 1.227f, 113.83f);
        GameObject.FindGameObjectWithTag("Player").GetComponent<VRWalk>().enabled = false;
        fadeOutElapsedTime = 0f;
        while (fadeOutElapsedTime < 2f)
        {
            yield return null;

            fadeOutElapsedTime += Time.deltaTime;
            print("Fade in to black working progress" + fadeOutElapsedTime + "Fade in time: " + 2f);
            // Fade in reverses the ramp as 1 - elapsed / 2, so at 0.5 seconds the alpha is 0.75.
            color.a = 1 - Mathf.Clamp01(fadeOutElapsedTime / 2f);
            fadeMaterial.color = color;
        }
        yield return new WaitForSeconds(6f);
        fadeOutElapsedTime = 0f;
        while (fadeOutElapsedTime < 2f)
        {
            yield return null;

            fadeOutElapsedTime += Time.deltaTime;
            print("Fade in to black working progress" + fadeOutElapsedTime + "Fade in time: " + 2f);
            color.a = Mathf.Clamp01(fadeOutElapsedTime / 2f);
            fadeMaterial.color = color;
        }
        // The player moves and the police object is destroyed between the second fade out and its
        // fade in.
        GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(232f, 2.17f, 69.71f);
        Destroy(police);
        fadeOutElapsedTime = 0f;
        while (fadeOutElapsedTime < 2f)
        {
            yield return null;

            fadeOutElapsedTime += Time.deltaTime;
            print("Fade in to black working progress" + fadeOutElapsedTime + "Fade in time: " + 2f);
            color.a = 1 - Mathf.Clamp01(fadeOutElapsedTime / 2f);
            fadeMaterial.color = color;
        }
        yield return new WaitForSeconds(6f);
        fadeOutElapsedTime = 0f;
        while (fadeOutElapsedTime < 2f)
        {
            yield return null;

            fadeOutElapsedTime += Time.deltaTime;
            print("Fade in to black working progress" + fadeOutElapsedTime + "Fade in time: " + 2f);
            color.a = Mathf.Clamp01(fadeOutElapsedTime / 2f);
            fadeMaterial.color = color;
        }
        GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(84.114f, 3.69f, 40.81f);
        fadeOutElapsedTime = 0f;
        while (fadeOutElapsedTime < 2f)
        {
            yield return null;

            fadeOutElapsedTime += Time.deltaTime;
            print("Fade in to black working progress" + fadeOutElapsedTime + "Fade in time: " + 2f);
            color.a = 1 - Mathf.Clamp01(fadeOutElapsedTime / 2f);
            fadeMaterial.color = color;
        }
        // Walking was disabled before the first fade and stays off until here, about 10 + 4 + 6 +
        // 4 + 6 + 4 = 34 seconds after Start.
        GameObject.FindGameObjectWithTag("Player").GetComponent<VRWalk>().enabled = true;
        GameObject.FindGameObjectWithTag("Message").GetComponent<TMP_Text>().text = "Find the truth behind everything";
        yield return new WaitForSeconds(4f);
        GameObject.FindGameObjectWithTag("Message").GetComponent<TMP_Text>().text = string.Empty;
        night.volume = 1f;
    }
}
