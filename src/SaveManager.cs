using System;
using UnityEngine;

/// <summary>
/// The player's progress and settings, saved with PlayerPrefs. It lives in the boot scene and is kept
/// across scenes; every other script reaches it through SaveManagerRef.
/// </summary>
public class SaveManager : MonoBehaviour
{
    public static SaveManager SaveManagerRef = null;

    // The energy cap that EnergyManager shows as Full.
    public const int EnergyFull = 1997997997;
    // One slot for each scene in the build; free slots hold an empty string.
    private const int UniqueLevelSlots = 40;
    private const char SlotSeparator = '|';

    // Kept for this run only.
    public bool isMainMenuGameTitleShown = false;
    public bool isServerTimeInitialized = false;

    public string[] UniquePlayedLevelsSTR;
    public string[] UniqueFinishedLevelsSTR;

    void Awake()
    {
        SaveManagerRef = this;
        DontDestroyOnLoad(transform.gameObject);
        // Every start of the game is one more session.
        PlayerPrefs.SetInt("TotalSessionPlayed", GetTotalSessionPlayed() + 1);
        UniquePlayedLevelsSTR = LoadSlots("UniquePlayedLevels");
        UniqueFinishedLevelsSTR = LoadSlots("UniqueFinishedLevels");
    }

    public int GetFTUEStatus() { return PlayerPrefs.GetInt("FTUEStatus", 0); }
    public void SetFTUEStatus(int Status_) { PlayerPrefs.SetInt("FTUEStatus", Status_); }

    public int GetNumberOfLevelUnlocked() { return PlayerPrefs.GetInt("NumberOfLevelUnlocked", 1); }
    public void SetNumberOfLevelUnlocked(int Count_) { PlayerPrefs.SetInt("NumberOfLevelUnlocked", Count_); }

    public int GetLastPlayedLevel() { return PlayerPrefs.GetInt("LastPlayedLevel", 1); }
    public void SetLastPlayedLevel(int Level_) { PlayerPrefs.SetInt("LastPlayedLevel", Level_); }

    // The menu's scene ID is the pillar number plus 11, so pillar 1 is scene 12.
    public int GetMainMenuSelectedSceneID() { return PlayerPrefs.GetInt("MainMenuSelectedSceneID", 12); }
    public void SetMainMenuSelectedSceneID(int SceneID_) { PlayerPrefs.SetInt("MainMenuSelectedSceneID", SceneID_); }

    // -1 when no episode scene was saved.
    public int GetLastPlayedEpisodeSceneID() { return PlayerPrefs.GetInt("LastPlayedEpisodeSceneID", -1); }
    public void SetLastPlayedEpisodeSceneID(int SceneID_) { PlayerPrefs.SetInt("LastPlayedEpisodeSceneID", SceneID_); }

    public int GetMainMenuIntialSceneStatus() { return PlayerPrefs.GetInt("MainMenuIntialSceneStatus", 0); }
    public void SetMainMenuIntialSceneStatus(int Status_) { PlayerPrefs.SetInt("MainMenuIntialSceneStatus", Status_); }

    public int GetTotalSessionPlayed() { return PlayerPrefs.GetInt("TotalSessionPlayed", 0); }

    public int GetRateUS() { return PlayerPrefs.GetInt("RateUS", 0); }
    public void SetRateUS(int Status_) { PlayerPrefs.SetInt("RateUS", Status_); }

    // The same flag that AudioSourceManager sets: 1 is sound on.
    public int GetSoundStatus() { return PlayerPrefs.GetInt("SoundStatus", 1); }

    public string GetLanguage() { return PlayerPrefs.GetString("Language", "English"); }

    /// <summary>
    /// Screen width over height, rounded to two places (a 1125 x 2436 screen gives 0.46).
    /// </summary>
    public double GetAspectRatio()
    {
        return Math.Round((double)Screen.width / Screen.height, 2);
    }

    /// <summary>
    /// Adds energy, never beyond the cap; a running energy HUD shows it and counts on from it.
    /// </summary>
    public void RefillEnergyBar(int Value_)
    {
        EnergyCount = (int)Math.Min((long)EnergyCount + Value_, EnergyFull);
        if (EnergyManager.EnergyManagerRef != null)
        {
            EnergyManager.EnergyManagerRef.RefillCompleteBar();
        }
    }

