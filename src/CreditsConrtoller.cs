/*
 * Fades a set of UI texts in and then out once when the scene starts, and opens one of three
 * outside web pages for link buttons. Start hides every text and starts a timer. When that timer
 * ends, Update raises the alpha each frame while a second timer runs. The fade-out only begins
 * once the fade-in has finished, because Update checks it in the else branch. TempColor is shared
 * scratch for the per-frame color edits.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CreditsConrtoller : MonoBehaviour
{
    public Text[] UITextObjects;
    public float DelayToText = 3;
    private bool isAppearText = false;
    private bool isDisAppearText = false;

    private Color32 TempColor;

    void Start()
    {
        StartCoroutine(Delay(DelayToText));
        SaveManager.SaveManagerRef.FinalRateUsReached = 1;
        foreach (Text TempText in UITextObjects)
        {
            TempColor = TempText.color;
            TempColor.a = 0;
            TempText.color = TempColor;
        }
    }

    void Update()
    {
        if (isAppearText)
        {
            foreach (Text TempText in UITextObjects)
            {
                TempColor = TempText.color;
                // Alpha is a byte that steps by 1 per frame, so a full fade-in from 0 takes 255
                // frames, about 4.3 seconds at 60 fps.
                TempColor.a += 1;
                if (TempColor.a >= 255)
                {
                    TempColor.a = 255;
                    isAppearText = false;
                }
                TempText.color = TempColor;
            }
        }
        else if (isDisAppearText)
        {
            foreach (Text TempText in UITextObjects)
            {
                TempColor = TempText.color;
                // Alpha falls by 5 per frame: from 255 it reaches exactly 10 after 49 frames,
                // which then snaps to 0 and ends the fade.
                TempColor.a -= 5;
                if (TempColor.a <= 10)
                {
                    isDisAppearText = false;
                    TempColor.a = 0;
                }
                TempText.color = TempColor;
            }
        }
    }

    IEnumerator Delay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        isAppearText = true;
        // The 2-second wait counts from when the fade-in starts, but Update ignores the fade-out
        // flag until the fade-in flag is cleared.
        StartCoroutine(DisappearDelay(2.0f));
    }
    IEnumerator DisappearDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        isDisAppearText = true;
    }
    public void LinkClicked(int ID_)
    {
        // IDs 0 to 2 each open a fixed page; any other ID does nothing.
        switch (ID_)
        {
            case 0:Application.OpenURL("https://www.zapsplat.com");break;
            case 1: Application.OpenURL("https://www.freesfx.co.in");break;
            case 2: Application.OpenURL("https://www.soundimage.org"); break;
        }
    }    
}
