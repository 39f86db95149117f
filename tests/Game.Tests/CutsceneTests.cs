/*
 * Plays the end-of-level sequences through raised events, taps and simulated time: the gem pillar,
 * the magic portal, the final level and the red-women dragon. Each test checks camera moves,
 * animator triggers, audio clip names, save progress, achievement progress and analytics events.
 * Stage sets up the shared managers, a signed-in account, the GPGS manager and a camera with
 * pan-zoom. It then builds a MapMakerNew, either bare or placing a player on tiles. Events lists
 * what the Flurry agent logged, and StandInAccount.Progress holds achievement progress by id.
 */
using GooglePlayGames;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class CutsceneTests
{
    static readonly Vector3 Up = new Vector3(0f, 1f, 0f);
    static System.Collections.Generic.List<string> Events => GameAnalyticsScript.FlurryAgent.service.LoggedEvents;

    /// <summary>Managers, a signed-in Play Games account, a camera with its pan-zoom, and the map maker.</summary>
    static Camera Stage(out MapMakerNew map, MoveCharacter player = null, GameObject[,] tiles = null)
    {
        Level.Managers();
        StandInAccount.SignIn();
        World.Make<GPGSmanager>("GPGS");
        Camera camera = Level.MainCamera(Vector3.zero);
        camera.gameObject.AddComponent<PanZoomCamera>();
        // Without a player the map gets only the camera and empty NPC arrays; with one, Level.Map
        // places the player on tile (0,0).
        map = player == null
            ? World.Make<MapMakerNew>("MapMaker", m => { m.MainCameraObj = camera.gameObject; m.NpcPlayerPos = new Vector3[0]; m.NPC_OBJ = new GameObject[0]; })
            : Level.Map(player, tiles[0, 0].transform.position, camera);
        return camera;
    }

    static ParticleSystem Particles(string name) => new GameObject(name).AddComponent<ParticleSystem>();

    [Fact]
    public void GemPillarUnravelsOnceAndTheGemCutsceneEndsTheLevel()
    {
        World.Fresh();
        // The test runs in scene 14 with level number 3, three levels unlocked and level 3 last
        // played. Finishing is later expected to raise the unlock count to 4 and save scene 15 as
        // the last played episode scene.
        World.InScene(14);
        AudioClipCollection clips = Level.Clips();
        GameObject[,] tiles = Level.Floor("##");
        MoveCharacter player = Level.Player<MoveCharacter>();
        Camera camera = Stage(out MapMakerNew map, player, tiles);
        map.MyLevelNumber = 3;
        SaveManager.SaveManagerRef.SetNumberOfLevelUnlocked(3);
        SaveManager.SaveManagerRef.SetLastPlayedLevel(3);
        map.NextSceneIDToLoad = 15;
        var keyObj = new GameObject("KeyPillar");
        // The pillar is built inactive and activated once every field is set, so
        // GemCollectionManager wakes with its animator, sound, particles and settings in place.
        keyObj.SetActive(false);
        keyObj.transform.position = tiles[1, 0].transform.position;
        keyObj.AddComponent<Animator>();
        Level.Sound(keyObj, clips);
        GemCollectionManager gem = keyObj.AddComponent<GemCollectionManager>();
        gem.CamTargetPosition = new Vector3(3f, 20f, 3f);
        gem.CamZoomValue = 4;
        gem.GemObject = new GameObject("Gem");
        gem.GemObject.AddComponent<MeshRenderer>();
        gem.GemCollectionEffect = new GameObject("GemEffect");
        gem.GemCollectionEffect.SetActive(false);
        gem.RaysParticle = Particles("Rays");
        gem.GreenGlowParticle = Particles("Glow");
        gem.GemCollectedTriggerStr = "GEM_TAKEN";
        gem.SceneChangeDelay = 2f;
        keyObj.SetActive(true);
        World.Make<GemPillarTrigger>("GemTrigger", t => { t.EventNameToListen = "GEM_PILLAR"; t.gameObject.AddComponent<BoxCollider>().isTrigger = true; t.transform.position = new Vector3(0f, 0f, 9f); });
        bool taken = false;
        EventManager.StartListening("GEM_TAKEN", () => taken = true);
        Host.Step();

        // Raising the event twice gives one UnravelKey and the gate sound. 3.1 s later the clip
        // changes and the glow particles are playing.
        EventManager.TriggerEvent("GEM_PILLAR");
        EventManager.TriggerEvent("GEM_PILLAR");
        Assert.Equal(new[] { "UnravelKey" }, keyObj.GetComponent<Animator>().Triggers);
        Assert.Equal("GateOpenClose", keyObj.GetComponent<AudioSource>().clip.name);
        Assert.True(gem.RaysParticle.isPlaying);
        World.Run(3.1f);
        Assert.Equal("WhenKeyPillariscomingout", keyObj.GetComponent<AudioSource>().clip.name);
        Assert.True(gem.GreenGlowParticle.isPlaying);

        // Before the key pillar's animation makes the gem available, its tile holds nothing to collect.
        Level.TapTile(tiles[1, 0]);
        World.Run(1.1f);
        Assert.NotEqual(gem.CamTargetPosition, camera.transform.position);
        Level.TapTile(tiles[0, 0]);
        World.Run(1.1f);
        // After SetAsGemAvailable, the walk onto the pillar tile moves the camera to
        // CamTargetPosition with orthographic size 4 and raises GEM_TAKEN.
        gem.SetAsGemAvailable();
        Level.TapTile(tiles[1, 0]);
        World.Run(1.1f);
        Assert.Equal(gem.CamTargetPosition, camera.transform.position);
        Assert.Equal(4f, camera.orthographicSize);
        Assert.True(taken);
        // 1.1 s later the achievement is at 100 and the effect is shown. The gem's renderer is
        // off, analytics has logged scene 14's completion, and the save holds scene 15 and four
        // unlocked levels.
        World.Run(1.1f);
        Assert.Equal(100.0, StandInAccount.Progress["ACHIEVEMENT_ID_03"]);
        Assert.True(gem.GemCollectionEffect.activeSelf);
        Assert.False(gem.GemObject.GetComponent<MeshRenderer>().enabled);
        Assert.Equal("GemCollection", keyObj.GetComponent<AudioSource>().clip.name);
        Assert.Contains("14_COMPLETED", Events);
        Assert.Contains("14_UNIQUE_FINISHED", Events);
        Assert.Equal(15, SaveManager.SaveManagerRef.GetLastPlayedEpisodeSceneID());
        Assert.Equal(4, SaveManager.SaveManagerRef.GetNumberOfLevelUnlocked());
        Assert.Equal(14, SceneManager.GetActiveScene().buildIndex);
        // Scene 14 stays active until the 2 s SceneChangeDelay has passed. The scene then loaded
        // is 10, not NextSceneIDToLoad 15, which is only saved as the last played episode scene.
        World.Run(2.6f);
        Assert.Equal(10, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void PlayerOnThePortalTileEndsTheLevelThroughTheMagicPortal()
    {
        World.Fresh();
        World.InScene(16);
        AudioClipCollection clips = Level.Clips();
        GameObject[,] tiles = Level.Floor("##");
        MoveCharacter player = Level.Player<MoveCharacter>();
        var events = player.PlayerArtObj.AddComponent<PlayerAnimationEventRegister>();
        Camera camera = Stage(out MapMakerNew map, player, tiles);
        // In this path NextSceneIDToLoad 17 is the scene actually loaded at the end.
        map.NextSceneIDToLoad = 17;
        GameHUD hud = Store.Hud();
        var portalObj = new GameObject("PortalIn");
        portalObj.SetActive(false);
        portalObj.transform.position = tiles[1, 0].transform.position;
        Level.Sound(portalObj, clips);
        MagicalPortalInManager portal = portalObj.AddComponent<MagicalPortalInManager>();
        portal.CamTargetPosition = new Vector3(1f, 15f, 0f);
        portal.CamZoomValue = 3;
        portal.CamTravelTime = 1f;
        portal.MainPortalEffectObj = new GameObject("PortalEffect");
        portal.VerticalRaysObj = new GameObject("Rays");
        portal.VerticalRaysObj.SetActive(false);
        portal.EffectHiddingPlayerObj = new GameObject("HidingEffect");
        portal.EffectHiddingPlayerObj.SetActive(false);
        portalObj.SetActive(true);
        Host.Step();

        // Standing on the portal tile locks player input, hides the HUD back button and shows the
        // vertical rays.
        Level.TapTile(tiles[1, 0]);
        World.Run(1.1f);
        Host.Step();
        Assert.True(GameManager.ManagerRef.isPlayerInputRestricted);
        Assert.False(hud.BackButton.activeSelf);
        Assert.True(portal.VerticalRaysObj.activeSelf);
        // With CamTravelTime at 1 s the camera reaches CamTargetPosition within 1.2 s. The
        // air-lock sound and MagicalPortalEnd trigger follow.
        World.Run(1.2f);
        Assert.Equal(new Vector3(1f, 15f, 0f), camera.transform.position);
        Assert.Equal("PortalIn_AirLock", portalObj.GetComponent<AudioSource>().clip.name);
        Assert.Contains("MagicalPortalEnd", player.PlayerArtObj.GetComponent<Animator>().Triggers);

        // The player's portal-in animation event shows the hiding effect and plays the PortalIn
        // clip. 0.3 s later the player art is off, PortalActive is saved as 1 and the main effect
        // is off.
        events.PlayerPortalInOverEvent();
        Assert.True(portal.EffectHiddingPlayerObj.activeSelf);
        Assert.Equal("PortalIn", portalObj.GetComponent<AudioSource>().clip.name);
        World.Run(0.3f);
        Assert.False(player.PlayerArtObj.activeSelf);
        Assert.Equal(1, SaveManager.SaveManagerRef.PortalActive);
        Assert.False(portal.MainPortalEffectObj.activeSelf);
        // Scene 16 is still active 4.9 s after the event, and scene 17 is loaded by 5.9 s, with
        // the unique-finish event logged for 16.
        World.Run(4.6f);
        Assert.Equal(16, SceneManager.GetActiveScene().buildIndex);
        World.Run(1f);
        Assert.Equal(17, SceneManager.GetActiveScene().buildIndex);
        Assert.Contains("16_UNIQUE_FINISHED", Events);
    }

    [Fact]
    public void FinalLevelKeepsTheGemRestoresColourAndWakesTheDragons()
    {
        World.Fresh();
        Camera camera = Stage(out MapMakerNew map);
        // Level 11 with 11 levels unlocked is expected to reach 12 unlocked once the gem is kept.
        map.MyLevelNumber = 11;
        SaveManager.SaveManagerRef.SetNumberOfLevelUnlocked(11);
        var gemObj = new GameObject("FinalGem");
        gemObj.AddComponent<Animator>();
        FinalLevelManager final = World.Make<FinalLevelManager>("FinalLevel", f =>
        {
            f.gameObject.AddComponent<Animator>();
            f.CamTargetPosition = new Vector3(0f, 30f, 5f);
            f.CamZoomValue = 9;
            f.GemObject = gemObj;
            f.GemCollectionEffect = new GameObject("Collected");
            f.GemReceivedEffect = new GameObject("Received");
            f.DragonReviewEffect = new GameObject("Review");
            f.DragonReviewEffect.SetActive(false);
            f.EventNameToListen = "FINAL_GEM";
            f.EventNameGemAnimOver = "GEM_ANIM_OVER";
            f.TriggerGemKept = "GEM_KEPT";
            f.TriggerRefreshEvent = "REFRESH";
        });
        // fired records the order in which GEM_KEPT and REFRESH arrive.
        var fired = new System.Collections.Generic.List<string>();
        EventManager.StartListening("GEM_KEPT", () => fired.Add("GEM_KEPT"));
        EventManager.StartListening("REFRESH", () => fired.Add("REFRESH"));
        var gone = new GameObject("Gone");
        gone.AddComponent<MeshRenderer>();
        var painted = new GameObject("Wall");
        MeshRenderer wall = painted.AddComponent<MeshRenderer>();
        var dragonBody = new GameObject("DragonBody");
        dragonBody.AddComponent<SkinnedMeshRenderer>();
        var newSkin = new Material { name = "Revived" };
        World.Make<FinalLevelColor>("Colour", c => { c.EventNameToListen = "COLOUR"; c.DragonObj = new[] { dragonBody }; c.DragonNewMaterial = newSkin; });
        // The flock holds two child dragons with animators; those animators are off after the
        // first Step until DRAGONS is raised.
        GameObject flock = World.Make<FinalLevel_DragonController>("Dragons", f =>
        {
            f.AnimatorEnableEventName = "DRAGONS";
            for (int i = 0; i < 2; i++)
            {
                var d = new GameObject("Dragon" + i);
                d.AddComponent<Animator>();
                d.transform.SetParent(f.transform, false);
            }
        }).gameObject;
        Host.Step();
        Assert.False(gemObj.activeSelf);
        Assert.False(flock.transform.GetChild(1).GetComponent<Animator>().enabled);

        // FINAL_GEM puts the camera on the target by the next Step. 1.1 s later the gem is active
        // and has received AnimGems.
        EventManager.TriggerEvent("FINAL_GEM");
        Host.Step();
        Assert.Equal(final.CamTargetPosition, camera.transform.position);
        World.Run(1.1f);
        Assert.True(gemObj.activeSelf);
        Assert.Contains("AnimGems", gemObj.GetComponent<Animator>().Triggers);
        // Within 1.1 s of GEM_ANIM_OVER the achievement is full, GEM_KEPT is raised and the unlock
        // count rises. REFRESH comes only after another 7 s, together with the review effect and
        // the camera back near 20 units above the origin.
        EventManager.TriggerEvent("GEM_ANIM_OVER");
        World.Run(1.1f);
        Assert.Equal(100.0, StandInAccount.Progress["ACHIEVEMENT_ID_09"]);
        Assert.Equal(new[] { "GEM_KEPT" }, fired);
        Assert.Equal(12, SaveManager.SaveManagerRef.GetNumberOfLevelUnlocked());
        World.Run(7f);
        Assert.True(final.DragonReviewEffect.activeSelf);
        Assert.Equal(new[] { "GEM_KEPT", "REFRESH" }, fired);
        World.Near(Vector3.zero + new Vector3(0f, 20f, 0f), camera.transform.position);

        // An object destroyed since the start is passed over by the fade.
        Object.Destroy(gone);
        // COLOUR swaps the dragon's skin material at once. The wall's _AmbientPower starts between
        // -0.5 and -0.4 on the next Step and rises to about 0 within 1.1 s.
        EventManager.TriggerEvent("COLOUR");
        Assert.Same(newSkin, dragonBody.GetComponent<SkinnedMeshRenderer>().material);
        Host.Step();
        Assert.InRange(wall.material.GetFloat("_AmbientPower"), -0.5f, -0.4f);
        World.Run(1.1f);
        Assert.InRange(wall.material.GetFloat("_AmbientPower"), 0f, 0.02f);

        // DRAGONS turns on the animators that started disabled, checked here on the second child.
        EventManager.TriggerEvent("DRAGONS");
        Assert.True(flock.transform.GetChild(1).GetComponent<Animator>().enabled);
    }

    [Fact]
    public void RedWomenDragonWalksToItsTargetAndThrowsFire()
    {
        World.Fresh();
        World.Make<SaveManager>("SaveManager");
        AudioClipCollection clips = Level.Clips();
        var target = new GameObject("Target");
        target.transform.position = new Vector3(40f, 9f, 0f);
        var fireBall = new GameObject("FireBall");
        fireBall.SetActive(false);
        fireBall.AddComponent<Rigidbody>().useGravity = false;
        var dragonObj = new GameObject("Dragon");
        dragonObj.SetActive(false);
        dragonObj.AddComponent<Animator>();
        Level.Sound(dragonObj, clips);
        DragonBehaviourRedWomenFinal dragon = dragonObj.AddComponent<DragonBehaviourRedWomenFinal>();
        dragon.DragonObj = dragonObj;
        dragon.TargetDestinationToWalk = target;
        dragon.FireBall = fireBall;
        dragon.FirePoint = new GameObject("FirePoint").transform;
        dragon.DestinationFireTransform = new GameObject("Aim").transform;
        dragon.DestinationFireTransform.position = new Vector3(0f, 0f, 10f);
        dragon.EventNameToStartWalk = "WALK";
        dragon.EventNameToAttack = "FIRE";
        dragonObj.SetActive(true);
        // After the first Step the walk target's height, set at 9, reads 0.
        Host.Step();
        Assert.Equal(0f, target.transform.position.y);

        // WALK sets isWalk. Within 10 s the dragon stops between x 35 and 40 near the target at x
        // 40 and clears isWalk.
        EventManager.TriggerEvent("WALK");
        Assert.True(dragonObj.GetComponent<Animator>().GetBool("isWalk"));
        World.Run(10f);
        Assert.False(dragonObj.GetComponent<Animator>().GetBool("isWalk"));
        Assert.InRange(dragonObj.transform.position.x, 35f, 40f);

        // FIRE shows the fireball, sets the attack trigger and plays the throw clip. Half a second
        // later the ball has moved past z 0 toward the aim at z 10.
        EventManager.TriggerEvent("FIRE");
        Assert.True(fireBall.activeSelf);
        Assert.Contains("isAttack", dragonObj.GetComponent<Animator>().Triggers);
        Assert.Equal("DragonFireThrow", dragonObj.GetComponent<AudioSource>().clip.name);
        World.Run(0.5f);
        Assert.True(fireBall.transform.position.z > 0f);
    }
}
