/*
 * Drives a gate's Animator from two named events and keeps the tag of the floor under the gate in
 * step with the gate: "Floor" while open, "Untagged" while closed. Opening counts as done only
 * when the animation calls OpenGateOverAnimationEvent. That call sets the open flag, retags the
 * floor and may start an auto-close timer. The timer raises a request that Update carries out once
 * the floor is no longer named "PlayerFloor".
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class GateManager : MonoBehaviour
{
	public enum GATE_INITAL_STATE {CLOSE,OPEN};

	public GameObject AssociatedFloorObj;

	public GATE_INITAL_STATE GateDefaultState;

    private UnityAction TempListener1;
    private UnityAction TempListener2;

    public string GateOpen_EventNameToListen;
	public string GateClose_EventNameToListen;

	public float AutoGateCloseTimer; 

	bool isGateOpen = false;

	Animator objAnimator;

    bool isGateCloseRequired;
	// Use this for initialization

	void Awake()
    {
        TempListener1 = new UnityAction(PlayGateOpenAnim);
        TempListener2 = new UnityAction(PlayGateCloseAnim);
	}

	void Start()
	{
		objAnimator = GetComponent<Animator>();

		// The floor starts untagged so a closed gate is not treated as walkable. The OPEN default
		// below restores the tag at once and plays the direct-open trigger.
		AssociatedFloorObj.tag = "Untagged";


		if(GateDefaultState == GATE_INITAL_STATE.OPEN)
		{
			objAnimator.SetTrigger("DIRECTOPEN");
			isGateOpen = true;
			AssociatedFloorObj.tag = "Floor";
		}
		
		
	}

    void OnEnable()
    {
        EventManager.StartListening(GateOpen_EventNameToListen,TempListener1);
		EventManager.StartListening(GateClose_EventNameToListen,TempListener2);
    }

    void OnDisable()
    {
        EventManager.StopListening(GateOpen_EventNameToListen,TempListener1);
		EventManager.StopListening(GateClose_EventNameToListen,TempListener2);
    }
	
	public void PlayGateOpenAnim()
	{
		// The open flag is not set here, so open events during the animation each set the trigger
		// again until the animation event sets the flag.
		if(!isGateOpen)
		{
			objAnimator.SetTrigger("OpenGate");
		}
	}

	public void PlayGateCloseAnim()
	{
		// Close acts only on a gate already confirmed open. The flag and floor tag change at once,
		// without waiting for the close animation.
		if(isGateOpen)
		{
			objAnimator.SetTrigger("CloseGate");
			isGateOpen = false;

			AssociatedFloorObj.tag = "Untagged";
		}
	}

	IEnumerator Delay(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		isGateCloseRequired = true;
	}

    void Update()
	{
		if(isGateCloseRequired)
		{
			// The close is held back while the floor is named "PlayerFloor" and is retried each
			// frame until it is not.
			if(AssociatedFloorObj.name != "PlayerFloor")
			{
				PlayGateCloseAnim();
				isGateCloseRequired = false;
			}
			
		}
	}
	public void OpenGateOverAnimationEvent()
	{
		Debug.Log("GateOpen Done");
		isGateOpen = true;
		AssociatedFloorObj.tag = "Floor";

		// With AutoGateCloseTimer at 3, the close request is raised 3 seconds after the open
		// animation finishes. A value of 0 or less keeps the gate open until the close event.
		if(AutoGateCloseTimer>0)
		{
			
			StartCoroutine(Delay(AutoGateCloseTimer));
			
		}


	}

	public void CloseGateOverAnimationEvent()
	{
	}
}
