/*
 * Runs a one-time scare when the player enters the piano room. The Scare coroutine drives the
 * timeline by setting flags that Update and LightFlicker read: closeDoor and openDoor steer the
 * door toward the to or from rotation, moveGirl lifts the girl, and shouldFlicker keeps the
 * flicker loop going. Entering also sets the ambient light to newcol and hides the pianoRoomExit
 * object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PianoRoom : MonoBehaviour {

    public GameObject door;
    bool closeDoor;

    public Transform to;
    public AudioSource darkSound;
    public GameObject girl;
    GameObject spotLight;
    bool shouldFlicker;
    public Color newcol;

    public AudioSource playAlongWithCrying;

    bool moveGirl;
    bool openDoor;

    public Transform from;
    public AudioClip doorCreak;
    bool playedOnce;
    public GameObject pianoRoomExit;

	// Use this for initialization
	void Start () {
        spotLight = GameObject.FindGameObjectWithTag("SpotLight");
        

	}

    private void OnTriggerEnter(Collider other)
    {
        if(other.CompareTag("Player") && !playedOnce)
        {
            StartCoroutine(Scare());
            RenderSettings.ambientLight = newcol;
            playedOnce = true;
            pianoRoomExit.SetActive(false);
        }
    }

    /// <summary>
    /// Stages run in order with fixed and random pauses. The two random waits each fall between 3
    /// and 5 seconds, so the fixed 27.7 seconds plus 6 to 10 gives a total of 33.7 to 37.7 seconds.
    /// </summary>
    IEnumerator Scare()
    {
        yield return new WaitForSeconds(0.2f);
        closeDoor = true;
        door.GetComponent<GvrAudioSource>().Play();
        yield return new WaitForSeconds(1.5f);
        darkSound.Play();
        spotLight.GetComponent<Light>().enabled = false;

        float waitTime = Random.Range(3f, 5f);
        yield return new WaitForSeconds(waitTime);
        spotLight.GetComponent<Light>().enabled = true;
        shouldFlicker = true;
        StartCoroutine(LightFlicker(spotLight.GetComponent<Light>()));

        waitTime = Random.Range(3f, 5f);
        yield return new WaitForSeconds(waitTime);
        girl.SetActive(true);
        yield return new WaitForSeconds(2f);
        girl.GetComponent<AudioSource>().Play();
        yield return new WaitForSeconds(2f);
        playAlongWithCrying.Play();
        yield return new WaitForSeconds(10f);
        moveGirl = true;

        yield return new WaitForSeconds(5f);
        // LightFlicker exits at its next loop check, and none of its remaining steps turns the
        // light back on, so it stays off.
        shouldFlicker = false;
        spotLight.GetComponent<Light>().enabled = false;
        
        yield return new WaitForSeconds(5f);
        door.GetComponent<GvrAudioSource>().clip = doorCreak;
        door.GetComponent<GvrAudioSource>().Play();
        openDoor = true;
        yield return new WaitForSeconds(2f);
        spotLight.GetComponent<Light>().enabled = true;
        spotLight.GetComponent<Light>().intensity = 0.6f;
    }

    // Update is called once per frame
    void Update () {
        // openDoor overrides closeDoor, so the closing slerp stops once opening starts. Each
        // frame's slerp by deltaTime * 3 covers a fraction of the remaining angle, so the door
        // eases toward the target with no fixed end time.
        if(closeDoor && !openDoor)
        {
            door.transform.rotation = Quaternion.Slerp(door.transform.rotation, to.rotation, Time.deltaTime * 3f);
            print("CloseDoor Running");
        }

        if(openDoor)
        {
            print("OpenDoor running");
            door.transform.rotation = Quaternion.Slerp(door.transform.rotation, from.rotation, Time.deltaTime * 3f);

        }

        if(moveGirl)
        {
            // Moves the girl 2 units per second along her own local up axis while the flag stays
            // set.
            girl.transform.Translate(0, 2* Time.deltaTime, 0);
        }
	}

    /// <summary>
    /// Each cycle shows the light at a random intensity from 0 to 0.75 for 0.01 to 0.1 seconds,
    /// then hides it for another 0.01 to 0.1 seconds.
    /// </summary>
    IEnumerator LightFlicker(Light light)
    {
        float minFlickerSpeed = 0.01f;
        float maxFlickerSpeed = 0.1f;

        float minLightIntensity = 0.0f;
        float maxLightIntensity = 0.75f;

        while (shouldFlicker)
        {
            light.enabled = true;
            light.intensity = Random.Range(minLightIntensity, maxLightIntensity);
            yield return new WaitForSeconds(Random.Range(minFlickerSpeed, maxFlickerSpeed));
            light.enabled = false;
            yield return new WaitForSeconds(Random.Range(minFlickerSpeed, maxFlickerSpeed));
        }
    }


}
