/*
 * Plays the ending in timed steps: after 4 seconds it plays a clip and shows "The End" in white,
 * after 4 more it switches VR off, and after 10 more it destroys the player and reloads the
 * "Player" scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityEngine.VR;

public class FinalMessage : MonoBehaviour
{

    // Start is called before the first frame update

    public AudioClip clip;

    private TMPro.TMP_Text message;
    IEnumerator Start()
    {
        message = GameObject.FindGameObjectWithTag("Main").GetComponent<TMPro.TMP_Text>();
        yield return new WaitForSeconds(4f);
        GetComponent<AudioSource>().clip = clip;
        GetComponent<AudioSource>().Play();
        message.text = "The End";
        message.color = Color.white;
        

        yield return new WaitForSeconds(4f);
        VRSettings.enabled = false;
        VRSettings.LoadDeviceByName("none");

        yield return new WaitForSeconds(10);
        // Single mode unloads the open scenes, but objects kept by DontDestroyOnLoad survive it,
        // so the player is destroyed explicitly first.
        Destroy(GameObject.FindGameObjectWithTag("Player"));
        SceneManager.LoadScene("Player", LoadSceneMode.Single);





    }
}
