/*
 * The first time the player enters, runs one action on the shared SelectionFunctions, chosen by
 * this object's own tag, and shows the object's name as the message for four seconds. With
 * shouldDisable set, it also stops walking and shows the reticle so a gaze selection can follow.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using TMPro;
public class DoSomething : MonoBehaviour {

    bool done;
    public SelectionFunctions functions;

    public bool shouldDisable;

	private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player") && !done)
        {
            functions.PerformAction(gameObject.tag);
            done = true;
            GameObject.FindGameObjectWithTag("Message").GetComponent<TMP_Text>().text = gameObject.name;
            if(shouldDisable)
            {
                GameObject.FindGameObjectWithTag("Player").GetComponent<VRWalk>().enabled = false;
                GameObject.FindGameObjectWithTag("Reticle").GetComponent<MeshRenderer>().enabled = true;
            }
            StartCoroutine(Delay());
        }
    }

    IEnumerator Delay()
    {
        yield return new WaitForSeconds(4f);
        GameObject.FindGameObjectWithTag("Message").GetComponent<TMP_Text>().text = string.Empty;

    }

}
