using UnityEngine;
using System.Collections;
using UnityEngine.UI;

/// <summary>
/// Fades its texts out after DelayToText without first setting their alpha, so they start from
/// whatever alpha they have.
/// </summary>
public class TextDisappearController : MonoBehaviour {

    public Text[] UITextObjects;

    public float DelayToText = 3f;
    public byte Speed = 5;
    private bool isDisappearText = false;
    private Color32 TempColor;

    // Use this for initialization
    void Start () {

        StartCoroutine(Delay(DelayToText));
    }
	
	// Update is called once per frame
	void Update () {
        if (isDisappearText)
        {
            // The fade runs on until every text is out, whatever alpha each started from.
            isDisappearText = false;
            foreach (var UIObj in UITextObjects)
            {
                TempColor = UIObj.color;
                TempColor.a = (byte)Mathf.Max(TempColor.a - Speed, 0);
                // Snaps to 0 at 10 or below. From 255 with Speed 5, that happens after 49 frames.
                if (TempColor.a <= 10)
                {
                    TempColor.a = 0;
                }
                else
                {
                    isDisappearText = true;
                }
                UIObj.color = TempColor;
            }

        }

    }

    private IEnumerator Delay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        isDisappearText = true;
    }
}
