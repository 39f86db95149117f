/*
 * Runs the level-select menu. Start reads unlocked and last played levels from save data, may show
 * the game title and an interstitial ad, and places the menu player. Each frame Update either
 * steps the new-level-unlocked sequence, a state machine spread over frames, or handles taps on
 * pillar play buttons. Taps are gated by energy; a permitted tap saves the chosen level and its
 * scene ID and loads scene 11. The static isNewLevelUnlocked flag is shared with the camera touch
 * script, which ignores drags while it is true.
 */
using UnityEngine;

public class MainMenuController : MonoBehaviour
{
	public static MainMenuController MainMenuRef=null; 
	/// <summary>
	/// The listener is kept in a field so the same delegate instance is passed to StartListening
	/// and StopListening.
	/// </summary>
	UnityEngine.Events.UnityAction TempListener;
	public string InitalSceneOverEventName;

    public GameObject InitalPillarTriggerFTUE;
    public GameObject GameTitleTextObj;
    public GameObject RateUsPopUpObj;

	
	int NumberOfLevelUnlocked=1;
	int LastPlayedLevel=1;

    public GameObject[] PillarObjects;

    public static bool isNewLevelUnlocked = false;
    /// <summary>
    /// Added to a level number to get its scene ID; set to 11 in Start.
    /// </summary>
    private int ActualLevelStartOffset;

    /// <summary>
    /// Step of PlayNewLevelUnlockedSequence; it stops at 4 and is never reset.
    /// </summary>
    private int state=0;
    private float ElapsedTime = 0.0f;

    private float duration_Tilemove = 5.2f;
    private float duration_CameraMove = 2.0f;
    
	void Awake()
	{
	 	MainMenuRef=this;
		TempListener = new UnityEngine.Events.UnityAction(DisableInitialCutScene);
	}
	
	void OnEnable()
    {
		EventManager.StartListening(InitalSceneOverEventName,TempListener);
    }
    void OnDisable()
    {
		EventManager.StopListening(InitalSceneOverEventName,TempListener);
    }
	
	public void DisableInitialCutScene()
	{
	 	SaveManager.SaveManagerRef.SetMainMenuIntialSceneStatus(1);
	}
	

	// Use this for initialization
	void Start () 
	{
        RateUsPopUpObj.SetActive(false);
		NumberOfLevelUnlocked=SaveManager.SaveManagerRef.GetNumberOfLevelUnlocked();
		LastPlayedLevel=SaveManager.SaveManagerRef.GetLastPlayedLevel();
        isNewLevelUnlocked = SaveManager.SaveManagerRef.IsNewLevelUnlockMenuSeq;

        // The title shows only after the first-time flow is done and at least two sessions were
        // played, and only once per session since the flag is set in SaveManager.
        if ((SaveManager.SaveManagerRef.GetFTUEStatus() == 1) && (SaveManager.SaveManagerRef.GetTotalSessionPlayed() >= 2))
        {
            if (SaveManager.SaveManagerRef.isMainMenuGameTitleShown == false)
            {
                SaveManager.SaveManagerRef.isMainMenuGameTitleShown = true;
                GameTitleTextObj.SetActive(true);
            }
        }

        // The interstitial ad shows only after the first-time flow is done and when no purchase
        // has ever been made.
        if ((SaveManager.SaveManagerRef.GetFTUEStatus() == 1) && (SaveManager.SaveManagerRef.GetNumberOfLevelUnlocked() >= 1) && (SaveManager.SaveManagerRef.IsAnyPurchaseHappenedEver == 0))
        {
            Advertisment.AdvertismentManagerRef.ShowInterstitialAd();
        }
		
		// A nonzero intro status means the intro was seen, so the player is placed at the last
		// played level and the first-time pillar trigger is hidden.
		if(SaveManager.SaveManagerRef.GetMainMenuIntialSceneStatus()!=0)
		{
			MenuPlayerController.MenuPlayerRef.SetPlayerPosition(LastPlayedLevel);
            InitalPillarTriggerFTUE.SetActive(false);
		}
        ActualLevelStartOffset = 11;
	}


