/*
 * Opens the last gate once the player arrives holding the outer keys: it plays a creak, swings the
 * door toward a target rotation each frame, and after two seconds stores "Scene3" as the starting
 * point and has the scene switcher change scene. Without the keys it only shows a notice, which
 * leaving the trigger clears.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FinalGate : MonoBehaviour
{
    // Start is called before the first frame update

    private GameObject message;
    public SelectionFunctions functions;
    public GameObject door;
    private GameObject switcher;
    private bool openDoor = false;

    public Transform to;

    public AudioSource doorCreak;

    /// <summary>
    /// Once set, entry and exit are ignored, so the scene change happens at most once.
    /// </summary>
    private bool done;
    void Start()
    {
        message = GameObject.FindGameObjectWithTag("Message");
        switcher = GameObject.FindGameObjectWithTag("SceneSwitcher");
    }

    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !done)
        {
            if (!functions.outKeysTaken)
            {
                // The message object must carry a 3D TextMeshPro component for this lookup to
                // succeed.
                message.GetComponent<TMPro.TextMeshPro>().text = "You don't have the keys" ;

            }
            else
            {
                doorCreak.Play();
                StartCoroutine(Wait());
                done = true;
               openDoor = true;
            }
        }
    }

    private void OnTriggerExit(Collider other)
    {
        if (other.CompareTag("Player") && !done)
        {
            message.GetComponent<TMPro.TextMeshPro>().text = string.Empty;
        }
    }

    private void Update()
    {
        if (openDoor)
        {
            if(door != null)
            {
                // Each frame covers 3 × deltaTime of the remaining angle, e.g. 5% at 60 fps, so
                // the door eases in and keeps approaching the target.
                door.transform.rotation = Quaternion.Slerp(door.transform.rotation, to.rotation, 3 * Time.deltaTime);
                print("Opening the door");
            }

               
            
        }
    }

    private IEnumerator Wait()
    {
        yield return new WaitForSeconds(2f);
        // The starting point is written to PlayerPrefs and to the switcher before the scene change
        // begins.
        PlayerPrefs.SetString("StartingPoint", "Scene3");
        switcher.GetComponent<SceneSettings>().LoadGame();
        switcher.GetComponent<SceneSettings>().startingPointName = "Scene3";
        VRWalk.enableFootstepsSounds = false;
        StartCoroutine(switcher.GetComponent<SceneSettings>().ChangeScene());
    }
}
