/*
 * Checks the game HUD and related scripts: the Play Games button and achievement reports around
 * sign-in, the Escape key in the menu and in a level, the sound, video and full version buttons on
 * a tall screen, and the connection icon that polls a local address. Scenes 10 and 12 are entered
 * with World.InScene and the services built through Store and Level before frames are stepped.
 */
using System;
using System.Net;
using System.Net.Sockets;
using GooglePlayGames;
using GoogleMobileAds.Common;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>Hears the engine's OnApplicationQuit, as a script would.</summary>
public class QuitWatcher : MonoBehaviour
{
    /// <summary>
    /// Stays false until the engine sends OnApplicationQuit, letting the Escape test tell when the
    /// game quits.
    /// </summary>
    public bool quit;
    void OnApplicationQuit() { quit = true; }
}

public class HudTests
{
    [Fact]
    public void SignInHidesThePlayGamesButtonAndReportsAchievements()
    {
        World.Fresh();
        World.InScene(10);
        Store.Services(3, TimeSpan.Zero);
        GameHUD hud = Store.Hud();
        GPGSmanager playGames = World.Make<GPGSmanager>("GPGS");
        GPGSLogin login = World.Make<GPGSLogin>("Login", l => l.GooglePlayButtonUI = new GameObject("LoginButton"));
        Host.Step();
        Assert.True(hud.GooglePlayButtonUI.activeSelf);
        Assert.True(login.GooglePlayButtonUI.activeSelf);
        playGames.SetAchievement(1);
        // Before sign-in, setting an achievement records nothing.
        Assert.Empty(StandInAccount.Progress);

        // Unsigned, the login call only logs its click and the button stays.
        hud.LoginGPGS();
        Assert.True(hud.GooglePlayButtonUI.activeSelf);
        Assert.Contains("GPGS_LOGINCLICKED", GameAnalyticsScript.FlurryAgent.service.LoggedEvents);
        StandInAccount.SignIn();
        hud.LoginGPGS();
        Assert.False(hud.GooglePlayButtonUI.activeSelf);

        playGames.SetAchievement(2);
        playGames.SetAchievement(10);
        playGames.SetAchievement(-1);
        // Of the indices 2, 10 and -1, one achievement ends up recorded, at full progress under
        // ACHIEVEMENT_ID_03.
        Assert.Single(StandInAccount.Progress);
        Assert.Equal(100.0, StandInAccount.Progress["ACHIEVEMENT_ID_03"]);
        // A GPGSLogin created after sign-in hides its button on its first frame.
        GPGSLogin later = World.Make<GPGSLogin>("Login", l => l.GooglePlayButtonUI = new GameObject("LoginButton"));
        Host.Step();
        Assert.False(later.GooglePlayButtonUI.activeSelf);
    }