    /// <summary>
    /// Returns true only when no infinite pack is owned and the energy count is zero or less.
    /// </summary>
    bool isEnergyRestrictionApplicable()
    {
        if(SaveManager.SaveManagerRef.InfinitePackPurchased==1)
        {
            return false;
        }

        if(SaveManager.SaveManagerRef.EnergyCount>0)
        {
            return false;
        }


        return true;
    }


    /// <summary>
    /// The free energy offer applies while two or fewer levels are unlocked.
    /// </summary>
    bool isEnergyFreeOfferApplicable()
    {
        if ((SaveManager.SaveManagerRef.GetNumberOfLevelUnlocked() <= 2))
        {
            return true;
        }

        return false;
    }

	// Update is called once per frame
	void Update () 
	{
        // Runs one step of the unlock sequence each frame until step 4 clears the flag.
        if (isNewLevelUnlocked == true)
        {
            PlayNewLevelUnlockedSequence(LastPlayedLevel);
        }

        if (Input.GetMouseButtonDown(0))
        {
            if (isNewLevelUnlocked == false)
            {
                // Taps count only once the intro status is 1 and no energy popup is open.
                if (SaveManager.SaveManagerRef.GetMainMenuIntialSceneStatus() == 1)
                {
                    if (GameManager.isEnergyPopupOpen == false)
                    {
                        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
                        RaycastHit hit;
                        if (Physics.Raycast(ray, out hit))
                        {
                            GameObject hit_Object = hit.transform.gameObject;
                            if (hit_Object.CompareTag("PlayButton"))
                            {
                                // Locked pillars are ignored: with 3 levels unlocked, a tap on
                                // pillar 4 does nothing.
                                if (hit_Object.GetComponent<LevelNumber>().levelnumber <= NumberOfLevelUnlocked)
                                {
                                    if (isEnergyRestrictionApplicable() == true)
                                    {
                                        Debug.Log("isEnergyRestrictionApplicable: Ture");
                                        if (isEnergyFreeOfferApplicable() == true)
                                        {
                                            if (EnergyIAP.EnergyIAPref != null)
                                            {
                                                EnergyIAP.EnergyIAPref.ShowEnergyFreePopup();
                                                // The free offer refills the energy bar without
                                                // starting the level, so the player taps again to
                                                // play.
                                                SaveManager.SaveManagerRef.RefillEnergyBar(SaveManager.EnergyFull);
                                            }
                                        }
                                        else
                                        {
                                            if (EnergyIAP.EnergyIAPref != null)
                                            {
                                                EnergyIAP.EnergyIAPref.ShowPopup();
                                            }
                                        }
                                    }

                                    else
                                    {
                                        Debug.Log("isEnergyRestrictionApplicable: false");
                                        SaveManager.SaveManagerRef.SetLastPlayedLevel(hit_Object.GetComponent<LevelNumber>().levelnumber);
                                        MenuPlayerController.MenuPlayerRef.MovePlayerToSelectedLevel(hit_Object.GetComponent<LevelNumber>().levelnumber);
                                        // The scene ID is level plus offset, so level 2 stores 13;
                                        // LEVELLOADINGController reads it back through
                                        // GetMainMenuSelectedSceneID.
                                        SaveManager.SaveManagerRef.SetMainMenuSelectedSceneID(hit_Object.GetComponent<LevelNumber>().levelnumber + ActualLevelStartOffset);
                                        this.GetComponent<PlayAudio>().PlaySound(AudioClipCollection.ClipName.MenuPillarTap);
                                        SaveManager.SaveManagerRef.isPlayerLieDown = 0;
                                        MainMenu_MoveCharacter.isMenuPlayerInputRestricted = false;
                                        // Scene 11 is loaded here, and the chosen level's scene ID
                                        // travels through save data.
                                        LevelSelectionManager.LevelSelectionRef.SetLevel(11);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }
	}

    /// <summary>
    /// Advances one step per call, driven from Update. Steps 1 and 3 wait by adding frame time, so
    /// the sequence takes about 7.2 seconds.
    /// </summary>
    public void PlayNewLevelUnlockedSequence(int UnlockLevel_)
    {
        switch (state)
        {
            case 0:
                //Change Tile Of this Level to Contineous.
                NumberOfLevelUnlocked = SaveManager.SaveManagerRef.GetNumberOfLevelUnlocked();

                // UnlockLevel_ is the last played level, and PillarObjects is zero-based, so level
                // 1 is PillarObjects[0]; the level must lie between 1 and the array length.
                PillarObjects[UnlockLevel_ - 1].GetComponent<PillarManager>().EnableGem(true);
                PillarObjects[UnlockLevel_ - 1].GetComponent<PillarManager>().UnlockTiles();

                // The unlock effect shows only while 8 or fewer levels are unlocked; with 9 it is
                // skipped.
                if (NumberOfLevelUnlocked <= 8)
                {
                    PillarObjects[NumberOfLevelUnlocked - 1].GetComponent<PillarManager>().PillarUnlockEffect.SetActive(true);
                }

                ObjectShakeController.ObjectShakeRef.StartObjectShake();

                state = state + 1;
                break;


            case 1:
                //Once Fully Conitineos Wait For Sometime
                ElapsedTime += Time.deltaTime;
                if (ElapsedTime >= duration_Tilemove)
                {
                    state = state + 1;
                    ElapsedTime = 0.0f;
                }
                break;


            case 2:
                //Move Camera Slowly To Next Tile
                MainMenuCameraTouch.MMCameraRef.MoveCameraToPillar(NumberOfLevelUnlocked);
                MenuPlayerController.MenuPlayerRef.MovePlayerToSelectedLevel(NumberOfLevelUnlocked);
                state = state + 1;
                break;

            case 3:
                //Wait For Camera to finish movement                
                ElapsedTime += Time.deltaTime;
                if (ElapsedTime >= duration_CameraMove)
                {
                    state = state + 1;
                    ElapsedTime = 0.0f;
                }
                break;
            
            case 4:
                // Clearing the flag stops Update calling this method and lets camera dragging
                // resume.
                isNewLevelUnlocked = false;
                // The rate popup shows if the player has not rated yet and at least 3 levels are
                // unlocked.
                if ((SaveManager.SaveManagerRef.GetRateUS() == 0) && (SaveManager.SaveManagerRef.GetNumberOfLevelUnlocked() >= 3))
                {
                    RateUsPopUpObj.SetActive(true);
                }

                SaveManager.SaveManagerRef.IsNewLevelUnlockMenuSeq = false;
                PillarObjects[NumberOfLevelUnlocked - 1].GetComponent<PillarColor>().LerpColorTheme();

                if (NumberOfLevelUnlocked <= 8)
                {
                    this.GetComponent<PlayAudio>().SetVolume(0.6f);
                    this.GetComponent<PlayAudio>().PlaySound(AudioClipCollection.ClipName.GemCollection);
                }
                break;
        }
    }


    /// <summary>
    /// Logs the click, closes the popup, records the rating so the popup is not shown again, and
    /// opens the store page.
    /// </summary>
    public void RateUsClicked()
    {
        if (GameAnalyticsScript.FlurryAgent != null)
        {
            GameAnalyticsScript.FlurryAgent.service.LogEvent("RATEUS_CLICKED_POPUP");
        }

        RateUsPopupClosed();
        SaveManager.SaveManagerRef.SetRateUS(1);
        Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
    }

    public void RateUsPopupClosed()
    {
        RateUsPopUpObj.SetActive(false);
    }

}
