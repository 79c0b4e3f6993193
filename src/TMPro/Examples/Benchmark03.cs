/*
 * Creates NumberOfNPC yellow "@" labels, all at the origin, when the scene starts. They use
 * TextMesh Pro when SpawnType is 0 and the built-in TextMesh otherwise.
 */
using UnityEngine;

namespace TMPro.Examples
{   
    public class Benchmark03 : MonoBehaviour
    {
        public int SpawnType = 0;
        public int NumberOfNPC = 12;
        public Font TheFont;

        void Awake()
        {

        }

        // Use this for initialization
        void Start()
        {
            // A count of zero or less creates nothing. Every object sits at the same point, so all
            // of them overlap.
            for (int i = 0; i < NumberOfNPC; i++)
            {
                if (SpawnType == 0)
                {
                    // Create new TextMesh Pro GameObject.
		            GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMeshPro textMeshPro = go.AddComponent<TextMeshPro>();
                    textMeshPro.alignment = TextAlignmentOptions.Center;
                    textMeshPro.fontSize = 96;
                    textMeshPro.text = "@";
                    textMeshPro.color = new Color32(255,255,0,255);

                }
                else
                {
                    // Create new Text GameObject
                    GameObject go = new GameObject();
                    go.transform.position = new Vector3(0, 0, 0);

                    TextMesh textMesh = go.AddComponent<TextMesh>();
                    // The TextMesh renderer needs the font's own material, so TheFont must be
                    // assigned whenever SpawnType is not 0.
                    textMesh.GetComponent<Renderer>().sharedMaterial = TheFont.material;
                    textMesh.font = TheFont;
                    textMesh.anchor = TextAnchor.MiddleCenter;
                    textMesh.fontSize = 96;
                    textMesh.color = new Color32(255, 255, 0, 255);
                    textMesh.text = "@";
                }

            }
        
        }
    }
}
