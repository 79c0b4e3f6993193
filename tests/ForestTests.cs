/*
 * Checks the scripts of the bridge, the forest and the ending, as well as the shared helpers: the
 * wandering agent, the flickering lights, the fader and DontDestroy. Most tests add a component,
 * trigger it and step time with Run, checking effects at cumulative times after the entry. Tests
 * that need finer timing call Engine.Frame or Engine.Run with a fixed step and read Time.time, the
 * light intensities or the fade alpha frame by frame. Scene changes are checked through
 * ActiveScene, SceneManager lookups, PlayerPrefs and the player's position at a start point.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.AI;
using UnityEngine.PostProcessing;
using UnityEngine.VR;
using Xunit;

/// <summary>The old bridge, the forest and the end.</summary>
public class ForestTests : GameTest
{
    /// <summary>
    /// Times add up from the entry at about 0.1 s. The woman turns by 5.1 s. Her voice plays the
    /// scream clip by 8.1 s. The bang and "What the hell!!" come by 10.1 s, and the jump starts by
    /// 10.3 s. Police and woman are hidden by 11.3 s, and by 14.3 s the message is cleared and
    /// walking is back. After the exit stops the creak, a second entry repeats nothing and leaves
    /// walking on.
    /// </summary>
    [Fact]
    public void BridgeCreaksShowsTheWomansJumpAndGivesWalkingBackOnce()
    {
        var bridge = Add<Bridge>("Bridge");
        bridge.creak = Sound("Creak");
        bridge.woman = new GameObject("Woman");
        var animator = bridge.woman.AddComponent<Animator>();
        var voice = bridge.woman.AddComponent<GvrAudioSource>();
        bridge.woman.SetActive(false);
        bridge.scream = Scenes.Clip("Scream");
        bridge.bang = Sound("Bang");
        bridge.police = new GameObject("Police");
        Run(0.1f);
        Enter(bridge);
        Assert.True(bridge.creak.isPlaying && bridge.woman.activeSelf);
        Assert.Equal("Hello?", Message);
        Assert.False(Walk.enabled);
        Run(5f);
        Assert.Equal("BridgeTurn", animator.lastPlayed);
        Run(3f);
        Assert.True(voice.isPlaying);
        Assert.Same(bridge.scream, voice.clip);
        Run(2f);
        Assert.True(bridge.bang.isPlaying);
        Assert.Equal("What the hell!!", Message);
        Run(0.2f);
        Assert.Equal("BridgeJump", animator.lastPlayed);
        Run(1f);
        Assert.False(bridge.police.activeSelf || bridge.woman.activeSelf);
        Run(3f);
        Assert.Equal("", Message);
        Assert.True(Walk.enabled);
        Exit(bridge);
        Assert.False(bridge.creak.isPlaying);
        Enter(bridge);
        Assert.False(bridge.creak.isPlaying || bridge.woman.activeSelf);
        Assert.True(Walk.enabled);
    }

    /// <summary>
    /// Entering without the axe only says "Locked!". With the axe, 1.1 s after the entry the player
    /// stands at the chop point facing 180 degrees. The axe is shown there with its sound, its
    /// collider removed and its Cut animation, and walking is off. 4 s later walking is back, the
    /// axe is destroyed and the door creaks. 2 s after that the door stands at 90 degrees.
    /// </summary>
    [Fact]
    public void Scene3GateIsLockedWithoutTheAxeThenChopsItOpen()
    {
        var gate = Add<Scene3Gate>("Gate");
        gate.functions = Functions();
        gate.doorCreak = Sound("Creak");
        gate.door = new GameObject("Door");
        gate.to = Turned(90);
        gate.axe = new GameObject("Axe");
        gate.axe.AddComponent<BoxCollider>();
        var chop = gate.axe.AddComponent<Animator>();
        gate.axe.AddComponent<AudioSource>().clip = Scenes.Clip("Chop", 10);
        gate.axe.SetActive(false);
        Run(0.1f);
        AssertSaysWhileInside(gate, "Locked!");

        gate.functions.PerformAction("Axe");
        Enter(gate);
        Run(1.1f);
        AssertAt(new Vector3(40.34f, 1.44f, 41.461f), Player.transform);
        Assert.Equal(180f, Player.transform.eulerAngles.y, 2);
        Assert.True(gate.axe.activeSelf && gate.axe.GetComponent<AudioSource>().isPlaying);
        AssertAt(new Vector3(40.34f, 1.44f, 41.461f), gate.axe.transform);
        Assert.Null(gate.axe.GetComponent<BoxCollider>());
        Assert.Equal("Cut", chop.lastPlayed);
        Assert.False(Walk.enabled);
        Run(4f);
        Assert.True(Walk.enabled);
        Assert.True(gate.axe == null);
        Assert.True(gate.doorCreak.isPlaying);
        Run(2f);
        Assert.Equal(90f, gate.door.transform.eulerAngles.y, 0);
    }

    /// <summary>
    /// Bracketing with 1.9 and 2.1 s pins the save to 2 s after entry. Scene4 uses start point 2,
    /// and the scene becomes active one frame after the save.
    /// </summary>
    [Fact]
    public void SceneSwitcherSavesScene4AndChangesToIt2SecondsAfterEntry()
    {
        var switcher = Add<SceneSwitcher>("SceneSwitcher4");
        Run(2.1f);
        Enter(switcher);
        Run(1.9f);
        Assert.False(PlayerPrefs.HasKey("StartingPoint"));
        Run(0.2f);
        Assert.Equal("Scene4", PlayerPrefs.GetString("StartingPoint"));
        AssertAt(settings.startingPoints[2].position, Player.transform);
        Run(0.1f);
        Assert.Equal("Scene4", ActiveScene);
    }

    /// <summary>
    /// The sequence runs with no trigger, timed from the start. At 10.1 s the night sound is at
    /// 0.2, the tension plays and walking is off. The player is at the first point by 12.1 s and at
    /// the second by 22.1 s, with the police gone. The player reaches the third point by 32.6 s
    /// while still held. By 34.6 s walking is back, the fade alpha is 0 and the hint shows. At 38.6
    /// s the hint is cleared and the night sound is back to full volume.
    /// </summary>
    [Fact]
    public void Scene4StartMovesThePlayerThroughThreeFadesThenHints()
    {
        var start = Add<Scene4Start>("Scene4Start");
        start.police = new GameObject("Police");
        start.fadeMaterial = new Material(Shader.Find("Unlit/Color"));
        start.night = Sound("Night");
        start.tension = Sound("Tension");
        Run(10.1f);
        Assert.Equal(0.2f, start.night.volume);
        Assert.True(start.tension.isPlaying);
        Assert.False(Walk.enabled);
        Run(2f);
        AssertAt(new Vector3(118.8f, 1.227f, 113.83f), Player.transform);
        Run(10f);
        AssertAt(new Vector3(232f, 2.17f, 69.71f), Player.transform);
        Assert.True(start.police == null);
        Run(10.5f);
        AssertAt(new Vector3(84.114f, 3.69f, 40.81f), Player.transform);
        Assert.False(Walk.enabled);
        Run(2f);
        Assert.True(Walk.enabled);
        Assert.Equal(0f, start.fadeMaterial.color.a);
        Assert.Equal("Find the truth behind everything", Message);
        Run(4f);
        Assert.Equal("", Message);
        Assert.Equal(1f, start.night.volume);
    }

    [Fact]
    public void FinalScaresOnceThenShowsTheZombieAndChangesToScene5()
    {
        var final = Add<Final>("Final");
        final.gameObject.AddComponent<DontDestroy>();
        final.jumpScare = Sound("Scare");
        final.playLetter = Sound("Letter");
        final.allsound = new[] { Sound("Wind") };
        final.allsound2 = new[] { Add<GvrAudioSource>("Owl") };
        final.forestAmbient = Sound("Forest");
        final.light = Add<Light>("Flicker");
        var flicker = final.light.gameObject.AddComponent<FlickeringLight1>();
        flicker.enabled = false;
        final.zombie = new GameObject("Zombie");
        final.zombie.SetActive(false);
        Run(2.1f);
        Enter(final);
        Assert.True(final.jumpScare.isPlaying);
        Assert.Equal("What the hell?", Message);
        Assert.True(flicker.enabled);
        Assert.Equal(0.1f, final.allsound[0].volume);
        Assert.Equal(0.1f, final.allsound2[0].volume);
        Assert.Equal(0f, final.forestAmbient.volume);
        // One frame after the entry, the player's post-processing is gone and the flickering light
        // is already within its 0 to 2.5 range.
        Engine.Frame(0.02f);
        Assert.Null(Player.GetComponentInChildren<PostProcessingBehaviour>());
        Assert.InRange(final.light.intensity, 0f, 2.5f);

        // The scare is stopped by hand so that the second entry can show that it does not play
        // again.
        final.jumpScare.Stop();
        Enter(final);
        Assert.False(final.jumpScare.isPlaying);
        // Times add up from the first entry: walking is off by 3 s, the swear comes by 8 s and the
        // letter plays by 9 s. The zombie is out by 75 s while the active scene is still "Player",
        // and by 80 s the active scene is Scene5.
        Run(3f);
        Assert.False(Walk.enabled);
        Run(5f);
        Assert.Equal("Jesus, fuck!", Message);
        Run(1f);
        Assert.True(final.playLetter.isPlaying);
        Run(66f);
        Assert.True(final.zombie.activeSelf);
        Assert.Equal("Player", ActiveScene);
        Run(5f);
        Assert.Equal("Scene5", ActiveScene);
    }

    [Fact]
    public void FinalMessageShowsTheEndTurnsVROffThenReturnsToTheMenu()
    {
        // The text starts black, so the later check for white shows that the script recolours it.
        var text = new GameObject("TheEnd") { tag = "Main" }.AddComponent<TMPro.TextMeshPro>();
        text.color = Color.black;
        text.gameObject.AddComponent<AudioSource>();
        var end = text.gameObject.AddComponent<FinalMessage>();
        end.clip = Scenes.Clip("End", 30);
        var rig = Player;
        Run(4.1f);
        Assert.Equal("The End", text.text);
        Assert.Equal(Color.white, text.color);
        Assert.True(end.GetComponent<AudioSource>().isPlaying);
        // VR is switched on by hand so that, 4 s later, it can be seen to have been turned off and
        // unloaded as "none".
        VRSettings.enabled = true;
        Run(4f);
        Assert.False(VRSettings.enabled);
        Assert.Equal("none", VRSettings.loadedDeviceName);
        // After 10 more seconds the old rig and the text are destroyed and "Player" is active
        // again. Exactly one object is tagged Player, so the rig of the reloaded scene is not
        // doubled.
        Run(10f);
        Assert.True(rig == null);
        Assert.True(text == null);
        Assert.Single(GameObject.FindGameObjectsWithTag("Player"));
        Assert.Equal("Player", ActiveScene);
    }

    [Fact]
    public void ForestSwitcherLoadsItsBuildSceneMakesItActiveAndUnloadsTheOld()
    {
        var switcher = Add<ForestSwitcher>("ForestSwitcher");
        // Build index 3 is the scene named Scene4, as the assertion after the load shows.
        switcher.sceneIndex = 3;
        Run(2.1f);
        Enter(switcher);
        Run(0.1f);
        Assert.Equal("Scene4", ActiveScene);
        Assert.True(switcher == null);
        Assert.False(UnityEngine.SceneManagement.SceneManager.GetSceneByName("Player").isLoaded);
    }

    [Fact]
    public void PlayerFollowWandersToANewPointAroundItsSpotOnEachArrival()
    {
        // The agent starts at the origin with the spot 10 units away and a radius of 2, so its
        // first target lies 8 to 12 units off. After one 0.02 s frame at speed 10 it has moved
        // 0.2, and the lower bound of 7.5 leaves room for that.
        var agent = Add<NavMeshAgent>("Follower");
        agent.speed = 10f;
        agent.stoppingDistance = 0.1f;
        var follow = agent.gameObject.AddComponent<PlayerFollow>();
        var center = new GameObject("Spot");
        center.transform.position = new Vector3(10, 0, 0);
        follow.Spots = new List<WanderSpot> { new WanderSpot { Center = center, WanderRadius = 2f } };
        Engine.Frame(0.02f);
        Assert.InRange(agent.remainingDistance, 7.5f, 12f);
        int targets = 0;
        // A rise in remaining distance between frames means a new target was picked on arrival.
        // The loop counts these rises until 4 s of game time have passed.
        for (float last = agent.remainingDistance; Time.time < 4f; last = agent.remainingDistance)
        {
            Engine.Frame(0.02f);
            if (agent.remainingDistance > last)
                targets++;
        }
        Assert.True(targets >= 2);
        // The final bound of 2.2 allows the wander radius of 2 plus the stopping distance of 0.1
        // and a little slack.
        Assert.InRange((agent.transform.position - center.transform.position).magnitude, 0f, 2.2f);
    }

    [Fact]
    public void FlickeringLightsSwitchEvery001To01SecondWithinTheirIntensities()
    {
        var dim = Add<FlickeringLight>("Dim");
        var bright = Add<FlickeringLight1>("Bright");
        bright.enabled = false;
        var lights = new[] { dim.gameObject.AddComponent<Light>(), bright.gameObject.AddComponent<Light>() };
        // While FlickeringLight1 is disabled, its light stays at intensity 1 for a full second of
        // 0.01 s frames.
        Engine.Run(1f, 0.01f);
        Assert.Equal(1f, lights[1].intensity);
        bright.enabled = true;
        var intensities = new[] { new List<float>(), new List<float>() };
        var switches = new[] { new List<float>(), new List<float>() };
        // 300 frames of 0.01 s give 3 seconds. Each frame records both intensities and the time of
        // every on/off switch.
        for (int frame = 0; frame < 300; frame++)
        {
            var was = lights.Select(light => light.enabled).ToArray();
            Engine.Frame(0.01f);
            for (int i = 0; i < 2; i++)
            {
                intensities[i].Add(lights[i].intensity);
                if (lights[i].enabled != was[i])
                    switches[i].Add(Time.time);
            }
        }
        Assert.InRange(intensities[0].Max(), 0.5f, 0.75f);
        Assert.InRange(intensities[1].Max(), 1.5f, 2.5f);
        // Each gap between two consecutive switches must be 0.01 to 0.1 s, give or take one frame
        // step.
        foreach (var times in switches)
            Assert.All(times.Zip(times.Skip(1), (a, b) => b - a), gap => Assert.InRange(gap, 0.009f, 0.111f));
    }

    /// <summary>
    /// The alpha falls from 1 to 0 over fadeInTime, then rises back to 1 over fadeOutTime. With
    /// fadeInTime 1, the alpha is 0.5 at 0.5 s; at 2.5 s it is 1.5 s into the 2 s rise, giving
    /// 0.75; at 3.5 s it is 1. With fadeInTime 0, the rise starts at once, giving 0.25 at 0.5 s,
    /// 0.75 at 1.5 s and 1 at 2.5 s.
    /// </summary>
    [Theory]
    [InlineData(1f)]
    [InlineData(0f)]
    public void FaderFadesInOverFadeInTimeThenOutOverFadeOutTime(float fadeInTime)
    {
        var fader = Add<Fader>("Fader");
        fader.fadeMaterial = new Material(Shader.Find("Unlit/Color"));
        fader.fadeInTime = fadeInTime;
        fader.fadeOutTime = 2f;
        fader.StartCoroutine(fader.FadeIn());
        Engine.Run(0.5f, 0.05f);
        Assert.Equal(fadeInTime > 0 ? 0.5f : 0.25f, fader.fadeMaterial.color.a, 2);
        Engine.Run(fadeInTime + 1f, 0.05f);
        Assert.Equal(0.75f, fader.fadeMaterial.color.a, 2);
        Engine.Run(1f, 0.05f);
        Assert.Equal(1f, fader.fadeMaterial.color.a);
    }

    [Fact]
    public void DontDestroyKeepsItsObjectThroughSceneLoads()
    {
        var kept = Add<DontDestroy>("Kept");
        var dropped = new GameObject("Dropped");
        // The stub's LoadScene unloads the other scenes and destroys their objects before it
        // returns, so both checks can follow at once without running a frame.
        UnityEngine.SceneManagement.SceneManager.LoadScene("Scene2");
        Assert.True(kept != null);
        Assert.True(dropped == null);
    }
}
