/*
 * Releases every direct child that has a Rigidbody into physics, on any trigger entry or on a
 * named event. It then deactivates this whole object after DisableParentAfter seconds, which also
 * unsubscribes it through OnDisable.
 */
using UnityEngine;
using System.Collections;


public class FallingRockParent : MonoBehaviour 
{
    UnityEngine.Events.UnityAction TempListener;

    public string EventNameToListen;
	[Header("It enables kinematic of all childs ")]
	public float DisableParentAfter = 5;
	
	void Awake () 
	{
        TempListener = new UnityEngine.Events.UnityAction(NextActionStory);
    }

    void Start () 
	{
		
	}


	/// <summary>
	/// No tag is checked, so any collider entering the trigger starts the fall, and each call
	/// starts its own deactivation timer.
	/// </summary>
	void OnTriggerEnter(Collider ColObj)
	{
		NextActionStory ();
	}

    void OnEnable()
    {

        EventManager.StartListening(EventNameToListen, TempListener);
    }

    void OnDisable()
    {

        EventManager.StopListening(EventNameToListen, TempListener);
    }

    public void NextActionStory()
	{
		foreach (Transform child in transform) {
			
			if (child.GetComponent<Rigidbody> () != null) {
				child.GetComponent<Rigidbody> ().isKinematic = false;
			}
		}

		AutoDisableParent ();
	}

	void AutoDisableParent()
	{
		StartCoroutine (Delay (DisableParentAfter));
	}

	IEnumerator Delay(float time_)
	{
		yield return new WaitForSeconds (time_);

		Debug.Log ("Disable");
		gameObject.SetActive (false);
	}

}
