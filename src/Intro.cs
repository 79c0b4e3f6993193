/*
 * Two seconds after start, plays the audio on the "Intro" child of the assigned object, then waits
 * until it stops playing.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Intro : MonoBehaviour
{
    public GameObject intro;

    IEnumerator Start()
    {
        yield return new WaitForSeconds(2f);
        intro.transform.Find("Intro").GetComponent<AudioSource>().Play();

        while (intro.transform.Find("Intro").GetComponent<AudioSource>().isPlaying)
        {
            yield return null;
        }
    }
}
