/*
 * Vibrates the device for milliseconds whenever the event named EventNameToListen fires. It
 * subscribes on enable and unsubscribes on disable.
 */
using UnityEngine;

public class VibratorController : MonoBehaviour {

	private UnityEngine.Events.UnityAction TempListener;
	public string EventNameToListen;
	public long milliseconds = 1000;

	void Awake()
	{
		// The delegate is built once, so StopListening is handed the same instance that
		// StartListening registered.
		TempListener = new UnityEngine.Events.UnityAction (NextActionStory);
	}

	void OnEnable()
	{
		EventManager.StartListening (EventNameToListen, TempListener);
	}
	
	void OnDisable()
	{
		EventManager.StopListening (EventNameToListen, TempListener);
	}

	public void NextActionStory()
	{
		Vibrate (milliseconds);
	}


	public void Vibrate(long time_)
	{
		Vibration.Vibrate(time_);
	}


}
