/*
 * Starts a gameplay chat with Ethan InitialAppearDelay seconds after either the named event fires
 * or a "Player"-tagged collider enters the trigger for the first time. When the delay ends, it
 * pushes every configured setting into the shared EthanConversationGamePlay instance and then
 * starts the conversation. Those settings are the text keys, placement, expressions, duration, end
 * trigger name and touch requirement.
 */
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;
using UnityEngine.Events;
public class EthanChatGamePlayTrigger : MonoBehaviour {

	private string _key;

    /// <summary>
    /// This array and ExpressionType both default to three entries and are handed over whole.
    /// </summary>
    public string[] Text_KEYS_ToShow = new string[3];

    public EthanConversationGamePlay.ChatExpressionType[] ExpressionType = new EthanConversationGamePlay.ChatExpressionType[3];
	public int TextInsertArrayIndex;

	public EthanConversationGamePlay.ChatBoxPlacementTypes ChatBoxPlacement;

	public float ChatDuration = 5f;
	UnityAction TempListener;

    public string EventNameToStartChat;

	public float InitialAppearDelay;

	public string Key
	{
		get
		{			
			return _key;			
		}
		set
		{
			_key = value;
		}
	}

	public bool IsPlayerTouchRequried;

	public string EndChatTriggerName;

	bool isTriggeredEarlier;

	void Awake()
	{
		TempListener = new UnityAction (NextActionStory);

	}

	// Use this for initialization
	void Start () 
	{
	
	}

	void OnEnable()
    {
        EventManager.StartListening(EventNameToStartChat, TempListener);
	}

	void OnDisable()
    {
        EventManager.StopListening(EventNameToStartChat, TempListener);
	}

	public void NextActionStory()
	{
		StartCoroutine (SetInitialDelayToAppearPopup(InitialAppearDelay));
	}

	void OnTriggerEnter(Collider ColObj)
	{
		if (ColObj.CompareTag ("Player")) 
		{
			// Only the player counts, and only once. The event path in NextActionStory has no such
			// guard, so it can start the chat again.
			if (!isTriggeredEarlier) 
			{
				StartCoroutine (SetInitialDelayToAppearPopup (InitialAppearDelay));

				isTriggeredEarlier = true;
			}
		}
	}

	IEnumerator SetInitialDelayToAppearPopup(float waitTime)
	{
		yield return new WaitForSeconds (waitTime);

		SetChatBoxValues ();
	}

	void SetChatBoxValues()
	{
        // All setters run before StartConversation, so the shared instance holds this trigger's
        // values when it starts.
        EthanConversationGamePlay.EthanConverstationGameplayRef.SetTextLocalizeKeyToShow(Text_KEYS_ToShow);

		EthanConversationGamePlay.EthanConverstationGameplayRef.SetPopupPlacement (ChatBoxPlacement);

        EthanConversationGamePlay.EthanConverstationGameplayRef.SetExpressionType(ExpressionType);

		EthanConversationGamePlay.EthanConverstationGameplayRef.SetChatDuration (ChatDuration);

		EthanConversationGamePlay.EthanConverstationGameplayRef.SetEndChatTrigger (EndChatTriggerName);

		EthanConversationGamePlay.EthanConverstationGameplayRef.SetPlayerTouchRequired (IsPlayerTouchRequried);

		EthanConversationGamePlay.EthanConverstationGameplayRef.StartConversation ();
	}

}
