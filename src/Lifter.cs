/*
 * Moves this object back and forth between its starting local position and TargetPoint. Each
 * SetTriggerStatus(true) call starts one trip lasting TotalTravelTime seconds. Update picks the
 * direction, interpolates, snaps to the end, flips the direction flags and clears the trigger.
 */
using UnityEngine;

public class Lifter : MonoBehaviour
{
	Vector3 PivotPoint;

	public Vector3 TargetPoint;

	bool isSpringShrinking = false;

	bool isLifting;

	bool isTriggered;

	public float TotalTravelTime = 0.5f;

	private float _timeStartedLerping;

    bool isSpringExpanding = true;

	Vector3 SourceTempPos;

	Vector3 FinalTempPos;

	float timeSinceStarted;

	float percentageComplete;
	// Use this for initialization
	void Awake ()
	{
		PivotPoint = transform.localPosition;

		FinalTempPos = TargetPoint;

	}
	void Start ()
	{
	}
	
	public void SetTriggerStatus(bool TriggerStat_)
	{
		isTriggered = TriggerStat_;
	}
	// Update is called once per frame
	void Update ()
	{
		// A trip starts only when the object is idle. Triggers that arrive during a trip are
		// cleared when it ends, so they do not queue a return trip.
		if(isTriggered &&  !isLifting)
		{
			if(isSpringExpanding )
			{
				SourceTempPos = PivotPoint;
				FinalTempPos = TargetPoint;
			}
			if(isSpringShrinking)
			{
				SourceTempPos = TargetPoint;
				FinalTempPos = PivotPoint;
			}
			
			isLifting = true;
			
            _timeStartedLerping = Time.time;
		}

		if(isLifting)
		{
			timeSinceStarted = Time.time - _timeStartedLerping;
            // Progress is elapsed time over travel time. With 0.5 seconds, being 0.25 seconds in
            // gives 0.5, halfway between the points.
            percentageComplete = timeSinceStarted / TotalTravelTime;
			
			transform.localPosition = Vector3.Lerp(SourceTempPos,FinalTempPos,percentageComplete);

			if (percentageComplete >= 1.0f)
			{
				// Snapping removes the gap or overshoot left by the last frame's fraction.
				transform.localPosition = FinalTempPos;;

			
				// Swapping the flags makes the next trip run the other way, so trips alternate out
				// and back.
				if(isSpringExpanding )
                {
                    isSpringExpanding =false;
                    isSpringShrinking = true;
                }
				else
				{
					isSpringExpanding =true;
                    isSpringShrinking = false;
				}
				

				isLifting = false;

				isTriggered = false;
			}
		}
	}
}
