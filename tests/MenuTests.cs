/*
 * Drives SceneSettings as loaded with the Player scene: the start menu's timing, the NewGame
 * intro, LoadGame for each saved starting point, switching into VR, ChangeScene's fades and hints,
 * going back to the menu, and quitting. Saved progress is given through the "StartingPoint"
 * PlayerPrefs key before any time passes. The tests then step time with Run, Engine.Run or
 * Engine.Frame. They inspect the menu's children, the intro texts in seq, the fade material's
 * alpha, the level name and the message.
 */
using TMPro;
using UnityEngine;
using UnityEngine.PostProcessing;
using UnityEngine.UI;
using UnityEngine.VR;
using Xunit;

/// <summary>SceneSettings on the object tagged SceneSwitcher.</summary>
public class MenuTests : GameTest
{
    /// <summary>
    /// Finds a menu child by path; a wrong path makes Find return null and the .gameObject access
    /// throw.
    /// </summary>
    GameObject Menu(string path) => settings.menu.transform.Find(path).gameObject;

    /// <summary>
    /// At 1.9 seconds VR has been turned off while the logo still shows. By 2.1 seconds the logo is
    /// gone and Layer2 is up. LoadGame is interactable only when a starting point was saved.
    /// </summary>
    [Theory]
    [InlineData(false)]
    [InlineData(true)]
    public void MenuStartTurnsVROffThenShowsLayer2WithLoadGameOnlyWhenSaved(bool saved)
    {
        if (saved)
            PlayerPrefs.SetString("StartingPoint", "Scene3");
        VRSettings.enabled = true;
        Run(1.9f);
        Assert.False(VRSettings.enabled);
        Assert.True(Menu("Logo").activeSelf);
        Assert.False(Menu("Layer2").activeSelf);
        Run(0.2f);
        Assert.False(Menu("Logo").activeSelf);
        Assert.True(Menu("Layer2").activeSelf);
        Assert.Equal(saved, Menu("Layer2").transform.Find("LoadGame").GetComponent<Button>().interactable);
    }

    /// <summary>
    /// Times count from the NewGame call. At 2.5 seconds the tape plays with 9 or 10 letters of the
    /// first line shown. By 6.5 the first line is cleared and Cut2 replaces Cut1. By 12.5 the
    /// second line has been fully revealed and cleared, Cut3 shows and Darkness plays. At 27.5
    /// nothing has ended yet. By 28.1 Tension plays, the tapes are hidden and placeMobile shows.
    /// </summary>
    [Fact]
    public void NewGameTypesTheIntroAndPlaysTheTapesForAbout28Seconds()
    {
        var tapes = GameObject.FindGameObjectWithTag("Tapes");
        AudioSource Tape(string name) => tapes.transform.Find(name).GetComponent<AudioSource>();
        bool Cut(int n) => settings.introSequence.transform.Find("Cut" + n).gameObject.activeSelf;
        var tension = Tape("Tension");
        Run(0.1f);
        settings.NewGame();
        Assert.Equal("Scene2", settings.startingPointName);
        Assert.False(settings.menu.activeSelf);
        Assert.True(settings.introSequence.activeSelf);
        Assert.False(Walk.enabled);
        Assert.All(settings.seq, text => Assert.Equal(0, text.maxVisibleCharacters));

        Engine.Run(2.5f, 0.05f);
        Assert.True(Tape("Tape").isPlaying);
        Assert.InRange(settings.seq[0].maxVisibleCharacters, 9, 10);
        Engine.Run(4f, 0.05f);
        Assert.Equal("", settings.seq[0].text);
        Assert.True(!Cut(1) && Cut(2));
        Engine.Run(6f, 0.05f);
        Assert.Equal("", settings.seq[1].text);
        // The text is empty but maxVisibleCharacters still equals the 21 letters of the line,
        // showing it was typed out in full before being cleared.
        Assert.Equal("A farmhouse at night.".Length, settings.seq[1].maxVisibleCharacters);
        Assert.True(!Cut(2) && Cut(3));
        Assert.True(Tape("Darkness").isPlaying);
        Engine.Run(15f, 0.05f);
        Assert.True(tapes.activeSelf);
        Assert.False(settings.placeMobile.activeSelf);
        Engine.Run(0.6f, 0.05f);
        Assert.True(tension.isPlaying);
        Assert.False(tapes.activeSelf || Tape("Darkness").isPlaying);
        Assert.True(settings.placeMobile.activeSelf);
        Assert.Equal(settings.seq[4].text.Length, settings.seq[4].maxVisibleCharacters);
    }

