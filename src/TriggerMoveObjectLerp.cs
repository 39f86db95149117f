/*
 * Moves LiftingObj in local space to TargetPos over TotalTravelTime seconds. A trigger entry or a
 * named event starts the move after InitalDelay. As the move begins it can start an
 * ObjectShakeController on ObjectShakeObj, and when the move ends it fires LerpOverEventName.
 * Unless isMultipleTimeLerp is set, only the first start counts.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerMoveObjectLerp : MonoBehaviour
{
	public GameObject LiftingObj;

	public Vector3 TargetPos;

	bool isTriggered;

	private float _timeStartedLerping;

	float timeSinceStarted;
	float percentageComplete;

	public float InitalDelay = 0;

	public float TotalTravelTime= 1f;
	Vector3 SourceTempPos;

	[Header("ACTION VIA EVENT NAME")]
    public string EventNameToListen;

    bool isLerping;

	public GameObject ObjectShakeObj;

	private UnityEngine.Events.UnityAction LerpStartListener;

	public string LerpOverEventName;

    public bool isMultipleTimeLerp;
	// Use this for initialization

	void Awake()
    {
        LerpStartListener = new UnityEngine.Events.UnityAction(GeneralEventTrigger);
	}
	void Start ()
	{
		
	}

	void OnEnable()
    {
        EventManager.StartListening(EventNameToListen,LerpStartListener);
    }

    void OnDisable()
    {
        EventManager.StopListening(EventNameToListen,LerpStartListener);
    }
	
	void OnTriggerEnter(Collider ColObj)
	{
		// Every entry starts a delayed-start coroutine, and the latch in NextActionStory decides
		// whether it has any effect.
		StartCoroutine(BeignLerpDelay(InitalDelay));
	}

	public void GeneralEventTrigger()
	{
		StartCoroutine(BeignLerpDelay(InitalDelay));
	}

	public void NextActionStory()
	{
		if(!isTriggered)
		{
			// The start position is read when the move begins, so a repeatable move continues from
			// wherever the object currently is.
			SourceTempPos = LiftingObj.transform.localPosition;

            // With isMultipleTimeLerp on, a new start during a move restarts it from the current
            // position and clock.
            if(!isMultipleTimeLerp)
            {
                isTriggered = true;
            }
            
			_timeStartedLerping = Time.time;

			isLerping = true;

			if(ObjectShakeObj!=null)
			{
				ObjectShakeObj.GetComponent<ObjectShakeController>().StartObjectShake();
			}
		}
	}



	// Update is called once per frame
	void Update ()
	{
		if(isLerping)
		{
			timeSinceStarted = Time.time - _timeStartedLerping;
            // With TotalTravelTime at 1, being 0.4 seconds in puts the object 40 percent of the
            // way from the start to TargetPos.
            percentageComplete = timeSinceStarted / TotalTravelTime;

			LiftingObj.transform.localPosition = Vector3.Lerp(SourceTempPos, TargetPos, percentageComplete);

			if (percentageComplete >= 1.0f)
			{
				LiftingObj.transform.localPosition = TargetPos;

				isLerping = false;

				// Fired once per completed move, after the final position is set, so listeners see
				// the object at its target.
				EventManager.TriggerEvent(LerpOverEventName);
			}	
			
		}
		
	}

	IEnumerator BeignLerpDelay(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		NextActionStory();
	}
}
