/*
 * Runs an end screen. After DelayToText the texts fade in from transparent, and after
 * DelayToRateUs the quit button slides right and the rate button slides up. The rate button logs
 * an analytics event and opens the store page; the quit button closes the application.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;

public class FinalRateUsController : MonoBehaviour
{

    public Text[] UITextObjects;

    public GameObject QuitButton;
    public GameObject RateUsButton;

    public float DelayToText = 3f;
    public float DelayToRateUs = 3f;
    private bool isAppearText = false;
    private bool isRateUs = false;
    private Color32 TempColor;
    // Use this for initialization
    void Start()
    {

        StartCoroutine(Delay(DelayToText));
        StartCoroutine(RateUsDelay(DelayToRateUs));
        foreach (var UIObj in UITextObjects)
        {
            // Texts start fully transparent, so the fade has a known starting alpha.
            TempColor = UIObj.color;
            TempColor.a = 0;
            UIObj.color = TempColor;
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (isAppearText)
        {
            foreach (var UIObj in UITextObjects)
            {
                TempColor = UIObj.color;
                // Alpha rises by 1 per frame from 0, so the fade takes 255 frames and stops when a
                // text reaches 255.
                TempColor.a += 1;
                if (TempColor.a >= 255)
                {
                    isAppearText = false;
                }
                UIObj.color = TempColor;
            }

        }

        if (isRateUs)
        {
            // Both moves are scaled by frame time: the quit button moves 70 units per second until
            // x reaches 15, and the rate button moves 100 per second until y passes 50.
            if (QuitButton.transform.position.x < 15.0f)
            {
                Vector3 TempPos = QuitButton.transform.position;
                TempPos.x += Time.deltaTime * 70.0f;
                QuitButton.transform.position = TempPos;
            }
            if (RateUsButton.transform.position.y <= 50.0f)
            {
                Vector3 TempPos = RateUsButton.transform.position;
                TempPos.y += Time.deltaTime * 100.0f;
                RateUsButton.transform.position = TempPos;
            }


        }


    }

    private IEnumerator Delay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        isAppearText = true;
    }
    private IEnumerator RateUsDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        isRateUs = true;
    }

    public void RateUsButtonClicked()
    {
        if (GameAnalyticsScript.FlurryAgent != null)
        {
            GameAnalyticsScript.FlurryAgent.service.LogEvent("FINALSCREEN_RATEUS_CLICKED");
        }
        Application.OpenURL("https://play.google.com/store/apps/details?id=YOUR_APP_ID");
    }
    public void QuitButtonClicked()
    {
        Application.Quit();
    }
}
