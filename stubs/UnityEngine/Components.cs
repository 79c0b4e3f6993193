// Stand-in for Unity's built-in components and assets that src/ uses: sound (AudioSource,
// AudioClip), Light, Animator, Camera, colliders, CharacterController, Rigidbody, renderers,
// Material, Shader, Font and TextMesh. Nothing is rendered, heard or collided. Not Unity's code.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; private set; }

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, length = (float)lengthSamples / frequency };
    }

    /// <summary>Plays for the clip's length of game time, or until Stop while it loops.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public bool loop;
        bool playing;
        double playingUntil;

        public bool isPlaying => playing && loop || Engine.time < playingUntil;

        public void Play()
        {
            if (!clip)
                return;
            playing = true;
            playingUntil = Engine.time + clip.length;
        }

        public void Stop()
        {
            playing = false;
            playingUntil = 0;
        }

        internal void PlayOneShot(AudioClip oneShot) =>
            playingUntil = Math.Max(playingUntil, Engine.time + oneShot.length);
    }

    public class Light : Behaviour
    {
        public float intensity = 1f;
    }

    public class Animator : Behaviour
    {
        /// <summary>The host's view of the last state played or trigger set.</summary>
        public string lastPlayed { get; private set; }

        public void Play(string stateName) => lastPlayed = stateName;
        public void SetTrigger(string name) => lastPlayed = name;
    }

    /// <summary>main is the enabled Camera on an active object tagged "MainCamera".</summary>
    public class Camera : Behaviour
    {
        public static Camera main => GameObject.FindGameObjectsWithTag("MainCamera")
            .Select(o => o.GetComponent<Camera>())
            .FirstOrDefault(c => c != null && c.enabled);
    }

    public class Collider : Component
    {
    }

    public class BoxCollider : Collider
    {
    }

    public class Collision
    {
        public Collider collider { get; }
    }

    public class CharacterController : Collider
    {
        public float height = 2f;
        public Vector3 velocity { get; private set; }

        /// <summary>Moves by the horizontal speed for this frame's deltaTime.</summary>
        public bool SimpleMove(Vector3 speed)
        {
            velocity = new Vector3(speed.x, 0, speed.z);
            transform.position += velocity * Time.deltaTime;
            return true;
        }
    }

    public enum ForceMode { Acceleration }

    public class Rigidbody : Component
    {
        public float maxAngularVelocity = 7f;
        public Vector3 angularVelocity { get; private set; }

        /// <summary>Torque in the body's own axes, applied for one physics step.</summary>
        public void AddRelativeTorque(Vector3 torque, ForceMode mode)
        {
            angularVelocity += transform.rotation * torque * Time.fixedDeltaTime;
            if (angularVelocity.magnitude > maxAngularVelocity)
                angularVelocity = angularVelocity * (maxAngularVelocity / angularVelocity.magnitude);
        }
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;

        public Material material
        {
            get => sharedMaterial ? sharedMaterial : sharedMaterial = new Material(Shader.Find("Standard"));
            set => sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer
    {
    }

    public class Shader : Object
    {
        static readonly string[] builtIn = { "Standard", "Unlit/Color", "Unlit/Texture", "Sprites/Default", "UI/Default" };
        static readonly Dictionary<string, int> propertyIds = new Dictionary<string, int>();

        /// <summary>Null for a name that is not built in.</summary>
        public static Shader Find(string name) => builtIn.Contains(name) ? new Shader { name = name } : null;

        public static int PropertyToID(string name)
        {
            if (!propertyIds.TryGetValue(name, out int id))
                propertyIds[name] = id = propertyIds.Count + 1;
            return id;
        }
    }

    public class Material : Object
    {
        readonly Dictionary<int, float> floats = new Dictionary<int, float>();
        public Color color;

        public Material(Shader shader)
        {
        }

        public void SetFloat(int nameID, float value) => floats[nameID] = value;
        public float GetFloat(int nameID) => floats.TryGetValue(nameID, out float value) ? value : 0f;
    }

    public class Font : Object
    {
        public Material material;
    }

    public enum TextAnchor { MiddleCenter }

    [RequireComponent(typeof(MeshRenderer))]
    public class TextMesh : Component
    {
        public Font font;
        public TextAnchor anchor;
        public int fontSize;
        public Color color;
        public string text;
    }

    [Flags]
    public enum HideFlags { DontSave = 52 }
}
