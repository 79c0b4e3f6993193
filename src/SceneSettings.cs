/*
 * Runs the game's flow from the main menu into play, and stays alive across scene loads. After a
 * two-second logo it shows the menu. NewGame then plays a scripted, typed-out intro, while
 * LoadGame places the player at a saved starting point. Both set startingPointName and levelName,
 * which ChangeScene reads later. ChangeScene loads that scene additively, fades the screen through
 * fadeMaterial's alpha, fades in the level title and shows prompts for each scene. SwitchToVR
 * turns on the cardboard device and then calls ChangeScene, so one of the two load methods must
 * run before it.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.PostProcessing;
using UnityEngine.VR;
using UnityEngine.SceneManagement;
using TMPro;

public class SceneSettings : MonoBehaviour
{
	/// <summary>
	/// Found by tag in Start, so NewGame and LoadGame only work after Start has run.
	/// </summary>
	private GameObject player;
	public GameObject menu;
	[HideInInspector]
	public string startingPointName;

	/// <summary>
	/// Black from Start onward; only its alpha is changed, then copied into fadeMaterial.
	/// </summary>
	private Color color;
	private float fadeOutElapsedTime;
	/// <summary>
	/// Seconds for the screen fade after a load. LoadGame sets 15 for Scene2, and ChangeScene
	/// resets it to 5 for the title fade, so later loads use 5 unless something sets it again.
	/// </summary>
	public float fadeOutTime;
	public Material fadeMaterial;
	public PostProcessingProfile[] profiles;

	public Transform[] startingPoints;

	private GameObject spotLight;
	public TMP_Text levelNameText;
	private string levelName;

	[HideInInspector]
	public float walkSpeed;

	private GameObject intro, message;
	public GameObject introSequence;
	public TMP_Text[] seq;

	public GameObject placeMobile;
	public AudioClip hitSoundFinal;
	
	private void Awake()
	{
		// This object is not in the scene that ChangeScene unloads, so its running coroutines
		// survive the unload.
		DontDestroyOnLoad(gameObject);
		intro = GameObject.FindGameObjectWithTag("Tapes");
		message = GameObject.FindGameObjectWithTag("Message");
	}

	/// <summary>
	/// Timed intro. Each Teletype is started, given a wait, then its text is cleared and the next
	/// cut is shown. At 0.05 s per character, a 4 s wait reveals about 80 characters at most.
	/// </summary>
	IEnumerator LoadFirstTime()
	{
		menu.SetActive(false);
		yield return new WaitForSeconds(2);
		intro.transform.Find("Tape").GetComponent<AudioSource>().Play();
		StartCoroutine(Teletype(seq[0]));
		yield return new WaitForSeconds(4);
		seq[0].text = string.Empty;
		introSequence.transform.Find("Cut1").gameObject.SetActive(false);
		introSequence.transform.Find("Cut2").gameObject.SetActive(true);
		StartCoroutine(Teletype(seq[1]));
		yield return new WaitForSeconds(6);
		seq[1].text = string.Empty;
		introSequence.transform.Find("Cut2").gameObject.SetActive(false);
		introSequence.transform.Find("Cut3").gameObject.SetActive(true);
		intro.transform.Find("Darkness").GetComponent<AudioSource>().Play();
		StartCoroutine(Teletype(seq[2]));
		yield return new WaitForSeconds(6);
		seq[2].text = string.Empty;
		StartCoroutine(Teletype(seq[3]));
		yield return new WaitForSeconds(6);
		// The last line, seq[4], is never cleared here and stays on screen.
		StartCoroutine(Teletype(seq[4]));
		seq[3].text = string.Empty;
		yield return new WaitForSeconds(4);
		intro.transform.Find("Tension").GetComponent<AudioSource>().Play();
		// Hiding the tapes stops their sounds, so Tension leaves them first to play on.
		intro.transform.Find("Tension").SetParent(null);
		intro.SetActive(false);
		placeMobile.SetActive(true);
	}

	// Use this for initialization
	IEnumerator Start ()
	{
		// Keeps VR rendering off while the menu is shown; SwitchToVR turns it on.
		VRSettings.LoadDeviceByName("");
		VRSettings.enabled = false;
		player = GameObject.FindGameObjectWithTag("Player");
		spotLight = GameObject.FindGameObjectWithTag("SpotLight");

		color = Color.black;

		// The key is written by SceneSwitcher, so Load Game becomes clickable only after some save
		// exists.
		if (PlayerPrefs.HasKey("StartingPoint"))
		{
			menu.transform.Find("Layer2").Find("LoadGame").GetComponent<Button>().interactable = true;
		}
		// The logo stays for two seconds before the menu layer replaces it.
		yield return new WaitForSeconds(2f);
		menu.transform.Find("Logo").gameObject.SetActive(false);
		menu.transform.Find("Layer2").gameObject.SetActive(true);
	}

	public void StartVRExperience()
	{
		StartCoroutine(SwitchToVR());
	}

	IEnumerator SwitchToVR()
	{
		VRSettings.LoadDeviceByName("cardboard");
		// A device change takes effect at the end of the frame, so VR is only enabled on the next
		// frame.
		yield return null;
		VRSettings.enabled = true;
		InputTracking.Recenter();
		StartCoroutine(ChangeScene());
	}

	public void GoToMenu()
	{
		SceneManager.LoadScene("Player");
	}

	void Update()
	{
		// GetKey is true on every frame the key is held, which quits at once.
		if (Input.GetKey(KeyCode.Escape))
		{
			ExitApplication();
		}
	}

	public void NewGame()
	{
		startingPointName = "Scene2";
		levelName = "The Farmhouse";
		menu.SetActive(false);
		introSequence.SetActive(true);
		// All five texts start hidden so that Teletype can reveal them one character at a time.
		seq[0].maxVisibleCharacters = 0;
		seq[1].maxVisibleCharacters = 0;
		seq[2].maxVisibleCharacters = 0;
		seq[3].maxVisibleCharacters = 0;
		seq[4].maxVisibleCharacters = 0;

		// Walking stays off during the intro; ChangeScene turns it back on once Scene2 is active.
		player.GetComponent<VRWalk>().enabled = false;
		StartCoroutine(LoadFirstTime());
	}

	/// <summary>
	/// Each known case moves the player to startingPoints[i] and applies profiles[i], for i from 0
	/// to 2 in the order Scene2, Scene3, Scene4. Both arrays therefore need at least three entries.
	/// Any other stored name changes nothing here.
	/// </summary>
	public void LoadGame()
	{
		startingPointName = PlayerPrefs.GetString("StartingPoint");

		switch (startingPointName)
		{
			case "Scene2":
				player.transform.position = startingPoints[0].position;
				player.transform.rotation = startingPoints[0].rotation;
				spotLight.SetActive(true);
				// Only the Scene2 path gets the longer 15 s fade, and it also keeps walking off
				// until ChangeScene's hints.
				fadeOutTime = 15f;
				player.GetComponent<VRWalk>().enabled = false;
				levelName = string.Empty;
				Camera.main.GetComponent<PostProcessingBehaviour>().profile = profiles[0];
				break;
			case "Scene3":
				player.transform.position = startingPoints[1].position;
				player.transform.rotation = startingPoints[1].rotation;
				spotLight.SetActive(true);
				levelName = "The old Bridge";
				Camera.main.GetComponent<PostProcessingBehaviour>().profile = profiles[1];
				break;
			case "Scene4":
				player.transform.position = startingPoints[2].position;
				player.transform.rotation = startingPoints[2].rotation;
				spotLight.SetActive(false);
				levelName = "The Forest";
				// Only Scene4 turns on footsteps, and the static flag stays on for the rest of the
				// run.
				player.GetComponent<VRWalk>().walkSpeed = 5f;
				VRWalk.enableFootstepsSounds = true;
				player.GetComponent<VRWalk>().m_StepInterval = 14f;
				Camera.main.GetComponent<PostProcessingBehaviour>().profile = profiles[2];
				break;
			default:
				break;
		}

		// This holds only when called from the menu scene. SceneSwitcher calls it from a game
		// scene, where the menu is left alone.
		if (SceneManager.GetActiveScene().name == "Player")
		{
			menu.SetActive(false);
			placeMobile.SetActive(true);
		}
	}

	public void ExitApplication()
	{
		Application.Quit();
	}

	/// <summary>
	/// Alpha follows load progress, then drops from 1 to 0 over fadeOutTime. For example, with
	/// fadeOutTime 15, after 6 s the alpha is 1 - 6/15 = 0.6.
	/// </summary>
	public IEnumerator ChangeScene()
	{
		fadeOutElapsedTime = 0f;

		// Additive loading keeps the current scene, and this coroutine, alive until the new scene
		// is ready.
		var asyncOperation = SceneManager.LoadSceneAsync(startingPointName, LoadSceneMode.Additive);

		while (!asyncOperation.isDone)
		{
			color.a = asyncOperation.progress;
			fadeMaterial.color = color;
			yield return null;
		}

		// GetActiveScene still returns the previous scene here, because the new one is activated
		// on the next line.
		SceneManager.UnloadScene(SceneManager.GetActiveScene().name);
		SceneManager.SetActiveScene(SceneManager.GetSceneByName(startingPointName));

		// If fadeOutTime is zero or less, this loop is skipped and the material keeps its last
		// load alpha.
		while (fadeOutElapsedTime < fadeOutTime)
		{
			yield return null;
			fadeOutElapsedTime += Time.deltaTime;
			print("Fade out working progress" + fadeOutElapsedTime + "Fade out time: " + fadeOutTime);
			color.a = 1 - Mathf.Clamp01(fadeOutElapsedTime / fadeOutTime);
			fadeMaterial.color = color;
		}

		print("Fade out compltet");

		fadeOutElapsedTime = 0f;
		fadeOutTime = 5f;
		// levelNameText's object must also carry a TextMeshPro component, since these calls fetch
		// it.
		levelNameText.GetComponent<TextMeshPro>().text = levelName;
		levelNameText.GetComponent<TextMeshPro>().color = Color.white;

		yield return new WaitForSeconds(1);
		// Works on a copy of the colour, so only the alpha changes while the title fades over 5 s.
		Color levelFontColor = levelNameText.GetComponent<TextMeshPro>().color;
		while (fadeOutElapsedTime < fadeOutTime)
		{
			print(fadeOutElapsedTime);
			yield return null;
			fadeOutElapsedTime += Time.deltaTime;
			levelFontColor.a = 1 - Mathf.Clamp01(fadeOutElapsedTime / fadeOutTime);
			levelNameText.GetComponent<TextMeshPro>().color = levelFontColor;
		}

		// Scene2 gets the walking hints and re-enables VRWalk, while Scene3 and Scene4 only show a
		// save notice.
		if (SceneManager.GetActiveScene().name == "Scene2")
		{
			yield return new WaitForSeconds(2);
			message.GetComponent<TMP_Text>().text = "Look down to walk";
			player.GetComponent<VRWalk>().enabled = true;
			yield return new WaitForSeconds(4);
			message.GetComponent<TMP_Text>().text = "Look around and explore the surroundings";
			yield return new WaitForSeconds(4);
			message.GetComponent<TMP_Text>().text = string.Empty;
		}

		else if (SceneManager.GetActiveScene().name == "Scene3" || SceneManager.GetActiveScene().name == "Scene4")
		{
			message.GetComponent<TMP_Text>().text = "Game Saved";
			yield return new WaitForSeconds(3);
			message.GetComponent<TMP_Text>().text = "";
		}
	}

	/// <summary>
	/// Reads characterCount once, then shows one more character every 0.05 s. For example, with
	/// total 3 it shows 0, 1, 2, then 3 and stops. The modulo never wraps, because the loop breaks
	/// once total is reached, and with 0 characters it stops at once.
	/// </summary>
	IEnumerator Teletype(TMP_Text txt)
	{
		int total = txt.textInfo.characterCount;
		int counter = 0;
		print(counter);

		while (true)
		{
			int visibleCount = counter % (total + 1);
			txt.maxVisibleCharacters = visibleCount;

			if (visibleCount >= total)
			{
				print("It should stop working right here");
				break;
			}

			counter += 1;
			yield return new WaitForSeconds(0.05f);
		}
	}
}
