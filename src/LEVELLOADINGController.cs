/*
 * Shows the chapter number and title for the last played level, works out which scene to load
 * next, and after a two-second wait hands that scene ID to the level selection manager. Start
 * reads save data into EpisodeSceneToLoad and starts WaitForNextState, which calls LevelLoad.
 * LevelLoad also marks the first-time user flow as done and may swap scene 8 for scene 18 once.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class LEVELLOADINGController : MonoBehaviour
{
	public GameObject ChapterNumberText;                                //This gameobject text will show the chapter number
	public GameObject DescriptionText;                                  //This gameobject text will show the chapter description
	
    private int EpisodeSceneToLoad = -1;

	
    /// <summary>
    /// Builds the key from the chapter number, so chapter 3 gives "CHAPTER_3", and looks it up in
    /// the saved language.
    /// </summary>
    private string GetLocalizedChapterNumberStrings(int ChapterNumber_)
    {
        string keyStrings=string.Empty;
        keyStrings = "CHAPTER_" + ChapterNumber_;
        return string.Format("{0}",LocalizationService.LocalizationRef.GetTextByKeyWithLocalize(keyStrings, SaveManager.SaveManagerRef.GetLanguage()));
    }

    private string GetLocalizedChapterDescription(int ChapterNumber_)
    {
        string keyStrings = string.Empty;
        keyStrings = "Chapter_Title_" + ChapterNumber_;
        return string.Format("{0}",LocalizationService.LocalizationRef.GetTextByKeyWithLocalize(keyStrings, SaveManager.SaveManagerRef.GetLanguage()));
    }

	// Use this for initialization
	void Awake () 
	{

	}
	
	void Start () 
	{
		int LevelNumber_=SaveManager.SaveManagerRef.GetLastPlayedLevel();
        int UnlockedLevel_ = SaveManager.SaveManagerRef.GetNumberOfLevelUnlocked();
        ChapterNumberText.GetComponent<Text>().text = string.Empty + GetLocalizedChapterNumberStrings(LevelNumber_);
        DescriptionText.GetComponent<Text>().text = string.Empty + GetLocalizedChapterDescription(LevelNumber_);
        EpisodeSceneToLoad = SaveManager.SaveManagerRef.GetMainMenuSelectedSceneID();
        // When the last played level equals the number of unlocked levels, the last played episode
        // scene replaces the menu selection.
        if (SaveManager.SaveManagerRef.GetLastPlayedLevel() == SaveManager.SaveManagerRef.GetNumberOfLevelUnlocked())
        {
            EpisodeSceneToLoad = SaveManager.SaveManagerRef.GetLastPlayedEpisodeSceneID();
        }

        // A stored episode scene of -1 falls back to the menu's selected scene.
        if (EpisodeSceneToLoad == -1)
        {
            EpisodeSceneToLoad = SaveManager.SaveManagerRef.GetMainMenuSelectedSceneID();
        }

        StartCoroutine(WaitForNextState(2f));
        
	}

    public void LevelLoad()
    {
        // Input is unblocked before the scene change starts.
        GameManager.ManagerRef.isPlayerInputRestricted = false;       
        if (SaveManager.SaveManagerRef.GetFTUEStatus() == 0)
        {
            //FTUE is completed when player tap on level 1 play button
            SaveManager.SaveManagerRef.SetFTUEStatus(1);

            //Flurry logging FTUE_COMPLETED event
            if (GameAnalyticsScript.FlurryAgent != null)
            {
                GameAnalyticsScript.FlurryAgent.service.LogEvent("FTUE_COMPLETED");



            }
        }


        // Scene 8 is swapped for scene 18 only while the flag is 0; setting it to 1 makes later
        // loads of 8 go straight to scene 8.
        if (EpisodeSceneToLoad == 8)
        {
            if (SaveManager.SaveManagerRef.isKingdomUndeadBossCutsceneShown == 0)
            {
                EpisodeSceneToLoad = 18;
                SaveManager.SaveManagerRef.isKingdomUndeadBossCutsceneShown = 1;
            }
        }

        LevelSelectionManager.LevelSelectionRef.SetLevel(EpisodeSceneToLoad);
    }

    IEnumerator WaitForNextState(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        LevelLoad();
    }
}
