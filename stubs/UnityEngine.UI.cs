// Stand-in for the Unity UI package (UnityEngine.UI): Button, Image and Text with the members
// src/ uses. Nothing is drawn. Not Unity's code.
namespace UnityEngine.UI
{
    public class Button : MonoBehaviour
    {
        public bool interactable = true;
    }

    public class Image : MonoBehaviour
    {
        public float fillAmount = 1f;
    }

    public class Text : MonoBehaviour
    {
        public string text;
    }
}
