/*
 * Keeps an energy count that refills one unit per 1800 seconds, capped at SaveManager.EnergyFull,
 * and works only in the scene with build index 10. The start of the current refill period is saved
 * in SaveManager. StartIntializePart runs on start and whenever focus returns: it reads the clock
 * from BackgroundTimerManager, applies any pending death penalty and credits each whole 1800
 * seconds since the saved start. The leftover seconds seed a countdown that Update runs down; each
 * time it ends, Update grants one unit and starts a new period.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections;
using System;
using System.Collections.Generic;
// internet
public class EnergyManager : MonoBehaviour
{
    /// <summary>
    /// Energy refills one unit per 1800 seconds, measured from a start time saved in SaveManager.
    /// The cap is SaveManager.EnergyFull, shown as Full.
    /// </summary>
    public static EnergyManager EnergyManagerRef;

    public GameObject EnergyBarHudObj;
    public GameObject OfferwallObj;
    public Text TimerText;
    public Text EnergyCountText;
    public GameObject EnergyRewardeVideoIcon;
    public GameObject EnergyReduceOBj;
    public Text OfferWallCurrencyText;

    private Animator EnergyReduceAnimator;
    /// <summary>
    /// Clock reading taken from BackgroundTimerManager and refreshed only here at initialization
    /// and in SetupTimer. CurrentTime is copied from it, so both hold the time of the last refresh.
    /// </summary>
    private int[] GlobalTime = new int[6];
    private int[] CurrentTime = new int[6];
    /// <summary>
    /// Start of the current refill period, kept in step with the saved date and time fields.
    /// </summary>
    private int[] OldTime = new int[6];
    private int EnergyCount = 3;
    private TimeSpan TimeDifference;
    public float countdownTime;
    /// <summary>
    /// Set while a countdown runs, so that reaching zero grants a unit only once.
    /// </summary>
    private bool isCountDownRunning = false;
    private float pauseBeginTime;
    private float focusTime;
    private float totalTimeInBackground;
    private string TextValue;

    // Use this for initialization
    void Awake()
    {
        EnergyManagerRef = this;

    }

    void Start()
    {
        StartIntializePart();
    }

    /// <summary>
    /// Also run by RefillCompleteBar and when focus returns, so each call rebuilds the count and
    /// the timer from the saved data.
    /// </summary>
    private void StartIntializePart()
    {
        if (SceneManager.GetActiveScene().buildIndex == 10)
        {
            HideEnergyBarHUD();
            EnergyCount = SaveManager.SaveManagerRef.EnergyCount;
            // GetNewTime returns its own reused array, so the values are copied out before a later
            // call overwrites them.
            Array.Copy(BackgroundTimerManager.BackgroundRef.GetNewTime(), GlobalTime, GlobalTime.Length);
            // A full bar saves the current time as the period start before the penalty check. A
            // death that then drops the count starts a fresh 1800-second wait and does not credit
            // time spent full.
            if (EnergyCount >= SaveManager.EnergyFull)
            {
                countdownTime = 0;
                UpdateCurrentTime();
                SaveOldTimeWithCurrentTime();
                EnergyRewardeVideoIcon.SetActive(false);
            }

            PlayerDieReduceEnergyCheck();

            // Below the cap, SetTimerStatus credits the time since the saved start and starts the
            // countdown; "--:--" shows until it does.
            if (EnergyCount < SaveManager.EnergyFull)
            {
                SetTimerText("--:--");
                SetTimerStatus();
            }
            else
            {
                SetTimerText("Full");
            }

            // The HUD appears only when the infinite pack is not owned, and the offer banner only
            // from two unlocked levels on.
            if (SceneManager.GetActiveScene().buildIndex == 10 && SaveManager.SaveManagerRef.InfinitePackPurchased == 0)
            {
                 EnergyBarHudObj.SetActive(true);
                if (SaveManager.SaveManagerRef.GetNumberOfLevelUnlocked() >= 2)
                {
                    OfferwallObj.SetActive(true);
                    OfferWallCurrencyText.text = Purchaser.purchaserRef.GetLocalizedInfinitePrice();
                }
            }
        }

    }

    // Update is called once per frame
    void Update()
    {
        // Example: a countdownTime of 95.4 gives 1 minute and 35 seconds, shown as 01:35.
        if (countdownTime > 0f)
        {
            countdownTime -= Time.deltaTime;
            int minutes = Mathf.FloorToInt(countdownTime / 60F);
            int seconds = Mathf.FloorToInt(countdownTime - minutes * 60);
            string TextValue = string.Format("{0:00}:{1:00}", minutes, seconds);

            SetTimerText(TextValue);
            // The last frame can push the value below zero, so 00:00 is shown instead of a
            // negative reading.
            if (countdownTime < 0f)
            {
                SetTimerText("00:00");
            }
            isCountDownRunning = true;
        }
        else
        {
            // The first frame after the countdown ends grants one unit, then either shows Full or
            // starts the next 1800-second period from now.
            if (isCountDownRunning)
            {
                isCountDownRunning = false;
                countdownTime = 0f;
                IncrementEnergyCount();
                if (EnergyCount >= SaveManager.EnergyFull)
                {
                    SetTimerText("Full");
                }
                else
                {
                    SetTimerText("--:--");
                    SetupTimer();
                }
            }
        }

    }

    void UpdateEnergyUI()
    {
        EnergyCountText.text = string.Empty + EnergyCount.ToString();
    }

    private void SetTimerText(string TextValue_)
    {
        TimerText.text = TextValue_;

        if (EnergyIAP.EnergyIAPref != null)
        {
            EnergyIAP.EnergyIAPref.SetTimerText(TextValue_);
        }
    }

    /// <summary>
    /// Consumes the one-shot death penalty flag. One unit is taken, the count is clamped at 0 and
    /// saved, and the reduce animation fires after 0.3 seconds. The count text is refreshed in
    /// either case.
    /// </summary>
    public void PlayerDieReduceEnergyCheck()
    {
        if (SaveManager.SaveManagerRef.isDieEnergyPenality == 1)
        {
            SaveManager.SaveManagerRef.isDieEnergyPenality = 0;
            EnergyCount--;
            StartCoroutine(WaitForReduceEnergyShow(0.3f));
            Debug.Log("EnergyReduce Anim Trigger");
            if (EnergyCount <= 0)
            {
                EnergyCount = 0;
                if (GameAnalyticsScript.FlurryAgent != null)
                {
                    GameAnalyticsScript.FlurryAgent.service.LogEvent("TIMES_ENERGYCOUNT_ZEROLEVEL");
                }
            }
            SaveManager.SaveManagerRef.EnergyCount = EnergyCount;
            EnergyRewardeVideoIcon.SetActive(true);
        }
        UpdateEnergyUI();
    }

    /// <summary>
    /// Adds Value_ units and clamps the count at EnergyFull, hiding the rewarded-video icon once
    /// full, then saves and redraws the count.
    /// </summary>
    public void IncrementEnergyCount(int Value_ = 1)
    {
        EnergyCount += Value_;
        if (EnergyCount >= SaveManager.EnergyFull)
        {
            EnergyCount = SaveManager.EnergyFull;
            EnergyRewardeVideoIcon.SetActive(false);
        }
        SaveManager.SaveManagerRef.EnergyCount = EnergyCount;
        UpdateEnergyUI();
        LocalNotificationRefresh();
    }

    void UpdateCurrentTime()
    {
        Array.Copy(GlobalTime, CurrentTime, GlobalTime.Length);
    }

    void LocalNotificationRefresh()
    {
    }

    /// <summary>
    /// Records CurrentTime as the start of the period, both in OldTime and in SaveManager's date
    /// and time fields.
    /// </summary>
    private void SaveOldTimeWithCurrentTime()
    {
        Array.Copy(CurrentTime, OldTime, CurrentTime.Length);
        SaveManager.SaveManagerRef.Date_Year = OldTime[0];
        SaveManager.SaveManagerRef.Date_Month = OldTime[1];
        SaveManager.SaveManagerRef.Date_Day = OldTime[2];
        SaveManager.SaveManagerRef.Time_Hour = OldTime[3];
        SaveManager.SaveManagerRef.Time_Minutes = OldTime[4];
        SaveManager.SaveManagerRef.Time_Seconds = OldTime[5];
    }

    public void UpdateSavedOldTime()
    {
        OldTime[0] = SaveManager.SaveManagerRef.Date_Year;
        OldTime[1] = SaveManager.SaveManagerRef.Date_Month;
        OldTime[2] = SaveManager.SaveManagerRef.Date_Day;
        OldTime[3] = SaveManager.SaveManagerRef.Time_Hour;
        OldTime[4] = SaveManager.SaveManagerRef.Time_Minutes;
        OldTime[5] = SaveManager.SaveManagerRef.Time_Seconds;

    }

    /// <summary>
    /// Elapsed time from the saved period start to the last clock reading held in GlobalTime.
    /// </summary>
    public void UpdateTimeDifference()
    {
        UpdateSavedOldTime();
        UpdateCurrentTime();
        DateTime startTimeUpload = new DateTime(OldTime[0], OldTime[1], OldTime[2], OldTime[3], OldTime[4], OldTime[5]);
        DateTime endTimeUpload = new DateTime(CurrentTime[0], CurrentTime[1], CurrentTime[2], CurrentTime[3], CurrentTime[4], CurrentTime[5]);
        TimeDifference = endTimeUpload - startTimeUpload;
    }

    private void SetTimerStatus()
    {
        UpdateTimeDifference();
        if (EnergyCount < SaveManager.EnergyFull)
        {
            // A gap of a day or more refills the bar at once, and no countdown is started.
            if (TimeDifference.Days > 0)
            {
                EnergyCount = SaveManager.EnergyFull;
                SaveManager.SaveManagerRef.EnergyCount = EnergyCount;
                UpdateEnergyUI();
                SetTimerText("Full");
            }
            else
            {
                // Days are left out because the branch above handles them. Example: 1 h 10 min 5 s
                // gives 4205 seconds, so 2 units are added and 605 seconds carry over.
                int ChangeAllInSeconds = (TimeDifference.Hours * 60 * 60) + (TimeDifference.Minutes * 60) + TimeDifference.Seconds;
                Debug.Log("ConvertAllinSeconds : " + ChangeAllInSeconds);
                int TotalEnergyToGive = ChangeAllInSeconds / 1800;   // after ever 30 Mins
                Debug.Log("TotalEnergyToGive : " + TotalEnergyToGive);
                IncrementEnergyCount(TotalEnergyToGive);
                int TotalAdditinalSeconds = ChangeAllInSeconds % 1800;
                Debug.Log("TotalAdditionalSeconds : " + TotalAdditinalSeconds);
                if (EnergyCount < SaveManager.EnergyFull)
                {
                    // Leftover seconds start a shortened countdown; with none left over, a full
                    // countdown starts after 0.1 seconds.
                    if (TotalAdditinalSeconds > 0)
                    {
                        SetupTimer(TotalAdditinalSeconds);
                    }
                    else
                    {
                        StartCoroutine(WaitForTimerSetup(0.1f));
                    }
                }
                else
                {
                    SetTimerText("Full");
                }

            }
        }

    }

    private IEnumerator WaitForTimerSetup(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        SetupTimer();
    }

    /// <summary>
    /// Starts a refill period that ends 1800 seconds after its start. With ExtraSeconds_ of 605,
    /// the saved start moves back 10 min 5 s and the countdown becomes 1195 seconds, so a later
    /// recount sees the same elapsed time.
    /// </summary>
    void SetupTimer(int ExtraSeconds_ = 0)
    {
        Array.Copy(BackgroundTimerManager.BackgroundRef.GetNewTime(), GlobalTime, GlobalTime.Length);
        int Min = ExtraSeconds_ / 60;
        int Sec = ExtraSeconds_ % 60;
        countdownTime = 1800.0f;
        if (ExtraSeconds_ > 0)
        {
            DateTime orginalTime = new DateTime(GlobalTime[0], GlobalTime[1], GlobalTime[2], GlobalTime[3], GlobalTime[4], GlobalTime[5]);
            DateTime newTime = orginalTime.Add(new TimeSpan(0, -Min, -Sec));

            GlobalTime[0] = newTime.Year;
            GlobalTime[1] = newTime.Month;
            GlobalTime[2] = newTime.Day;
            GlobalTime[3] = newTime.Hour;
            GlobalTime[4] = newTime.Minute;
            GlobalTime[5] = newTime.Second;
            countdownTime = countdownTime - ExtraSeconds_;
        }
        UpdateCurrentTime();
        SaveOldTimeWithCurrentTime();

        Debug.Log("After Update GLobal Time");
        for (int i = 0; i <= 5; i++)
        {
            Debug.Log(GlobalTime[i]);
        }
    }

    // For Energy Script

    public void RefillCompleteBar()
    {
        StartIntializePart();
    }
    #region Energy Pop Up
    /// <summary>
    /// Closes the offer banner first; the store popup then opens only when no energy popup is
    /// showing.
    /// </summary>
    public void PlusButtonPressed()
    {
        HideOfferwall();
        if (!GameManager.isEnergyPopupOpen && EnergyIAP.EnergyIAPref != null)
        {
           EnergyIAP.EnergyIAPref.ShowPopup();
        }
    }

    public void HideEnergyBarHUD()
    {
        EnergyBarHudObj.SetActive(false);
    }

    public void HideOfferwall()
    {
        OfferwallObj.SetActive(false);
    }

    public void CallInfinitePurchasePack()
    {
        Purchaser.purchaserRef.BuyInfiniteEnergyPack();
        Debug.Log("Infinite Purchase Called");
    }


  
   

    private IEnumerator WaitForReduceEnergyShow(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        EnergyReduceAnimator = EnergyReduceOBj.GetComponent<Animator>();
        EnergyReduceAnimator.SetTrigger("EnergyReduce");
    }
    #endregion
    void OnApplicationFocus(bool hasFocus)
    {
        // Returning focus drops the running countdown, clearing the running flag so that Update
        // grants nothing for it. Energy is then recomputed from the saved period start, which
        // covers the time spent away.
        if (hasFocus)
        {
            Debug.Log("Application Focused");
            countdownTime = 0;
            isCountDownRunning = false;
            StartIntializePart();
        }
    }
}
