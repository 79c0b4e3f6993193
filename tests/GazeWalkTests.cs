/*
 * Tests gaze selection through SelectionFunctions, its per-item actions, the DoSomething and
 * ShowMessage triggers, VRWalk and VRAutoWalk movement, ChangeHeight and VRWalk.Main. Each test
 * builds only the objects it needs on top of the Player scene and advances time with Run or
 * Engine.Frame. It then checks what the components leave behind: message text, reticle, walk
 * state, audio, flags and positions.
 */
using System;
using System.IO;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>Gaze selection, item actions, hints and walking.</summary>
public class GazeWalkTests : GameTest
{
    /// <summary>
    /// After 1 second of gaze the ring is about half full, so a full ring takes 2 seconds. By 2.1
    /// seconds the ring is back to 0 either way. Only an uninterrupted gaze turns the spotlight on,
    /// hides the torch and clears the message.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void GazeFillsTheRingOver2SecondsThenActsOnlyIfNotLeft(bool leftEarly)
    {
        var functions = Functions();
        var torch = new GameObject("Torch") { tag = "Flashlight" };
        var ring = GameObject.FindGameObjectWithTag("Ring").GetComponent<Image>();
        Run(0.1f);
        // Seeding the message lets the test see whether the flashlight action clears it.
        MessageText.text = "Flashlight";
        functions.OnPointerEnter("Flashlight");
        Run(1f);
        Assert.InRange(ring.fillAmount, 0.45f, 0.55f);
        if (leftEarly)
            functions.OnPointerExit();
        Run(1.1f);
        Assert.Equal(0f, ring.fillAmount);
        Assert.Equal(!leftEarly, SpotLight.enabled);
        Assert.Equal(leftEarly, torch.activeSelf);
        Assert.Equal(leftEarly ? "Flashlight" : "", Message);
    }

    [Fact]
    public void PerformActionDoesWhatEachItemNameSays()
    {
        var functions = Functions();
        var sound = functions.GetComponent<AudioSource>();
        Run(0.1f);
        // Cleared first so the "Nothing" check starts with every flag false.
        functions.garageKeysTaken = false;
        functions.PerformAction("Nothing");
        Assert.False(functions.garageKeysTaken || functions.outKeysTaken || functions.axeTaken || sound.isPlaying);

        functions.PerformAction("MasterBedroomRead");
        Assert.Same(functions.masterBedroomPlay, sound.clip);
        Assert.True(sound.isPlaying);
        functions.PerformAction("Axe");
        Assert.True(functions.axeTaken);
        // Taking the garage keys also sets outKeysTaken.
        functions.PerformAction("GarageKeys");
        Assert.True(functions.garageKeysTaken && functions.outKeysTaken);

        // Reset so that the "OutKeys" action has to set the flag by itself; its message appears
        // within 3.1 seconds.
        functions.outKeysTaken = false;
        functions.PerformAction("OutKeys");
        Assert.True(functions.outKeysTaken);
        Run(3.1f);
        Assert.Equal("Lets find out what's outside the back gate!", Message);

        // The tape recorder is expected to keep playing with the reticle shown at 14.9 seconds. By
        // 15.1 seconds it has stopped, the reticle is hidden, walking is back on and the message
        // has changed.
        Walk.enabled = false;
        Reticle.enabled = true;
        functions.PerformAction("TapeRecorder");
        Assert.Same(functions.tape, sound.clip);
        Run(14.9f);
        Assert.True(sound.isPlaying && Reticle.enabled);
        Run(0.2f);
        Assert.False(sound.isPlaying || Reticle.enabled);
        Assert.True(Walk.enabled);
        Assert.Equal("This is definitely strange", Message);
    }

    /// <summary>
    /// With shouldDisable set, the first entry runs the Axe action, shows the object's name, stops
    /// walking and shows the reticle, and the name clears within 4.1 seconds. The second entry
    /// takes no action and shows nothing.
    /// </summary>
    [Fact]
    public void DoSomethingRunsItsTagsActionOnTheFirstEntryOnly()
    {
        var functions = Functions();
        var trigger = new GameObject("The axe") { tag = "Axe" }.AddComponent<DoSomething>();
        trigger.functions = functions;
        trigger.shouldDisable = true;
        Run(0.1f);
        Reticle.enabled = false;
        Enter(trigger);
        Assert.True(functions.axeTaken);
        Assert.Equal("The axe", Message);
        Assert.False(Walk.enabled);
        Assert.True(Reticle.enabled);
        Run(4.1f);
        Assert.Equal("", Message);

        functions.axeTaken = false;
        Enter(trigger);
        Assert.False(functions.axeTaken);
        Assert.Equal("", Message);
    }

