/*
 * Listens for a named event through EventManager while enabled, and on each firing sets
 * TargetObject active or inactive according to isToActivate.
 */
using UnityEngine;

public class EventGameObjectOperation : MonoBehaviour
{
	

	public GameObject TargetObject;


	private UnityEngine.Events.UnityAction TempListener2;

    public string EventNameToListen;
    public bool isToActivate;
	// Use this for initialization

	void Awake()
    {
        // One cached delegate is used for both registration and removal, so StopListening can
        // match the instance passed to StartListening.
        TempListener2 = new UnityEngine.Events.UnityAction(NextActionStory);
	}

    void OnEnable()
    {
        EventManager.StartListening(EventNameToListen,TempListener2);
    }

    void OnDisable()
    {
        EventManager.StopListening(EventNameToListen,TempListener2);
    }

	public void NextActionStory()
	{
		// Repeated firings just leave the object in the configured state.
		if(isToActivate)
        {
			TargetObject.SetActive(true);
        }
        else
        {
			TargetObject.SetActive(false);
        }
		
	}

	
}
