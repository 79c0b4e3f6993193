/*
 * Moves the player along the head's forward direction while the camera is pitched down between 15
 * and 30 degrees. When the static flag is set, a step cycle plays random footstep clips through
 * the GvrAudioSource. SceneSettings.LoadGame sets walkSpeed, m_StepInterval and the flag for
 * Scene4.
 */
using System;
using UnityEngine;

[RequireComponent(typeof(GvrAudioSource))]
public class VRWalk : MonoBehaviour
{

    public float walkSpeed;
    /// <summary>
    /// Static, so it is shared by every instance and stays set across scene loads.
    /// </summary>
    public static bool enableFootstepsSounds = false;

    private CharacterController controller;
    private Transform vrHead;
    private bool shouldWalk;
    private GvrAudioSource gvrAudio;

    [SerializeField] private AudioClip[] m_FootstepSounds;
    [HideInInspector] public float m_StepInterval;
    [SerializeField] [Range(0f, 1f)] private float m_RunstepLenghten;
    [SerializeField] private bool m_IsWalking;
    private float m_StepCycle;
    private float m_NextStep;

    private GameObject selected;

    // Use this for initialization
    void Start()
    {
        controller = GetComponent<CharacterController>();
        vrHead = Camera.main.transform;
        gvrAudio = GetComponent<GvrAudioSource>();
    }

    // Update is called once per frame
    void Update()
    {
        var xRotation = vrHead.eulerAngles.x;
        // eulerAngles.x grows as the head tilts down. Looking up reads near 360, so only a small
        // downward tilt walks, and a pitch of 30 degrees or more stops walking.
        if (xRotation > 15 && xRotation < 30)
            shouldWalk = true;

        else
            shouldWalk = false;

        if (shouldWalk)
        {
            var forward = vrHead.TransformDirection(Vector3.forward);
            controller.SimpleMove(forward * walkSpeed);
            if (enableFootstepsSounds)
            {
                ProgressStepCycle(walkSpeed);
            }
        }
    }

    public static void Main(string[] args)
    {
        print("This is a test scene....");
    }

    private void ProgressStepCycle(float speed)
    {
        if (controller.velocity.sqrMagnitude > 0)
        {
            // Runs from Update, so it grows by the frame's deltaTime. E.g. speed 5, velocity 5,
            // 0.02 s frames: +0.2 per frame, so with m_StepInterval 14 a step every 1.4 s.
            m_StepCycle += (controller.velocity.magnitude + (speed * (m_IsWalking ? 1f : m_RunstepLenghten))) * Time.deltaTime;
        }

        // A footstep plays only once the cycle passes m_NextStep, which then moves one interval
        // ahead.
        if (!(m_StepCycle > m_NextStep))
        {
            return;
        }

        m_NextStep = m_StepCycle + m_StepInterval;

        PlayFootStepAudio();
    }

    private void PlayFootStepAudio()
    {

        // With a single clip the range gives 1, which wraps to 0.
        int n = UnityEngine.Random.Range(1, m_FootstepSounds.Length) % m_FootstepSounds.Length;
        gvrAudio.clip = m_FootstepSounds[n];
        gvrAudio.PlayOneShot(gvrAudio.clip);

        // Swaps the clip just played into slot 0. Picks start from index 1, so the same clip is
        // not played twice in a row when there are two or more clips.
        m_FootstepSounds[n] = m_FootstepSounds[0];
        m_FootstepSounds[0] = gvrAudio.clip;
    }
}