    /// <summary>
    /// ShowMessage shows its object's name while the player is inside. Leaving undoes both the walk
    /// and reticle changes.
    /// </summary>
    [Fact]
    public void ShowMessageHintsWhileInsideAndGivesWalkingBackOnLeaving()
    {
        var hint = Add<ShowMessage>("Look at the tape");
        hint.shouldDisable = true;
        Run(0.1f);
        Reticle.enabled = false;
        Enter(hint);
        Assert.Equal("Look at the tape", Message);
        Assert.False(Walk.enabled);
        Assert.True(Reticle.enabled);
        Exit(hint);
        Assert.Equal("", Message);
        Assert.True(Walk.enabled);
        Assert.False(Reticle.enabled);
    }

    /// <summary>
    /// Only the 20 degree pitch lies in the walking band, and only while VRWalk is enabled. In one
    /// second the player moves 1.5 times cos(pitch) along z; at 20 degrees that is 1.5 × 0.940 ≈
    /// 1.41. Height stays 0.
    /// </summary>
    [Theory]
    [InlineData(10f, true, false)]
    [InlineData(20f, true, true)]
    [InlineData(35f, true, false)]
    [InlineData(20f, false, false)]
    public void VRWalkMovesForwardOnlyWhileLookingDown15To30Degrees(float pitch, bool enabled, bool moves)
    {
        Camera.main.transform.localRotation = Quaternion.Euler(pitch, 0, 0);
        Walk.enabled = enabled;
        Run(1f);
        Assert.Equal(moves ? 1.5f * Math.Cos(pitch * Math.PI / 180) : 0, Player.transform.position.z, 2);
        Assert.Equal(0f, Player.transform.position.y);
    }

    /// <summary>
    /// 1000 frames of 0.02 seconds make 20 seconds of walking at a 20 degree pitch. A step is
    /// counted when isPlaying goes from false to true. The test expects exactly 5 steps, and no
    /// clip may be the same object as the one before it.
    /// </summary>
    [Fact]
    public void VRWalkPlaysAFootstepEachStepIntervalNeverTheSameTwiceRunning()
    {
        var steps = new List<AudioClip>();
        var audio = Player.GetComponent<GvrAudioSource>();
        VRWalk.enableFootstepsSounds = true;
        Walk.m_StepInterval = 14f;
        Camera.main.transform.localRotation = Quaternion.Euler(20, 0, 0);
        for (int frame = 0; frame < 1000; frame++)
        {
            bool wasPlaying = audio.isPlaying;
            Engine.Frame(0.02f);
            if (audio.isPlaying && !wasPlaying)
                steps.Add(audio.clip);
        }
        Assert.Equal(5, steps.Count);
        for (int i = 1; i < steps.Count; i++)
            Assert.NotSame(steps[i - 1], steps[i]);
    }

    /// <summary>
    /// The first tap starts walking, which covers about 3 units of z in a second. The second tap
    /// stops it, so z stays at 3 to one decimal place.
    /// </summary>
    [Fact]
    public void VRAutoWalkTogglesWalkingForwardWithEachTap()
    {
        var walker = Add<VRAutoWalk>("Walker");
        Run(0.1f);
        Input.Tap();
        Run(1f);
        Assert.True(walker.moveForward);
        Assert.Equal(3f, walker.transform.position.z, 1);
        Input.Tap();
        Run(1f);
        Assert.False(walker.moveForward);
        Assert.Equal(3f, walker.transform.position.z, 1);
    }

    /// <summary>
    /// Entering the bottom trigger sets the height to 1.8 and hides the first-floor items. Entering
    /// the top trigger sets it to 2 but leaves the items hidden.
    /// </summary>
    [Fact]
    public void ChangeHeightSwapsTheHeightAndOnlyTheBottomOneFlipsTheFirstFloor()
    {
        var items = new GameObject("FirstFloor");
        var bottom = Add<ChangeHeight>("ChangeHeight_Bottom");
        var top = Add<ChangeHeight>("ChangeHeight_Top");
        bottom.firstFloorItems = top.firstFloorItems = items;
        var controller = Player.GetComponent<CharacterController>();
        Run(0.1f);
        Enter(bottom);
        Assert.Equal(1.8f, controller.height);
        Assert.False(items.activeSelf);
        Enter(top);
        Assert.Equal(2f, controller.height);
        Assert.False(items.activeSelf);
    }

    [Fact]
    public void VRWalkMainPrintsTheTestSceneLine()
    {
        // Console output is captured in a StringWriter and the original writer is put back before
        // the assert. Trim drops the trailing newline.
        var output = new StringWriter();
        var console = Console.Out;
        Console.SetOut(output);
        VRWalk.Main(new string[0]);
        Console.SetOut(console);
        Assert.Equal("This is a test scene....", output.ToString().Trim());
    }
}