    [Fact]
    public void EscapeAsksThenQuitsInTheMenuAndLeavesALevel()
    {
        World.Fresh();
        World.InScene(10);
        Store.Services(3, TimeSpan.Zero);
        GameHUD hud = Store.Hud();
        QuitWatcher watcher = World.Make<QuitWatcher>("Watcher");
        Host.Step();
        Host.Key(KeyCode.Escape);
        Host.Step();
        // In the menu a first Escape only shows the quit message, which hides again after 3 s; two
        // presses a frame apart then quit.
        Assert.True(hud.QuitMessageTxt.enabled);
        Assert.False(watcher.quit);
        World.Run(3.1f);
        Assert.False(hud.QuitMessageTxt.enabled);
        Host.Key(KeyCode.Escape);
        Host.Step();
        Host.Key(KeyCode.Escape);
        Host.Step();
        Assert.True(watcher.quit);

        World.Fresh();
        World.InScene(12);
        Level.Managers();
        hud = Store.Hud();
        Host.Step();
        // In a level Escape shows the exit message, and a second press returns to scene 10 after
        // about a second.
        Host.Key(KeyCode.Escape);
        Host.Step();
        Assert.True(hud.LevelExitMessage.activeSelf);
        Host.Key(KeyCode.Escape);
        Host.Step();
        World.Run(1f);
        Assert.Equal(10, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void SoundVideoAndFullVersionButtonsAndTheTallScreenShift()
    {
        World.Fresh();
        World.InScene(10);
        StandInStore.Forget();
        // A 1125 × 2436 screen is the tall case that moves the back button down to y -60.
        Screen.width = 1125;
        Screen.height = 2436;
        SaveManager save = Store.Services(3, TimeSpan.Zero);
        World.Make<AudioSourceManager>("Audio");
        World.Make<Purchaser>("Purchaser");
        Store.Ads();
        EnergyManager energy = Store.Energy();
        GameHUD hud = Store.Hud();
        Vector3 soundAt = hud.SoundButton.transform.position;
        World.Run(0.5f);
        Assert.Equal(new Vector3(0f, -60f, 0f), hud.BackButton.transform.position);
        Assert.Equal("SoundOn", hud.SoundButton.GetComponent<Image>().sprite.name);

        // Each toggle flips the saved sound status between 1 and 0 and swaps the button sprite.
        hud.ToggleSound();
        Assert.Equal(0, save.GetSoundStatus());
        Assert.Equal("SoundOff", hud.SoundButton.GetComponent<Image>().sprite.name);
        Assert.Contains("SOUNDBUTTONCLICKED", GameAnalyticsScript.FlurryAgent.service.LoggedEvents);
        hud.ToggleSound();
        Assert.Equal(1, save.GetSoundStatus());

        // The ad goes out once and the rewarded video icon hides until about 8 s later.
        hud.ShowRewardedAd();
        Assert.Single(StandInAdServer.Shown);
        Assert.False(energy.EnergyRewardeVideoIcon.activeSelf);
        World.Run(8.1f);
        Assert.True(energy.EnergyRewardeVideoIcon.activeSelf);
        Assert.Contains("WATCH_VIDEO_PRESSED_OUTSIDE", GameAnalyticsScript.FlurryAgent.service.LoggedEvents);

        hud.PurchasePack();
        // The call opens the full version panel; PackOnePurchased stays 0.
        Assert.True(hud.BuyFullVersion.activeSelf);
        Assert.Equal(0, save.PackOnePurchased);
    }

    [Fact]
    public void ConnectionIconFollowsTheServerAndRetriesEveryTenSeconds()
    {
        World.Fresh();
        // Port 0 lets the system choose a free port; stopping the probe leaves nothing listening,
        // so the first check fails and shows Off.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        string address = "http://127.0.0.1:" + port + "/";
        InternetCheck check = World.Make<InternetCheck>("InternetCheck", c =>
        {
            c.WifiIcon = new GameObject("Wifi").AddComponent<Image>();
            c.WifiOn = new Sprite { name = "On" };
            c.WifiOff = new Sprite { name = "Off" };
            c.NoInternetConnectionObj = new GameObject("NoInternet");
            c.CheckAddress = address;
        });
        Assert.True(World.Until(() => check.WifiIcon.sprite != null));
        Assert.Equal("Off", check.WifiIcon.sprite.name);
        Assert.True(check.NoInternetConnectionObj.activeSelf);

        using (var server = new HttpListener())
        {
            server.Prefixes.Add(address);
            server.Start();
            // Answers a single request with 204 No Content.
            server.BeginGetContext(r =>
            {
                try { HttpListenerContext c = server.EndGetContext(r); c.Response.StatusCode = 204; c.Response.Close(); }
                catch (Exception) { } // the listener was closed first
            }, null);
            // At 9 s no new check has run and the icon is still Off; just past 10 s the retry
            // reaches the server and turns it On.
            World.Run(9f);
            Assert.Equal("Off", check.WifiIcon.sprite.name);
            World.Run(1.1f);
            Assert.True(World.Until(() => check.WifiIcon.sprite.name == "On"));
            Assert.False(check.NoInternetConnectionObj.activeSelf);
        }
    }
}
