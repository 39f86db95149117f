// The start: does the engine's part when the game is opened - builds the boot scene (build index 0) and runs it.
using System;
using System.Globalization;
using System.IO;
using System.Net;
using Daytime;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
    public static void Main(string[] args)
    {
        float seconds = args.Length > 0 ? float.Parse(args[0], CultureInfo.InvariantCulture) : 0f;
        Start(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "game-data"), seconds);
    }

    /// <summary>
    /// Runs the boot scene on the data folder for the given seconds, or (0) until the routing has loaded the next
    /// scene. Scenes after the boot scene are not built.
    /// </summary>
    public static void Start(string dataFolder, float seconds)
    {
        Host.Reset(dataFolder);
        Debug.Log("Data folder: " + dataFolder);
        // The trusted clock asks the daytime stand-in on this machine.
        DaytimeServer daytime = null;
        try { daytime = DaytimeServer.Start(IPAddress.Loopback); }
        catch (System.Net.Sockets.SocketException e) { Debug.Log("Daytime stand-in not started: " + e.Message); }
        BackgroundTimerManager.servers = new[] { IPAddress.Loopback.ToString() };
        SceneManager.sceneLoaded += (scene, mode) => Debug.Log("Scene loaded: " + scene.buildIndex);
        BuildBootScene();
        if (seconds > 0f) Host.Run(seconds);
        else while (SceneManager.GetActiveScene().buildIndex == 0 && Time.realtimeSinceStartup < 60f) Host.Step();
        Application.Quit();
        daytime?.Dispose();
    }

    static void BuildBootScene()
    {
        // The fader prefab is an asset, not in play: it waits under an inactive holder.
        var prefabs = new GameObject("Prefabs");
        prefabs.SetActive(false);
        var fader = new GameObject("SimpleSceneFader") { tag = "SceneFader" };
        fader.transform.SetParent(prefabs.transform);
        fader.AddComponent<SimpleSceneFader>();

        // As a scene loads, every object's fields are set before any Awake runs.
        GameObject saveManager = Inactive("SaveManager");
        saveManager.AddComponent<SaveManager>();
        GameObject localization = Inactive("LocalizationService");
        localization.AddComponent<LocalizationService>();
        GameObject analytics = Inactive("GameAnalytics");
        analytics.AddComponent<GameAnalyticsScript>();
        GameObject audio = Inactive("AudioSourceManager");
        audio.AddComponent<AudioSourceManager>();
        GameObject timer = Inactive("BackgroundTimerManager");
        timer.AddComponent<BackgroundTimerManager>();
        GameObject purchaser = Inactive("Purchaser");
        purchaser.AddComponent<Purchaser>();
        GameObject ads = Inactive("Advertisment");
        var adsLog = new GameObject("AdsLog");
        adsLog.transform.SetParent(ads.transform);
        ads.AddComponent<Advertisment>().TextString = adsLog.AddComponent<UnityEngine.UI.Text>();
        GameObject unityAds = Inactive("UnityAds");
        unityAds.AddComponent<UnityAds>();
        GameObject playGames = Inactive("GPGSmanager");
        playGames.AddComponent<GPGSmanager>();
        GameObject levelSelection = Inactive("LevelSelectionManager");
        levelSelection.AddComponent<LevelSelectionManager>().SSFPrefab = fader;
        GameObject logoPage = Inactive("LogoPage");
        logoPage.AddComponent<LogoPageController>();
        foreach (GameObject go in new[] { saveManager, localization, analytics, audio, timer, purchaser, ads, unityAds, playGames, levelSelection, logoPage })
            go.SetActive(true);
    }

    static GameObject Inactive(string name)
    {
        var go = new GameObject(name);
        go.SetActive(false);
        return go;
    }
}
