using UnityEngine;

/// <summary>
/// Pulls out the target stone button the first time the named event fires.
/// </summary>
public class StonePressTrigger : MonoBehaviour
{
	
	bool isTriggered = false;
	public GameObject TargetStonePressObject;

	private UnityEngine.Events.UnityAction TempListener;

    public string EventNameToListen;

    bool isUnraveled;
	// Use this for initialization

	void Awake()
    {
        TempListener = new UnityEngine.Events.UnityAction(NextActionStory);
	}

    void Start()
    {

    }

    void OnEnable()
    {
        EventManager.StartListening(EventNameToListen,TempListener);
    }

    void OnDisable()
    {
        EventManager.StopListening(EventNameToListen,TempListener);
    }

    public void NextActionStory()
    {
		if(!isUnraveled && TargetStonePressObject != null)
		{
			TargetStonePressObject.GetComponent<StonePressController>().TakeOutStoneButton();
			// Latched, so the button comes out only once.
			isUnraveled = true;
		}
    }
}
