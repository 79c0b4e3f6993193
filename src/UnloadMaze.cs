using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Start and Update are empty, so this component has no effect.
/// </summary>
public class UnloadMaze : MonoBehaviour
{
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		
	}
}
