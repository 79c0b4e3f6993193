/*
 * Each primary mouse-button press switches walking on or off. While on, each frame moves the
 * CharacterController along the camera's forward direction at speed.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CharacterController))]
public class VRAutoWalk : MonoBehaviour
{
	public float speed = 3.0f;
	public Text text;
	public bool moveForward;

	private CharacterController controller;
	private Transform vrHead;

	// Use this for initialization
	void Start()
	{
		controller = GetComponent<CharacterController>();
		vrHead = Camera.main.transform;
	}

	void Update()
	{
		if (Input.GetMouseButtonDown(0))
		{
			moveForward = !moveForward;
		}

		if (moveForward)
		{
			var forward = vrHead.TransformDirection(Vector3.forward);
			// SimpleMove ignores the vertical part and adds gravity, so the ground speed drops as
			// the head tilts up or down.
			controller.SimpleMove(forward * speed);
		}
	}
}
