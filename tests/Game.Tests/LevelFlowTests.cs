/*
 * Drives level flow through scenes built in code: the loading screen that picks the next scene,
 * the knock-down sequence, event-driven input locks, one-shot triggers, animation-event relays,
 * the menu character's revival and walk, and the pan-zoom camera. Each test starts from
 * World.Fresh and builds managers and objects with the Level and World helpers. It then fires
 * events through EventManager.TriggerEvent or advances with Host.Step and World.Run, and checks
 * SaveManager values, GameManager flags, logged analytics events and the active build index.
 * Objects whose components read their fields when they wake are built inactive, filled in, then
 * activated, because Unity delays Awake and OnEnable until the object becomes active.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class LevelFlowTests
{
    /// <summary>
    /// One unit above a tile. The tests expect a character placed on a tile to stand at the tile's
    /// position plus this offset.
    /// </summary>
    static readonly Vector3 Up = new Vector3(0f, 1f, 0f);

    /// <summary>
    /// Builds a LEVELLOADINGController that is given two GameObjects, not Text components. The Text
    /// components on those objects are handed back through the out parameters so a test can read
    /// what the controller wrote into them.
    /// </summary>
    static LEVELLOADINGController LoadingScreen(out Text number, out Text title)
    {
        var numberObj = new GameObject("ChapterNumber");
        Text n = numberObj.AddComponent<Text>();
        var titleObj = new GameObject("Description");
        Text t = titleObj.AddComponent<Text>();
        number = n;
        title = t;
        return World.Make<LEVELLOADINGController>("Loading", l => { l.ChapterNumberText = numberObj; l.DescriptionText = titleObj; });
    }

    [Fact]
    public void LoadingScreenShowsTheChapterAndLoadsTheResumeScene()
    {
        // The returned folder is kept and passed to Host.Reset later, so the second half of this
        // test starts a new session on the same saved data.
        string folder = World.Fresh();
        Level.Managers();
        World.Make<LocalizationService>("Localization");
        SaveManager save = SaveManager.SaveManagerRef;
        // Level 3 is both the newest unlocked level and the last played level. On this first run
        // the FTUE is still pending, so the expected target is scene 18 rather than the saved
        // episode scene 8.
        save.SetNumberOfLevelUnlocked(3);
        save.SetLastPlayedLevel(3);
        save.SetLastPlayedEpisodeSceneID(8);
        LoadingScreen(out Text number, out Text title);
        // One step is enough for both texts to be filled: the number text holds the bracketed
        // chapter key and the title holds the level 3 description.
        Host.Step();
        Assert.Equal("[CHAPTER_3]", number.text);
        Assert.Equal("The Truth", title.text);
        // The FTUE status is still 0 at 1.9 and is 1 by 2.9, so the switch happens between the two
        // checks. Completing the FTUE also logs FTUE_COMPLETED.
        World.Run(1.9f);
        Assert.Equal(0, save.GetFTUEStatus());
        World.Run(1f);
        Assert.Equal(1, save.GetFTUEStatus());
        Assert.Contains("FTUE_COMPLETED", GameAnalyticsScript.FlurryAgent.service.LoggedEvents);
        Assert.Equal(18, SceneManager.GetActiveScene().buildIndex);
        Application.Quit();

        // In the second session the FTUE already reads as done, so the same loading screen goes to
        // the saved episode scene 8 and logs no FTUE event.
        Host.Reset(folder);
        Level.Managers();
        World.Make<LocalizationService>("Localization");
        LoadingScreen(out _, out _);
        World.Run(3f);
        Assert.Equal(8, SceneManager.GetActiveScene().buildIndex);
        Assert.DoesNotContain("FTUE_COMPLETED", GameAnalyticsScript.FlurryAgent.service.LoggedEvents);
    }

    [Fact]
    public void LoadingAnOlderLevelTakesTheMenuSelection()
    {
        World.Fresh();
        Level.Managers();
        World.Make<LocalizationService>("Localization");
        SaveManager save = SaveManager.SaveManagerRef;
        save.SetNumberOfLevelUnlocked(3);
        save.SetLastPlayedLevel(2);
        save.SetLastPlayedEpisodeSceneID(25);
        // The last played level 2 is below the newest unlocked level 3. The loading screen is
        // therefore expected to take the menu's selected scene 13 and ignore the saved episode
        // scene 25.
        save.SetMainMenuSelectedSceneID(13);
        LoadingScreen(out _, out _);
        World.Run(3f);
        Assert.Equal(13, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void KnockDownSlowsTimeSavesTheDeathAndTumblesThePlayer()
    {
        World.Fresh();
        Level.Managers();
        AudioClipCollection clips = Level.Clips();
        GameObject[,] tiles = Level.Floor("#");
        Camera camera = Level.MainCamera(Vector3.zero);
        MoveCharacter player = Level.Player<MoveCharacter>();
        // The player is inactive while the sound source and PlayerMoveRotate are added, so
        // EventNameToListen is already KNOCKED when the component first runs.
        player.gameObject.SetActive(false);
        Level.Sound(player.gameObject, clips);
        PlayerMoveRotate fall = player.gameObject.AddComponent<PlayerMoveRotate>();
        fall.EventNameToListen = "KNOCKED";
        player.gameObject.SetActive(true);
        Level.Map(player, tiles[0, 0].transform.position, camera);
        Host.Step();
        Vector3 before = player.transform.position;

        EventManager.TriggerEvent("KNOCKED");
        // Half a second after KNOCKED the test expects all of these: time scale slowed to 0.6, the
        // player's audio muted, the lie-down and energy-penalty flags set in the save, movement
        // and the shadow switched off, and the player moved both down and back along z.
        World.Run(0.5f);
        Assert.Equal(0.6f, Time.timeScale);
        Assert.Equal(0f, player.GetComponent<AudioSource>().volume);
        Assert.Equal(1, SaveManager.SaveManagerRef.isPlayerLieDown);
        Assert.Equal(1, SaveManager.SaveManagerRef.isDieEnergyPenality);
        Assert.False(player.enabled);
        Assert.False(player.ShadowArtObj.activeSelf);
        Assert.True(player.transform.position.y < before.y && player.transform.position.z < before.z);

        // Disabling the fall component is expected to put the time scale back to 1.
        fall.enabled = false;
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void EventsLockAndReleaseInputForTheLevelAndTheMenu()
    {
        World.Fresh();
        GameManager manager = Level.Managers();
        // The level lock has DelayBasedRestriction 1, so it releases itself with no FREE event.
        // That is why the check comes after 1.1 of run time.
        World.Make<EventTouchRestriction>("Lock", e => { e.EventToRestrictTouch = "LOCK"; e.EventToAcceptTouch = "FREE"; e.DelayBasedRestriction = 1f; });
        // The menu lock works on the static MainMenu_MoveCharacter flag rather than on the
        // GameManager instance.
        World.Make<EventTouchRestriction>("MenuLock", e => { e.EventToRestrictTouch = "MENU_LOCK"; e.EventToAcceptTouch = "MENU_FREE"; e.isMainMenuScene = true; });

        EventManager.TriggerEvent("LOCK");
        Assert.True(manager.isPlayerInputRestricted);
        World.Run(1.1f);
        Assert.False(manager.isPlayerInputRestricted);

        EventManager.TriggerEvent("MENU_LOCK");
        Assert.True(MainMenu_MoveCharacter.isMenuPlayerInputRestricted);
        EventManager.TriggerEvent("MENU_FREE");
        Assert.False(MainMenu_MoveCharacter.isMenuPlayerInputRestricted);
        // Once the main menu's initial scene status is 1, MENU_LOCK no longer restricts menu
        // input.
        SaveManager.SaveManagerRef.SetMainMenuIntialSceneStatus(1);
        EventManager.TriggerEvent("MENU_LOCK");
        Assert.False(MainMenu_MoveCharacter.isMenuPlayerInputRestricted);
    }

    [Fact]
    public void TriggerFiresItsEventOnceWhenSoSet()
    {
        World.Fresh();
        int fired = 0;
        EventManager.StartListening("STEPPED", () => fired++);
        var trigger = new GameObject("Trigger");
        trigger.AddComponent<BoxCollider>().isTrigger = true;
        // Built inactive so EventToFireOnTrigger and TriggerOnlyOnceLifetime are both set before
        // GameObjectTriggerToEVENT runs.
        trigger.SetActive(false);
        trigger.AddComponent<GameObjectTriggerToEVENT>().EventToFireOnTrigger = "STEPPED";
        trigger.GetComponent<GameObjectTriggerToEVENT>().TriggerOnlyOnceLifetime = true;
        trigger.SetActive(true);
        var walker = new GameObject("Walker");
        walker.AddComponent<BoxCollider>();
        // Unity sends trigger messages only when one of the two colliders has a Rigidbody. A
        // kinematic one lets the test move the walker by setting its position directly.
        walker.AddComponent<Rigidbody>().isKinematic = true;
        Host.Step();
        // The walker starts inside the trigger at the origin, leaves to x = 5, then comes back.
        // With TriggerOnlyOnceLifetime set, the second entry adds nothing, so the count stays at
        // 1.
        walker.transform.position = new Vector3(5f, 0f, 0f);
        Host.Step();
        walker.transform.position = Vector3.zero;
        Host.Step();
        Assert.Equal(1, fired);
    }

    [Fact]
    public void AnimationEventsRaiseEventsAndGettingUpReleasesInput()
    {
        World.Fresh();
        GameManager manager = Level.Managers();
        var fired = new System.Collections.Generic.List<string>();
        // Each listener appends its own event name, so the list records both which events fired
        // and in what order.
        foreach (string name in new[] { "PLAYERPUSH", "PLAYERBOXPUSH", "LEVER_HANDLE_ACTION", "PORTALIN_OVER", "RIGHTFOOTSTEPEVENT", "CAGELIVERPULLTRIGGERED", "FINALGEMPLACEMENTTRIGGERED" })
        {
            string n = name;
            EventManager.StartListening(n, () => fired.Add(n));
        }
        var art = new GameObject("PlayerArt");
        var map = new GameObject("MapArt");
        MeshRenderer mapRenderer = map.AddComponent<MeshRenderer>();
        PlayerAnimationEventRegister events = World.Make<PlayerAnimationEventRegister>("Events", e => { e.PlayerArtObj = art; e.MapArtObj = map; });
        events.PlayerPushEvent();
        events.PlayerBoxPushEvent();
        events.PlayerLiverHandleEvent();
        events.PlayerPortalInOverEvent();
        events.PlayerFootStepLeftEvent();
        events.PullActionStartedEvent();
        events.PlayerFinalGemPlacement();
        // The seven calls above must produce exactly these names, in this order.
        Assert.Equal(new[] { "PLAYERPUSH", "PLAYERBOXPUSH", "LEVER_HANDLE_ACTION", "PORTALIN_OVER", "RIGHTFOOTSTEPEVENT", "CAGELIVERPULLTRIGGERED", "FINALGEMPLACEMENTTRIGGERED" }, fired);
        events.HidePlayerArt();
        Assert.False(art.activeSelf);
        events.ShowPlayerArt();
        Assert.True(art.activeSelf);
        events.HideMapImage();
        Assert.False(mapRenderer.enabled);

        // After a death the idle state plays the get-up once and holds input until the get-up's event.
        SaveManager.SaveManagerRef.isPlayerLieDown = 1;
        // The Animator is added to the player art because CharacterRandomIdleAnim sets its
        // triggers on the animator passed to OnStateEnter.
        Animator animator = art.AddComponent<Animator>();
        var idle = new CharacterRandomIdleAnim();
        idle.OnStateEnter(animator, default(AnimatorStateInfo), 0);
        // The second state entry, with the lie-down flag still 1, must not request the get-up
        // again. The single LieGetUp check below relies on that.
        idle.OnStateEnter(animator, default(AnimatorStateInfo), 0);
        Assert.Single(animator.Triggers.FindAll(t => t == "LieGetUp"));
        Assert.True(manager.isPlayerInputRestricted);
        // PlayerGotUp is the call that both frees input and clears the lie-down flag.
        events.PlayerGotUp();
        Assert.False(manager.isPlayerInputRestricted);
        Assert.Equal(0, SaveManager.SaveManagerRef.isPlayerLieDown);
    }

    [Fact]
    public void MenuCharacterIsPlacedRevivedAndWalksWhereItIsSent()
    {
        World.Fresh();
        Level.Managers();
        AudioClipCollection clips = Level.Clips();
        // The lie-down flag is set before the map maker runs, so the menu opens with the revival
        // effect.
        SaveManager.SaveManagerRef.isPlayerLieDown = 1;
        GameObject[,] tiles = Level.Floor("###");
        Camera camera = Level.MainCamera(new Vector3(1f, 0f, 0f));
        MoveCharacter player = Level.Player<MainMenu_MoveCharacter>();
        var makerObj = new GameObject("MenuMapMaker");
        // Kept inactive until the character, position, camera and effect fields are filled.
        makerObj.SetActive(false);
        Level.Sound(makerObj, clips);
        MainMenuMapMakerNew maker = makerObj.AddComponent<MainMenuMapMakerNew>();
        maker.MainPlayerObj = player.gameObject;
        maker.MapPlayerPos = tiles[0, 0].transform.position;
        maker.CameraObj = camera.gameObject;
        maker.PlayerLyingReviewEffect = new GameObject("LyingEffect").AddComponent<ParticleSystem>();
        makerObj.SetActive(true);
        Host.Step();
        // The character is placed one unit above tile 0, and that tile is renamed PlayerFloor.
        Assert.Equal(tiles[0, 0].transform.position + Up, player.transform.position);
        Assert.Equal("PlayerFloor", tiles[0, 0].name);
        World.Run(0.6f);
        Assert.True(maker.PlayerLyingReviewEffect.isPlaying);
        // The revival effect is expected half a unit below, to the left of and behind the
        // character on each axis. For example, a character at (0, 1, 0) gives (-0.5, 0.5, -0.5).
        Assert.Equal(player.transform.position - new Vector3(0.5f, 0.5f, 0.5f), maker.PlayerLyingReviewEffect.transform.position);
        Assert.Equal("PortalOut", makerObj.GetComponent<AudioSource>().clip.name);

        // While menu input is restricted, the queued walk to tile 2 waits and the character stays
        // on tile 0. Once input is released it walks there and the destination-portal flag is
        // cleared.
        MainMenu_MoveCharacter.isMenuPlayerInputRestricted = true;
        GameManager.DestWalkObj = tiles[2, 0];
        GameManager.isPlayerInDestinationPortal = true;
        World.Run(3f);
        Assert.Same(tiles[0, 0], player.StandingFloor);
        MainMenu_MoveCharacter.isMenuPlayerInputRestricted = false;
        World.Run(3f);
        Assert.Same(tiles[2, 0], player.StandingFloor);
        Assert.False(GameManager.isPlayerInDestinationPortal);
    }

    [Fact]
    public void PanZoomEndsExactlyOnTargetAndEventsStartIt()
    {
        World.Fresh();
        // On a tall 1125 by 2436 screen, CameraFieldViewController is expected to raise the
        // orthographic size from 5 to 8 when the camera activates.
        Screen.width = 1125;
        Screen.height = 2436;
        var cameraObj = new GameObject("Main Camera") { tag = "MainCamera" };
        cameraObj.SetActive(false);
        Camera camera = cameraObj.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 5f;
        cameraObj.AddComponent<CameraFieldViewController>();
        PanZoomCamera pan = cameraObj.AddComponent<PanZoomCamera>();
        pan.ZoomOnlyEventNameToListen = "ZOOM";
        pan.ZoomLerpEventNameToListen = "ZOOMPAN";
        pan.TargetOrthoSize = 4f;
        pan.CameraTargetPanPosition = new Vector3(3f, 0f, 0f);
        cameraObj.SetActive(true);
        Assert.Equal(8f, camera.orthographicSize);
        Host.Step();

        // ZOOM only changes the size, from 8 to 7, and leaves the position alone. ZOOMPAN
        // afterwards also moves the camera onto CameraTargetPanPosition.
        EventManager.TriggerEvent("ZOOM");
        World.Run(1.1f);
        Assert.Equal(Vector3.zero, camera.transform.position);
        Assert.Equal(7f, camera.orthographicSize);
        EventManager.TriggerEvent("ZOOMPAN");
        World.Run(1.1f);
        Assert.Equal(new Vector3(3f, 0f, 0f), camera.transform.position);

        // With these arguments the camera is still lerping at 0.5, with a size between 5.5 and 6.5
        // and z moved off zero by the shake. After 1.1 in all it sits exactly on (10, 5, 0) with
        // size 5 and field of view 60.
        pan.ZoomPanCamera(new Vector3(10f, 5f, 0f), 2f, 1f, true);
        World.Run(0.5f);
        Assert.True(pan.isLerpingCamera());
        Assert.InRange(camera.orthographicSize, 5.5f, 6.5f);
        Assert.NotEqual(0f, camera.transform.position.z);
        World.Run(0.6f);
        Assert.False(pan.isLerpingCamera());
        Assert.Equal(new Vector3(10f, 5f, 0f), camera.transform.position);
        Assert.Equal(5f, camera.orthographicSize);
        Assert.Equal(60f, camera.fieldOfView);

        // A shaking zoom shakes round where the camera stood and ends there.
        pan.ZoomOnlyCamera(4f, 1f, true);
        World.Run(0.5f);
        // Mid-shake the camera is between 0.001 and 0.05 from its start, so the shake does move
        // it, but only slightly.
        Assert.InRange((camera.transform.position - new Vector3(10f, 5f, 0f)).magnitude, 0.001f, 0.05f);
        World.Run(0.6f);
        Assert.Equal(new Vector3(10f, 5f, 0f), camera.transform.position);
    }
}
