/*
 * Holds per-scene game state and static flags that other scripts share, such as the active
 * floor-movement and rotation group IDs, the press point of a drag, and portal and popup flags. On
 * start it logs a view event. If the scene name is not yet among the saved played levels, it
 * writes the name into the first empty slot of that saved array; a matching pair of methods does
 * the same for finished levels. It also routes returns to the menu and saves the scene that the
 * next episode should resume at.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class GameManager : MonoBehaviour
{
    /// <summary>
    /// Screen position of the press that claimed a floor-movement group; reset to zero on release.
    /// </summary>
    public static Vector3 HitPosition;

    /// <summary>
    /// -1 means no group is active; ResetRotationGroupID returns RotationGroupID to -1 half a
    /// second later.
    /// </summary>
    public static int RotationGroupID = -1;
    public static int FloorMovementGroupID = -1;

    public bool isPlayerInputRestricted;
    public bool isPlayerDied;

    public static GameManager ManagerRef;

    public static bool isInsidePortal;

    public static bool isPortalEnd_ActivatePlayerInput = true;
    public static bool isPlayerInDestinationPortal;

    public static GameObject DestWalkObj;

    public static bool isEnergyPopupOpen;

    public static bool isPillarMoving;
    public static bool isFloorRotating;

    public bool isRedWomenSceneActive;

    bool isResetInProgress;

   

    // Use this for initialization
    void Awake ()
    {
        ManagerRef = this;

        Application.targetFrameRate = 60;

    }
	
	void Start ()
    {
        if (GameAnalyticsScript.FlurryAgent != null)
        {
            GameAnalyticsScript.FlurryAgent.service.LogEvent(SceneManager.GetActiveScene().name + "_VIEW");
        }   

        if(isFreshLevelPlaying())
        {
            AddCurrentLevelAsPlayedLevel();
        }
      
    }

    public void ResetRotationGroupID()
    {
        // Calls made while a reset is pending are ignored, so only one 0.5 s timer runs;
        // isResetProgressing reports that window to callers.
        if(!isResetInProgress)
        {
            isResetInProgress = true;
            StartCoroutine(Delay(0.5f));
        }
        
    }

    IEnumerator Delay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        isResetInProgress = false;
        RotationGroupID = -1;
    }

    public bool isResetProgressing()
    {
        return isResetInProgress;
    }

    public void BackToMenu()
    {
        if (isPlayerDied)
        {
            // Saved as 1 before scene 10 loads, so the flag outlives the scene change.
            SaveManager.SaveManagerRef.isPlayerLieDown = 1;
        }

        LevelSelectionManager.LevelSelectionRef.SetLevel(10);
    }

    public void BackupPreviousSceneID(int SceneID_ = -1)
    {
        // The resume scene is saved only when the last played level equals the number of unlocked
        // levels; otherwise the call does nothing. A SceneID_ above -1 is used as given, and the
        // default -1 falls back to MapMakerNew's NextSceneIDToLoad.
        if(SaveManager.SaveManagerRef.GetLastPlayedLevel()==SaveManager.SaveManagerRef.GetNumberOfLevelUnlocked())
        {
            if (SceneID_ > -1)
            {
                print("Cutscene Changer Next Scene ID to Load " + SceneID_);
                SaveManager.SaveManagerRef.SetLastPlayedEpisodeSceneID(SceneID_);
            }
            else
            {
                print("Game Manager %%% Scene ID Set : " + MapMakerNew.MapMakerRef.NextSceneIDToLoad);
                SaveManager.SaveManagerRef.SetLastPlayedEpisodeSceneID(MapMakerNew.MapMakerRef.NextSceneIDToLoad);
            }
        }
        
    }

    public bool isFreshLevelPlaying()
    {
        string CurrentLevelName = SceneManager.GetActiveScene().name;

        // Exact, case-sensitive name match over every slot; one hit means the level was played
        // before.
        foreach(string str in SaveManager.SaveManagerRef.UniquePlayedLevelsSTR)
        {
            print(str+",");

            if (string.Equals(str,CurrentLevelName))
            {
                return false;
            }
        }

        return true;   
    }

    public void AddCurrentLevelAsPlayedLevel()
    {
        string CurrentLevelName = SceneManager.GetActiveScene().name;
        string[] UniqueLevelPlayed = SaveManager.SaveManagerRef.UniquePlayedLevelsSTR;
        // Fills the first slot holding an empty string, logs the unique event and saves the array.
        // Null slots are skipped. If no empty slot remains, nothing is recorded or logged. For
        // example, with slots {"L1","",""} and current scene "L2", slot 1 becomes "L2".
        for (int i = 0; i < UniqueLevelPlayed.Length; i++)
        {
            if (UniqueLevelPlayed[i] != null)
            {
                print(UniqueLevelPlayed[i] + ",");
                if (string.Equals(UniqueLevelPlayed[i], string.Empty))
                {
                    if (GameAnalyticsScript.FlurryAgent != null)
                    {
                        GameAnalyticsScript.FlurryAgent.service.LogEvent(CurrentLevelName + "_UNIQUE_REACHED");
                    }
                    UniqueLevelPlayed[i] = CurrentLevelName;
                    SaveManager.SaveManagerRef.SetUniquePlayedLevelArray(UniqueLevelPlayed);
                    break;
                }
            }
        } 
    }

    /// <summary>
    /// Called from GemCollectionManager.ChangeScene when a level is completed.
    /// </summary>
    public void SetFlurryEventFinishedUniqueLevel()
    {
        if(isFreshLevelFinished())
        {
            AddCurrentLevelAsFinishedLevel();
        }
    }

    public bool isFreshLevelFinished()
    {
        string CurrentLevelName = SceneManager.GetActiveScene().name;

        foreach (string str in SaveManager.SaveManagerRef.UniqueFinishedLevelsSTR)
        {
            print(str + ",");

            if (string.Equals(str, CurrentLevelName))
            {
                return false;
            }
        }

        return true;
    }

    public void AddCurrentLevelAsFinishedLevel()
    {
        string CurrentLevelName = SceneManager.GetActiveScene().name;
        string[] UniqueLevelFinished = SaveManager.SaveManagerRef.UniqueFinishedLevelsSTR;
        // Same slot-filling as AddCurrentLevelAsPlayedLevel, but on the finished-levels array with
        // a _UNIQUE_FINISHED event.
        for (int i = 0; i < UniqueLevelFinished.Length; i++)
        {
            if (UniqueLevelFinished[i] != null)
            {
                print(UniqueLevelFinished[i] + ",");
                if (string.Equals(UniqueLevelFinished[i], string.Empty))
                {
                    if (GameAnalyticsScript.FlurryAgent != null)
                    {
                        GameAnalyticsScript.FlurryAgent.service.LogEvent(CurrentLevelName + "_UNIQUE_FINISHED");
                    }
                    UniqueLevelFinished[i] = CurrentLevelName;
                    SaveManager.SaveManagerRef.SetUniqueFinshedLevelArray(UniqueLevelFinished);
                    break;
                }
            }
        }
    }
}
