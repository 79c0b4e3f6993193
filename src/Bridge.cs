/*
 * Stages a scripted scene the first time the player walks into this trigger. A creak plays, a
 * woman appears and "Hello?" is shown, then a coroutine plays her animations, a scream, a bang and
 * a second message before hiding her and the police object. Walking is disabled for the whole
 * sequence and re-enabled at its end. Start looks up the message object once, and both the trigger
 * and the coroutine reuse it.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;

public class Bridge : MonoBehaviour {

    public AudioSource creak;
    public GameObject woman;
    public AudioClip scream;
    public AudioSource bang;
    public GameObject police;
    GameObject message;
    /// <summary>
    /// Set by OnTriggerEnter and never cleared.
    /// </summary>
    bool played;
    // Use this for initialization
    void Start () {
        message = GameObject.FindGameObjectWithTag("Message");
    }

    private void OnTriggerEnter(Collider other)
    {
        // The scene plays on the first entry only.
        if(other.CompareTag("Player") && !played)
        {
            played = true;
            creak.Play();
            woman.SetActive(true);
            message.GetComponent<TMP_Text>().text = "Hello?";
            StartCoroutine(Delay());
        }
    }

    /// <summary>
    /// The waits add up to 5 + 3 + 2 + 0.2 + 1 + 3 = 14.2 seconds from entry until walking is
    /// restored.
    /// </summary>
    IEnumerator Delay()
    {
        GameObject.FindGameObjectWithTag("Player").GetComponent<VRWalk>().enabled = false;
        yield return new WaitForSeconds(5f);
        woman.GetComponent<Animator>().Play("BridgeTurn");
        yield return new WaitForSeconds(3f);
        woman.GetComponent<GvrAudioSource>().clip = scream;
        woman.GetComponent<GvrAudioSource>().Play();
        woman.GetComponent<GvrAudioSource>().loop = false;
        yield return new WaitForSeconds(2f);
        bang.Play();
        message.GetComponent<TMP_Text>().text = "What the hell!!";
        yield return new WaitForSeconds(0.2f);
        woman.GetComponent<Animator>().Play("BridgeJump");
        yield return new WaitForSeconds(1f);
        police.SetActive(false);
        woman.SetActive(false);
        yield return new WaitForSeconds(3f);
        message.GetComponent<TMP_Text>().text = string.Empty;
        GameObject.FindGameObjectWithTag("Player").GetComponent<VRWalk>().enabled = true;

    }
    private void OnTriggerExit(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            // Only the creak stops on exit; a running Delay coroutine carries on.
            creak.Stop();
        }
    }
}
