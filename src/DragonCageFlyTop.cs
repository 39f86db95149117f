/*
 * Fires EventNameToFire whenever the animator enters the state this behaviour is attached to; both
 * branches of isFlyingAhead fire the same event.
 */
using UnityEngine;

public class DragonCageFlyTop : StateMachineBehaviour {
    public bool isFlyingAhead;
    public string EventNameToFire;
    void Start()
    {
        
    }

    void Update()
    {
        
    }

    public override void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        if (isFlyingAhead) {
            EventManager.TriggerEvent(EventNameToFire);
        }
        else
        {
            EventManager.TriggerEvent(EventNameToFire);
        }
    }
}
