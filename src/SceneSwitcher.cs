/*
 * Two seconds after the Player enters this trigger, saves Scene4 as the starting point and tells
 * the persistent SceneSettings on the SceneSwitcher-tagged object to load it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneSwitcher : MonoBehaviour
{
    private GameObject switcher;

	private void Awake()
	{
		DontDestroyOnLoad(gameObject);
	}

	private void Start()
	{
		switcher = GameObject.FindGameObjectWithTag("SceneSwitcher");
	}

    private void OnTriggerEnter(Collider collision)
	{
		if (collision.CompareTag("Player"))
		{
			StartCoroutine(Wait());
		}
	}

	IEnumerator Wait()
	{
		yield return new WaitForSeconds(2);
		PlayerPrefs.SetString("StartingPoint", "Scene4");
		// LoadGame places the player for Scene4 before ChangeScene loads it.
		switcher.GetComponent<SceneSettings>().LoadGame();
		switcher.GetComponent<SceneSettings>().startingPointName = "Scene4";
		StartCoroutine(switcher.GetComponent<SceneSettings>().ChangeScene());
	}
}
