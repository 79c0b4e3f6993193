/*
 * Implements gaze selection and the actions it triggers. OnPointerEnter starts a two-second
 * countdown and Update fills the ring image as it runs. At zero, Update calls PerformAction with
 * the gazed name, clears the message and deactivates every object tagged with that name.
 * OnPointerExit cancels the countdown and empties the ring. Other scripts also call PerformAction
 * directly with a tag and read the public flags it sets, such as axeTaken.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

[RequireComponent(typeof(AudioSource))]
public class SelectionFunctions : MonoBehaviour {

    public AudioClip masterBedroomPlay;

    AudioSource soundSource;

    public Dictionary<string, bool> selectables = new Dictionary<string, bool>();
    bool timer;
    float stepTime;
    GameObject ring;
    string selectedGameObjectName;
    GameObject message;
    public AudioClip tape;

    /// <summary>
    /// Hidden from the Inspector so they are not set in the scene; PerformAction sets them to true.
    /// </summary>
    [HideInInspector]
    public bool outKeysTaken;
    [HideInInspector]
    public bool garageKeysTaken;
    [HideInInspector]
    public bool axeTaken;
    void Start () {
        soundSource = GetComponent<AudioSource>();
        ring = GameObject.FindGameObjectWithTag("Ring");
        stepTime = 2f;
        message = GameObject.FindGameObjectWithTag("Message");
        // Garage keys begin as not taken; PerformAction("GarageKeys") takes them.
        garageKeysTaken = false;
    }

    void AddToDictionary()
    {
        selectables.Add("Flashlight", false);
        selectables.Add("MasterBedroomRead", false);
    }

    public void PerformAction(string name)
    {
        // A name that matches no case does nothing.
        switch(name)
        {
            case "MasterBedroomRead":
                soundSource.clip = masterBedroomPlay;
                soundSource.Play();
                break;
            case "Flashlight":
                GameObject.FindGameObjectWithTag("SpotLight").GetComponent<Light>().enabled = true;
                GameObject.FindGameObjectWithTag("Reticle").GetComponent<MeshRenderer>().enabled = false;
                GameObject.FindGameObjectWithTag("Player").GetComponent<VRWalk>().enabled = true;
                break;
            case "TapeRecorder":
                soundSource.clip = tape;
                soundSource.Play();
                print("Playing the tape:");
                // TapePlaying stops playback after 15 seconds, whether or not the clip has ended.
                StartCoroutine(TapePlaying());
                break;
            case "OutKeys":
                print("Out Keys taken");
                outKeysTaken = true;
                StartCoroutine(DelayFinal());
                break;
            case "GarageKeys":
                print("Garage Keys taken");
                garageKeysTaken = true;
                // Taking the garage keys also counts as taking the out keys.
                outKeysTaken = true;
                GameObject.FindGameObjectWithTag("Reticle").GetComponent<MeshRenderer>().enabled = false;
                GameObject.FindGameObjectWithTag("Player").GetComponent<VRWalk>().enabled = true;

                break;
            case "Axe":
                print("Grabbed the axe");
                axeTaken = true;
                break;
        }
    }


    IEnumerator DelayFinal()
    {
        yield return new WaitForSeconds(3f);
        GameObject.FindGameObjectWithTag("Message").GetComponent<TMP_Text>().text = "Lets find out what's outside the back gate!";
        GameObject.FindGameObjectWithTag("Reticle").GetComponent<MeshRenderer>().enabled = false;
        GameObject.FindGameObjectWithTag("Player").GetComponent<VRWalk>().enabled = true;
    }

    IEnumerator TapePlaying()
    {
        yield return new WaitForSeconds(15f);
        GameObject.FindGameObjectWithTag("Reticle").GetComponent<MeshRenderer>().enabled = false;
        GameObject.FindGameObjectWithTag("Player").GetComponent<VRWalk>().enabled = true;
        GameObject.FindGameObjectWithTag("Message").GetComponent<TMP_Text>().text = "This is definitely strange";
        soundSource.Stop();
    }
	
	// Update is called once per frame
	void Update () {
        if(timer)
        {
            stepTime -= Time.deltaTime;
            // The fill runs from 0 to 1 over the countdown; with stepTime at 1.5 it is (2 - 1.5) /
            // 2 = 0.25.
            ring.GetComponent<Image>().fillAmount = (2 - stepTime)/ 2;
            if(stepTime <= 0)
            {
                print("Selected: Perform some function here");
                PerformAction(selectedGameObjectName);
                ring.GetComponent<Image>().fillAmount = 0;
                message.GetComponent<TextMeshPro>().text = string.Empty;
                // The selected name doubles as a tag, so every object with that tag is hidden once
                // its action has run.
                foreach (GameObject obj in GameObject.FindGameObjectsWithTag(selectedGameObjectName))
                {
                    obj.SetActive(false);
                }
                timer = false;
            }
            
        }
	}

    public void OnPointerEnter(string elementName)
    {
        selectedGameObjectName = elementName;
        // Gazing at an element again restarts the full two seconds rather than resuming.
        stepTime = 2f;
        timer = true;
        
    }

    public void OnPointerExit()
    {
        ring.GetComponent<Image>().fillAmount = 0;
        stepTime = 0;
        timer = false;
    }
}