    public int EnergyCount { get { return PlayerPrefs.GetInt("EnergyCount", EnergyFull); } set { PlayerPrefs.SetInt("EnergyCount", value); } }
    public int InfinitePackPurchased { get { return PlayerPrefs.GetInt("InfinitePackPurchased", 0); } set { PlayerPrefs.SetInt("InfinitePackPurchased", value); } }
    public int PackOnePurchased { get { return PlayerPrefs.GetInt("PackOnePurchased", 0); } set { PlayerPrefs.SetInt("PackOnePurchased", value); } }
    public int IsAnyPurchaseHappenedEver { get { return PlayerPrefs.GetInt("IsAnyPurchaseHappenedEver", 0); } set { PlayerPrefs.SetInt("IsAnyPurchaseHappenedEver", value); } }
    public int isPackPurchaseShownOnce { get { return PlayerPrefs.GetInt("isPackPurchaseShownOnce", 0); } set { PlayerPrefs.SetInt("isPackPurchaseShownOnce", value); } }
    public int FinalRateUsReached { get { return PlayerPrefs.GetInt("FinalRateUsReached", 0); } set { PlayerPrefs.SetInt("FinalRateUsReached", value); } }
    public int isPlayerLieDown { get { return PlayerPrefs.GetInt("isPlayerLieDown", 0); } set { PlayerPrefs.SetInt("isPlayerLieDown", value); } }
    public int PortalActive { get { return PlayerPrefs.GetInt("PortalActive", 0); } set { PlayerPrefs.SetInt("PortalActive", value); } }
    public int isDieEnergyPenality { get { return PlayerPrefs.GetInt("isDieEnergyPenality", 0); } set { PlayerPrefs.SetInt("isDieEnergyPenality", value); } }
    public int isKingdomUndeadBossCutsceneShown { get { return PlayerPrefs.GetInt("isKingdomUndeadBossCutsceneShown", 0); } set { PlayerPrefs.SetInt("isKingdomUndeadBossCutsceneShown", value); } }

    // The start point of the energy refill timer.
    public int Date_Year { get { return PlayerPrefs.GetInt("Date_Year", 0); } set { PlayerPrefs.SetInt("Date_Year", value); } }
    public int Date_Month { get { return PlayerPrefs.GetInt("Date_Month", 0); } set { PlayerPrefs.SetInt("Date_Month", value); } }
    public int Date_Day { get { return PlayerPrefs.GetInt("Date_Day", 0); } set { PlayerPrefs.SetInt("Date_Day", value); } }
    public int Time_Hour { get { return PlayerPrefs.GetInt("Time_Hour", 0); } set { PlayerPrefs.SetInt("Time_Hour", value); } }
    public int Time_Minutes { get { return PlayerPrefs.GetInt("Time_Minutes", 0); } set { PlayerPrefs.SetInt("Time_Minutes", value); } }
    public int Time_Seconds { get { return PlayerPrefs.GetInt("Time_Seconds", 0); } set { PlayerPrefs.SetInt("Time_Seconds", value); } }

    public bool IsNewLevelUnlockMenuSeq { get { return PlayerPrefs.GetInt("IsNewLevelUnlockMenuSeq", 0) == 1; } set { PlayerPrefs.SetInt("IsNewLevelUnlockMenuSeq", value ? 1 : 0); } }

    public void SetUniquePlayedLevelArray(string[] Levels_)
    {
        UniquePlayedLevelsSTR = Levels_;
        PlayerPrefs.SetString("UniquePlayedLevels", string.Join(SlotSeparator.ToString(), Levels_));
    }

    public void SetUniqueFinshedLevelArray(string[] Levels_)
    {
        UniqueFinishedLevelsSTR = Levels_;
        PlayerPrefs.SetString("UniqueFinishedLevels", string.Join(SlotSeparator.ToString(), Levels_));
    }

    private string[] LoadSlots(string Key_)
    {
        string[] Slots = new string[UniqueLevelSlots];
        string[] Saved = PlayerPrefs.GetString(Key_, string.Empty).Split(SlotSeparator);
        for (int i = 0; i < Slots.Length; i++)
        {
            Slots[i] = i < Saved.Length ? Saved[i] : string.Empty;
        }
        return Slots;
    }
}
