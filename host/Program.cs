// The start: does the engine's part when the game is opened - builds the boot scene (build index 0) and runs it.
using System;
using System.Collections.Generic;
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
        Start(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "game-data"), seconds);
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

        // As a scene loads, every object's fields are set before any Awake runs: the managers wake together.
        var scene = new List<GameObject>();
        T Add<T>() where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            go.SetActive(false);
            scene.Add(go);
            return go.AddComponent<T>();
        }
        Add<SaveManager>();
        Add<LocalizationService>();
        Add<GameAnalyticsScript>();
        Add<AudioSourceManager>();
        Add<BackgroundTimerManager>();
        Add<Purchaser>();
        Advertisment ads = Add<Advertisment>();
        var adsLog = new GameObject("AdsLog");
        adsLog.transform.SetParent(ads.transform);
        ads.TextString = adsLog.AddComponent<UnityEngine.UI.Text>();
        Add<UnityAds>();
        Add<GPGSmanager>();
        Add<LevelSelectionManager>().SSFPrefab = fader;
        Add<LogoPageController>();
        foreach (GameObject go in scene) go.SetActive(true);
    }
}
