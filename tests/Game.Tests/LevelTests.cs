/*
 * Checks in-level behaviour of the map maker and the objects around it: placing characters on
 * tiles, unlocking the next chapter, the portal-out arrival, the exit trigger, GameManager's level
 * records and rotation reset, cut-scene scene changes and the teleporting portal. Floors come from
 * Level.Floor, where each string is a row, and are indexed as tiles[column, row]; for example,
 * Floor("####", "####", "####") gives tiles[3, 2] as the last tile of the third row. Tests then
 * advance with Host.Step and World.Run and check positions, the renamed standing tiles, input
 * locks, save values and analytics events.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests
{
    static readonly Vector3 Up = new Vector3(0f, 1f, 0f);

    [Fact]
    public void MapMakerPlacesEveryCharacterOnItsTile()
    {
        World.Fresh();
        Level.Managers();
        AudioClipCollection clips = Level.Clips();
        GameObject[,] tiles = Level.Floor("####", "####", "####");
        Camera camera = Level.MainCamera(new Vector3(1.5f, 0f, 1f));
        MoveCharacter player = Level.Player<MoveCharacter>();
        MoveCharacter second = Level.Player<MoveCharacter>("Player2");
        var box = new GameObject("BoxFriend") { tag = "BOX" };
        box.SetActive(false);
        Level.Sound(box, clips);
        box.AddComponent<BoxFriendMove>();
        box.SetActive(true);
        NPCCharacterMove dragon = Level.Dragon(clips);
        // PortalActive is left unset here, so the map maker is expected to switch this portal-out
        // object off.
        var portalOut = World.Make<MagicalPortalOutsideManager>("PortalOut");
        // The map maker places each character one unit above its tile and renames that tile after
        // its occupant: PlayerFloor, BoxFriendFloor or NPC_Floor.
        Level.Map(player, tiles[0, 0].transform.position, camera, m =>
        {
            // isDuplicatePlayer brings in the second player, which is placed from MapPlayerPos2 on
            // tile (3, 0).
            m.isDuplicatePlayer = true;
            m.MainPlayer2Obj = second.gameObject;
            m.MapPlayerPos2 = tiles[3, 0].transform.position;
            m.BoxFriendObj = box;
            m.BoxPlayerPos = tiles[0, 2].transform.position;
            m.NpcPlayerPos = new[] { tiles[3, 2].transform.position };
            m.NPC_OBJ = new[] { dragon.gameObject };
        });
        Host.Step();

        Assert.Equal(tiles[0, 0].transform.position + Up, player.transform.position);
        Assert.Same(tiles[0, 0], player.StandingFloor);
        Assert.Same(tiles[3, 0], second.StandingFloor);
        Assert.Equal("PlayerFloor", tiles[3, 0].name);
        Assert.Equal(tiles[0, 2].transform.position + Up, box.transform.position);
        Assert.Equal("BoxFriendFloor", tiles[0, 2].name);
        Assert.Equal(tiles[3, 2].transform.position + Up, dragon.transform.position);
        Assert.Equal("NPC_Floor", tiles[3, 2].name);
        Assert.False(portalOut.gameObject.activeSelf);
    }

    [Fact]
    public void NextLevelUnlocksOnlyFromTheNewestLevel()
    {
        World.Fresh();
        Level.Managers();
        SaveManager save = SaveManager.SaveManagerRef;
        save.SetNumberOfLevelUnlocked(3);
        MapMakerNew map = World.Make<MapMakerNew>("MapMaker", m => { m.MyLevelNumber = 2; m.NpcPlayerPos = new Vector3[0]; });
        // Level 2 is older than the 3 unlocked levels, so finishing it leaves the unlock count and
        // the menu unlock flag untouched.
        map.CheckNextLevelUnlocked();
        Assert.Equal(3, save.GetNumberOfLevelUnlocked());
        Assert.False(save.IsNewLevelUnlockMenuSeq);

        map.MyLevelNumber = 3;
        // Finishing level 3, the newest, raises the count to 4, records 3 as last played, sets the
        // flag for the menu's unlock sequence and logs CHAPTER_UNLOCKED_4.
        map.CheckNextLevelUnlocked();
        Assert.Equal(4, save.GetNumberOfLevelUnlocked());
        Assert.Equal(3, save.GetLastPlayedLevel());
        Assert.True(save.IsNewLevelUnlockMenuSeq);
        Assert.Contains("CHAPTER_UNLOCKED_4", GameAnalyticsScript.FlurryAgent.service.LoggedEvents);
    }

    [Fact]
    public void PortalOutArrivalKeepsInputLockedUntilThePlayerAppears()
    {
        World.Fresh();
        GameManager manager = Level.Managers();
        AudioClipCollection clips = Level.Clips();
        // PortalActive = 1 makes the level open with the portal-out arrival instead of a normal
        // start.
        SaveManager.SaveManagerRef.PortalActive = 1;
        GameObject[,] tiles = Level.Floor("##", "##");
        Camera camera = Level.MainCamera(new Vector3(0.5f, 0f, 0.5f));
        camera.gameObject.AddComponent<PanZoomCamera>();
        Vector3 cameraHome = camera.transform.position;
        MoveCharacter player = Level.Player<MoveCharacter>();
        var portalObj = new GameObject("PortalOut");
        portalObj.SetActive(false);
        Level.Sound(portalObj, clips);
        MagicalPortalOutsideManager portal = portalObj.AddComponent<MagicalPortalOutsideManager>();
        portal.CamTargetPosition = new Vector3(5f, 15f, 5f);
        portal.CamZoomValue = 3;
        portal.VerticalRaysObj = new GameObject("Rays");
        portal.EffectHiddingPlayerObj = new GameObject("Effect");
        portal.EffectHiddingPlayerObj.SetActive(false);
        portalObj.SetActive(true);
        Level.Map(player, tiles[0, 0].transform.position, camera);

        // On the first step, input is locked, the camera jumps to CamTargetPosition with size
        // CamZoomValue 3, and the portal moves onto the player's tile.
        Host.Step();
        Assert.True(manager.isPlayerInputRestricted);
        Assert.Equal(3f, camera.orthographicSize);
        Assert.Equal(portal.CamTargetPosition, camera.transform.position);
        Assert.Equal(tiles[0, 0].transform.position, portalObj.transform.position);

        // The hiding effect and the PortalOut sound start before 0.9 while input is still locked.
        // Input frees between 0.9 and 1.1, together with the player's MagicalPortalStart trigger.
        World.Run(0.9f);
        Assert.True(portal.EffectHiddingPlayerObj.activeSelf);
        Assert.Equal("PortalOut", portalObj.GetComponent<AudioSource>().clip.name);
        Assert.True(manager.isPlayerInputRestricted);
        World.Run(0.2f);
        Assert.False(manager.isPlayerInputRestricted);
        Animator animator = player.PlayerArtObj.GetComponent<Animator>();
        Assert.Contains("MagicalPortalStart", animator.Triggers);
        // After the sequence, the camera is back at the position it had before the arrival, with
        // size 6, and the vertical rays are hidden.
        World.Run(4f);
        Assert.Equal(cameraHome, camera.transform.position);
        Assert.Equal(6f, camera.orthographicSize);
        Assert.False(portal.VerticalRaysObj.activeSelf);

        // Two idle entries play the portal-out landing only once, clear PortalActive, and leave an
        // IdleIndex between 2 and 4.
        var idle = new CharacterRandomIdleAnim();
        idle.OnStateEnter(animator, default(AnimatorStateInfo), 0);
        idle.OnStateEnter(animator, default(AnimatorStateInfo), 0);
        Assert.Single(animator.Triggers.FindAll(t => t == "PortalOut_Top"));
        Assert.Equal(0, SaveManager.SaveManagerRef.PortalActive);
        Assert.InRange(animator.GetInteger("IdleIndex"), 2, 4);
    }

    [Fact]
    public void ExitTriggerSavesLogsAndLoadsTheNextSceneOnce()
    {
        World.Fresh();
        Level.Managers();
        GameObject[,] tiles = Level.Floor("#", "#", "#");
        Camera camera = Level.MainCamera(Vector3.zero);
        MoveCharacter player = Level.Player<MoveCharacter>();
        // NextSceneIDToLoad is read from the map maker by the exit: crossing it saves 15 as the
        // last played episode scene.
        MapMakerNew map = Level.Map(player, tiles[0, 0].transform.position, camera, m => m.NextSceneIDToLoad = 15);
        var exit = new GameObject("Exit");
        exit.AddComponent<BoxCollider>().isTrigger = true;
        exit.AddComponent<SceneChanger>();
        // The exit trigger sits one unit above tile 1, where the walking player's body passes.
        exit.transform.position = tiles[0, 1].transform.position + Up;
        Host.Step();

        // Walking on past the exit tile crosses its trigger.
        Level.TapTile(tiles[0, 2]);
        World.Run(1.1f);
        Assert.Equal(15, SaveManager.SaveManagerRef.GetLastPlayedEpisodeSceneID());
        // The exit is moved through again after the next scene id is changed to 16. The save must
        // still hold 15, the active scene must be 15, and 0_UNIQUE_FINISHED must appear once, so
        // the exit acts only once.
        map.NextSceneIDToLoad = 16;
        player.transform.position = tiles[0, 0].transform.position + Up;
        Host.Step();
        player.transform.position = tiles[0, 1].transform.position + Up;
        Host.Step();
        World.Run(1f);

        Assert.Equal(15, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(15, SaveManager.SaveManagerRef.GetLastPlayedEpisodeSceneID());
        Assert.Single(GameAnalyticsScript.FlurryAgent.service.LoggedEvents.FindAll(e => e == "0_UNIQUE_FINISHED"));
    }

    [Fact]
    public void GameManagerRecordsTheLevelOnceAndGoesBackToTheMenu()
    {
        string folder = World.Fresh();
        Level.Managers();
        // The first session records level 0 as played. After the reset, the second session finds
        // it in UniquePlayedLevelsSTR and logs 0_VIEW but not 0_UNIQUE_REACHED.
        Host.Step();
        Application.Quit();
        Host.Reset(folder);
        GameManager manager = Level.Managers();
        Host.Step();
        var events = GameAnalyticsScript.FlurryAgent.service.LoggedEvents;
        Assert.Contains("0_VIEW", events);
        Assert.DoesNotContain("0_UNIQUE_REACHED", events);
        Assert.Equal("0", SaveManager.SaveManagerRef.UniquePlayedLevelsSTR[0]);
        // Only the first slot holds a level; the next slot stays empty.
        Assert.Equal(string.Empty, SaveManager.SaveManagerRef.UniquePlayedLevelsSTR[1]);

        // Two resets are issued 0.3 apart. By the end, RotationGroupID is back to -1 and
        // isResetProgressing reports no reset still running.
        GameManager.RotationGroupID = 3;
        manager.ResetRotationGroupID();
        World.Run(0.3f);
        manager.ResetRotationGroupID();
        World.Run(0.3f);
        Assert.Equal(-1, GameManager.RotationGroupID);
        Assert.False(manager.isResetProgressing());

        // A return to the menu after a death loads scene 10 and stores the lie-down flag that the
        // menu's revival reads.
        manager.isPlayerDied = true;
        manager.BackToMenu();
        World.Run(1f);
        Assert.Equal(10, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, SaveManager.SaveManagerRef.isPlayerLieDown);
    }

    [Fact]
    public void CutSceneEndLoadsTheMapsNextSceneOrItsOwn()
    {
        World.Fresh();
        Level.Managers();
        // With a MapMakerNew present, the cut scene loads the map's NextSceneIDToLoad 21 and saves
        // it, not its own NextSceneID 30.
        World.Make<MapMakerNew>("MapMaker", m => { m.NextSceneIDToLoad = 21; m.NpcPlayerPos = new Vector3[0]; });
        World.Make<CutSceneChanger>("CutScene", c => { c.EventNameToListen = "CUT_OVER"; c.NextSceneID = 30; });
        EventManager.TriggerEvent("CUT_OVER");
        World.Run(1f);
        Assert.Equal(21, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(21, SaveManager.SaveManagerRef.GetLastPlayedEpisodeSceneID());

        // With a LevelSelectionManager present, the same event loads the cut scene's own
        // NextSceneID 30.
        World.Make<LevelSelectionManager>("LevelSelection", l => l.SSFPrefab = Level.FaderPrefab());
        World.Make<CutSceneChanger>("CutScene", c => { c.EventNameToListen = "CUT_OVER"; c.NextSceneID = 30; });
        EventManager.TriggerEvent("CUT_OVER");
        World.Run(1f);
        Assert.Equal(30, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void PortalTeleportsThePlayerOnceAndHandsOverTheWalk()
    {
        World.Fresh();
        MoveCharacter player = Level.Stage(new Vector3(1.5f, 0f, 0f), out GameObject[,] tiles, "#.##");
        GameManager manager = GameManager.ManagerRef;
        Portal portal = World.Make<Portal>("Portal", p =>
        {
            p.DestinationObj = tiles[2, 0];
            p.DestinationWalkGameObject = tiles[3, 0];
            p.EventNameToListen = "TELEPORT";
            p.NewMovingType = Portal.NewPlayerMovingStyle.SlowWalk;
        });
        Host.Step();

        // One step after TELEPORT, the player stands on DestinationObj with its art hidden and
        // input locked. The tile it left is expected to be named Cube.
        EventManager.TriggerEvent("TELEPORT");
        Host.Step();
        Assert.Equal(tiles[2, 0].transform.position + Up, player.transform.position);
        Assert.Same(tiles[2, 0], player.StandingFloor);
        Assert.Equal("Cube", tiles[0, 0].name);
        Assert.False(player.PlayerArtObj.activeSelf);
        Assert.True(manager.isPlayerInputRestricted);

        // By 2.1 the art is visible again and the animator's MovingStyle is SlowWalk, which is
        // NewMovingType mapped to the player's enum.
        World.Run(2.1f);
        Assert.True(player.PlayerArtObj.activeSelf);
        Animator animator = player.PlayerArtObj.GetComponent<Animator>();
        Assert.Equal((int)MoveCharacter.PlayerMovingStyle.SlowWalk, animator.GetInteger("MovingStyle"));
        // By 3.3 in all, the player has walked on to DestinationWalkGameObject and input is free.
        World.Run(1.2f);
        Assert.Same(tiles[3, 0], player.StandingFloor);
        Assert.False(manager.isPlayerInputRestricted);

        // A second TELEPORT does nothing: the player stays on tile 3 and isInsidePortal stays
        // false.
        EventManager.TriggerEvent("TELEPORT");
        World.Run(0.5f);
        Assert.Same(tiles[3, 0], player.StandingFloor);
        Assert.False(GameManager.isInsidePortal);
    }
}
