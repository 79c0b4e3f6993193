/*
 * The first Player entry starts the heartbeat; every Player exit stops it and hides People.
 */
using UnityEngine;

public class ShowWoman : MonoBehaviour
{
	public GameObject People;
	public AudioSource heartbeat;
	private bool shown;

	private void OnTriggerEnter(Collider other)
	{
		if (other.CompareTag("Player") && !shown)
		{
			heartbeat.Play();
			shown = true;
		}
	}

	private void OnTriggerExit(Collider other)
	{
		if (other.CompareTag("Player"))
		{
			People.SetActive(false);
			heartbeat.Stop();
		}
	}
}
