/*
 * Starts a scripted chat after InitialDelay, either whenever the named event fires or the first
 * time a collider tagged Player enters this trigger. When the delay ends it passes its inspector
 * settings to the shared EthanConversation instance and begins the story.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;
public class EthanStoryChatTrigger : MonoBehaviour
{
    public int CutSceneNumber;
    private UnityAction TempListenerStory;
    public string EventNameToStartChat;
    public float InitialDelay = 3.0f;
    public float IntialTextAppearDelay = 3.0f;
    public bool isPlayerRestrictionFromStart;
    public string EndChatTriggerName;
    private bool isTriggeredEarlier;
    void Awake()
    {
        TempListenerStory = new UnityAction(NextActionStory);
    }

    void OnEnable()
    {
        EventManager.StartListening(EventNameToStartChat, TempListenerStory);
    }

    void OnDisable()
    {
        EventManager.StopListening(EventNameToStartChat, TempListenerStory);
    }

    public void NextActionStory()
    {
        // This path does not check or set isTriggeredEarlier, so each time the event is raised
        // another start is scheduled.
        StartCoroutine(SetInitialDelayToAppearPopup(InitialDelay));        
    }


    void OnTriggerEnter(Collider ColObj)
    {
        if (ColObj.CompareTag("Player"))
        {
            if (!isTriggeredEarlier)
            {
                StartCoroutine(SetInitialDelayToAppearPopup(InitialDelay));
                // Set when the wait begins, so entering again during the delay cannot queue a
                // second chat.
                isTriggeredEarlier = true;
            }
        }
    }

    IEnumerator SetInitialDelayToAppearPopup(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        SetChatBoxValues();
    }

    void SetChatBoxValues()
    {
        EthanConversation.EthanChatRef.SetCutSceneNumber(CutSceneNumber);       
        EthanConversation.EthanChatRef.SetEndChatTriggerName(EndChatTriggerName);
        EthanConversation.EthanChatRef.SetIntialTextAppearDelay(IntialTextAppearDelay);
        EthanConversation.EthanChatRef.SetPlayerRestrictionFromStart(isPlayerRestrictionFromStart);
        // BeginStory comes last so that it sees the values set above.
        EthanConversation.EthanChatRef.BeginStory();
    }
}
