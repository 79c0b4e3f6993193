/*
 * Builds the player scene by hand and then plays the game frame by frame from Main, printing each
 * change of the message text or the active scene. Scenes.Register adds the build scenes in order,
 * so Player gets build index 0, and Scene2 to Scene5 follow it with no build action. Scenes.Player
 * creates the rig with its camera children, the tapes, the menu, the intro and the SceneSwitcher,
 * and fills the SceneSettings fields with these objects. Main must load Player before it looks up
 * SceneSwitcher and Message, because the tag lookup finds only objects that are already in play
 * and active.
 */
using System;
using System.Linq;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// The build scenes as the scripts look them up. Art and sound are blank placeholders.
/// </summary>
public static class Scenes
{
    public static void Register()
    {
        Engine.AddScene("Player", Player);
        foreach (var name in new[] { "Scene2", "Scene3", "Scene4", "Scene5" })
            Engine.AddScene(name, null);
    }

    /// <summary>
    /// The clip's length comes back as samples divided by 8000 Hz, so it equals seconds: a 4 s tape
    /// clip is 32000 samples.
    /// </summary>
    public static AudioClip Clip(string name, float seconds = 1f) =>
        AudioClip.Create(name, (int)(seconds * 8000), 1, 8000, false);

    public static GameObject Child(GameObject parent, string name, string tag = "Untagged")
    {
        var child = new GameObject(name) { tag = tag };
        child.transform.SetParent(parent.transform);
        return child;
    }

    /// <summary>Sets a private [SerializeField] field, as Unity does when it loads a scene.</summary>
    public static void Serialized(object target, string field, object value) =>
        target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

    /// <summary>The menu and the player rig.</summary>
    static void Player()
    {
        var rig = new GameObject("Player") { tag = "Player" };
        rig.AddComponent<CharacterController>();
        var walk = rig.AddComponent<VRWalk>();
        walk.walkSpeed = 1.5f;
        // GetField looks the private field up by name on the component's own type, so if the field
        // is renamed it returns null and this call throws.
        Serialized(walk, "m_FootstepSounds", new[] { Clip("Step1", 0.3f), Clip("Step2", 0.3f), Clip("Step3", 0.3f) });
        Serialized(walk, "m_IsWalking", true);
        rig.AddComponent<DontDestroy>();
        var head = Child(rig, "Main Camera", "MainCamera");
        head.AddComponent<Camera>();
        head.AddComponent<PostProcessingBehaviour>();
        Child(head, "Message", "Message").AddComponent<TextMeshPro>();
        var levelName = Child(head, "LevelName").AddComponent<TextMeshPro>();
        Child(head, "Reticle", "Reticle").AddComponent<MeshRenderer>();
        Child(head, "Ring", "Ring").AddComponent<Image>().fillAmount = 0;
        Child(head, "SpotLight", "SpotLight").AddComponent<Light>().enabled = false;

        var tapes = new GameObject("Tapes") { tag = "Tapes" };
        foreach (var name in new[] { "Tape", "Darkness", "Tension" })
            Child(tapes, name).AddComponent<AudioSource>().clip = Clip(name, 4);

        var menu = new GameObject("Menu");
        Child(menu, "Logo");
        var layer2 = Child(menu, "Layer2");
        Child(layer2, "LoadGame").AddComponent<Button>().interactable = false;
        // Layer2 starts hidden, and Main waits for the menu to show it before pressing New Game.
        layer2.SetActive(false);

        var intro = new GameObject("IntroSequence");
        Child(intro, "Cut1");
        Child(intro, "Cut2").SetActive(false);
        Child(intro, "Cut3").SetActive(false);
        var lines = new[] { "An old tape.", "A farmhouse at night.", "Nobody came back.", "The case was closed.", "Until now." };
        // Select's index names the texts Seq0 to Seq4 in the order of lines, so the loop below
        // pairs each text with its own line.
        var seq = lines.Select((line, i) => Child(intro, "Seq" + i).AddComponent<TextMeshPro>()).ToArray();
        for (int i = 0; i < seq.Length; i++)
            seq[i].text = lines[i];
        intro.SetActive(false);

        var placeMobile = new GameObject("PlaceMobile");
        // PlaceMobile starts hidden too, and Main takes its activation as the end of the intro.
        placeMobile.SetActive(false);

        var switcher = new GameObject("SceneSwitcher") { tag = "SceneSwitcher" };
        var settings = switcher.AddComponent<SceneSettings>();
        settings.menu = menu;
        settings.introSequence = intro;
        settings.seq = seq;
        settings.placeMobile = placeMobile;
        settings.levelNameText = levelName;
        settings.fadeOutTime = 3f;
        settings.fadeMaterial = new Material(Shader.Find("Unlit/Color")) { name = "Fade" };
        settings.profiles = new[] { "Farmhouse", "Bridge", "Forest" }
            .Select(name => new PostProcessingProfile { name = name }).ToArray();
        var starts = new[] { new Vector3(0, 1, 0), new Vector3(40, 1.4f, 60), new Vector3(80, 3.7f, 40) };
        settings.startingPoints = starts.Select((position, i) =>
        {
            // i + 2 names the three points StartingPoint2 to StartingPoint4. The switcher sits at
            // the origin with no rotation, so each position set here is also the point's local
            // position.
            var point = Child(switcher, "StartingPoint" + (i + 2)).transform;
            point.position = position;
            return point;
        }).ToArray();
    }
}

