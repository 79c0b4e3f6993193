/*
 * Checks each collision for a collider tagged Axe.
 */
using UnityEngine;

public class Gate : MonoBehaviour {

    private void OnCollisionEnter(Collision collision)
    {
        if(collision.collider.CompareTag("Axe"))
        {

        }
    }
	
}
