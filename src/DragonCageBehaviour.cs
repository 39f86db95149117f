/*
 * Drives a caged dragon through a short story sequence started by three named events. While idle
 * it plays random idle animations on a timer. The idle-over event ends idling, fires the take-off
 * trigger and arms the other two events, which are ignored until then. The fly-over event lifts
 * the dragon straight up by HowMuchToFlyUp and switches the animator to forward flight on arrival.
 * The fly-direction event starts a constant straight-line move with no end.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

public class DragonCageBehaviour : MonoBehaviour {

    private UnityAction TempListener;
    private UnityAction TempListener1;
    private UnityAction TempListener2;
    public string EventNameIdleOver;
    public string EventNameFlyOver;
    public string EventNameFlyInDirection;
    //ANIMATION RELATED CONFIGURES
    private Animator objAnimator;
    private int AnimIndex;
    private float MyNextAnimationTime;
    //ANIMATION RELATED CONFIGURES

    //WING LIFT UP
    private bool isDragonMoveUp;
    private bool isDragonFlying;
    private Vector3 FlyUpTarget;
    public float HowMuchToFlyUp = 10;
    public float TimeRequried = 2;
    
    public Vector3 FlyingDirection;
    public float Flyingspeed = 10;

    private bool IsInIdleState = true;

    private bool isReadyForDragonAnimation;
    void Awake()
    {
        TempListener = new UnityAction(NextActionStory);
        TempListener1= new UnityAction(SetDragonUpMovement);
        TempListener2 = new UnityAction(SetDragonFlyingMovement);
    }

    void OnEnable()
    {
        EventManager.StartListening(EventNameIdleOver, TempListener);
        EventManager.StartListening(EventNameFlyOver, TempListener1);
        EventManager.StartListening(EventNameFlyInDirection, TempListener2);
    }

    void OnDisable()
    {
        EventManager.StopListening(EventNameIdleOver, TempListener);
        EventManager.StopListening(EventNameFlyOver, TempListener1);
        EventManager.StopListening(EventNameFlyInDirection, TempListener2);
    }
    // Use this for initialization    
    void Start () {
        objAnimator = GetComponent<Animator>();
        // Random.Range with integer bounds excludes the maximum, so the index is 1 or 2.
        AnimIndex = Random.Range(1, 3);
        // The first idle animation waits 4 to 10 seconds; later ones wait 10 to 30 seconds.
        MyNextAnimationTime = Random.Range(4.0f, 10.0f);
    }
    Vector3 tempPosition;
    // Update is called once per frame
    void Update() {
        if (IsInIdleState)
        {
            if (MyNextAnimationTime <= 0)
            {
                AnimIndex = Random.Range(1, 3);
                SetDragonIdleAnimation();
                MyNextAnimationTime = Random.Range(10.0f, 30f);
            }
            else
            {
                MyNextAnimationTime -= Time.deltaTime;
            }
        }        
        
        if (isDragonMoveUp)
        {            
            // Each frame covers a fraction Time.deltaTime * TimeRequried of the remaining gap, so
            // larger values rise faster. With 2 at 60 fps, a 10-unit climb comes within 0.2 units
            // after about 115 frames, roughly 1.9 seconds.
            transform.position = Vector3.Lerp(transform.position, FlyUpTarget, Time.deltaTime * TimeRequried);
            if (Vector3.Distance(transform.position,FlyUpTarget)<=0.2f)
            {
                objAnimator.SetTrigger("IsFlyForward");
                isDragonMoveUp = false;
            }
        }

        if (isDragonFlying)
        {
            tempPosition = transform.position;
            // Speed is in units per second, scaled by the length of FlyingDirection, which is not
            // normalized here.
            tempPosition = tempPosition + FlyingDirection*Time.deltaTime*Flyingspeed;
            transform.position = tempPosition;
        }
    }

    void SetDragonIdleAnimation()
    {
        objAnimator.SetInteger("IdleIndex", AnimIndex);
        // ResetAnimIndex sets IdleIndex back to -1 two seconds later.
        StartCoroutine(ResetAnimIndex(2));
    }

    public void NextActionStory()
    {
        IsInIdleState = false;
        objAnimator.SetTrigger("IsTakeOFF");
        // Both movement handlers check this flag, so fly events that arrive before the idle-over
        // event do nothing.
        isReadyForDragonAnimation = true;
    }
    public void SetDragonUpMovement()
    {
        if (isReadyForDragonAnimation)
        {
            StartCoroutine(MovementTakeOFFDelay(0.5f));
        }
    }
    public void SetDragonFlyingMovement()
    {
        if (isReadyForDragonAnimation)
        {
            StartCoroutine(MovementForwardDelay(0.2f));
        }
    }
    IEnumerator ResetAnimIndex(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        AnimIndex = -1;
        objAnimator.SetInteger("IdleIndex", AnimIndex);
    }

    IEnumerator MovementTakeOFFDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // The target is taken when the delay ends, not when the event fired, so it is always
        // HowMuchToFlyUp above wherever the dragon is at that moment.
        FlyUpTarget = this.transform.position;
        FlyUpTarget.y += HowMuchToFlyUp;
        isDragonMoveUp = true;
    }
    IEnumerator MovementForwardDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        isDragonFlying = true;
    }
}
