/*
 * Destroys its own object DestroyAfter seconds after its first collision with a STONE-tagged
 * collider. The default is 5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TriggerDestroyAfterHit : MonoBehaviour
{
	bool isCollided;
	public float DestroyAfter = 5f;
	// Use this for initialization
	void Start ()
	{
		
	}

	void OnCollisionEnter(Collision ColObj)
	{
		// The latch keeps later stone hits from starting more destroy coroutines.
		if(ColObj.collider.CompareTag("STONE") && !isCollided)
		{
			
			
			isCollided = true;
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
		Destroy(gameObject);
		Debug.Log("Destory");
	}

}
