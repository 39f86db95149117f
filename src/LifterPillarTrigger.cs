/*
 * Starts a trip of the nearest Lifter on this object or its parents whenever anything enters the
 * trigger.
 */
using UnityEngine;

public class LifterPillarTrigger : MonoBehaviour
{
	
	bool isTriggered;

	void OnTriggerEnter(Collider ColObj)
	{
		if(transform.GetComponentInParent<Lifter>()!=null)
		{
			transform.GetComponentInParent<Lifter>().SetTriggerStatus(true);
		}
	}
}
