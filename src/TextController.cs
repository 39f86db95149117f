/*
 * Fades a UI Text's alpha in or out. Start makes the text transparent, and ShowText and HideText
 * set a flag and a starting value. Update then eases the shared tempvalue toward the target each
 * frame, snapping to full or zero near the end.
 */
using UnityEngine;

public class TextController : MonoBehaviour {


    Color32 TempColor2;
    bool isShowText;
    bool isHideText;
    float tempvalue;
    float hidespeed = 1;
    Color TempColor;
    // Use this for initialization
    void Start () 
	{
        TempColor2 = GetComponent<UnityEngine.UI.Text>().color;
        TempColor2.a = 0;
        GetComponent<UnityEngine.UI.Text>().color = TempColor2; 
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (isShowText)
        {
            // At a rate of 0.5 per second, alpha goes from 0 to the 0.9 cutoff in about 4.6
            // seconds, since e^(-0.5t) = 0.1, then snaps to 1.
            tempvalue = Mathf.Lerp(tempvalue, 1, Time.deltaTime * 0.5f);
            TempColor = GetComponent<UnityEngine.UI.Text>().color;
            TempColor.a = tempvalue;
            GetComponent<UnityEngine.UI.Text>().color = TempColor;
            if (tempvalue >= 0.9f)
            {
                TempColor.a = 1;
                GetComponent<UnityEngine.UI.Text>().color = TempColor;
                isShowText = false;

            }
        }

        if(isHideText)
        {
            // With hidespeed 1, alpha falls from 1 to the 0.05 cutoff in about 3 seconds;
            // HideText(2) halves that.
            tempvalue = Mathf.Lerp(tempvalue, 0,Time.deltaTime*hidespeed);
            TempColor = GetComponent<UnityEngine.UI.Text>().color;
            TempColor.a = tempvalue;
            GetComponent<UnityEngine.UI.Text>().color = TempColor;
            if (tempvalue <= 0.05f)
            {
                TempColor.a = 0;
                GetComponent<UnityEngine.UI.Text>().color = TempColor;
                isHideText = false;
            }
        }
	}

    public void ShowText()
    {
        isShowText = true;
        tempvalue = 0;
    }

    /// <summary>
    /// Both fades share tempvalue, so calling this during a fade-in restarts at 1 while the show
    /// branch keeps pulling toward 1 each frame.
    /// </summary>
    public void HideText(float hidespeed_=1)
    {
        isHideText = true;
        tempvalue = 1;
        hidespeed = hidespeed_;
    }
}
