/*
 * Plays timed, localized subtitles for an intro scene. IntroSceneID picks a starting index, and a
 * chain of Delay coroutines advances it one step at a time. Each step shows the text for its index
 * and schedules the next wait from TextWaitingTimes. Start also sets the localization language
 * from the saved setting and adjusts the layout of the subtitle and skip button on narrow screens.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.SceneManagement;

public class IntroSubtitleController : MonoBehaviour
{
    public int IntroSceneID;

    public Text SubtitleText;

    public float[] TextWaitingTimes;

    public GameObject SkipButtonObj;

    private int SubtitleIndex;

    public float IntialWaitingTime = 3.0f;
    public float DisplayTextTime = 3.0f;
    // Use this for initialization
    void Start()
    {
        // The language is set before any text is fetched; the first fetch comes after
        // IntialWaitingTime.
        LocalizationService.LocalizationRef.Localization = SaveManager.SaveManagerRef.GetLanguage();
        SetSubtitleIndex();
        StartCoroutine(Delay(IntialWaitingTime));

        ConfigureForIphoneX();

    }

    // Update is called once per frame
    void Update()
    {
    }


    private IEnumerator Delay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // The index rises before the text is set, so the first line shown is one past the starting
        // index.
        SubtitleIndex++;
        SetSubtitleText();

    }

    private void SetSubtitleIndex()
    {
        // Example: scene 1 starts at 7, so after the initial wait index 8 shows Story_Valley_1. An
        // IntroSceneID outside 0 to 2 leaves the index at its default of 0.
        switch (IntroSceneID)
        {
            case (0): SubtitleIndex = 0; break;
            case (1): SubtitleIndex = 7; break;
            case (2): SubtitleIndex = 11; break;
        }

    }

    private void SetSubtitleText()
    {

        // A run ends only where TextWaitingTimes ends, so the blank entries at 7, 11 and 15 clear
        // the screen between runs. An index outside 1 to 15 keeps the previous text.
        switch (SubtitleIndex)
        {
            case (1):

                SubtitleText.text = string.Format("{0}", LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("Story_Kingdom_1", SaveManager.SaveManagerRef.GetLanguage()));
                break;
            case (2):
                SubtitleText.text = string.Format("{0}", LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("Story_Kingdom_2", SaveManager.SaveManagerRef.GetLanguage()));
                break;
            case (3):

                SubtitleText.text = string.Format("{0}", LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("Story_Kingdom_3", SaveManager.SaveManagerRef.GetLanguage()));
                break;
            case (4):
                SubtitleText.text = string.Format("{0}", LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("Story_Kingdom_4", SaveManager.SaveManagerRef.GetLanguage()));
                break;
            case (5):

                SubtitleText.text = string.Format("{0}", LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("Story_Kingdom_5", SaveManager.SaveManagerRef.GetLanguage()));
                break;
            case (6):
                SubtitleText.text = string.Format("{0}", LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("Story_Kingdom_6", SaveManager.SaveManagerRef.GetLanguage()));
                break;
            case (7):
                SubtitleText.text = string.Empty;
                break;
            case (8):

                SubtitleText.text = string.Format("{0}", LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("Story_Valley_1", SaveManager.SaveManagerRef.GetLanguage()));
                break;
            case (9):

                SubtitleText.text = string.Format("{0}", LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("Story_Valley_2", SaveManager.SaveManagerRef.GetLanguage()));
                break;
            case (10):

                SubtitleText.text = string.Format("{0}", LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("Story_Valley_3", SaveManager.SaveManagerRef.GetLanguage()));
                break;
            case (11):
                SubtitleText.text = string.Empty;
                break;
            case (12):

                SubtitleText.text = string.Format("{0}", LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("Story_EthanIntro_1", SaveManager.SaveManagerRef.GetLanguage()));
                break;
            case (13):
                SubtitleText.text = string.Format("{0}", LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("Story_EthanIntro_2", SaveManager.SaveManagerRef.GetLanguage()));
                break;
            case (14):

                SubtitleText.text = string.Format("{0}", LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("Story_EthanIntro_3", SaveManager.SaveManagerRef.GetLanguage()));
                break;
            case (15):
                SubtitleText.text = string.Empty;
                break;

        }
        // TextWaitingTimes is indexed by SubtitleIndex, and the chain ends after its last entry.
        if (SubtitleIndex < TextWaitingTimes.Length)
        {
            StartCoroutine(Delay(TextWaitingTimes[SubtitleIndex]));
        }
    }

    /// <summary>
    /// Hides only the skip button; the subtitle chain keeps running.
    /// </summary>
    public void DisableSkipButton()
    {
        SkipButtonObj.SetActive(false);
    }

    private void ConfigureForIphoneX()
    {
        RectTransform rt = SubtitleText.GetComponent<RectTransform>();
        // Below an aspect ratio of 0.6, the subtitle box is made 100 units narrower and keeps its
        // height.
        if (CameraFieldViewController.AspectRatio < 0.6f)  
        {
            Rect rect = rt.rect;
            rect.width -= 100;
            rt.sizeDelta = new Vector2(rect.width, rect.height);
        }
        // A 1125 by 2436 screen, or a saved aspect ratio of 0.46, hides the subtitle, sets its y
        // position to 20 and lowers the skip button by 20.
        if ((Screen.width == 1125 && Screen.height == 2436) || SaveManager.SaveManagerRef.GetAspectRatio() == 0.46)  
        { 
            SubtitleText.gameObject.SetActive(false);
            Vector3 Pos = rt.position;
            Pos.y = 20.0f;
            rt.position = Pos;

            Vector3 ButtonPos = SkipButtonObj.transform.position;
            ButtonPos.y -= 20.0f;
            SkipButtonObj.transform.position = ButtonPos;
        }
    }
}
