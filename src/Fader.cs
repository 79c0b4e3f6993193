/*
 * Drives a material's colour through a two-phase alpha fade that a caller runs as a coroutine:
 * alpha falls from 1 to 0 over fadeInTime, then rises from 0 back to 1 over fadeOutTime, updated
 * once per frame at end of frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Fader : MonoBehaviour
{
    public Material fadeMaterial;
    public Color fadeColor = Color.black;
    public float fadeInTime;
    public float fadeOutTime;

    public IEnumerator FadeIn()
    {
        float fadeInElapsedTime = 0f;
        Color color = fadeColor;
        while (fadeInElapsedTime < fadeInTime)
        {
            yield return new WaitForEndOfFrame();
            fadeInElapsedTime += Time.deltaTime;
            // With fadeInTime 2, after 0.5 s alpha is 1 - 0.25 = 0.75; a fadeInTime of 0 or less
            // skips this loop.
            color.a = 1f - Mathf.Clamp01(fadeInElapsedTime / fadeInTime);
            fadeMaterial.color = color;
        }

        float fadeOutElapsedTime = 0f;
        // Forces alpha to 0 even when the first loop was skipped.
        color.a = 0f;
        fadeMaterial.color = color;
        while (fadeOutElapsedTime < fadeOutTime)
        {
            yield return new WaitForEndOfFrame();
            fadeOutElapsedTime += Time.deltaTime;
            color.a = Mathf.Clamp01(fadeOutElapsedTime / fadeOutTime);
            fadeMaterial.color = color;
        }
    }
}
