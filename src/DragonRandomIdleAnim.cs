using UnityEngine;

public class DragonRandomIdleAnim : StateMachineBehaviour {

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
    {
        // The int overload excludes the upper bound, so IdleIndex is 0, 1 or 2.
        animator.SetInteger("IdleIndex", Random.Range(0, 3));
    }
}
