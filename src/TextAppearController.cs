/*
 * Fades a set of texts in. Start makes them transparent, and after DelayToText each frame raises
 * their alpha by Speed until it reaches 250, then sets it to 255 and stops.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class TextAppearController : MonoBehaviour {

    public Text[] UITextObjects;

    public float DelayToText = 3.0f;
    public byte Speed = 1;
    private bool isAppearText = false;
    private Color32 TempColor;
    // Use this for initialization
    void Start () {
        StartCoroutine(Delay(DelayToText));
        foreach(var UIObj in UITextObjects)
        {
            TempColor = UIObj.color;
            TempColor.a = 0;
            UIObj.color = TempColor;
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (isAppearText)
        {
            foreach (var UIObj in UITextObjects)
            {
                TempColor = UIObj.color;
                // The sum is capped at 255 before the byte cast, so it cannot wrap. Example: with
                // Speed 4, alpha reaches 252 after 63 frames and snaps to 255.
                TempColor.a = (byte)Mathf.Min(TempColor.a + Speed, 255);
                if (TempColor.a >= 250)
                {
                    isAppearText = false;
                    TempColor.a = 255;
                }
                UIObj.color = TempColor;
            }

        }

    }

    private IEnumerator Delay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        isAppearText = true;
    }
}
