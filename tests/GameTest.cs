/*
 * Base class for the game's tests. Its constructor resets the engine, turns footstep sounds off,
 * seeds Random with 1, registers the scenes, loads "Player" and caches the SceneSettings found on
 * the object tagged SceneSwitcher. Subclasses drive time through Run. They fake trigger contact by
 * sending OnTriggerEnter or OnTriggerExit with the player's CharacterController. They read tagged
 * objects through static properties that search again on every access. Test parallelization is off
 * for the assembly because tests share static state such as Engine, Random and
 * VRWalk.enableFootstepsSounds.
 */
using TMPro;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test starts afresh on the start's build scenes with "Player" loaded, before its first
/// frame, as a new run of the game.
/// </summary>
public abstract class GameTest
{
    /// <summary>
    /// Set once per test, so it still points at the component loaded with "Player" after a test
    /// changes scene.
    /// </summary>
    protected readonly SceneSettings settings;

    protected GameTest()
    {
        // Reset comes first so no object or setting from the previous test survives into this one.
        Engine.Reset();
        // Walking tests stay silent unless they set this back to true, as the footstep test does.
        VRWalk.enableFootstepsSounds = false;
        Random.InitState(1);
        Scenes.Register();
        SceneManager.LoadScene("Player");
        settings = GameObject.FindGameObjectWithTag("SceneSwitcher").GetComponent<SceneSettings>();
    }

    /// <summary>
    /// Each property searches by tag anew, so after a scene change it returns whatever object now
    /// carries the tag, or throws if none does.
    /// </summary>
    protected static GameObject Player => GameObject.FindGameObjectWithTag("Player");
    protected static VRWalk Walk => Player.GetComponent<VRWalk>();
    protected static TMP_Text MessageText => GameObject.FindGameObjectWithTag("Message").GetComponent<TMP_Text>();
    protected static string Message => MessageText.text;
    protected static Light SpotLight => GameObject.FindGameObjectWithTag("SpotLight").GetComponent<Light>();
    protected static MeshRenderer Reticle => GameObject.FindGameObjectWithTag("Reticle").GetComponent<MeshRenderer>();
    protected static string ActiveScene => SceneManager.GetActiveScene().name;

    protected static void Run(float seconds) => Engine.Run(seconds);

    /// <summary>
    /// SendMessage calls OnTriggerEnter on every component of the trigger's GameObject, passing the
    /// player's controller as the collider.
    /// </summary>
    protected static void Enter(Component trigger) =>
        trigger.gameObject.SendMessage("OnTriggerEnter", Player.GetComponent<CharacterController>());

    protected static void Exit(Component trigger) =>
        trigger.gameObject.SendMessage("OnTriggerExit", Player.GetComponent<CharacterController>());

    /// <summary>Enters the trigger, expects the message, leaves and expects it cleared.</summary>
    protected static void AssertSaysWhileInside(Component trigger, string text)
    {
        Enter(trigger);
        Assert.Equal(text, Message);
        Exit(trigger);
        Assert.Equal("", Message);
    }

    /// <summary>
    /// Asserts that the distance between the two positions is zero to three decimal places.
    /// </summary>
    protected static void AssertAt(Vector3 expected, Transform transform) =>
        Assert.Equal(0f, (transform.position - expected).magnitude, 3);

    /// <summary>A target transform turned by yaw degrees.</summary>
    protected static Transform Turned(float yaw)
    {
        // The new GameObject is left in the scene; Engine.Reset in the next test's constructor is
        // what starts the following test afresh.
        var to = new GameObject("To").transform;
        to.rotation = Quaternion.Euler(0, yaw, 0);
        return to;
    }

    protected static T Add<T>(string name = "Object") where T : Component => new GameObject(name).AddComponent<T>();

    /// <summary>The gaze target's SelectionFunctions, with its clips.</summary>
    protected static SelectionFunctions Functions()
    {
        var functions = Add<SelectionFunctions>("Gaze");
        functions.masterBedroomPlay = Scenes.Clip("MasterBedroom", 30);
        functions.tape = Scenes.Clip("Tape", 30);
        return functions;
    }

    /// <summary>
    /// The clip is named after the object, so each call with a distinct name gets a distinct clip.
    /// </summary>
    protected static AudioSource Sound(string name = "Sound")
    {
        var sound = Add<AudioSource>(name);
        sound.clip = Scenes.Clip(name, 30);
        return sound;
    }
}
