/*
 * Runs a tutorial as a small state machine: named events from the level call handlers that switch
 * state, and ChangeState shows or fades the lever, rotator and reach-here help texts through their
 * TextController. Two flags make the lever text show at most once and hide at most once. The
 * rotator steps have no guard and repeat on every event. Reaching the marker leads, through two
 * timed Invoke calls, to an analytics end event and level 10.
 */
using UnityEngine;
using System.Collections;

public class FTUEController : MonoBehaviour {

	enum FTUESTATE
	{
		NONE,
		RUN,
		LIVERHELPSHOW,
		LIVERHELPHIDE,
		ROTATERHELPSHOW,
		ROTATERHELPHIDE,
		REACHMARK,
		FINALRUN
	}
    
    public GameObject LiverHelpTextObj;
    public GameObject RotaterHelpTextObj;
    public GameObject ReachHereHelpTextObj;
    /// <summary>
    /// One cached delegate per event is built in Awake, so OnEnable and OnDisable add and remove
    /// the same instances.
    /// </summary>
    UnityEngine.Events.UnityAction MyListener;
    UnityEngine.Events.UnityAction MyListener1;
    UnityEngine.Events.UnityAction MyListener2;
    UnityEngine.Events.UnityAction MyListener3;
    UnityEngine.Events.UnityAction MyListener5;
    public GameObject MarkerCubeObj;

    [Header("ACTION VIA EVENT NAME")]
    public string LeverEventNameToListen;
    public string OnLerpOverEventNameToListen;
    public string RunOverEventListen;
    public string ReachedMarkEventListen;
    public string ReachedRotatingPillarEventListen;

    public GameObject RestrictedGameObject;
    bool isLiverHelpShown;
    bool isLiverTextHide;

    void Awake()
    {
        MyListener = new UnityEngine.Events.UnityAction(LeverEventAction);
        MyListener1 = new UnityEngine.Events.UnityAction(LerpOverEventAction);
        MyListener2 = new UnityEngine.Events.UnityAction(RunOverAction);
        MyListener3 = new UnityEngine.Events.UnityAction(ReachMarkAction);
        MyListener5 = new UnityEngine.Events.UnityAction(ReachedRotatingPillar);
    }

    void OnEnable()
    {
        EventManager.StartListening(LeverEventNameToListen, MyListener);
        EventManager.StartListening(OnLerpOverEventNameToListen, MyListener1);
        EventManager.StartListening(RunOverEventListen, MyListener2);
        EventManager.StartListening(ReachedMarkEventListen, MyListener3);
        EventManager.StartListening(ReachedRotatingPillarEventListen, MyListener5);
    }

    void OnDisable()
    {
        EventManager.StopListening(LeverEventNameToListen, MyListener);
        EventManager.StopListening(OnLerpOverEventNameToListen, MyListener1);
        EventManager.StopListening(RunOverEventListen, MyListener2);
        EventManager.StopListening(ReachedMarkEventListen, MyListener3);
        EventManager.StopListening(ReachedRotatingPillarEventListen, MyListener5);
    }

    // Use this for initialization
    void Start () 
	{
        // The tutorial begins with RestrictedGameObject untagged and player input allowed; the
        // analytics start event is sent only when the agent exists.
        RestrictedGameObject.tag = "Untagged";
        GameManager.ManagerRef.isPlayerInputRestricted = false;
		ChangeState (FTUESTATE.RUN);
		if (GameAnalyticsScript.FlurryAgent != null) {
			GameAnalyticsScript.FlurryAgent.service.LogEvent ("FTUE_HELP_START");
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
    public void RunOverAction()
    {
        if (!isLiverHelpShown)
        {
            ChangeState(FTUESTATE.LIVERHELPSHOW);
        }
    }

    public void LeverEventAction()
    {
        if (!isLiverTextHide)
        {
            ChangeState(FTUESTATE.LIVERHELPHIDE);
        }
    }

    public void LerpOverEventAction()
    {
        ChangeState(FTUESTATE.ROTATERHELPSHOW);
    }

    void ReachedRotatingPillar()
    {
        ChangeState(FTUESTATE.ROTATERHELPHIDE);
    }
    public void ReachMarkAction()
    {
        ChangeState(FTUESTATE.REACHMARK);
    }

    public void GoForFinalRun()
    {
        // Invoke finds ChangeScene by its string name, so renaming that method quietly stops the
        // scene change. Together with the 0.1-second Invoke in REACHMARK, the level loads about
        // 0.6 seconds after the mark is reached.
        Invoke("ChangeScene", 0.5f);
    }

    void ChangeScene()
    {
		if (GameAnalyticsScript.FlurryAgent != null) {
			GameAnalyticsScript.FlurryAgent.service.LogEvent ("FTUE_HELP_END");
		}
        LevelSelectionManager.LevelSelectionRef.SetLevel(10);
    }

	void ChangeState(FTUESTATE statuscode_)
	{
		switch(statuscode_)
		{
		case FTUESTATE.NONE:
            

            break;
		case FTUESTATE.RUN:

			break;
		case FTUESTATE.LIVERHELPSHOW:
            // The flag is set before showing, so a repeated run-over event does not restart the
            // fade-in.
            isLiverHelpShown = true;
            LiverHelpTextObj.GetComponent<TextController>().ShowText();
			break;
		case FTUESTATE.LIVERHELPHIDE:
            isLiverTextHide = true;
            LiverHelpTextObj.GetComponent<TextController>().HideText(1);
            break;
		case FTUESTATE.ROTATERHELPSHOW:
            RotaterHelpTextObj.GetComponent<TextController>().ShowText();
			break;
		case FTUESTATE.ROTATERHELPHIDE:
            RotaterHelpTextObj.GetComponent<TextController>().HideText(1);
            // The reach-here text appears 0.2 seconds after the rotator text starts fading; the
            // NONE state entered next does nothing.
            StartCoroutine(Delay(0.2f));

            ChangeState(FTUESTATE.NONE);
            break;
		case FTUESTATE.REACHMARK:
            ReachHereHelpTextObj.GetComponent<TextController>().HideText(1);
            // GoForFinalRun is also called by name, so its name must match this string.
            Invoke("GoForFinalRun", 0.1f);
            break;
		case FTUESTATE.FINALRUN:
			break;
		}
	}

    IEnumerator Delay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        ReachHereHelpTextObj.GetComponent<TextController>().ShowText();
    }
}
