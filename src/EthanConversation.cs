/*
 * Drives the opening dialogue with Ethan. BeginStory turns the player, opens the popup and locks
 * input. After a delay, each localized line slides in with its own portrait sprite and player
 * animation. A few seconds later a "touch to continue" prompt appears. A click then hides the line
 * and queues the next one. When the "END" entry comes up, the popup closes, the player turns back,
 * the end-chat event fires and input returns. SetCutSceneNumber and SetPlayerRestrictionFromStart
 * only take effect if called before Start.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

using Random = UnityEngine.Random;

public class EthanConversation : MonoBehaviour {

	
	/// <summary>
	/// Set in Awake; the last instance to wake is the one other code reaches.
	/// </summary>
	public static EthanConversation EthanChatRef;
	
	public GameObject ConversationPopUpObj;

	public GameObject PopupBackgroundObj;

	public Sprite[] EthanFacialExpressions;


    public Text ChatTextBox;

	public GameObject EthanImageObj;
	public Text TouchToContinue;

	Animator EthanImageAnimator;

	Animator EthanImageAnimatorTop;

	Animator PlayerAnimator;
	
	InitalStoryStages StoryStages;
	
	Vector3 PlayerRotation;

	/// <summary>
	/// SetEthanText overwrites these lines in Start with localized text. Only the final "END" keeps
	/// its value, and it marks where the dialogue stops.
	/// </summary>
	string[] EthanText = new string[]
	{			
        "I am Ethan, the last clan of Altorious.",
        "GOD have given signs that only I can control dragons",
        "This journey won’t be easy & \n I need your help before dead walkers\n strike our capital.",
        "Can you help me in \n this epic adventure journey?",
        "END"
	};
	
	/// <summary>
	/// Read with the same TextIndex as EthanText. Each entry is parsed into an index into
	/// EthanFacialExpressions.
	/// </summary>
	string[] EthanFaceState = new string[]
	{
        "0",
        "3",
        "5",
        "1",
        "END"
	};
		
	int TextIndex;

    /// <summary>
    /// Degrees added to the player's Y rotation when the story begins and subtracted again at the
    /// end.
    /// </summary>
    float PlayerRotationValue = 13f;
	
	int AnimIndex_;

    float IntialTextAppearDelay = 3f;

	bool isShowMessages;
	
	bool isChatStarted;
	
	public bool isEthanToAppearLeft = true;	

	int CutSceneNumber;
	
	void SetEthanText()
	{
		EthanText [0] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize ("ETHAN_STORY_1", SaveManager.SaveManagerRef.GetLanguage());
        EthanText[1] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("ETHAN_STORY_2", SaveManager.SaveManagerRef.GetLanguage());
        EthanText[2] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("ETHAN_STORY_3", SaveManager.SaveManagerRef.GetLanguage());
        EthanText[3] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("ETHAN_STORY_4", SaveManager.SaveManagerRef.GetLanguage());
        EthanText[4] = "END";

    }
		
	public void SetCutSceneNumber(int CutScene_)
	{
		CutSceneNumber = CutScene_;
	}
	
	enum InitalStoryStages
	{
        First_Waving,
		First_Talk,
        Second_Talk_1,
        Second_Talk_2,
		Third_MapRead,
		Fourth_Excitment,
		Fourth_Excitment_1,
		Fourth_Talk,
		Fourth_Idle

    }
	
	void Awake()
	{
		EthanChatRef = this;
	}


    bool isPlayerRestrictionFromStart;

    public void SetPlayerRestrictionFromStart(bool Value_)
    {
        isPlayerRestrictionFromStart = Value_;
    }

    string EndChatTriggerName;

	public void SetEndChatTriggerName(string str_)
	{
		EndChatTriggerName = str_;
	}

    public void SetIntialTextAppearDelay(float Value_)
    {
        IntialTextAppearDelay = Value_;
    }

	void Start () 
	{
		if (!isEthanToAppearLeft) 
		{
			Vector3 temp = EthanImageObj.transform.position;
			// Moves the portrait far to the right when Ethan should enter from that side.
			temp.x = EthanImageRightExtremeBound;
			EthanImageObj.transform.position = temp;
		}
		
		SetEthanText ();
		
		// This animator sits on the popup background and receives the coming-in and coming-out
		// triggers.
		EthanImageAnimator =  PopupBackgroundObj.GetComponent<Animator>();
		
		if (MapMakerNew.MapMakerRef != null)
        {
			// The player animator is reached through the main player's art object. It is left
			// unset when no MapMakerNew instance exists.
			PlayerAnimator = MapMakerNew.MapMakerRef.MainPlayerObj.GetComponent<MoveCharacter>().PlayerArtObj.GetComponent<Animator>();
		}

		ConversationPopUpObj.SetActive(false);

        ChatTextBox.text = string.Empty;

        LocalizationService.LocalizationRef.Localization = SaveManager.SaveManagerRef.GetLanguage ();

        if (isPlayerRestrictionFromStart)
        {
            GameManager.ManagerRef.isPlayerInputRestricted = true;
        }
		
		SetTextIndex ();

		TouchToContinue.enabled = false;
	}

	float TouchToContinueWaitTime = 2f;

	float GetTouchToContinueDelay()
    {
		// Lines at index 2 and 3 get 6 s before the prompt appears; every other line gets 4 s.
		if (TextIndex == 2) 
		{
			return 6f;
		}
       if (TextIndex == 3) 
		{
			return 6f;
		}
		
		return 4f;
	}
	
	void SetTextIndex()
	{
		// Maps the cut-scene number to a starting line: 1→0, 2→5, 3→8, 4→10, 5→11. Any other
		// number leaves TextIndex at 0.
		if (CutSceneNumber == 1) 
		{
			TextIndex = 0;
		}
		if (CutSceneNumber == 2) 
		{
			TextIndex = 5;
		}
		if (CutSceneNumber == 3) 
		{
			TextIndex = 8;
		}
		if (CutSceneNumber == 4) 
		{
			TextIndex = 10;
		}
		if (CutSceneNumber == 5) 
		{
			TextIndex = 11;
		}
	}
	
	
	float EthanImageLeftExtremeBound = -1000;
	
	float EthanImageRightExtremeBound = 1000;
	
	void OnTriggerEnter(Collider ColObj)
	{
	}
	
	public void BeginStory()
	{
		// The player is turned on every call, but isChatStarted lets the popup open only on the
		// first call.
		RotatePlayer(PlayerRotationValue);
		
		if (!isChatStarted) 
		{
			ConversationPopUpObj.SetActive(true);
			
			isChatStarted = true;
			
			isShowMessages = true;
			
			GameManager.ManagerRef.isPlayerInputRestricted = true;
			
			// Input stays locked until two seconds after "END" is reached.
			StartCoroutine(TextAppearDelay(IntialTextAppearDelay));
		}
	}
	
	IEnumerator TextAppearDelay(float waitTime)
    {
		yield return new WaitForSeconds (waitTime);
		
		// JumpToAnimIndex has to run first, because SetNextText plays the animation for AnimIndex_
		// and then advances TextIndex.
		JumpToAnimIndex ();
		
		SetNextText ();
	}

	IEnumerator TouchToConinueDelay(float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		
		TouchToContinue.enabled = true;		
	}
	
	void SetNextText()
	{

        ChatTextBox.text = EthanText[TextIndex];

        SetEthanFacialExpression();
        PlayPlayerAnimation();
		
		if (isEthanToAppearLeft) {
			EthanImageAnimator.SetTrigger ("left_ComingIn");
		
		} else
        {
			EthanImageAnimator.SetTrigger("Right_ComingIn");
		}

        ChatTextBox.GetComponent<TextController>().ShowText();

        StartCoroutine(TouchToConinueDelay (GetTouchToContinueDelay ()));
		
		TextIndex++;

	}
	
	void SetEthanFacialExpression()
	{
		int Index_ = 0;

        // If an entry isn't numeric, TryParse leaves Index_ at 0 and sprite 0 is shown.
        int.TryParse(EthanFaceState[TextIndex], out Index_);

        EthanImageObj.GetComponent<Image>().sprite = EthanFacialExpressions[Index_];
    }
	
	void Update () 
	{
        // A click counts only while messages are showing and the prompt is visible, so clicks
        // during a line's slide-in are ignored.
        if (Input.GetMouseButtonDown(0) && isShowMessages)
        {
			if (TouchToContinue.enabled)
            {
				TouchToContinue.enabled = false;
				
				// Reaching "END" closes the popup and, via PrepareforLastRun, turns the player
				// back and fires the end event; the player's input comes back 2 s later.
				if (EthanText[TextIndex] == "END")
				{
                    ConversationPopUpObj.SetActive(false);

                    ChatTextBox.enabled = false;

                    StartCoroutine(PrepareforLastRun(0f));

                    StartCoroutine(ActivatePlayerInput(2));

                    isShowMessages = false;
					
				}
				else
                {
					if (isEthanToAppearLeft) {
						EthanImageAnimator.SetTrigger ("Left_ComingOut");
                    }
                    else
                    {
						EthanImageAnimator.SetTrigger ("Right_ComingOut");
					}

                    // Hides the current line, then waits IntialTextAppearDelay before the next
                    // line slides in.
                    ChatTextBox.GetComponent<TextController>().HideText(2);

                    StartCoroutine(TextAppearDelay(IntialTextAppearDelay));
				}
			}
		}
	}

    IEnumerator ActivatePlayerInput(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        GameManager.ManagerRef.isPlayerInputRestricted = false;
    }
	
	void PlayPlayerAnimation()
    {

		print ("AnimIndex_" + AnimIndex_);

		// Cases that start NextAnimWaitTime chain into the following case after their delay. For
		// example, case 0 waves, and 3 s later case 1 plays Talk01 and the chain stops there.
		switch (AnimIndex_)
        {
        case 0:

            PlayerAnimator.SetTrigger("Waving");

            StartCoroutine(NextAnimWaitTime(3.0f));

            break;

        case 1:

            PlayerAnimator.SetTrigger("Talk01");

            break;

        case 2:

            PlayerAnimator.SetTrigger("Talk02");

            StartCoroutine(NextAnimWaitTime(3.0f));

            break;

        case 3:

            PlayerAnimator.SetTrigger("Talk01");

            break;

        
        case 4:

			PlayerAnimator.SetTrigger ("MapRead");
			
			break;
			
		case 5:
			
			PlayerAnimator.SetTrigger ("ExcitementJump");
			
			StartCoroutine (NextAnimWaitTime (0.9f));
			
			break;
			
		case 6: 					
			
			PlayerAnimator.SetTrigger ("ExcitementJump");
			
			StartCoroutine (NextAnimWaitTime (0.8f));
			
			
			break;
			
         case 7:
			
			PlayerAnimator.SetTrigger ("Talk01");
			
			StartCoroutine (NextAnimWaitTime (1.0f));
			
			break;
         // Case 8 ends the 5→6→7→8 chain by setting a plain idle.
         case 8:
				PlayerAnimator.SetInteger("IdleIndex", 2);
			break;
			default:
				
				PlayerAnimator.SetTrigger ("Talk02");
				
			break;
		}
	}
	
	IEnumerator NextAnimWaitTime(float waitTime)
    {
		yield return new WaitForSeconds (waitTime);

        // AnimIndex_ is shared with JumpToAnimIndex, which sets it again whenever the next line
        // appears.
        AnimIndex_++;
        
        PlayPlayerAnimation();

    }

    void RotatePlayer(float Value_)
    {
        PlayerRotation = MapMakerNew.MapMakerRef.MainPlayerObj.transform.eulerAngles;

        PlayerRotation.y += Value_;

        MapMakerNew.MapMakerRef.MainPlayerObj.transform.eulerAngles = PlayerRotation;
    }


    IEnumerator PrepareforLastRun(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        // Undoes the turn from BeginStory by rotating back by the same amount.
        RotatePlayer(-1.0f * PlayerRotationValue);

		// The end event fires only after the player has been turned back.
		EventManager.TriggerEvent (EndChatTriggerName);

    }
	
	void JumpToAnimIndex()
    {
		if (TextIndex == 0) 
		{
			AnimIndex_ = 0;
		}
		if (TextIndex == 1) 
		{
			AnimIndex_ = 2;
		}
		if (TextIndex == 2) 
		{
			AnimIndex_ = 4;
		}
		if (TextIndex == 3) {
			AnimIndex_ = 5;
		}
		if (TextIndex == 4) 
		{
			AnimIndex_ = 6;
		}
		
	}
}
