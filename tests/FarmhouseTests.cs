/*
 * Checks the farmhouse trigger scripts, one per test. Each test adds a component with the GameTest
 * helpers and points its fields at small objects, sounds and clips. It then drives trigger entries
 * and exits and advances time with Run. At chosen moments it asserts on sounds, lights, messages,
 * positions, saved prefs and the active scene. Delays are bracketed by a Run that stops just short
 * of them and a Run that passes them, so the effect fails the test if it comes either early or
 * late.
 */
using UnityEngine;
using Xunit;

/// <summary>The farmhouse's triggers (Scene2).</summary>
public class FarmhouseTests : GameTest
{
    /// <summary>
    /// Makes a named child under parent with Scenes.Child and puts a T on it, so a script that
    /// looks for a component on a child object finds one.
    /// </summary>
    static T Child<T>(GameObject parent, string name) where T : Component =>
        Scenes.Child(parent, name).AddComponent<T>();

    /// <summary>
    /// A GvrAudioSource with a "Door" clip. It serves for doors and also for the chair and the bed,
    /// because those tests only need an object that plays a sound and can be turned.
    /// </summary>
    static GvrAudioSource Door()
    {
        var door = Add<GvrAudioSource>("Door");
        door.clip = Scenes.Clip("Door");
        return door;
    }

    /// <summary>
    /// Run(1.9) then Run(0.2) puts the start of the child's sound between 1.9 and 2.1 seconds,
    /// which pins it to the 2 second delay.
    /// </summary>
    [Fact]
    public void IntroPlaysItsChild2SecondsAfterStart()
    {
        var intro = Add<Intro>("Intro");
        // The script's own object is its intro. The sound that must play sits on a child of that
        // object, not on the object itself.
        intro.intro = intro.gameObject;
        var sound = Child<AudioSource>(intro.gameObject, "Intro");
        sound.clip = Scenes.Clip("Intro");
        Run(1.9f);
        Assert.False(sound.isPlaying);
        Run(0.2f);
        Assert.True(sound.isPlaying);
    }

    /// <summary>
    /// A first entry without the keys only says "Locked!". After GarageKeys, an entry plays the
    /// door sound, and 3 seconds later the door stands at 90 degrees with the sound stopped. A
    /// further entry plays nothing, so the door opens once.
    /// </summary>
    [Fact]
    public void GarageIsLockedUntilTheGarageKeysThenOpensOnce()
    {
        var garage = Add<Garage>("Garage");
        garage.function = Functions();
        garage.door = Door().gameObject;
        garage.to = Turned(90);
        Run(0.1f);
        AssertSaysWhileInside(garage, "Locked!");

        garage.function.PerformAction("GarageKeys");
        Enter(garage);
        Assert.True(garage.door.GetComponent<GvrAudioSource>().isPlaying);
        Run(3f);
        Assert.Equal(90f, garage.door.transform.eulerAngles.y, 0);
        Assert.False(garage.door.GetComponent<GvrAudioSource>().isPlaying);
        Enter(garage);
        Assert.False(garage.door.GetComponent<GvrAudioSource>().isPlaying);
    }

    /// <summary>
    /// The light is turned off again before the second entry and stays off, which shows that the
    /// light is switched on only at the first entry. Starting with the spot light off, the first
    /// exit turns it on and the second turns it off.
    /// </summary>
    [Fact]
    public void GarageEnterPlaysTensionOnceAndEachExitFlipsTheSpotLight()
    {
        var garage = Add<GarageEnter>("GarageEnter");
        garage.tension = Sound("Tension").gameObject;
        garage.light = new GameObject("Light");
        garage.light.SetActive(false);
        Enter(garage);
        Assert.True(garage.tension.GetComponent<AudioSource>().isPlaying);
        Assert.True(garage.light.activeSelf);
        garage.light.SetActive(false);
        Enter(garage);
        Assert.False(garage.light.activeSelf);
        Exit(garage);
        Assert.True(SpotLight.enabled);
        Exit(garage);
        Assert.False(SpotLight.enabled);
    }

    /// <summary>
    /// The first entry, with the spot light disabled, leaves its intensity at 0.6. Once the light
    /// is enabled, each entry swaps 0.6 and 1.5: 0.6 becomes 1.5, and 1.5 becomes 0.6 again.
    /// </summary>
    [Fact]
    public void HouseEnterTurnsFootstepsOnPlaysTheHeartbeatAndSwapsAnEnabledSpotLight()
    {
        var house = Add<HouseEnter>("House");
        house.heartBeatSound = Sound("Heartbeat");
        SpotLight.intensity = 0.6f;
        Enter(house);
        Assert.True(VRWalk.enableFootstepsSounds && house.heartBeatSound.isPlaying);
        Assert.Equal(0.6f, SpotLight.intensity);
        SpotLight.enabled = true;
        Enter(house);
        Assert.Equal(1.5f, SpotLight.intensity);
        Enter(house);
        Assert.Equal(0.6f, SpotLight.intensity);
    }

