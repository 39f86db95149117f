/*
 * On the first trigger entry, enables the ConstantForce on StoneObject to set the stone moving,
 * then destroys the stone DestroyAfter seconds later.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerStoneActivate : MonoBehaviour
{
	public GameObject StoneObject;
	bool isTriggered = false;
	public float DestroyAfter = 5f;
	// Use this for initialization
	void Start ()
	{
		
	}

	void OnTriggerEnter(Collider ColObj)
	{
		// The latch keeps later entries from starting another destroy timer.
		if(!isTriggered)
		{
			isTriggered = true;
			StoneObject.GetComponent<ConstantForce>().enabled =true;
			DestroyAutoDestroy();
		}
	}

	void DestroyAutoDestroy()
	{
		StartCoroutine(Delay(DestroyAfter));
	}

	IEnumerator Delay(float time_)
	{
		yield return new WaitForSeconds(time_);
		Destroy(StoneObject);
		Debug.Log("Destory");
	}
}
