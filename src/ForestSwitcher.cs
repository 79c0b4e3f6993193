/*
 * Switches to the scene with build index sceneIndex when the player enters: it loads that scene
 * additively, makes it the active scene on each frame while loading, then unloads the scene that
 * was active before.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class ForestSwitcher : MonoBehaviour
{
    public int sceneIndex;

    private void OnTriggerEnter(Collider collision)
    {
        if (collision.CompareTag("Player"))
        {
            StartCoroutine(ChangeScene());
        }
    }

    public IEnumerator ChangeScene()
    {
        // Captured first, because the active scene changes during the load.
        Scene oldScene = SceneManager.GetActiveScene();
        AsyncOperation asyncOperation = SceneManager.LoadSceneAsync(sceneIndex, LoadSceneMode.Additive);
        while (!asyncOperation.isDone)
        {
            yield return null;
            SceneManager.SetActiveScene(SceneManager.GetSceneByBuildIndex(sceneIndex));
        }
      

        SceneManager.UnloadSceneAsync(oldScene);
    }

}
