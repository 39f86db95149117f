/*
 * Plays the cage's "IsPullChain" animator trigger once per arming. The EventEnableCageHandle event
 * arms the handle. A later trigger entry or EventNameToListen event then fires the pull and
 * disarms it. A pull that arrives before arming does nothing.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.Events;

public class CageController : MonoBehaviour {

	UnityAction TempListener;

    public string EventNameToListen;

	Animator objAnimator;

	UnityAction TempListener1;

    public string EventEnableCageHandle;

	bool isCageHandleEnabled;

	void Awake()
	{
		// Two delegates are cached, so each event name is unsubscribed with the same instance it
		// was registered with.
		TempListener = new UnityAction (NextActionStory);
		TempListener1 = new UnityAction (EnableCageHandle);

	}

	// Use this for initialization
	void Start () 
	{
		objAnimator = GetComponent<Animator> ();
	}

	void OnEnable()
    {
        EventManager.StartListening(EventNameToListen, TempListener);
        EventManager.StartListening(EventEnableCageHandle, TempListener1);
	}

	void OnDisable()
    {
        EventManager.StopListening(EventNameToListen, TempListener);
        EventManager.StopListening(EventEnableCageHandle, TempListener1);
	}

	void OnTriggerEnter(Collider ColObj)
	{
		NextActionStory ();
	}

	public void NextActionStory()
	{
		// This guard makes the pull one shot per EnableCageHandle call. objAnimator is only set in
		// Start.
		if (isCageHandleEnabled) 
		{
			Debug.Log ("Pull Chain Triggered");

			objAnimator.SetTrigger ("IsPullChain");

			isCageHandleEnabled = false;
		}
	}

	public void EnableCageHandle()
	{
		Debug.Log ("Enable Cage");

		isCageHandleEnabled = true;
	}


}
