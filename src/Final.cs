/*
 * Runs the closing scare once when the player enters this trigger: it plays a jump scare, shows
 * lines of text, starts a light flickering, strips the player's post-processing and turns down the
 * ambient sound. A timed coroutine then stops walking, plays a letter, reveals a zombie and, about
 * 80 seconds after entry, tells the scene switcher to move to "Scene5".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.VR;

public class Final : MonoBehaviour
{
    public AudioSource jumpScare, playLetter;

    public AudioSource[] allsound;

    public GvrAudioSource[] allsound2;

    public AudioSource forestAmbient;

    // Start is called before the first frame update
    private TMPro.TMP_Text message;
    /// <summary>
    /// Set on first entry so later entries do nothing.
    /// </summary>
    private bool played = false;
    public new Light light;
    private GameObject switcher;

    public GameObject zombie;

    private void Start()
    {
        message = GameObject.FindGameObjectWithTag("Message").GetComponent<TMPro.TMP_Text>();
        switcher = GameObject.FindGameObjectWithTag("SceneSwitcher");
       
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !played)
        {
            jumpScare.Play();
            message.text = "What the hell?";
            StartCoroutine(Delay());    
            light.gameObject.GetComponent<FlickeringLight1>().enabled = true;
            played = true;
            // Removes the first post-processing component found under the player, so its image
            // effects stop from here on.
            Destroy(GameObject.FindGameObjectWithTag("Player").GetComponentInChildren<PostProcessingBehaviour>());

            foreach(AudioSource sound in allsound)
            {
                sound.volume = 0.1f;
            }

            forestAmbient.volume = 0f;

            foreach(GvrAudioSource sound2 in allsound2)
            {
                sound2.volume = 0.1f;
            }
        }
    }

    /// <summary>
    /// The waits add up to 3 + 5 + 1 + 3 + 63 + 5 = 80 seconds before the scene change.
    /// </summary>
    IEnumerator Delay()
    {
        yield return new WaitForSeconds(3);
        message.text = "What the hell?";
        GameObject.FindGameObjectWithTag("Player").GetComponent<VRWalk>().enabled = false;


        yield return new WaitForSeconds(5);
        message.text = "Jesus, fuck!";

        yield return new WaitForSeconds(1);
        playLetter.Play();

        yield return new WaitForSeconds(3);
        message.text = string.Empty;

        yield return new WaitForSeconds(63);
        zombie.SetActive(true);

        yield return new WaitForSeconds(5);

        StartCoroutine(Wait());


    }

    /// <summary>
    /// The switcher's coroutine is started on this component, so it keeps running only while this
    /// game object stays active.
    /// </summary>
    IEnumerator Wait()
    {
        switcher.GetComponent<SceneSettings>().startingPointName = "Scene5";
        StartCoroutine(switcher.GetComponent<SceneSettings>().ChangeScene());
        yield return null;
    }
}