    /// <summary>
    /// The second entry must leave Message empty, so the story is told only on the first entry.
    /// </summary>
    [Fact]
    public void LivingRoomTellsTheStoryAndRocksTheChairOnTheFirstEntry()
    {
        var room = Add<LivingRoom>("LivingRoom");
        room.chair = Door().gameObject;
        AssertSaysWhileInside(room, "Escape convict murders woman and child.");
        Assert.True(room.chair.GetComponent<GvrAudioSource>().isPlaying);
        Enter(room);
        Assert.Equal("", Message);
    }

    /// <summary>
    /// The bracket of 3.9 and 4.1 seconds pins the bed sound to 4 seconds after entry. It plays
    /// with occlusion off, and leaving the room turns occlusion back on.
    /// </summary>
    [Fact]
    public void MasterBedroomPlaysTheBedUnoccluded4SecondsAfterTheFirstEntry()
    {
        var room = Add<MasterBedroom>("MasterBedroom");
        var bed = Door();
        bed.occlusionEnabled = true;
        room.bed = bed.gameObject;
        Enter(room);
        Run(3.9f);
        Assert.False(bed.isPlaying);
        Run(0.2f);
        Assert.True(bed.GetComponent<AudioSource>().isPlaying);
        Assert.False(bed.occlusionEnabled);
        Exit(room);
        Assert.True(bed.occlusionEnabled);
    }

    /// <summary>
    /// Times add up from the entry at about 0.1 seconds. The ambient red becomes 0.2 at once. The
    /// door plays by 0.4 s. The dark sound plays and the spot light is off by 1.9 s. The girl is
    /// shown by 11.9 s, and her clip and the crying play by 16 s. By 40 s the girl has risen above
    /// y 10, the door has the creak clip and is back at 0 degrees, and the spot light is on again
    /// at 0.6.
    /// </summary>
    [Fact]
    public void PianoRoomScaresOnceAndItsExitRestoresTheAmbientColour()
    {
        var room = Add<PianoRoom>("PianoRoom");
        var door = Door();
        room.door = door.gameObject;
        room.to = Turned(90);
        room.from = Turned(0);
        room.darkSound = Sound("Dark");
        room.girl = Scenes.Child(room.gameObject, "Girl");
        room.girl.AddComponent<AudioSource>().clip = Scenes.Clip("Girl", 30);
        room.girl.SetActive(false);
        room.playAlongWithCrying = Sound("Crying");
        room.doorCreak = Scenes.Clip("Creak");
        room.newcol = new Color(0.2f, 0, 0);
        var exit = Add<PianoRoomExit>("PianoRoomExit");
        exit.originalColor = new Color(0.5f, 0.5f, 0.5f);
        room.pianoRoomExit = exit.gameObject;
        SpotLight.enabled = true;
        Run(0.1f);
        Enter(room);
        Assert.Equal(0.2f, RenderSettings.ambientLight.r);
        Assert.False(exit.gameObject.activeSelf);
        Run(0.3f);
        Assert.True(door.isPlaying);
        Run(1.5f);
        Assert.True(room.darkSound.isPlaying);
        Assert.False(SpotLight.enabled);
        Run(10f);
        Assert.True(room.girl.activeSelf);
        Run(4.1f);
        Assert.True(room.girl.GetComponent<AudioSource>().isPlaying && room.playAlongWithCrying.isPlaying);
        Run(24f);
        Assert.True(room.girl.transform.position.y > 10f);
        Assert.Same(room.doorCreak, door.clip);
        Assert.True(SpotLight.enabled);
        Assert.Equal(0.6f, SpotLight.intensity);
        Assert.Equal(0f, door.transform.eulerAngles.y, 0);

        // The entry switched the exit object off, so it is switched back on before its exit is
        // tested. The exit must bring the red channel back to the originalColor value of 0.5.
        exit.gameObject.SetActive(true);
        Exit(exit);
        Assert.Equal(0.5f, RenderSettings.ambientLight.r);
    }

    /// <summary>
    /// Same pattern as the living room: the first entry knocks and says hello, and the second entry
    /// leaves Message empty.
    /// </summary>
    [Fact]
    public void RockingChairKnocksAndSaysHelloOnTheFirstEntry()
    {
        var chair = Add<RockingChair>("RockingChair");
        chair.door = Sound("Knock").gameObject;
        AssertSaysWhileInside(chair, "Hello?");
        Assert.True(chair.door.GetComponent<AudioSource>().isPlaying);
        Enter(chair);
        Assert.Equal("", Message);
    }

