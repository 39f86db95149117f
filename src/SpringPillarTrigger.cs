/*
 * Passes trigger entry and exit to a PillarWithSpring on PillarObject as a pressed or released
 * status. PillarObject defaults to the parent object.
 */
using UnityEngine;

public class SpringPillarTrigger : MonoBehaviour
{
	
	bool isTriggered;
	bool isTriggerUsed;
	public GameObject PillarObject;

	public bool isMultipleUse = false;
	// Use this for initialization
	void Awake ()
	{
		if(PillarObject==null)
		{
			PillarObject = transform.parent.gameObject;
		}
	}

	void OnTriggerEnter(Collider ColObj)
	{
		// Entry counts only when not already pressed, so overlapping colliders do not resend true.
		if(!isTriggered && !isTriggerUsed)
		{
			isTriggered = true;

			if(PillarObject.GetComponent<PillarWithSpring>()!=null)
			{
				PillarObject.GetComponent<PillarWithSpring>().SetTriggerStatus(true);
				Debug.Log("Trigger Enter");
			}
		}
	}

	void OnTriggerExit(Collider ColObj)
	{
		if(isTriggered && !isTriggerUsed)
		{
			isTriggered = false;
			// Unless isMultipleUse is set, the first exit retires the trigger, so it only ever
			// sends one press and one release.
			if(!isMultipleUse)
			{
				isTriggerUsed = true;
			}

			if(PillarObject.GetComponent<PillarWithSpring>()!=null)
			{
				PillarObject.GetComponent<PillarWithSpring>().SetTriggerStatus(false);
				Debug.Log("Trigger Exit");
			}
		}
	}
}
