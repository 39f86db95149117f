/*
 * Drives the on-screen buttons and the Escape key, both for the level-selection scene (build index
 * 10) and for level scenes. Start chooses which buttons show from the active scene and the sign-in
 * state, then sets the sound icon after a short delay. Escape uses a two-press confirmation: the
 * first press shows a message and sets isWaitingBackButtonSecondPress. A coroutine clears the flag
 * a few seconds later, and a second press inside that window quits or returns to the menu. Button
 * handlers pass the work on to GameManager, LevelSelectionManager, the purchaser, the sign-in
 * manager and the ad manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class GameHUD : MonoBehaviour
{
    public GameObject BackButton;
    public GameObject NextButton;
    public GameObject SoundButton;
    public GameObject GemButton;
    public Sprite SoundOnSprite;
    public Sprite SoundOFFSprite;
    public Text QuitMessageTxt;
    public GameObject LevelExitMessage;
    public GameObject GooglePlayButtonUI;

    /// <summary>
    /// Shared by the quit confirmation and the level-exit confirmation; each coroutine clears it
    /// when its message times out.
    /// </summary>
    bool isWaitingBackButtonSecondPress;

    public GameObject BuyFullVersion;



    /// <summary>
    /// Set in Awake; GPGSmanager reaches GooglePlayButtonUI through it.
    /// </summary>
    public static GameHUD GameHudRef;

    // Use this for initialization
    void Awake ()
    {
        GameHudRef = this;
    }
	
	void Start ()
    {
        // Runs before the visibility changes below; it only shifts the back and sound buttons.
        PortForIphoneX();

        LevelExitMessage.SetActive(false);

        if (SceneManager.GetActiveScene().buildIndex == 10)//Load Level Selection
        {
            BackButton.SetActive(false);
            SoundButton.SetActive(true);

            if (Social.localUser.authenticated == true)
            {
                GooglePlayButtonUI.SetActive(false);
            }
            else
            {
                GooglePlayButtonUI.SetActive(true);
            }

            StartCoroutine(UIStatusSettingsDelay(0.1f));
        }
        else
        {
            BackButton.SetActive(true);
            SoundButton.SetActive(false);
        }  


    }

    public void HideHud()
    {
        if (BackButton != null)
        {
            BackButton.SetActive(false);
        }

        if (SoundButton != null)
        {
            SoundButton.SetActive(false);
        }
    }
    // Update is called once per frame
    void Update ()
    {
		if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (SceneManager.GetActiveScene().buildIndex == 10)
            {
                // Hiding BackButton first makes activeSelf false at once, so the level-scene check
                // below skips this frame and only the quit logic runs.
                BackButton.SetActive(false);

                // First press shows the quit text for 3 s; a second press within those 3 s calls
                // Application.Quit.
                if(!isWaitingBackButtonSecondPress)
                {
                    StartCoroutine(QuitMessageDelay(3.0f));
                    QuitMessageTxt.GetComponent<Text>().enabled = true;
                    isWaitingBackButtonSecondPress = true;
                }
                else
                {
                    Application.Quit();
                }
            }
        }
        
        // In level scenes Start makes BackButton active, so Escape lands here; after HideHud has
        // run, Escape does nothing.
        if (BackButton.activeSelf && Input.GetKeyDown(KeyCode.Escape))
        {

            // In the scene with build index 38, one press quits without confirmation.
            if (SceneManager.GetActiveScene().buildIndex == 38)
            {
                Application.Quit();
               
                
            }else if (!isWaitingBackButtonSecondPress)
            {
                StartCoroutine(LevelExitMessageDelay(2.5f));
                LevelExitMessage.SetActive(true);
                isWaitingBackButtonSecondPress = true;
               
            }else
            {
                // A second press within 2.5 s of the first leaves the level.
                GameManager.ManagerRef.BackToMenu();
            }
        }

    }


    IEnumerator UIStatusSettingsDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // A status of 0 shows the off sprite; any other value shows the on sprite.
        if(AudioSourceManager.AudioSourceRef.GetSoundStatus() == 0)
        {
            SoundButton.GetComponent<Image>().sprite = SoundOFFSprite;
        }
        else
        {
            SoundButton.GetComponent<Image>().sprite = SoundOnSprite;
        }

    }

    public void LoadLevelSelection(int Level_)
    {
        // Index 10 goes through BackToMenu so GameManager can store the death flag before loading.
        if (Level_ == 10)
        {
            GameManager.ManagerRef.BackToMenu();
        }
        else
        {
            LevelSelectionManager.LevelSelectionRef.SetLevel(Level_);
        }
        
    }

    public void ToggleSound()
    {
        GameAnalyticsScript.FlurryAgent.service.LogEvent("SOUNDBUTTONCLICKED");
        // Flips between 0 and 1, and the sprite is set to match the new status.
        if (AudioSourceManager.AudioSourceRef.GetSoundStatus() == 0)
        {
            SoundButton.GetComponent<Image>().sprite = SoundOnSprite;
            AudioSourceManager.AudioSourceRef.SetSoundStatus(1);
        }
        else
        {
            SoundButton.GetComponent<Image>().sprite = SoundOFFSprite;
            AudioSourceManager.AudioSourceRef.SetSoundStatus(0);
        }
    }

    public void LoadNextLevel()
    {
        // Saves the resume scene before the load begins.
        GameManager.ManagerRef.BackupPreviousSceneID();
        LevelSelectionManager.LevelSelectionRef.SetLevel(MapMakerNew.MapMakerRef.NextSceneIDToLoad);
    }

    public void GemCollection(int Level_)
    {
        GameManager.ManagerRef.BackupPreviousSceneID();
        // The unlock check runs before Level_ is loaded.
        MapMakerNew.MapMakerRef.CheckNextLevelUnlocked();
        LevelSelectionManager.LevelSelectionRef.SetLevel(Level_);
    }

    IEnumerator QuitMessageDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        isWaitingBackButtonSecondPress = false;
        QuitMessageTxt.GetComponent<Text>().enabled = false;
    }

    IEnumerator LevelExitMessageDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        isWaitingBackButtonSecondPress = false;
        LevelExitMessage.SetActive(false);
    }

    public void PurchasePack()
    {
        Purchaser.purchaserRef.BuyLostValleyPack();
    }

    public void ProductSuccessfullyPurchased()
    {
        Debug.Log("Purchase Done");

        BuyFullVersion.SetActive(false);

        // Stored as 1 to mark the pack as bought.
        SaveManager.SaveManagerRef.PackOnePurchased = 1;
    }

    public void InfinitePackPurchased()
    {

    }

    void PortForIphoneX()
    {
        // Matches a 1125×2436 screen, or a stored aspect ratio exactly equal to 0.46; either one
        // lowers both buttons by 60 units.
        if ((Screen.width == 1125 && Screen.height == 2436) || SaveManager.SaveManagerRef.GetAspectRatio() == 0.46)
        {
            Vector3 TempPos;

            TempPos = BackButton.transform.position;
            TempPos.y -= 60;
            BackButton.transform.position = TempPos;


            TempPos = SoundButton.transform.position;
            TempPos.y -= 60;
            SoundButton.transform.position = TempPos;



        }
    }

    public void LoginGPGS()
    {
        GPGSmanager.GPGSRef.LoginGPGS();
    }

    public void ShowRewardedAd()
    {
        // With no ad manager, nothing happens and the energy icon is left as it is.
        if (Advertisment.AdvertismentManagerRef != null)
        {
            Advertisment.AdvertismentManagerRef.ShowRewardedAds();

            if (GameAnalyticsScript.FlurryAgent != null)
            {
                GameAnalyticsScript.FlurryAgent.service.LogEvent("WATCH_VIDEO_PRESSED_OUTSIDE");
            }

            if (EnergyManager.EnergyManagerRef != null)
            {
                // The icon is hidden, then shown again after 8 s only if either ad source reports
                // a rewarded video ready; otherwise it stays hidden.
                EnergyManager.EnergyManagerRef.EnergyRewardeVideoIcon.SetActive(false);
                StartCoroutine(ShowRewardedVideoIcon(8f));
            }
        }
    }

    IEnumerator ShowRewardedVideoIcon(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        if (Advertisment.AdvertismentManagerRef.isRewardedAdLoaded() || UnityAds.UnityAdsRef.isRewardedVideoAvailable())
        {
            EnergyManager.EnergyManagerRef.EnergyRewardeVideoIcon.SetActive(true);
        }
    }
}
