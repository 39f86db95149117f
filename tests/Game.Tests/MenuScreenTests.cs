/*
 * Tests menu-screen components that respond to the pointer and to the camera position: the map
 * camera's drag, glide and limits, the music crossfade and tutorial arrow, the menu portal,
 * ScrollCamera, and the helpers for fog colours, frame rate and tall-screen canvases. Pointer
 * input goes through Host.Mouse with a screen position and a pressed flag, one frame per
 * Host.Step, or through Level.DragScreenX for a whole drag. The resulting positions, volumes and
 * active states are compared with fixed limits.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuScreenTests
{
    /// <summary>
    /// Builds a MainMenuCameraTouch with its own SaveManager holding the given last played level
    /// and FTUE status. Each of the three music objects is built inactive so its AudioSource clip
    /// is named before it activates.
    /// </summary>
    static MainMenuCameraTouch MapCamera(int lastPlayed, int ftue)
    {
        World.Fresh();
        SaveManager save = World.Make<SaveManager>("SaveManager");
        save.SetLastPlayedLevel(lastPlayed);
        save.SetFTUEStatus(ftue);
        World.Make<InputManager>("InputManager");
        AudioClipCollection clips = Level.Clips();
        var music = new GameObject[3];
        for (int i = 0; i < 3; i++)
        {
            music[i] = new GameObject("Music" + i);
            music[i].SetActive(false);
            Level.Sound(music[i], clips);
            music[i].GetComponent<AudioSource>().clip = new AudioClip { name = "Music" + i };
            music[i].SetActive(true);
        }
        return World.Make<MainMenuCameraTouch>("MenuCamera", c =>
        {
            c.gameObject.AddComponent<Camera>();
            c.tag = "MainCamera";
            c.LastPartGameMusicObj = music[0];
            c.FirstPartGameMusicObj = music[1];
            c.WindBackgroundMusicObj = music[2];
            c.FTUEArrowUI = new GameObject("Arrow");
        });
    }

    [Fact]
    public void MapCameraPansWithinItsLimitsAndGlidesOnTheDragsWayAfterRelease()
    {
        MainMenuCameraTouch camera = MapCamera(4, 1);
        Host.Step();
        // With last played level 4, the camera starts at x = 15.
        Assert.Equal(15f, camera.transform.position.x);

        // A slow drag that moves the camera right, with a still last frame: the glide still goes right.
        Host.Mouse(new Vector3(500f, 500f, 0f), true);
        Host.Step();
        // Moving the pointer left by one pixel per frame moves the camera right.
        for (int i = 1; i <= 40; i++)
        {
            Host.Mouse(new Vector3(500f - i, 500f, 0f), true);
            Host.Step();
        }
        // An extra step with no new pointer position makes the last held frame a still one, which
        // is the case the glide must survive.
        Host.Step();
        float released = camera.transform.position.x;
        Assert.True(released > 15f);
        Host.Mouse(new Vector3(460f, 500f, 0f), false);
        World.Run(0.5f);
        // After release the glide adds at least 1, but it cannot pass the right limit of 82.
        Assert.InRange(camera.transform.position.x - released, 1f, 82f - released);

        // Fast flicks glide to the limits and stay there, either way.
        Level.DragScreenX(new Vector3(900f, 500f, 0f), -100f, 5);
        World.Run(0.5f);
        Assert.Equal(82f, camera.transform.position.x);
        Level.DragScreenX(new Vector3(100f, 500f, 0f), 100f, 5);
        World.Run(0.5f);
        Assert.Equal(0f, camera.transform.position.x);

        // Dragged far to the right, the camera stops at its left limit while held.
        camera.SetCameraAtCurrentLevel();
        Host.Mouse(new Vector3(100f, 500f, 0f), true);
        Host.Step();
        for (int i = 1; i <= 60; i++)
        {
            Host.Mouse(new Vector3(100f + 15f * i, 500f, 0f), true);
            Host.Step();
        }
        Assert.Equal(0f, camera.transform.position.x);

        // A tap whose press and release take no time leaves the camera where it is.
        Host.Mouse(new Vector3(1000f, 500f, 0f), false);
        World.Run(0.5f);
        Host.Mouse(new Vector3(300f, 500f, 0f), true);
        Host.Step();
        Host.Mouse(new Vector3(300f, 500f, 0f), false);
        // Step(0f) makes the release arrive with no elapsed time after the press.
        Host.Step(0f);
        World.Run(0.5f);
        Assert.Equal(0f, camera.transform.position.x);
    }

    [Fact]
    public void MusicCrossfadesByPositionAndTheTutorialArrowHides()
    {
        // FTUE status 0 shows the tutorial arrow; moving to pillar 2 hides it.
        MainMenuCameraTouch camera = MapCamera(1, 0);
        Host.Step();
        Assert.True(camera.FTUEArrowUI.activeSelf);
        camera.MoveCameraToPillar(2);
        World.Run(1f);
        Assert.InRange(camera.transform.position.x, 2f, 3f);
        Assert.False(camera.FTUEArrowUI.activeSelf);

        // Pillar 11 is at x = 50. There the last-part music plays at 5/37 volume and the
        // first-part music is stopped.
        camera.MoveCameraToPillar(11);
        World.Run(2.1f);
        Assert.Equal(50f, camera.transform.position.x);
        AudioSource last = camera.LastPartGameMusicObj.GetComponent<AudioSource>();
        Assert.True(last.isPlaying);
        Assert.Equal(5f / 37f, last.volume, 4);
        Assert.False(camera.FirstPartGameMusicObj.GetComponent<AudioSource>().isPlaying);

        // Back at pillar 1, the last-part volume drops to 0 and the wind and first-part music
        // play.
        camera.MoveCameraToPillar(1);
        World.Run(2.1f);
        Assert.Equal(0f, last.volume);
        Assert.True(camera.WindBackgroundMusicObj.GetComponent<AudioSource>().isPlaying);
        Assert.True(camera.FirstPartGameMusicObj.GetComponent<AudioSource>().isPlaying);
    }

    [Fact]
    public void MenuPortalMovesTheCharacterOnceAndHandsOverTheWalk()
    {
        World.Fresh();
        Level.Managers();
        GameObject[,] tiles = Level.Floor("#####");
        MoveCharacter character = Level.Player<MainMenu_MoveCharacter>("MenuCharacter");
        World.Make<MainMenuMapMakerNew>("MenuMapMaker", m =>
        {
            Level.Sound(m.gameObject, Level.Clips());
            m.MainPlayerObj = character.gameObject;
            m.MapPlayerPos = tiles[0, 0].transform.position;
        });
        World.Make<MainMenu_Portal>("MenuPortal", p =>
        {
            p.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            p.transform.position = tiles[1, 0].transform.position + Vector3.up;
            p.DestinationObj = tiles[3, 0];
            p.DestinationWalkGameObject = tiles[4, 0];
        });
        Host.Step();
        // Stepping into the portal trigger moves the character to DestinationObj at once, locks
        // menu input and queues DestinationWalkGameObject as GameManager.DestWalkObj.
        character.transform.position = tiles[1, 0].transform.position + Vector3.up;
        Host.Step();
        Assert.Same(tiles[3, 0], character.StandingFloor);
        Assert.Equal(tiles[3, 0].transform.position + Vector3.up, character.transform.position);
        Assert.True(MainMenu_MoveCharacter.isMenuPlayerInputRestricted);
        Assert.Same(tiles[4, 0], GameManager.DestWalkObj);

        // Releasing input lets the queued walk finish on tile 4. Entering the portal again
        // afterwards must leave input free and isInsidePortal false.
        MainMenu_MoveCharacter.isMenuPlayerInputRestricted = false;
        World.Run(1.2f);
        Assert.Same(tiles[4, 0], character.StandingFloor);
        character.transform.position = tiles[1, 0].transform.position + Vector3.up;
        Host.Step();
        Assert.False(MainMenu_MoveCharacter.isMenuPlayerInputRestricted);
        Assert.False(GameManager.isInsidePortal);
    }

    [Fact]
    public void ScrollCameraFollowsEachDragFromItsPressAndGlides()
    {
        World.Fresh();
        Level.MainCamera(Vector3.zero);
        var map = new GameObject("Map");
        ScrollCamera scroll = World.Make<ScrollCamera>("Scroll", s => s.map = map.transform);
        // A ten-step drag of 2 pixels per step moves the map past -20, and after release the glide
        // carries it further in the same direction.
        Level.DragScreenX(new Vector3(500f, 500f, 0f), 2f, 10);
        float afterFirst = scroll.transform.localPosition.x;
        Assert.True(afterFirst < -20f);
        World.Run(1f);
        float glided = scroll.transform.localPosition.x;
        Assert.True(glided < afterFirst);

        // The second drag starts far from where the first ended: it moves by its own 20 pixels only.
        Host.Mouse(new Vector3(100f, 500f, 0f), true);
        Host.Step();
        Host.Mouse(new Vector3(120f, 500f, 0f), true);
        Host.Step();
        Assert.InRange(scroll.transform.localPosition.x - glided, -22f, -19f);

        // A tap whose press and release take no time leaves the map where it is.
        Host.Mouse(new Vector3(120f, 500f, 0f), false);
        World.Run(1.5f);
        Vector3 settled = scroll.transform.localPosition;
        Host.Mouse(new Vector3(300f, 500f, 0f), true);
        Host.Step();
        Host.Mouse(new Vector3(300f, 500f, 0f), false);
        Host.Step(0f);
        World.Run(0.5f);
        Assert.Equal(settled, scroll.transform.localPosition);
    }

    [Fact]
    public void ScreenHelpersColourTheSceneAndFitTallScreens()
    {
        World.Fresh();
        World.Make<SaveManager>("SaveManager");
        var hill = new GameObject("Hill");
        MeshRenderer hillRenderer = hill.AddComponent<MeshRenderer>();
        var mountain = new GameObject("Mountain");
        MeshRenderer mountainRenderer = mountain.AddComponent<MeshRenderer>();
        Camera camera = new GameObject("Camera").AddComponent<Camera>();
        World.Make<BackgroundFogManager>("Fog", f => { f.ThemeDependentObjs = new[] { hill }; f.ThemeDependentBackgroundObjs = new[] { mountain }; f.CameraObj = camera; });
        World.Make<FrameRate>("FrameRate");
        Host.Step();
        // The expected fog colour is applied to the theme objects, the background objects and the
        // camera background. The background objects also get their own main colour.
        Color fog = new Color32(197, 206, 155, 0);
        Assert.Equal(fog, hillRenderer.material.GetColor("_FogColor"));
        Assert.Equal(fog, mountainRenderer.material.GetColor("_FogColor"));
        Assert.Equal((Color)new Color32(125, 185, 188, 0), mountainRenderer.material.GetColor("_MainColor"));
        Assert.Equal(fog, camera.backgroundColor);
        // FrameRate is expected to set the target frame rate to 60.
        Assert.Equal(60, Application.targetFrameRate);

        // On the default screen the canvas matches width (0). On a 1125 by 2436 screen it blends
        // to 0.5, and the notch object disables itself.
        CanvasScaler normal = World.Make<IphoneXportCanvas>("Canvas", c => c.gameObject.AddComponent<CanvasScaler>()).GetComponent<CanvasScaler>();
        Assert.Equal(0f, normal.matchWidthOrHeight);
        Screen.width = 1125;
        Screen.height = 2436;
        CanvasScaler tall = World.Make<IphoneXportCanvas>("Canvas", c => c.gameObject.AddComponent<CanvasScaler>()).GetComponent<CanvasScaler>();
        Assert.Equal(0.5f, tall.matchWidthOrHeight);
        Assert.False(World.Make<IphoneXportDisable>("Notch").gameObject.activeSelf);
    }
}