    /// <summary>
    /// Times add up from the entry at about 0.1 s. Walking is off at once. The woman is shown with
    /// "Bridge??" by 6.2 s. At 37.7 s the player has been moved and the fade is almost opaque. The
    /// three animations and the jump sound have come by 50 s. By 54.6 s the bridge is destroyed and
    /// the player is back. The girl moves with a message by 78 s, the next hint comes at 81 s with
    /// walking back but footsteps still off, and footsteps return at 84 s.
    /// </summary>
    [Fact]
    public void KidsRoomShowsTheWomanAndTheBridgeJumpThenGivesControlBack()
    {
        var room = Add<KidsRoom>("KidsRoom");
        room.woman = new GameObject("Woman");
        var standing = Child<Animator>(room.woman, "Standing");
        standing.gameObject.AddComponent<GvrAudioSource>().clip = Scenes.Clip("Standing");
        var girl = Child<Animator>(room.woman, "GirlStanding");
        room.woman.SetActive(false);
        room.bridge = new GameObject("Bridge");
        var police = Child<Animator>(room.bridge, "Police");
        var woman = Child<Animator>(room.bridge, "Woman");
        room.bridge.SetActive(false);
        room.fadeMaterial = new Material(Shader.Find("Unlit/Color"));
        room.source = Sound("Jump");
        Run(0.1f);
        Enter(room);
        Assert.False(Walk.enabled);
        Run(6.1f);
        Assert.True(room.woman.activeSelf);
        Assert.Equal("Bridge??", Message);
        Run(31.5f);
        AssertAt(new Vector3(1009.2f, 2.266f, 41.877f), Player.transform);
        Assert.InRange(room.fadeMaterial.color.a, 0.9f, 1f);
        Run(12.4f);
        Assert.Equal("Scene2Woman", standing.lastPlayed);
        Assert.Equal("BridgeJump1", police.lastPlayed);
        Assert.Equal("BridgeJump", woman.lastPlayed);
        Assert.True(room.source.isPlaying);
        Run(4.5f);
        // The check uses == rather than Assert.Null, so an object that has been destroyed counts
        // as null, as in Unity.
        Assert.True(room.bridge == null);
        AssertAt(new Vector3(-11.43f, 5.35f, -19.45f), Player.transform);
        Run(23.5f);
        Assert.Equal("GirlMove", girl.lastPlayed);
        Assert.Equal("What the hell was that??", Message);
        Run(3f);
        Assert.Equal("I need to find the bridge", Message);
        Assert.True(Walk.enabled);
        Assert.False(VRWalk.enableFootstepsSounds);
        Run(3f);
        Assert.True(VRWalk.enableFootstepsSounds);
    }

    [Fact]
    public void ShowWomanStartsTheHeartbeatAndHidesThePeopleOnExit()
    {
        var trigger = Add<ShowWoman>("ShowWoman");
        trigger.People = new GameObject("People");
        trigger.heartbeat = Sound("Heartbeat");
        Enter(trigger);
        Assert.True(trigger.heartbeat.isPlaying);
        Exit(trigger);
        Assert.False(trigger.People.activeSelf || trigger.heartbeat.isPlaying);
    }

    /// <summary>
    /// A first entry without the keys only says that the keys are missing. After OutKeys, an entry
    /// creaks the door, and the door is past 80 degrees by 1.9 s. StartingPoint is saved between
    /// 1.9 and 2.1 s together with the Scene3 start point and footsteps off. The active scene reads
    /// Scene3 only a frame later, which matches the stub's asynchronous loads finishing during a
    /// later frame. DontDestroy keeps the gate's object through that change.
    /// </summary>
    [Fact]
    public void FinalGateNeedsTheOutKeysThenOpensAndChangesToScene3()
    {
        var gate = Add<FinalGate>("FinalGate");
        gate.gameObject.AddComponent<DontDestroy>();
        gate.functions = Functions();
        gate.door = Door().gameObject;
        gate.to = Turned(90);
        gate.doorCreak = Sound("Creak");
        VRWalk.enableFootstepsSounds = true;
        Run(2.1f);
        AssertSaysWhileInside(gate, "You don't have the keys");

        gate.functions.PerformAction("OutKeys");
        Enter(gate);
        Assert.True(gate.doorCreak.isPlaying);
        Run(1.9f);
        Assert.True(gate.door.transform.eulerAngles.y > 80f);
        Assert.False(PlayerPrefs.HasKey("StartingPoint"));
        Run(0.2f);
        Assert.Equal("Scene3", PlayerPrefs.GetString("StartingPoint"));
        AssertAt(settings.startingPoints[1].position, Player.transform);
        Assert.False(VRWalk.enableFootstepsSounds);
        Run(0.1f);
        Assert.Equal("Scene3", ActiveScene);
    }
}
