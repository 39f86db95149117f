/*
 * Asks GemCollectionManager to unravel the key pillar when the named event fires or when anything
 * enters this object's trigger, whichever comes first.
 */
using UnityEngine;

public class GemPillarTrigger : MonoBehaviour
{
	
	bool isTriggered = false;

	private UnityEngine.Events.UnityAction TempListener;

    public string EventNameToListen;

    bool isUnraveled;
	// Use this for initialization

	void Awake()
    {
        TempListener = new UnityEngine.Events.UnityAction(NextActionStory);
	}
	void Start () {
		
	}

    void OnEnable()
    {
        EventManager.StartListening(EventNameToListen,TempListener);
    }

    void OnDisable()
    {
        EventManager.StopListening(EventNameToListen,TempListener);
    }
	
	void OnTriggerEnter(Collider ColObj)
	{
		NextActionStory();
	}

	public void NextActionStory()
	{
		
		// The latch makes the unravel happen once, however many events or entries follow.
		if(!isUnraveled)
		{
			GemCollectionManager.GemCollectionRef.UnravelKeyPillar();
			isUnraveled = true;
		}
	}
}
