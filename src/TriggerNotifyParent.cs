/*
 * Logs every collision and latches a flag on the first collision with a STONE-tagged collider.
 */
using UnityEngine;

public class TriggerNotifyParent : MonoBehaviour
{
	bool isCollided;
	// Use this for initialization
	void Start ()
	{
		
	}

	void OnCollisionEnter(Collision ColObj)
	{
		Debug.Log("Collision Entered");
		if(ColObj.collider.CompareTag("STONE") && !isCollided)
		{
			isCollided = true;
		}
	}
}
