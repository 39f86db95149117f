/*
 * Shows a queued conversation one line at a time in a top or bottom popup with a character
 * portrait. Callers first set placement, duration, touch requirement, expressions and localization
 * keys, then call StartConversation. Each line stays for ChatDuration, then hides either at once
 * or on the next tap, and the next line appears after IntialTextAppearDelay until all counted keys
 * are shown. The popup then closes, the end-chat event fires and player input is released.
 * EthanConverstationGameplayRef holds the most recently awakened instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class EthanConversationGamePlay : MonoBehaviour
{
    public static EthanConversationGamePlay EthanConverstationGameplayRef;
    public enum ChatBoxPlacementTypes
    {
        TOP = 0, BOTTOM
    }
    public enum ChatExpressionType
    {
        DEFAULT = 0, HAPPY, SCARED, THINKING, DISAPPOINT, INSPIRED
    }
    private ChatBoxPlacementTypes ChatBoxPlacement;

    #region Private Variables
    /// <summary>
    /// Seconds each line stays before it can be hidden; SetChatDuration overrides it.
    /// </summary>
    private float ChatDuration = 5;
    private bool IsPlayerTouchRequried;
    /// <summary>
    /// Gap between one line hiding and the next appearing; it has no setter, so it is always 2
    /// seconds.
    /// </summary>
    private float IntialTextAppearDelay = 2.0f;
    #endregion Private Variables

    #region Public Variables
    public GameObject GameplayConversationPopUpObj;
    public GameObject TopPopupObj;
    public Text ChatTextBox_TOP;
    public GameObject EthanImageObj_TOP;
    public GameObject BottomPopupObj;
    public Text ChatTextBox_BOTTOM;
    public GameObject EthanImageObj_BOTTOM;
    public Sprite[] EthanFacialExpressions;
    #endregion Public Variables

    private Animator EthanImageAnimatorTop;
    private Animator EthanImageAnimatorBottom;
    /// <summary>
    /// Only slot 0 is set in Start; unset slots hold DEFAULT, the enum's zero value.
    /// SetExpressionType replaces the whole array, which needs an entry for each line shown because
    /// SetNextText indexes it by TextIndex.
    /// </summary>
    private ChatExpressionType[] ExpressionType = new ChatExpressionType[3];

    private string[] Text_KEYS_ToShow;
    private int NumberOfTextToShow;
    private int TextIndex;
    private string EndChatTriggerName;

    /// <summary>
    /// Lines are grouped per conversation, and each group is closed by an END entry.
    /// </summary>
    string[] EthanText = {
        "I am Ethan, the last clan of Altorious.",
        "GOD have given signs that only I can control dragons",
        "This journey won’t be easy & \n I need your help before dead walkers strike our capital.",
         "Can you help me in \n this epic adventure journey?",
        "END",

        "Woah! Is that a portal? \n Let's find out way to reach there.",
        "END",
        
        "Wow, what a beautiful waterfall!",
        "I guess, tiny dragons gaurding the path. Its better to keep distance from them",
        "END",

        "I saw somebody there sneaking around. We need to be careful!",
        "END",
        "Traps are layed down everywhere, we need to be caution on everymove!",
        "END",
        
        "This place is very scary!",
        "Yeah..! We found our first gem!\n It's so Beautiful!",
        "END",

        "Let's move quickly! We don't have much time.",
        "END"
    };
 
    /// <summary>
    /// Expression codes, also grouped with END entries.
    /// </summary>
    string[] EthanFaceState = {
        "0","1", "2", "3","END",
        "1","END",
        "2","1","END",
        "3","END",
        "2","END",
        "1","END",
        "3","END"
    };  //FOR FACE EXPRESSIONS

    #region Private Variables
    private bool isShowMessages = false;
    private bool isChatStarted;
    private bool isInputTaken = true;
    private bool isInitialize = false;
    #endregion Private Variables
    void Awake()
    {
        EthanConverstationGameplayRef = this;
    }

    float GetTouchToContinueDelay()
    {
        return 0;
    }

    /// <summary>
    /// Overwrites entries 0 to 18 with localized text, keeping END separators and a WAIT marker at
    /// 14; the group sizes differ from the literal above.
    /// </summary>
    void SetEthanLocalizedText()
    {
        EthanText[0] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page1_1", SaveManager.SaveManagerRef.GetLanguage());
        EthanText[1] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page1_2", SaveManager.SaveManagerRef.GetLanguage());
        EthanText[2] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page1_3", SaveManager.SaveManagerRef.GetLanguage());
        EthanText[3] = "END";

        EthanText[4] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page2_1", SaveManager.SaveManagerRef.GetLanguage());
        EthanText[5] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page2_2", SaveManager.SaveManagerRef.GetLanguage());
        EthanText[6] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page2_3", SaveManager.SaveManagerRef.GetLanguage());
        EthanText[7] = "END";

        EthanText[8] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page3_1", SaveManager.SaveManagerRef.GetLanguage());
        EthanText[9] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page3_2", SaveManager.SaveManagerRef.GetLanguage());
        EthanText[10] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page3_3", SaveManager.SaveManagerRef.GetLanguage());
        EthanText[11] = "END";

        EthanText[12] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page4_1", SaveManager.SaveManagerRef.GetLanguage());
        EthanText[13] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page4_2", SaveManager.SaveManagerRef.GetLanguage());
        EthanText[14] = "WAIT";
        EthanText[15] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page4_3", SaveManager.SaveManagerRef.GetLanguage());
        EthanText[16] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page4_4", SaveManager.SaveManagerRef.GetLanguage());
        EthanText[17] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page4_5", SaveManager.SaveManagerRef.GetLanguage());
        EthanText[18] = "END";
    }

    void SetTextIndex()
    {
        TextIndex = 0;
    }
  
    void Start()
    {
        EthanImageAnimatorTop = TopPopupObj.GetComponent<Animator>();
        EthanImageAnimatorBottom = BottomPopupObj.GetComponent<Animator>();
        ExpressionType[0] = ChatExpressionType.DEFAULT;
        
        GameplayConversationPopUpObj.SetActive(false);
        ChatTextBox_TOP.text = string.Empty;
        ChatTextBox_BOTTOM.text = string.Empty;
        
        // Uses the saved language for all later lookups.
        LocalizationService.LocalizationRef.Localization = SaveManager.SaveManagerRef.GetLanguage();
    }

    public void SetPopupPlacement(ChatBoxPlacementTypes ChatBoxPlacement_)
    {
        ChatBoxPlacement = ChatBoxPlacement_;
    }

    public void SetCutsceneNumber(int CutsceneNumber_)
    {

    }

    public void SetChatDuration(float Duration_)
    {
        ChatDuration = Duration_;
    }

    public void SetEndChatTrigger(string Str_)
    {
        EndChatTriggerName = Str_;
    }

    public void SetPlayerTouchRequired(bool Value_)
    {
        IsPlayerTouchRequried = Value_;
    }

    public void SetExpressionType(ChatExpressionType[] ExpressionTypeValue_)
    {
        ExpressionType = ExpressionTypeValue_;
    }

    public void SetTextLocalizeKeyToShow(string[] TextValues_)
    {
        // Resets the cursor so a new key list starts from its first entry.
        TextIndex = 0;
        NumberOfTextToShow = 0;
        Text_KEYS_ToShow = TextValues_;
        for (int i = 0; i < Text_KEYS_ToShow.Length; i++)
        {
            // Only empty strings are skipped; null entries still count. The count assumes any
            // empty keys come after the real ones, because SetNextText walks the array from index
            // 0 upward. Example: {"A", "B", ""} gives 2, so A and B are shown and the chat closes
            // after B.
            if (Text_KEYS_ToShow[i] != string.Empty)
            {
                Debug.Log("%%% " + LocalizationService.LocalizationRef.GetTextByKeyWithLocalize(Text_KEYS_ToShow[i], SaveManager.SaveManagerRef.GetLanguage()));
                NumberOfTextToShow++;
            }
        }
        Debug.Log("Total Number Of Text Added" + NumberOfTextToShow);
    }


    public void StartConversation()
    {
        // isChatStarted is cleared only in DisablePopUP, so calls made during a running chat are
        // ignored.
        if (!isChatStarted)
        {
            GameplayConversationPopUpObj.SetActive(true);
            isChatStarted = true;
            isShowMessages = true; //IF YOU WANT TO SHOW THE CHATBOX
            Debug.Log("NextActionStory");
            if (IsPlayerTouchRequried)
            {
                // The restriction is lifted by ActivatePlayerInput two seconds after the popup
                // closes.
                GameManager.ManagerRef.isPlayerInputRestricted = true;
            }
            // A zero wait still defers the first line to a later frame.
            StartCoroutine(TextAppearDelay(0));
        }
    }

    IEnumerator TextAppearDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        SetNextText();
    }

    IEnumerator TouchToConinueDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
    }

    void SetNextText()
    {
        if (ChatBoxPlacement == ChatBoxPlacementTypes.TOP)
        {
            ChatTextBox_TOP.text = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize(Text_KEYS_ToShow[TextIndex], SaveManager.SaveManagerRef.GetLanguage());
            // The enum value doubles as the sprite index, so SCARED gives 2;
            // EthanFacialExpressions needs six sprites to cover every type.
            int SpriteIndex = GetExpressionSpriteIndex(ExpressionType[TextIndex]);
            EthanImageObj_TOP.GetComponent<Image>().sprite = EthanFacialExpressions[SpriteIndex];
            EthanImageAnimatorTop.SetTrigger("TopSide_ComingIn");
            ChatTextBox_TOP.GetComponent<TextController>().ShowText();
        }
        else
        {
            ChatTextBox_BOTTOM.text = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize(Text_KEYS_ToShow[TextIndex], SaveManager.SaveManagerRef.GetLanguage());
            int SpriteIndex = GetExpressionSpriteIndex(ExpressionType[TextIndex]);
            EthanImageObj_BOTTOM.GetComponent<Image>().sprite = EthanFacialExpressions[SpriteIndex];
            EthanImageAnimatorBottom.SetTrigger("BottomSide_ComingIn");
            ChatTextBox_BOTTOM.GetComponent<TextController>().ShowText();
        }
        // Every line shown ignores taps until its duration has passed, whatever chat came before.
        isInputTaken = true;
        StartCoroutine(SetVisiblityDelay(ChatDuration));
        // Advancing after display means TextIndex counts the lines already shown when HidePopUp
        // compares it with NumberOfTextToShow.
        TextIndex++;       
    }

    int GetExpressionSpriteIndex(ChatExpressionType ExpressionValue_)
    {
        return (int)ExpressionValue_;
    }

    void Update()
    {
        // GetMouseButtonDown(0) is true only in the frame of the press, so a held button hides
        // just one line.
        if (Input.GetMouseButtonDown(0) && IsPlayerTouchRequried && !isInputTaken)
        {
            HidePopUp();
            // Set right away so the same tap cannot trigger HidePopUp twice.
            isInputTaken = true;
        }
    }

    void HidePopUp()
    {
        Debug.Log("HIDE THE POPUP");
        if (ChatBoxPlacement == ChatBoxPlacementTypes.TOP)
        {
            EthanImageAnimatorTop.SetTrigger("TopSide_ComingOut");
            ChatTextBox_TOP.GetComponent<TextController>().HideText(1);
        }
        else if (ChatBoxPlacement == ChatBoxPlacementTypes.BOTTOM)
        {
            EthanImageAnimatorBottom.SetTrigger("BottomSide_ComingOut");
            ChatTextBox_BOTTOM.GetComponent<TextController>().HideText(1);
        }
        // Example with ChatDuration 5, no touch and two keys: line one appears at 0 s and hides at
        // 5 s, line two appears at 7 s and hides at 12 s, the popup closes with the end event at
        // 15 s, and input is released at 17 s.
        if (TextIndex >= NumberOfTextToShow)
        {
            StartCoroutine(DisablePopUP(3));            
        }
        else
        {
            StartCoroutine(TextAppearDelay(IntialTextAppearDelay));
        }
    }
    IEnumerator ActivatePlayerInput(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        GameManager.ManagerRef.isPlayerInputRestricted = false;
    }

    IEnumerator SetVisiblityDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Opens the tap window. When no touch is needed the line hides here instead, and the flag
        // has no effect because Update also requires IsPlayerTouchRequried.
        isInputTaken = false;
        if (!IsPlayerTouchRequried)
        {
            HidePopUp();
        }
    }

    IEnumerator DisablePopUP(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        GameplayConversationPopUpObj.SetActive(false);
        // Fires after the popup is deactivated, so listeners see it closed.
        EventManager.TriggerEvent(EndChatTriggerName);
        isShowMessages = false;
        isChatStarted = false;
        // Runs whether or not input was restricted, and only sets the flag to false.
        StartCoroutine(ActivatePlayerInput(2));
    }
}