    /// <summary>
    /// Scene2, Scene3 and Scene4 map to starting points 0, 1 and 2. The unknown Scene9 maps to -1,
    /// meaning the player is not moved and no post-processing profile is set.
    /// </summary>
    [Theory]
    [InlineData("Scene2", 0)]
    [InlineData("Scene3", 1)]
    [InlineData("Scene4", 2)]
    [InlineData("Scene9", -1)]
    public void LoadGamePlacesThePlayerAtTheSavedStartingPoint(string saved, int point)
    {
        PlayerPrefs.SetString("StartingPoint", saved);
        var camera = Camera.main.GetComponent<PostProcessingBehaviour>();
        var spotLight = SpotLight.gameObject;
        Run(0.1f);
        var start = Player.transform.position;
        settings.LoadGame();

        // Only Scene2 gives a 15 second fade-out and keeps walking off. Only Scene4 turns the
        // spotlight off, raises the walk speed to 5, sets a step interval of 14 and enables
        // footsteps. The unknown name gets the same defaults as Scene3.
        var expected = point < 0 ? start : settings.startingPoints[point].position;
        AssertAt(expected, Player.transform);
        Assert.Same(point < 0 ? null : settings.profiles[point], camera.profile);
        Assert.Equal(point != 2, spotLight.activeSelf);
        Assert.Equal(point == 0 ? 15f : 3f, settings.fadeOutTime);
        Assert.Equal(point != 0, Walk.enabled);
        Assert.Equal(point == 2 ? 5f : 1.5f, Walk.walkSpeed);
        Assert.Equal(point == 2 ? 14f : 0f, Walk.m_StepInterval);
        Assert.Equal(point == 2, VRWalk.enableFootstepsSounds);
        Assert.False(settings.menu.activeSelf);
        Assert.True(settings.placeMobile.activeSelf);
    }

    /// <summary>
    /// The 2.1 seconds let the menu finish its start. The Cardboard device is loaded at once, but
    /// VR is enabled only after one frame. On that frame the camera's 40 degree yaw is recentred to
    /// 0. Within 0.1 more seconds the saved Scene3 is active.
    /// </summary>
    [Fact]
    public void StartVRLoadsCardboardEnablesVRAFrameLaterRecentersAndChangesScene()
    {
        PlayerPrefs.SetString("StartingPoint", "Scene3");
        Run(2.1f);
        settings.LoadGame();
        Camera.main.transform.localRotation = Quaternion.Euler(0, 40, 0);
        settings.StartVRExperience();
        Assert.Equal("cardboard", VRSettings.loadedDeviceName);
        Assert.False(VRSettings.enabled);
        Engine.Frame(0.02f);
        Assert.True(VRSettings.enabled);
        Assert.Equal(0f, Camera.main.transform.eulerAngles.y, 3);
        Run(0.1f);
        Assert.Equal("Scene3", ActiveScene);
    }

    [Fact]
    public void ChangeSceneFadesInShowsTheLevelNameAndSaysGameSaved()
    {
        PlayerPrefs.SetString("StartingPoint", "Scene3");
        Run(2.1f);
        settings.LoadGame();
        var menu = settings.menu;
        settings.StartCoroutine(settings.ChangeScene());
        // The fade starts at 0.9 alpha before any frame has run.
        Assert.Equal(0.9f, settings.fadeMaterial.color.a);
        Engine.Frame(0.02f);
        Assert.Equal("Scene3", ActiveScene);
        // Unity's overloaded == reports the destroyed menu as null, which Assert.Null would not
        // see.
        Assert.True(menu == null);
        // The fade is about half gone at 1.5 seconds and fully gone by 3.1 seconds. Then the level
        // name appears at full alpha, halves 3.5 seconds later and is gone after 6.1 seconds.
        // "Game Saved" follows and clears within 3 more seconds.
        Run(1.5f);
        Assert.InRange(settings.fadeMaterial.color.a, 0.45f, 0.55f);
        Run(1.6f);
        Assert.Equal(0f, settings.fadeMaterial.color.a);
        Assert.Equal(5f, settings.fadeOutTime);
        Assert.Equal("The old Bridge", settings.levelNameText.text);
        Assert.Equal(1f, settings.levelNameText.color.a);
        Run(3.5f);
        Assert.InRange(settings.levelNameText.color.a, 0.45f, 0.55f);
        Run(2.6f);
        Assert.Equal(0f, settings.levelNameText.color.a);
        Assert.Equal("Game Saved", Message);
        Run(3f);
        Assert.Equal("", Message);
    }

    [Fact]
    public void ChangeSceneToScene2TurnsWalkingOnWithItsTwoHints()
    {
        Run(2.1f);
        Walk.enabled = false;
        settings.startingPointName = "Scene2";
        settings.StartCoroutine(settings.ChangeScene());
        // At 10.9 seconds Scene2 is loaded but walking is still off. It comes on by 11.1 with the
        // first hint, and the two hints take about 4 seconds each.
        Run(3f + 1f + 5f + 1.9f);
        Assert.Equal("Scene2", ActiveScene);
        Assert.False(Walk.enabled);
        Run(0.2f);
        Assert.Equal("Look down to walk", Message);
        Assert.True(Walk.enabled);
        Run(4f);
        Assert.Equal("Look around and explore the surroundings", Message);
        Run(4f);
        Assert.Equal("", Message);
    }

    [Fact]
    public void GoToMenuLoadsThePlayerSceneAfreshKeepingTheRig()
    {
        Run(0.1f);
        var rig = Player;
        var menu = settings.menu;
        // The Player scene is loaded again: the old menu is destroyed while the player rig object
        // survives.
        settings.GoToMenu();
        Assert.Equal("Player", ActiveScene);
        Assert.True(menu == null);
        Assert.True(rig != null);
    }

    [Fact]
    public void EscapeHeldOrExitApplicationQuits()
    {
        int quits = 0;
        Application.quitting += () => quits++;
        Run(0.1f);
        Assert.Equal(0, quits);
        // Holding Escape for one frame quits once. The key is released before ExitApplication so
        // that the second quit comes only from that call.
        Input.SetKey(KeyCode.Escape, true);
        Engine.Frame(0.02f);
        Assert.Equal(1, quits);
        Input.SetKey(KeyCode.Escape, false);
        settings.ExitApplication();
        Assert.Equal(2, quits);
    }
}
