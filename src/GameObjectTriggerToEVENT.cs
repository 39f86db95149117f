/*
 * Turns a trigger entry into a named EventManager event, optionally only once for the component's
 * lifetime.
 */
using UnityEngine;

public class GameObjectTriggerToEVENT : MonoBehaviour
{
	public string EventToFireOnTrigger;

    public bool TriggerOnlyOnceLifetime;
    bool isTriggeredAlready;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}

	void OnTriggerEnter(Collider ColObj)
	{
        // When TriggerOnlyOnceLifetime is off, the latch is never set, so every entry by any
        // collider fires the event again.
        if(!isTriggeredAlready)
        {
            if(TriggerOnlyOnceLifetime)
            {
                isTriggeredAlready = true;
            }

            EventManager.TriggerEvent(EventToFireOnTrigger);
        }
	
	}
}
