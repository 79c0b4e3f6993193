/*
 * Plays the kids' room sequence once when the player enters: walking is switched off, the woman
 * appears, lines of text show, and the screen fades to black so the player can be moved to the
 * bridge and back. Every fade writes alpha into a shared material, using the fields color and
 * fadeOutElapsedTime as its state. Walking and footstep sounds return only at the end, about 84
 * seconds after entry.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class KidsRoom : MonoBehaviour
{
    public GameObject woman;
    private bool shouldFlicker = false;
    private bool done = false;
    public GameObject bridge;
    public Material fadeMaterial;
    public AudioSource source;
    /// <summary>
    /// Starts black; only its alpha changes, and every fade reuses this value.
    /// </summary>
    private Color color = Color.black;
    /// <summary>
    /// Starts at 0 and is reset to 0 before each later fade; the first fade relies on that initial
    /// value.
    /// </summary>
    private float fadeOutElapsedTime;
    private void OnTriggerEnter(Collider other)
    {
        if (other.CompareTag("Player") && !done)
        {
            StartCoroutine(Scare());
            // Walking stays off for the whole sequence until it is enabled again near the end.
            GameObject.FindGameObjectWithTag("Player").GetComponent<VRWalk>().enabled = false;
            done = true;
        }
    }

    IEnumerator Scare()
    {
        yield return new WaitForSeconds(4);


        yield return new WaitForSeconds(2);


        woman.SetActive(true);
        GameObject.FindGameObjectWithTag("Message").GetComponent<TMPro.TMP_Text>().text = "Bridge??";
        yield return new WaitForSeconds(3);
        GameObject.FindGameObjectWithTag("Message").GetComponent<TMPro.TMP_Text>().text = string.Empty;
        yield return new WaitForSeconds(12);
        // Moves and turns the standing woman to a fixed spot relative to her parent before her
        // sound plays.
        woman.transform.Find("Standing").localPosition = new Vector3(-10f, 3.827f,-19.396f);
        woman.transform.Find("Standing").localRotation = Quaternion.Euler(0, 90, 0);
        woman.transform.Find("Standing").GetComponent<GvrAudioSource>().Play();

        yield return new WaitForSeconds(4);
        woman.transform.Find("Standing").GetComponent<Animator>().Play("Scene2Woman");
  
        yield return new WaitForSeconds(3);
        GameObject.FindGameObjectWithTag("Message").GetComponent<TMPro.TMP_Text>().text = "Who killed you?";

        yield return new WaitForSeconds(3);
        GameObject.FindGameObjectWithTag("Message").GetComponent<TMPro.TMP_Text>().text = "What are you trying to show??";

        yield return new WaitForSeconds(3);
        // The text is replaced with an empty string in the same frame, before the next wait.
        GameObject.FindGameObjectWithTag("Message").GetComponent<TMPro.TMP_Text>().text = "Show me";
        
        bridge.SetActive(true);

        GameObject.FindGameObjectWithTag("Message").GetComponent<TMPro.TMP_Text>().text = string.Empty;

        yield return new WaitForSeconds(1.5f);
        // Fade to black: alpha = elapsed / 2, so 0.5 s in gives 0.25, reaching 1 after 2 seconds.
        while (fadeOutElapsedTime < 2)
        {
            yield return null;
            fadeOutElapsedTime += Time.deltaTime;
            print("Fade in to black working progress" + fadeOutElapsedTime + "Fade in time: " + 2);
            color.a = Mathf.Clamp01(fadeOutElapsedTime / 2);
             fadeMaterial.color = color;

        }

        fadeOutElapsedTime = 0;
        // The player is moved while the screen is fully black, which hides the jump to the bridge.
        GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(1009.2f, 2.266f, 41.877f);
         woman.transform.Find("Standing").gameObject.SetActive(false);
   
        // Fade back in: alpha = 1 - elapsed / 2, so 0.5 s in gives 0.75.
        while (fadeOutElapsedTime < 2)
        {
            yield return null;
            fadeOutElapsedTime += Time.deltaTime;
            print("Fade out working progress" + fadeOutElapsedTime + "Fade out time: " + 2);
            color.a = 1 - Mathf.Clamp01(fadeOutElapsedTime / 2);
            fadeMaterial.color = color;
         }

        yield return new WaitForSeconds(7);
        bridge.transform.Find("Police").GetComponent<Animator>().Play("BridgeJump1");
        bridge.transform.Find("Woman").GetComponent<Animator>().Play("BridgeTurn");
        
        yield return new WaitForSeconds(3);
        source.Play();

        yield return new WaitForSeconds(0.2f);
        bridge.transform.Find("Woman").GetComponent<Animator>().Play("BridgeJump");

        yield return new WaitForSeconds(2);

        // The reset is needed because the field still holds the last fade's time, which would end
        // this loop at once.
        fadeOutElapsedTime = 0;
        while (fadeOutElapsedTime < 2)
        {
            yield return null;
            fadeOutElapsedTime += Time.deltaTime;
            print("Fade in to black working progress" + fadeOutElapsedTime + "Fade in time: " + 2);
            color.a = Mathf.Clamp01(fadeOutElapsedTime / 2);
            fadeMaterial.color = color;

        }

        // The bridge is removed while the screen is black, then the player is returned to the
        // room.
        Destroy(bridge);
        GameObject.FindGameObjectWithTag("Player").transform.position = new Vector3(-11.43f, 5.35f, -19.45f);
        fadeOutElapsedTime = 0;
        while (fadeOutElapsedTime < 2)
        {
            yield return null;
            fadeOutElapsedTime += Time.deltaTime;
            print("Fade out working progress" + fadeOutElapsedTime + "Fade out time: " + 2);
            color.a = 1 - Mathf.Clamp01(fadeOutElapsedTime / 2);
            fadeMaterial.color = color;
        }

        yield return new WaitForSeconds(15);
        woman.transform.Find("GirlStanding").GetComponent<Animator>().Play("GirlMove");

        yield return new WaitForSeconds(5);
        woman.SetActive(false);

        yield return new WaitForSeconds(2);
        GameObject.FindGameObjectWithTag("Message").GetComponent<TMPro.TMP_Text>().text = "What the hell was that??";

        yield return new WaitForSeconds(3);
        GameObject.FindGameObjectWithTag("Message").GetComponent<TMPro.TMP_Text>().text = "I need to find the bridge";

        // Walking comes back before the last line clears; footstep sounds follow 3 seconds later.
        GameObject.FindGameObjectWithTag("Player").GetComponent<VRWalk>().enabled = true;

        yield return new WaitForSeconds(3);
        GameObject.FindGameObjectWithTag("Message").GetComponent<TMPro.TMP_Text>().text = string.Empty;
        VRWalk.enableFootstepsSounds = true;
    }
}
