/*
 * Drives the main menu through helper-built worlds and checks what pillar taps, seeded save data
 * and elapsed time lead to. Each test calls World.Fresh, builds the menu with Menu.Build and,
 * where given, a callback that sets SaveManager values, and steps once. It then taps, fires events
 * or runs time before asserting on the active build index, saved values, clip names and object
 * activity. Static GameManager fields are set by hand around two tests so one test's values do not
 * reach the next.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class MenuTests
{
    /// <summary>
    /// Energy value the save must hold once the free energy offer has shown to a player with zero
    /// energy.
    /// </summary>
    const int Full = 1997997997;

    [Fact]
    public void TappingAnUnlockedPillarStartsItsLevel()
    {
        World.Fresh();
        MainMenuController menu = Menu.Build(3, s => { s.SetNumberOfLevelUnlocked(2); s.SetFTUEStatus(1); s.IsAnyPurchaseHappenedEver = 1; });
        // Cleared so the Assert.Same after the second tap can only pass if that tap set the walk
        // target, not a value left by an earlier test.
        GameManager.DestWalkObj = null;
        Host.Step();
        SaveManager save = SaveManager.SaveManagerRef;

        // Play button 3, with two levels unlocked, is checked after one second of simulated time:
        // build index 10 is active and the save reports level 1 as last played.
        Menu.TapPlayButton(3);
        World.Run(1f);
        Assert.Equal(10, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(1, save.GetLastPlayedLevel());

        // Unlike the first tap, the save values, tap sound, walk target and free input are all
        // checked at once, while the load of index 11 is checked only after another second.
        Menu.TapPlayButton(2);
        Assert.Equal(2, save.GetLastPlayedLevel());
        Assert.Equal(13, save.GetMainMenuSelectedSceneID());
        Assert.Equal("MenuPillarTap", menu.GetComponent<AudioSource>().clip.name);
        Assert.Same(MenuPlayerController.MenuPlayerRef.LevelDestinationGameObjects[1], GameManager.DestWalkObj);
        Assert.False(MainMenu_MoveCharacter.isMenuPlayerInputRestricted);
        World.Run(1f);
        Assert.Equal(11, SceneManager.GetActiveScene().buildIndex);
        // Static flag written back to false so later tests do not inherit it.
        GameManager.isPlayerInDestinationPortal = false;
    }

    [Fact]
    public void WithoutEnergyTheFreeOfferOrTheStoreShowsUnlessInfinite()
    {
        // Three fresh worlds with zero energy. With two levels unlocked the free offer shows and
        // the energy becomes Full. With three the store popup shows yet index 10 still loads. With
        // the infinite pack the lie-down value is cleared and index 11 loads.
        World.Fresh();
        Menu.Build(3, s => { s.SetNumberOfLevelUnlocked(2); s.EnergyCount = 0; });
        Host.Step();
        Menu.TapPlayButton(1);
        Assert.True(EnergyIAP.EnergyIAPref.EnergyOfferPopupobj.activeSelf);
        Assert.Equal(Full, SaveManager.SaveManagerRef.EnergyCount);

        World.Fresh();
        Menu.Build(3, s => { s.SetNumberOfLevelUnlocked(3); s.EnergyCount = 0; });
        Host.Step();
        Menu.TapPlayButton(1);
        Assert.True(EnergyIAP.EnergyIAPref.Popupobj.activeSelf);
        World.Run(1f);
        Assert.Equal(10, SceneManager.GetActiveScene().buildIndex);

        World.Fresh();
        Menu.Build(3, s => { s.SetNumberOfLevelUnlocked(3); s.EnergyCount = 0; s.InfinitePackPurchased = 1; s.isPlayerLieDown = 1; });
        Host.Step();
        Menu.TapPlayButton(1);
        Assert.Equal(0, SaveManager.SaveManagerRef.isPlayerLieDown);
        World.Run(1f);
        Assert.Equal(11, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void MenuEntryRunsTheIntroOnceShowsTheTitleAndTheInterstitial()
    {
        // The save folder is kept so Host.Reset can start a second session on the same saved data.
        string folder = World.Fresh();
        // With intro status 0 the first pillar starts at y -12 and the tutorial trigger is active;
        // INTRO_SCENE_OVER then stores status 1, hides the title and shows no ad.
        MainMenuController menu = Menu.Build(2, s => s.SetMainMenuIntialSceneStatus(0));
        Host.Step();
        Assert.Equal(-12f, menu.PillarObjects[0].transform.position.y);
        Assert.True(menu.InitalPillarTriggerFTUE.activeSelf);
        EventManager.TriggerEvent("INTRO_SCENE_OVER");
        Assert.Equal(1, SaveManager.SaveManagerRef.GetMainMenuIntialSceneStatus());
        Assert.False(menu.GameTitleTextObj.activeSelf);
        Assert.Empty(UnityEngine.Advertisements.Advertisement.Shown);
        // Written before quitting so the second session starts from a finished tutorial.
        SaveManager.SaveManagerRef.SetFTUEStatus(1);
        Application.Quit();

        // A later session after the tutorial: the title shows once in the run, and non-buyers see the interstitial.
        Host.Reset(folder);
        menu = Menu.Build(2);
        // While the video placement is listed as loading, half a second passes with no ad shown;
        // clearing it and stepping once is what lets the interstitial appear.
        UnityEngine.Advertisements.Advertisement.Loading.Add("video");
        World.Run(0.5f);
        Assert.Equal(0f, menu.PillarObjects[0].transform.position.y);
        Assert.False(menu.InitalPillarTriggerFTUE.activeSelf);
        Assert.True(menu.GameTitleTextObj.activeSelf);
        // The interstitial waits for its own placement.
        Assert.Empty(UnityEngine.Advertisements.Advertisement.Shown);
        UnityEngine.Advertisements.Advertisement.Loading.Clear();
        Host.Step();
        Assert.Contains("video", UnityEngine.Advertisements.Advertisement.Shown);
        menu = Menu.Build(2);
        Host.Step();
        Assert.False(menu.GameTitleTextObj.activeSelf);
    }

    [Fact]
    public void NewLevelUnlockRaisesTilesPansAndRecolours()
    {
        World.Fresh();
        MainMenuController menu = Menu.Build(4, s => { s.SetNumberOfLevelUnlocked(3); s.SetLastPlayedLevel(2); s.IsNewLevelUnlockMenuSeq = true; });
        var cameraObj = Camera.main.gameObject;
        // The camera is switched off while MainMenuCameraTouch and its music, wind and arrow
        // fields are set, because Unity defers Awake and OnEnable on inactive objects; activating
        // it afterwards starts the component with those fields filled.
        cameraObj.SetActive(false);
        MainMenuCameraTouch touch = cameraObj.AddComponent<MainMenuCameraTouch>();
        foreach (string music in new[] { "LastMusic", "FirstMusic", "Wind" })
        {
            var m = new GameObject(music);
            m.SetActive(false);
            Level.Sound(m, Level.Clips());
            m.SetActive(true);
        }
        touch.LastPartGameMusicObj = GameObject.Find("LastMusic");
        touch.FirstPartGameMusicObj = GameObject.Find("FirstMusic");
        touch.WindBackgroundMusicObj = GameObject.Find("Wind");
        touch.FTUEArrowUI = new GameObject("Arrow");
        cameraObj.SetActive(true);
        Host.Step();
        PillarManager second = menu.PillarObjects[1].GetComponent<PillarManager>(), third = menu.PillarObjects[2].GetComponent<PillarManager>();
        TileManager secondTiles = second.TileManagerObj.GetComponent<TileManager>();
        Assert.Equal(0f, menu.PillarObjects[0].GetComponent<PillarManager>().TileManagerObj.GetComponent<TileManager>().Tiles[0].transform.position.y);
        Assert.True(second.Gems.activeSelf);
        Assert.True(second.GemUnlockEffect.isPlaying);
        Assert.True(third.PillarUnlockEffect.activeSelf);
        Assert.NotEqual(new Vector3(1f, 0f, 0f), ObjectShakeController.ObjectShakeRef.transform.localPosition);
        Assert.Equal((Color)new Color32(86, 168, 195, 0), third.GetComponent<MeshRenderer>().material.GetColor("_MainColor"));
        Assert.Equal("2", second.LevelNumberText.GetComponent<TextMesh>().text);
        Assert.Equal("Surprise", second.ChapterDescText.GetComponent<TextMesh>().text);
        // Timeline of the unlock sequence. By 3.1 s the second pillar plays its rising sound. By
        // 5.3 s its second tile is level while the third pillar's first tile sits at -3. By 7.5 s
        // the camera has panned to x 10, the walk target is destination 2, the flag is cleared,
        // the third pillar has its new colour and the rate-us popup is open.
        World.Run(3.1f);
        Assert.Equal("MainMenuPillarComingOut", second.GetComponent<AudioSource>().clip.name);
        World.Run(2.2f);
        Assert.Equal(0f, secondTiles.Tiles[1].transform.position.y);
        Assert.Equal(-3f, third.TileManagerObj.GetComponent<TileManager>().Tiles[0].transform.position.y);
        World.Run(2.2f);
        Assert.Equal(10f, cameraObj.transform.position.x);
        Assert.Same(MenuPlayerController.MenuPlayerRef.LevelDestinationGameObjects[2], GameManager.DestWalkObj);
        Assert.False(SaveManager.SaveManagerRef.IsNewLevelUnlockMenuSeq);
        Assert.Equal((Color)new Color32(255, 220, 107, 0), third.GetComponent<MeshRenderer>().material.GetColor("_MainColor"));
        Assert.Equal("GemCollection", menu.GetComponent<AudioSource>().clip.name);
        Assert.True(menu.RateUsPopUpObj.activeSelf);

        // Clicking rate-us closes the popup, stores 1 and logs the event through the Flurry
        // agent's service.
        menu.RateUsClicked();
        Assert.False(menu.RateUsPopUpObj.activeSelf);
        Assert.Equal(1, SaveManager.SaveManagerRef.GetRateUS());
        Assert.Contains("RATEUS_CLICKED_POPUP", GameAnalyticsScript.FlurryAgent.service.LoggedEvents);
        GameManager.isPlayerInDestinationPortal = false;
    }
}
