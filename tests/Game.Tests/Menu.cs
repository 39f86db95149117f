/*
 * Assembles the main menu scene from code for menu tests. Build creates the services, managers,
 * camera, a flat row of tiles, the menu character, its map maker, its walk markers and one pillar
 * for each requested level, then returns the MainMenuController wired to them. Pillars, markers
 * and play buttons share one spacing of 5 units along x. Pillar n stands at x = 5(n - 1), its
 * marker is floor tile 5(n - 1), and its play button is 2 units above it, which is the point
 * TapPlayButton taps.
 */
using System;
using UnityEngine;

/// <summary>Builds the main menu (scene 10) as its scene holds it: pillars with tiles, the menu character, the camera.</summary>
static class Menu
{
    /// <summary>
    /// Builds pillar number on an inactive object, so every PillarManager and PillarColor field is
    /// set before the components run. For example, pillar 3 stands at x = 10, has its two tiles at
    /// (10, -3, 1) and (10, -3, 2), and has its play button at local (0, 2, 0).
    /// </summary>
    public static PillarManager Pillar(int number)
    {
        var go = new GameObject("Pillar" + number);
        go.SetActive(false);
        go.transform.position = new Vector3(5f * (number - 1), 0f, 0f);
        // The sound source is added before PillarManager so that it is already present when the
        // pillar activates.
        Level.Sound(go, Level.Clips());
        PillarManager pillar = go.AddComponent<PillarManager>();
        pillar.PillarNumber = number;
        pillar.Gems = new GameObject("Gems");
        pillar.GemUnlockEffect = new GameObject("GemEffect").AddComponent<ParticleSystem>();
        pillar.LevelNumberText = new GameObject("Number");
        pillar.LevelNumberText.AddComponent<TextMesh>();
        pillar.ChapterDescText = new GameObject("Chapter");
        pillar.ChapterDescText.AddComponent<TextMesh>();
        pillar.PillarUnlockEffect = new GameObject("UnlockEffect");
        pillar.PillarUnlockEffect.SetActive(false);
        var tiles = new GameObject("Tiles");
        tiles.transform.SetParent(go.transform, false);
        TileManager tileManager = tiles.AddComponent<TileManager>();
        tileManager.Destination_Y = 0f;
        tileManager.Tiles = new GameObject[2];
        for (int i = 0; i < 2; i++)
        {
            tileManager.Tiles[i] = new GameObject("Tile" + i);
            tileManager.Tiles[i].AddComponent<Tile>();
            tileManager.Tiles[i].transform.position = new Vector3(go.transform.position.x, -3f, i + 1f);
        }
        pillar.TileManagerObj = tiles;
        var button = new GameObject("PlayButton") { tag = "PlayButton" };
        button.transform.SetParent(go.transform, false);
        button.transform.localPosition = new Vector3(0f, 2f, 0f);
        button.AddComponent<BoxCollider>();
        button.AddComponent<MeshRenderer>();
        button.AddComponent<LevelNumber>();
        PillarColor colour = go.AddComponent<PillarColor>();
        colour.ThemeDependentObjs = new[] { go };
        go.AddComponent<MeshRenderer>();
        colour.PlayButtonObj = button;
        go.SetActive(true);
        return pillar;
    }

    /// <summary>The whole menu with the given number of pillars; returns its controller.</summary>
    public static MainMenuController Build(int pillars, Action<SaveManager> save = null)
    {
        World.InScene(10);
        // The services are kept across scenes: a second visit in the same run finds them.
        if (SaveManager.SaveManagerRef == null) Store.Services(3, TimeSpan.Zero).SetMainMenuIntialSceneStatus(1);
        // The save callback runs after the services exist and before any menu object that reads
        // the save is made.
        save?.Invoke(SaveManager.SaveManagerRef);
        World.Make<GameManager>("GameManager");
        World.Make<InputManager>("InputManager");
        World.Make<LevelSelectionManager>("LevelSelection", l => l.SSFPrefab = Level.FaderPrefab());
        World.Make<ObjectShakeController>("Shake", o => o.originalShakeDuration = 1f);
        Store.Ads();
        Store.Popup();
        Camera camera = Level.MainCamera(Vector3.zero);
        camera.orthographicSize = 8f;
        // One tile for every 5 units per pillar, so the row reaches the last pillar's marker. Two
        // pillars give 10 tiles, with markers at columns 0 and 5.
        var floor = Level.Floor(new string('#', 5 * pillars));
        MoveCharacter character = Level.Player<MainMenu_MoveCharacter>("MenuCharacter");
        World.Make<MainMenuMapMakerNew>("MenuMapMaker", m =>
        {
            Level.Sound(m.gameObject, Level.Clips());
            m.MainPlayerObj = character.gameObject;
            m.MapPlayerPos = floor[0, 0].transform.position;
            m.CameraObj = camera.gameObject;
            m.PlayerLyingReviewEffect = new GameObject("LyingEffect").AddComponent<ParticleSystem>();
        });
        var markers = new GameObject[pillars];
        // Marker i is the tile under pillar i + 1, so MenuPlayerController walks the character to
        // x = 5i.
        for (int i = 0; i < pillars; i++) markers[i] = floor[5 * i, 0];
        World.Make<MenuPlayerController>("MenuPlayer", m => { m.PlayerObj = character.gameObject; m.LevelDestinationGameObjects = markers; });
        var pillarObjects = new GameObject[pillars];
        for (int i = 0; i < pillars; i++) pillarObjects[i] = Pillar(i + 1).gameObject;
        return World.Make<MainMenuController>("MainMenu", m =>
        {
            Level.Sound(m.gameObject, Level.Clips());
            m.InitalSceneOverEventName = "INTRO_SCENE_OVER";
            m.InitalPillarTriggerFTUE = new GameObject("FTUETrigger");
            m.GameTitleTextObj = new GameObject("Title");
            m.GameTitleTextObj.SetActive(false);
            m.RateUsPopUpObj = new GameObject("RateUs");
            m.PillarObjects = pillarObjects;
        });
    }

    /// <summary>
    /// Taps the world point of the given pillar's play button; pillar 2 gives (5, 2, 0).
    /// </summary>
    public static void TapPlayButton(int pillar) => Level.Tap(new Vector3(5f * (pillar - 1), 2f, 0f));
}
