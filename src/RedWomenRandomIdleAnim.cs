using UnityEngine;

public class RedWomenRandomIdleAnim : StateMachineBehaviour {

	int LastIdleIndex;

	// Use this for initialization
	void Start () {
	
	}

	//Sets Idle Animation using State Machine behaviour
	override public void OnStateEnter(Animator animator, AnimatorStateInfo stateInfo, int layerIndex)
	{
		//Random Idle Gen
		// Random.Range with ints excludes the upper bound, so IdleIndex is always 0 or 1.
		animator.SetInteger("IdleIndex", Random.Range(0, 2));
	}
}
