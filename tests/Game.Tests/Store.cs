/*
 * Helpers build the menu objects used by StoreTests. Services starts with World.NewProcess, then
 * sets up SaveManager, analytics, localization and the clock with a chosen energy and start time;
 * the tests call it before the other helpers. Energy, Popup, Hud and Ads create EnergyManager,
 * EnergyIAP, GameHUD and Advertisment, filling their scene references with new GameObjects, Text
 * labels or named sprites.
 */
using System;
using System.Net;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

/// <summary>Builds the menu's energy and store objects as scene 10 holds them.</summary>
static class Store
{
    /// <summary>
    /// Each call makes a new GameObject that holds only a Text.
    /// </summary>
    public static Text Label(string name) => new GameObject(name).AddComponent<Text>();

    /// <summary>SaveManager, analytics, the clock (no time server: the machine's clock) and a fresh store connection.</summary>
    public static SaveManager Services(int energy, TimeSpan sinceStart)
    {
        World.NewProcess();
        // The clock's server list is set to the loopback address before BackgroundTimerManager is
        // created.
        BackgroundTimerManager.servers = new[] { IPAddress.Loopback.ToString() };
        SaveManager save = World.Make<SaveManager>("SaveManager");
        World.Make<GameAnalyticsScript>("Analytics");
        World.Make<LocalizationService>("Localization");
        save.EnergyCount = energy;
        // The saved start is now minus sinceStart in UTC, split into six date and time fields, so
        // any part of sinceStart below one second is dropped. With TimeSpan.Zero, which every
        // StoreTests call passes, the start is the current second.
        DateTime start = DateTime.UtcNow - sinceStart;
        save.Date_Year = start.Year;
        save.Date_Month = start.Month;
        save.Date_Day = start.Day;
        save.Time_Hour = start.Hour;
        save.Time_Minutes = start.Minute;
        save.Time_Seconds = start.Second;
        // The clock is created only after the energy and all six date fields are set.
        World.Make<BackgroundTimerManager>("Clock");
        return save;
    }

    public static EnergyManager Energy() => World.Make<EnergyManager>("EnergyManager", e =>
    {
        e.EnergyBarHudObj = new GameObject("EnergyBar");
        e.OfferwallObj = new GameObject("Offer");
        // The offer object starts inactive.
        e.OfferwallObj.SetActive(false);
        e.TimerText = Label("Timer");
        e.EnergyCountText = Label("EnergyCount");
        e.OfferWallCurrencyText = Label("OfferPrice");
        e.EnergyRewardeVideoIcon = new GameObject("VideoIcon");
        e.EnergyReduceOBj = new GameObject("EnergyReduce");
        e.EnergyReduceOBj.AddComponent<Animator>();
    });

    public static EnergyIAP Popup() => World.Make<EnergyIAP>("EnergyIAP", p =>
    {
        p.Popupobj = new GameObject("StorePopup");
        p.EnergyOfferPopupobj = new GameObject("FreePopup");
        p.TimerText = Label("PopupTimer");
        p.TopTextContent = Label("TopText").gameObject;
        p.NextEnergySectionObj = new GameObject("NextEnergy");
        p.InfoSectionObj = new GameObject("Info");
        p.InfoSectionObj.SetActive(false);
        // The sprite names are what StoreTests compares against the popup's image after ShowPopup.
        p.EthanImageExpressions = new[] { new Sprite { name = "Happy" }, new Sprite { name = "Tired" } };
        p.EthanImage = new GameObject("Ethan").AddComponent<Image>();
        p.InfiniteCurrencyOriginalText = Label("OriginalPrice");
        p.InfiniteCurrencyText = Label("Price");
    });

    public static GameHUD Hud() => World.Make<GameHUD>("HUD", h =>
    {
        h.BackButton = new GameObject("Back");
        h.NextButton = new GameObject("Next");
        h.SoundButton = new GameObject("Sound");
        h.SoundButton.AddComponent<Image>();
        h.GemButton = new GameObject("Gem");
        h.SoundOnSprite = new Sprite { name = "SoundOn" };
        h.SoundOFFSprite = new Sprite { name = "SoundOff" };
        h.QuitMessageTxt = Label("QuitMessage");
        // The quit message starts disabled.
        h.QuitMessageTxt.enabled = false;
        h.LevelExitMessage = new GameObject("LevelExit");
        h.GooglePlayButtonUI = new GameObject("GooglePlay");
        h.BuyFullVersion = new GameObject("BuyFullVersion");
    });

    public static Advertisment Ads()
    {
        World.Make<UnityAds>("UnityAds");
        // The ads object gets its own log label; StoreTests reads that label's text to see the
        // load callbacks.
        return World.Make<Advertisment>("Ads", a => a.TextString = Label("AdsLog"));
    }
}
