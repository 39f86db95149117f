using UnityEngine;

/// <summary>
/// Notifies the parent rotating controller once, on the first trigger entry.
/// </summary>
public class SelfRotationTrigger : MonoBehaviour
{
	
	bool isTriggered;

	void OnTriggerEnter(Collider ColObj)
	{
		if(!isTriggered)
		{
			isTriggered = true;

			if(transform.GetComponentInParent<RootRotating>()!=null)
			{
				transform.GetComponentInParent<RootRotating>().SetSelfRotationTriggerHit(true);
			}
		}
		
	}
}
