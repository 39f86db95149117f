/*
 * Hands the object in NewBoxFriendObj to MapMakerNew.SwitchBoxFriend at NewBoxFriendPosition and
 * then turns on its BoxFriendMove. This happens when any collider enters this trigger or when the
 * named event fires. Movement is switched off in Start and stays off until then.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.Events;

public class BoxFriendReInitialize : MonoBehaviour {

	[Header("Box Friend Parameters")]
	public GameObject NewBoxFriendObj;
	public Vector3 NewBoxFriendPosition;
	UnityAction TempListener;

    public string EventNameToListen;

	void Awake()
	{
		// The delegate is built once so that OnEnable and OnDisable register and unregister the
		// same instance.
		TempListener = new UnityAction (InitializeBoxFriend);

	}

	// Use this for initialization
	void Start () 
	{
        NewBoxFriendObj.GetComponent<BoxFriendMove>().enabled = false;
    }

	void OnTriggerEnter(Collider ColObj)
	{
        // There is no tag check, so any collider counts, and each new entry calls SwitchBoxFriend
        // again.
        InitializeBoxFriend();

        Debug.Log("Triggered");
    }

    public void InitializeBoxFriend()
    {
        MapMakerNew.MapMakerRef.SwitchBoxFriend(NewBoxFriendObj, NewBoxFriendPosition);
        NewBoxFriendObj.GetComponent<BoxFriendMove>().enabled = true;
    }

	void OnEnable()
    {
        EventManager.StartListening(EventNameToListen, TempListener);
	}

	void OnDisable()
    {
        EventManager.StopListening(EventNameToListen, TempListener);
	}
}
