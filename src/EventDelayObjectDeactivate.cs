/*
 * Waits for a named EventManager event and deactivates DeactivatingObject delayTime seconds after
 * each firing. The listener is registered while this component is enabled and removed when it is
 * disabled.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventDelayObjectDeactivate : MonoBehaviour
{
	

	public GameObject DeactivatingObject;


	private UnityEngine.Events.UnityAction TempListener;

    public string EventNameToListen;

    public float delayTime= 10f;
	// Use this for initialization

	void Awake()
    {
        // The delegate is built once, so the same instance goes to StartListening and
        // StopListening and the removal matches the registration.
        TempListener = new UnityEngine.Events.UnityAction(NextActionStory);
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
		// Each firing starts its own coroutine. Two firings 3 seconds apart, with the default
		// 10-second delay, call SetActive(false) at 10 and at 13 seconds.
		StartCoroutine(Delay(delayTime));
	}

	IEnumerator Delay(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		DeactivatingObject.SetActive(false);
	}
}
