/*
 * Shakes the object's local position around a rest point for a set time when a named event fires,
 * then snaps it back. OnEnable subscribes and OnDisable unsubscribes with the same delegate made
 * once in Awake.
 */
using UnityEngine;

public class ObjectShakeController : MonoBehaviour
{
	private Transform ObjTransform;
	
	private float shakeDuration = 0f;
	public float originalShakeDuration;
	public float shakeAmount = 0.05f;
	public float decreaseFactor  = 1.0f;

	public static ObjectShakeController ObjectShakeRef;
	Vector3 originalPos;

	UnityEngine.Events.UnityAction TempListener;
	public string EventNameToListen;
	private  bool isShakingStart = false;

	void Awake(){
		if (ObjTransform == null){ ObjTransform = transform;	} 
		ObjectShakeRef=this;
		TempListener = new UnityEngine.Events.UnityAction (NextActionStory);
	}

	void OnEnable() {
		EventManager.StartListening(EventNameToListen, TempListener);
		originalPos = ObjTransform.localPosition;
	
	}

	void OnDisable(){
		EventManager.StopListening (EventNameToListen, TempListener);
		
	}

	public void NextActionStory() {
		Debug.Log(">>>  " + EventNameToListen);
		StartObjectShake ();
	}
	
	
	void Update()
	{
		if (shakeDuration > 0)
			{
			// Each frame draws a fresh offset up to shakeAmount from the rest point; the timer
			// drops by deltaTime times decreaseFactor, so a factor of 2 halves the shake length.
			ObjTransform.localPosition = (originalPos + ((Random.insideUnitSphere * shakeAmount)));
			shakeDuration -= Time.deltaTime * decreaseFactor;
		}
		else 
		{
			shakeDuration = 0f;
			
			if(isShakingStart){ //Reset the Position back to original only Once
				ObjTransform.localPosition = originalPos;
				isShakingStart = false;
			}
		}
		
	}
	
	public void StartObjectShake()
	{

		// A request during a running shake is ignored, so the rest point is never taken from a
		// shaken position.
		if(!isShakingStart){

			originalPos = ObjTransform.localPosition;
			shakeDuration = originalShakeDuration;
			isShakingStart = true;
		}



	}
	
	

}