/// <summary>
/// The start: plays the engine's part. Loads the menu, presses New Game, waits out the intro,
/// presses the place-mobile button, plays Scene2's first hints, then holds Escape.
/// </summary>
public static class Program
{
    /// <summary>
    /// Game time per frame that Until steps, so a 40 s limit allows at most 800 frames.
    /// </summary>
    const float Step = 0.05f;

    public static void Main()
    {
        bool quit = false;
        Application.quitting += () => quit = true;
        Scenes.Register();
        SceneManager.LoadScene("Player");
        var settings = GameObject.FindGameObjectWithTag("SceneSwitcher").GetComponent<SceneSettings>();
        var message = GameObject.FindGameObjectWithTag("Message").GetComponent<TMP_Text>();
        // shown starts as the message's current text so that only changes print, and scene starts
        // as null so that the first frame prints the active scene.
        string shown = message.text, scene = null;

        void Until(Func<bool> done, float seconds)
        {
            // The condition is checked before each frame, so a condition that is already true runs
            // no frame, and quitting also ends the wait.
            for (float t = 0; t < seconds && !quit && !done(); t += Step)
            {
                Engine.Frame(Step);
                if (message.text != shown)
                    Console.WriteLine($"[{Time.time:0.00} s] Message: \"{shown = message.text}\"");
                if (SceneManager.GetActiveScene().name != scene)
                    Console.WriteLine($"[{Time.time:0.00} s] Active scene: {scene = SceneManager.GetActiveScene().name}");
            }
        }

        var layer2 = settings.menu.transform.Find("Layer2").gameObject;
        Until(() => layer2.activeSelf, 5);
        Console.WriteLine($"[{Time.time:0.00} s] Menu shown; pressing New Game");
        settings.NewGame();
        // Waits up to 40 s of game time for the intro to end; if the time runs out, Main goes on
        // anyway.
        Until(() => settings.placeMobile.activeSelf, 40);
        Console.WriteLine($"[{Time.time:0.00} s] Intro over, place-mobile button shown; pressing it");
        settings.StartVRExperience();
        // First waits for the first hint to appear, then for it to clear to an empty string.
        Until(() => message.text == "Look around and explore the surroundings", 40);
        Until(() => message.text == "", 10);
        Console.WriteLine($"[{Time.time:0.00} s] Holding Escape");
        Input.SetKey(KeyCode.Escape, true);
        // Escape stays held, and one more second of frames gives the game time to quit.
        Until(() => quit, 1);
        Console.WriteLine(quit ? "The game quit." : "The game did not quit.");
    }
}
