/*
 * When a STONE-tagged collider enters, plays the parent Animator's break trigger, then disables
 * that Animator one second later, freezing it on the pose it has reached.
 */
using UnityEngine;

public class TriggerCheckForTraps : MonoBehaviour
{
	

	Animator objAnimator;
	// Use this for initialization
	void Start ()
	{
		objAnimator = GetComponentInParent<Animator>();
	}

	void OnTriggerEnter(Collider ColObj)
	{
		if(ColObj.CompareTag("STONE"))
		{
			objAnimator.SetTrigger("isBroken");
			Invoke("DisableAnimator",1f);
		}
	}

	void DisableAnimator()
	{
		objAnimator.enabled = false;
	}
}
