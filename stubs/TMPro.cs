// Stand-in for the TextMesh Pro package (TMPro): TMP_Text, TextMeshPro, TMP_TextInfo and
// TextAlignmentOptions with the members src/ uses. Nothing is drawn. Not Unity's code.
using UnityEngine;

namespace TMPro
{
    public class TMP_Text : MonoBehaviour
    {
        public string text = "";
        public Color color = Color.white;
        public int maxVisibleCharacters = 99999;

        /// <summary>characterCount is the text's length.</summary>
        public TMP_TextInfo textInfo => new TMP_TextInfo { characterCount = text?.Length ?? 0 };
    }

    public class TMP_TextInfo
    {
        public int characterCount;
    }

    public enum TextAlignmentOptions { Center }

    public class TextMeshPro : TMP_Text
    {
        public TextAlignmentOptions alignment;
        public float fontSize;
    }
}
