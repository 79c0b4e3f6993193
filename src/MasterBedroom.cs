/*
 * On the player's first entry, waits 4 seconds, then switches off occlusion on the bed's spatial
 * audio and plays the bed's audio source.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class MasterBedroom : MonoBehaviour
{
	public GameObject bed;
	private bool alreadyPlayed = false;

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player") && !alreadyPlayed)
		{
			StartCoroutine(Scare());
			alreadyPlayed = true;
		}
	}

	/// <summary>
	/// The player leaving turns occlusion back on.
	/// </summary>
	private void OnTriggerExit(Collider other)
    {
		if (other.CompareTag("Player"))
			bed.GetComponent<GvrAudioSource>().occlusionEnabled = true;
	}

	private IEnumerator Scare()
	{
		yield return new WaitForSeconds(4);

		// Occlusion is switched off before playback; leaving the trigger switches it back on, even
		// if the player leaves within the 4 seconds.
		bed.GetComponent<GvrAudioSource>().occlusionEnabled = false;
		bed.GetComponent<AudioSource>().Play();
	}
}
