/*
 * Shows whether the internet answers by requesting CheckAddress. A reply without error shows the
 * online icon and hides the no-connection panel; an error shows the offline icon and the panel.
 * Checks run at start and on demand, and while offline Update retries every 10 seconds until one
 * succeeds.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class InternetCheck : MonoBehaviour
{
    public static InternetCheck InternetCheckRef;

    public Image WifiIcon;
    public Sprite WifiOn;
    public Sprite WifiOff;
    public GameObject NoInternetConnectionObj;
    // The address asked to tell whether the internet answers; a setting.
    public string CheckAddress = "http://google.com";


    private float TimerValue;
    private bool isInternetAvail = true;
    private float IntervalCheckTimer = 10.0f;

    private void Awake()
    {
        InternetCheckRef = this;
        NoInternetConnectionObj.SetActive(false);
    }

    IEnumerator checkInternetConnection(System.Action<bool> action)
    {
        WWW www = new WWW(CheckAddress);
        yield return www;
        // Any error counts as offline, including an unreachable host; the content of the reply is
        // not looked at.
        if (www.error != null)
        {
            action(false);
        }
        else
        {
            action(true);
        }
    }

    // Use this for initialization
    void Start()
    {
        CheckShowStatusResult();
    }

    public void CheckShowStatusResult()
    {
        StartCoroutine(checkInternetConnection((isConnected) =>
        {
            if (isConnected)
            {
                WifiIcon.sprite = WifiOn;
                NoInternetConnectionObj.SetActive(false);
                isInternetAvail = true;
            }
            else
            {
                isInternetAvail = false;
                // Handle connection error.
                WifiIcon.sprite = WifiOff;
                NoInternetConnectionObj.SetActive(true);
                // Restarts the retry interval from the moment this failure was reported.
                TimerValue = 0.0f;
            }
        }
       ));
    }

    public void HideWifiIcon()
    {
        WifiIcon.enabled = false;
    }
    public void ShowWifiIcon()
    {
        WifiIcon.enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Only the offline state is polled; after a check succeeds, nothing runs until
        // CheckShowStatusResult is called again.
        if (!isInternetAvail)
        {
            TimerValue += Time.deltaTime;
            if (TimerValue >= IntervalCheckTimer)
            {
                TimerValue = 0.0f;
                CheckShowStatusResult();
            }
        }
    }
}
