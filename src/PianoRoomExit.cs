/*
 * Restores the ambient light to originalColor whenever the player leaves this trigger.
 */
using UnityEngine;

public class PianoRoomExit : MonoBehaviour {

    public Color originalColor;
    private void OnTriggerExit(Collider other)
    {
        if(other.CompareTag("Player"))
        {
            RenderSettings.ambientLight = originalColor;
        }
    }
   
    
}
