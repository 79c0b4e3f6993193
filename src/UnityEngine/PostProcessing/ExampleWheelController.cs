/*
 * Holds two separate pieces: a cache that builds one material per shader name and destroys them
 * all on Dispose, and a wheel that spins under arrow-key torque and passes its normalized spin
 * speed to a renderer's material as a motion amount.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.PostProcessing;

namespace UnityEngine.PostProcessing
{
    public sealed class MaterialFactory : IDisposable
    {
        /// <summary>
        /// Keyed by the full shader name; each entry is created on first request and lives until
        /// Dispose.
        /// </summary>
        Dictionary<string, Material> m_Materials;

        public MaterialFactory()
        {
            m_Materials = new Dictionary<string, Material>();
        }

        public Material Get(string shaderName)
        {
            Material material;

            // A cache hit returns the stored material; a miss looks the shader up and caches a new
            // material.
            if (!m_Materials.TryGetValue(shaderName, out material))
            {
                var shader = Shader.Find(shaderName);

                if (shader == null)
                    throw new ArgumentException(string.Format("Shader not found ({0})", shaderName));


                // Named from the text after the last "/", so "Hidden/Post FX/Bloom" becomes
                // "PostFX - Bloom", and a name with no "/" is used whole; DontSave keeps the
                // material out of saved scenes.
                material = new Material(shader)
                {
                    name = string.Format("PostFX - {0}", shaderName.Substring(shaderName.LastIndexOf("/") + 1)),
                    hideFlags = HideFlags.DontSave
                };
                m_Materials.Add(shaderName, material);
            }

            return material;
        }

        public void Dispose()
        {
            // Destroys every cached material and empties the cache; a later Get builds fresh ones.
            foreach (var material in m_Materials)
                GraphicsUtils.Destroy(material.Value);

            m_Materials.Clear();
        }
    }
}

public class ExampleWheelController : MonoBehaviour
{
    public float acceleration;
    public Renderer motionVectorRenderer;

    Rigidbody m_Rigidbody;

    void Start()
    {
        m_Rigidbody = GetComponent<Rigidbody>();
        // Raised so the wheel can spin faster; forwardAmount is scaled against this limit.
        m_Rigidbody.maxAngularVelocity = 100;
    }

    void Update()
    {
        // Up wins when both keys are held; the sign of the torque about local x sets the spin
        // direction.
        if (Input.GetKey(KeyCode.UpArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(-1 * acceleration, 0, 0), ForceMode.Acceleration);
        }
        else if (Input.GetKey(KeyCode.DownArrow))
        {
            m_Rigidbody.AddRelativeTorque(new Vector3(1 * acceleration, 0, 0), ForceMode.Acceleration);
        }
        // Spin about local x, negated and divided by the limit of 100: -40 rad/s gives 0.4, which
        // the clamp below cuts to 0.25.
        float forwardAmount = -m_Rigidbody.angularVelocity.x / m_Rigidbody.maxAngularVelocity;
        // Unity's bool test is false for a missing or destroyed renderer, so the shader value is
        // skipped then.
        if (motionVectorRenderer)
        {
            // Reading material gives this renderer its own material instance, so other objects
            // sharing the asset are not changed.
            motionVectorRenderer.material.SetFloat(Uniforms._MotionAmount, Mathf.Clamp(forwardAmount, -0.25f, 0.25f));
        }
    }

    /// <summary>
    /// Looks the shader property ID up once and reuses it every frame instead of passing the string
    /// name.
    /// </summary>
    static class Uniforms
    {
        internal static readonly int _MotionAmount = Shader.PropertyToID("_MotionAmount");
    }
}
