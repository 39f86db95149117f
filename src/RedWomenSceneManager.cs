/*
 * Runs one of five scripted cutscene dialogues with the Red Women, chosen by CutSceneNumber, which
 * picks a starting block in the parallel text, talk animation and voice tables. The chat begins
 * when the EventNameToStartChat event fires. Each line is shown by SetNextText, and Update
 * advances on a click once the touch prompt is visible. An "END" marker closes the chat and plays
 * her disappear sequence. In cutscene 4 a "WAIT" marker fires the attack event, and the remaining
 * lines start only when the EventNameToHit event arrives. Disappear and appear are driven by
 * EventManager events, including the two raised from her animation events.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using UnityEngine.Events;

public class RedWomenSceneManager : MonoBehaviour {

	public int CutSceneNumber;

	public GameObject RedWomenAnimObj;

	//Listener for next action signals
	private UnityAction TempListener;
	public string EventNameToStartChat;

	private UnityAction TempListenerDisappear;
	private UnityAction TempListenerDisappearStart;

	private UnityAction TempListenerAppear;
	public string EventNameToAppear;

	private UnityAction TempListenerHit;
	public string EventNameToHit;

	public float IntialTextAppearDelay = 3;

	/// <summary>
	/// English defaults, replaced with localized text in Start. Blocks by cutscene are indices 0–3,
	/// 4–7, 8–11, 12–14 and 15–18. Indices 12–14 and 15–18 are both cutscene 4, split by the WAIT
	/// marker, and cutscene 5 starts directly at 15.
	/// </summary>
	string [] RedWomenText = { "Have you come seeking something…?", "Don’t you know you are\n not welcome here.", "When you walk through \n that door, you are choosing \n to leave your world and \n enter into mine.", "END",//Case 1

	                            "Hmm….\n So, you think you are brave \n enough to take control \n of my dragons!!\nFoolish little kid….\n", "They make me powerful in \n the universe….\n","Many have tried but failed \n in this treacherous journey.\n  Not one soul went alive \n from here..","END",//Case 2

	                            "You have managed to come\n this far, but no further.\n Give me those gems and dragons. \n I will spare your life.","Although you rescued two \n baby dragons. They won’t \nhelp you much, for I have\n an ace, you are yet \nto triumph. ", "Ethan… There is no power\n that can harm me…", "END",//Case 3

	                            "I underestimated you!!", "These walls have seen \nmany changes over the\n course of history, but \nnone like you would\n witness here tonight.","WAIT",//Case 4

	                            "Ahhhh….", "You have freed my dragons,\n taken away my power.","But this is not the end…,\n ETHAN.. . I will return with \nvengeance for my dragons \nand make you pay.\nNothing will stand in my way.","END" //Case 5
	};

	/// <summary>
	/// Indexed in step with RedWomenText, so each entry is the Talk variant for the line at the
	/// same index. For example, index 15 plays variant 3.
	/// </summary>
	string[] RedWomenAnimBehaviourText = { "5","3","0","END",//Case 1
	                                       
	                                        "0","4","5","END",//Case 2
	                                      
	                                        "1","0","3","END",//Case 3
	                                      
	                                        "5","1","WAIT",//Case 4

											"3","5","1","END", //Case 5

											"" //Default
	};

	//Chat Text of the Red Women
	public Text ChatTextBox;
	public GameObject RedWomenVoiceOverObj;
	
	//Chat next text to load
	public Text TouchToContinue;
	public GameObject TouchImageObj;

	//Text Indexes
	int TextIndex = 0;

	//for All Red Women Voice overs
	int VoiceIndex = 0;

	/// <summary>
	/// When set, player input is locked from Start instead of from the first line's appearance.
	/// </summary>
	public bool isPlayerRestrictionFromStart = false;

	public string EndChatTriggerName;
	public string AttackTriggerName;

	/// <summary>
	/// True from chat start until END, and required for a click to advance.
	/// </summary>
	bool isShowMessages =false;

	public ParticleSystem ParticlePoofObj;
   
    private Animator objAnimator;
    /// <summary>
    /// Only ever set for the line at index 15. It lets Update advance without a click and is
    /// cleared there.
    /// </summary>
    private bool isContinue = false;
    /// <summary>
    /// Ensures that repeated start events begin the chat only once.
    /// </summary>
    private bool isChatStarted= false;

	/// <summary>
	/// Set only by RedWomenDisappear, so the disappear event handlers ignore those events until the
	/// chat has ended.
	/// </summary>
	bool isDisappearAnimPlaying = false;

	/// <summary>
	/// Limits RedWomenHurt to advancing the dialogue on the first hit only.
	/// </summary>
	bool isRedWomenHurt = false;

	//Delay before the touch to continue appears, depending on the current text
	float GetTouchToContinueDelay()
	{
		// Called before TextIndex is incremented, so the key is the line just shown and the result
		// is in seconds. For example, cutscene 2's first line (index 4) shows the prompt after 7
		// seconds.
		switch (TextIndex)
		{
		case 0: return 2;
		case 1: return 3;
		case 2: return 6;
		case 3: return 1;
		case 4: return 7;
		case 5: return 3;
		case 6: return 7;
		case 7: return 1;
		case 8: return 8;
		case 9: return 8;
		case 10: return 4;
		case 11: return 1;
		case 12: return 2;
		case 13: return 6;
		case 14: return 1;
		case 15: return 2;
		case 16: return 4;
		case 17: return 11;
		case 18: return 1;
		default: return 1;
		}
	}

	void SetRedWomenText()
	{
		// The marker entries are rewritten at the same positions, so index alignment with the
		// voice and animation tables holds. Indices 15–17 use the Page4_3 to Page4_5 keys.
		RedWomenText[0] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page1_1", SaveManager.SaveManagerRef.GetLanguage());
		RedWomenText [1] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page1_2", SaveManager.SaveManagerRef.GetLanguage());
		RedWomenText [2] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page1_3", SaveManager.SaveManagerRef.GetLanguage());
		RedWomenText [3] = "END";//Case 1

		RedWomenText [4] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page2_1", SaveManager.SaveManagerRef.GetLanguage());
		RedWomenText [5] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page2_2", SaveManager.SaveManagerRef.GetLanguage());
		RedWomenText [6] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page2_3", SaveManager.SaveManagerRef.GetLanguage());
		RedWomenText [7] = "END";//Case 2

		RedWomenText [8] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page3_1", SaveManager.SaveManagerRef.GetLanguage());
		RedWomenText [9] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page3_2", SaveManager.SaveManagerRef.GetLanguage());
		RedWomenText [10] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page3_3", SaveManager.SaveManagerRef.GetLanguage());
		RedWomenText [11] = "END";//Case 3
		
		RedWomenText [12] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page4_1", SaveManager.SaveManagerRef.GetLanguage());
		RedWomenText [13] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page4_2", SaveManager.SaveManagerRef.GetLanguage());
		RedWomenText [14] = "WAIT";//Case 4
		
		RedWomenText [15] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page4_3", SaveManager.SaveManagerRef.GetLanguage());
		RedWomenText [16] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page4_4", SaveManager.SaveManagerRef.GetLanguage());
		RedWomenText [17] = LocalizationService.LocalizationRef.GetTextByKeyWithLocalize("RedWomen_Page4_5", SaveManager.SaveManagerRef.GetLanguage());
		RedWomenText [18] = "END";//Case 5
	}

	/// <summary>
	/// Any CutSceneNumber outside 1–5 leaves TextIndex at 0, i.e. cutscene 1's lines.
	/// </summary>
	void SetTextIndex()
	{
		if (CutSceneNumber == 1)
		{
			TextIndex = 0;
		}
		if (CutSceneNumber == 2)
		{
			TextIndex = 4;;
		}
		if (CutSceneNumber == 3)
		{
			TextIndex = 8;
		}
		if (CutSceneNumber == 4)
		{
			TextIndex = 12;
		}
		if (CutSceneNumber == 5)
		{
			TextIndex = 15;
		}
	}

	/// <summary>
	/// Voice clips skip the marker entries, so they advance only per spoken line. Cutscene 4 uses
	/// voices 9 and 10 for indices 12 and 13, and the line at index 15 continues with voice 11.
	/// </summary>
	void SetVoiceIndex()
	{
		if (CutSceneNumber == 1)
		{
			VoiceIndex = 0;
		}
		if (CutSceneNumber == 2)
		{
			VoiceIndex = 3;;
		}
		if (CutSceneNumber == 3)
		{
			VoiceIndex = 6;
		}
		if (CutSceneNumber == 4)
		{
			VoiceIndex = 9;
		}
		if (CutSceneNumber == 5)
		{
			VoiceIndex = 11;
		}
	}

	//EventListener Awake, Triggering the event to pause instantly
	void Awake()
	{
		// Built once here, which runs before OnEnable, so OnEnable and OnDisable pass these same
		// delegate instances to EventManager.
		TempListener = new UnityAction (NextActionStory);
		TempListenerDisappear = new UnityAction (DisappearRedWomen);
		TempListenerDisappearStart = new UnityAction (DisappearAnimStart);
		TempListenerAppear = new UnityAction (AppearRedWomen);
		TempListenerHit = new UnityAction (RedWomenHurt);
	}
	
	// Use this for initialization
	void Start () {
		// The language must be set before SetRedWomenText fetches the localized lines.
		LocalizationService.LocalizationRef.Localization = SaveManager.SaveManagerRef.GetLanguage ();
		SetRedWomenText ();

		if (isPlayerRestrictionFromStart) {
			GameManager.ManagerRef.isPlayerInputRestricted = true;
		}
		SetTextIndex ();
		SetVoiceIndex ();
		TouchToContinue.enabled = false;
		TouchImageObj.GetComponent<Image>().enabled = false;
		GameManager.ManagerRef.isRedWomenSceneActive = true;
	}
	
	void OnTriggerEnter(Collider ColObj)
	{

	}
	
	/// <summary>
	/// The RED_ event names are raised from the Red Women's animation events. The other three names
	/// are set per scene.
	/// </summary>
	void OnEnable()
	{
		//Listener Registered, event called next action
		EventManager.StartListening (EventNameToStartChat, TempListener);
		EventManager.StartListening ("RED_DISAPPEARED", TempListenerDisappear);
		EventManager.StartListening ("RED_DISAPPEAR_ANIMSTART", TempListenerDisappearStart);
		EventManager.StartListening (EventNameToAppear, TempListenerAppear);
		EventManager.StartListening (EventNameToHit, TempListenerHit);
	}
	
	void OnDisable()
	{
		EventManager.StopListening(EventNameToStartChat, TempListener);
		EventManager.StopListening ("RED_DISAPPEARED", TempListenerDisappear);
		EventManager.StopListening ("RED_DISAPPEAR_ANIMSTART", TempListenerDisappearStart);
		EventManager.StopListening (EventNameToAppear, TempListenerAppear);
		EventManager.StopListening(EventNameToHit, TempListenerHit);
	}

	//Starts the talk
	public void NextActionStory()
	{
		//Checks whether this is called for the first time
		if(!isChatStarted)
		{
			// Enables click handling in Update before the first line appears.
			isChatStarted = true;
			isShowMessages = true;
			//Delays to appear first lines of conversation
			StartCoroutine(TextAppearDelay(IntialTextAppearDelay));
		}
	}

	public void DisappearRedWomen() {
		//Check if she is disappearing during the first time
		if (isDisappearAnimPlaying) {
			//Hides the red women
			RedWomenAnimObj.SetActive (false);
		}
	}

	public void RedWomenHurt() {
        //Sets the animation of Red Women
      
		RedWomenAnimObj.GetComponent<RedWomenAnimManager> ().SetRedWomenAnimation (RedWomenAnimManager.RedWomenAnimations.Hurt, 0);
		// The Hurt animation replays on every hit. Only the first hit stops the playing voice and
		// shows the next line with no delay, which in cutscene 4 is index 15.
		if (!isRedWomenHurt) {
			//Stops the last voice over
			GetComponent<PlayAudio> ().StopSound ();
			isRedWomenHurt = true;
			//Gets the next sentence
			StartCoroutine (TextAppearDelay (0));
		}

	}

	public void AppearRedWomen() {
		RedWomenAnimObj.GetComponent<RedWomenAnimManager> ().SetRedWomenAnimation (RedWomenAnimManager.RedWomenAnimations.Appear, 0);
	}

	/// <summary>
	/// Every line re-locks player input. ActivatePlayerInput is the only place that releases it, 2
	/// seconds after END.
	/// </summary>
	IEnumerator TextAppearDelay(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		GameManager.ManagerRef.isPlayerInputRestricted = true;
		SetNextText ();
	}

	IEnumerator TouchToConinueDelay(float waitTime)
	{
		//Enable touch to continue after delay
		yield return new WaitForSeconds (waitTime);
		TouchToContinue.enabled = true;
		TouchImageObj.GetComponent<Image> ().enabled = true;
	}

	IEnumerator NextTextContinueDelay(float waitTime)
	{
		//Delay until player can continue with his input
		yield return new WaitForSeconds (waitTime);
		isContinue = true;
	}

	//Formats the chat text
	void SetNextText()
    {
            //Sets up the text box to rewrite

            ChatTextBox.text = RedWomenText[TextIndex];
			Debug.Log (RedWomenText [TextIndex]);
			//Play the voice over
			RedWomenVoiceOverObj.GetComponent<RedWomenVoiceController> ().PlayVoiceOver (VoiceIndex);

            //Shows the text
            ChatTextBox.GetComponent<TextController>().ShowText();

			//Animate the RedWomen
			RedWomenTalkAnimID();

			// The line at index 15 has no touch prompt. Instead, isContinue is set after 2
			// seconds, so Update moves on to the next line by itself.
			if (TextIndex == 15)
			{
				StartCoroutine (NextTextContinueDelay (GetTouchToContinueDelay ()));
			}
			else
			{
				//Sets the Touch To Continue to appear after the text finishes
				StartCoroutine (TouchToConinueDelay (GetTouchToContinueDelay ()));
			}

			// Both indices advance after the line is shown, so TextIndex now points at the next
			// line or at a marker that Update checks on the next advance.
			VoiceIndex++;
			TextIndex++;
    }
	
	// Update is called once per frame
	void Update () {
		//Next of Line of sentence for touch inputs	
	    if(Input.GetMouseButtonDown(0) && isShowMessages == true && TouchToContinue.enabled == true || isContinue == true)
		{
            // Pitch is reset to 1 because the WAIT branch and the disappear sound use 0.8.
            GetComponent<PlayAudio>().SetPitch(1.0f);
			GetComponent<PlayAudio>().PlaySound(AudioClipCollection.ClipName.FloorTap);
			isContinue = false;
            TouchToContinue.enabled = false;
			TouchImageObj.GetComponent<Image>().enabled = false;

			if(RedWomenText[TextIndex].Equals("END"))
			{
				ChatTextBox.enabled = false;
				EventManager.TriggerEvent(EndChatTriggerName);
				
				isShowMessages =false;
				GameManager.ManagerRef.isRedWomenSceneActive = false;
				
				//Plays the disappear
				PanZoomCamera.PanZoomCameraRef.ZoomOnlyCamera(12, 5, false);
				// Input is released 2 seconds after the chat ends, while the camera zoom runs.
				StartCoroutine (ActivatePlayerInput (2));
				RedWomenDisappear();


			}
			//Case 4+, Waits for the user to press a key
			else if (RedWomenText [TextIndex].Equals ("WAIT")) {
				// Only cutscene 4 acts on WAIT. In any other cutscene a click just hides the
				// prompt and stays on the marker.
				if (CutSceneNumber == 4) {
					//Plays a slightly different tone
					GetComponent<PlayAudio> ().SetPitch (0.8f);
					GetComponent<PlayAudio> ().PlaySound (AudioClipCollection.ClipName.PortalIn_AirLock);
					//Pauses
					ChatTextBox.GetComponent<TextController> ().HideText (2);
					//Event triggered
					EventManager.TriggerEvent (AttackTriggerName);
					//Red Image hit
					RedWomenAnimObj.GetComponent<RedWomenAnimManager> ().SetRedWomenAnimation (RedWomenAnimManager.RedWomenAnimations.CreateAttack, 0);
					// Steps past WAIT to index 15 without showing it. That line appears only when
					// the hit event calls RedWomenHurt.
					TextIndex++;
				}
			} 
			else
			{
				// Each ordinary advance hides the current text, then shows the next line after
				// IntialTextAppearDelay seconds.
				ChatTextBox.GetComponent<TextController> ().HideText (2);
				StartCoroutine (TextAppearDelay (IntialTextAppearDelay));
			}
		}

		
	}

	IEnumerator ActivatePlayerInput(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		GameManager.ManagerRef.isPlayerInputRestricted = false;
	}

	void RedWomenTalkAnimID()
    {
       
        int Result = 0;
		// int.TryParse sets Result to 0 when an entry isn't numeric.
		int.TryParse(RedWomenAnimBehaviourText [TextIndex], out  Result);
        
        RedWomenAnimObj.GetComponent<RedWomenAnimManager>().SetRedWomenAnimation(RedWomenAnimManager.RedWomenAnimations.Talk, Result);
        
    }

	//Plays the disappear effect and animation of the Red women
	void RedWomenDisappear()
    {
		// The poof particles start 1 second after the disappear animation is triggered.
		StartCoroutine (DisapperPoofEffect(1));
		// Arms DisappearRedWomen and DisappearAnimStart, which otherwise ignore the
		// RED_DISAPPEARED and RED_DISAPPEAR_ANIMSTART events.
		isDisappearAnimPlaying = true;
		RedWomenAnimObj.GetComponent<RedWomenAnimManager>().SetRedWomenAnimation(RedWomenAnimManager.RedWomenAnimations.Disappear, 0);
	}

	IEnumerator DisapperPoofEffect(float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		ParticlePoofObj.Play ();
	}

	void DisappearAnimStart()
	{
		// Plays the portal-out sound at pitch 0.8 only for the end-of-chat disappear.
		if (isDisappearAnimPlaying) {
			GetComponent<PlayAudio> ().SetPitch (0.8f);
			GetComponent<PlayAudio> ().PlaySound (AudioClipCollection.ClipName.PortalOut);
		}
	}
}
