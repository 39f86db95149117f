/*
 * Drives a lever's Animator between Left and Right. PlayerInteractiveNow arms one push; the shared
 * LEVER_HANDLE_ACTION event then flips the side, sets the move trigger and plays a delayed sound.
 * TriggerLiverMovementDone fires the event name set for the current side. When isMutipleAllowed is
 * false, that call also plays a retract trigger and marks the lever NotActive.
 */
using UnityEngine;
using UnityEngine.Events;

public class LiverController : MonoBehaviour
{
    //change here value to trigger event

    //Trigger event when on LEFT state
    public string TriggerEventNameLeft;
    //Trigger event when on RIGHT state
    public string TriggerEventNameRight;
   

     public enum LiverStatuCode
     {
         Left,
         Right,
         NotActive
     } 
    
    [HideInInspector]
    public LiverStatuCode CurrentLiverStatusCode; 

    UnityAction TempListener1;

    //Cached object to reduce call 
    Animator liveranim;
    bool isPlayerInteracting = false;

    public bool isMutipleAllowed = true;

    void Awake()
    {
        // Built in Awake, which runs before OnEnable, so the listener exists when OnEnable
        // registers it.
        TempListener1 = new UnityAction(PlayerPushesLiver);
    }

    void Start()
    {
        liveranim = GetComponent<Animator>();
        // Each lever starts on Left whatever its animator shows, so the first push sends it Right.
        CurrentLiverStatusCode = LiverStatuCode.Left;
    }

    void OnEnable()
    {
        // One broadcast of this name reaches every enabled lever; only levers armed by
        // PlayerInteractiveNow respond.
        EventManager.StartListening("LEVER_HANDLE_ACTION", TempListener1);
    }

    void OnDisable()
    {
        EventManager.StopListening("LEVER_HANDLE_ACTION", TempListener1);
    }

    void Update()
    {
    }

    //Call this funciton to notify 
    public void PlayerInteractiveNow()
    {
        isPlayerInteracting = true;
    }

    //Trigger event to do something after liver movement done 
    public void TriggerLiverMovementDone()
    {
        Debug.Log("Trigger liver movement done " + gameObject.name);
        // Reads the side set by the latest push: after a Left-to-Right push this fires
        // TriggerEventNameRight.
        if (CurrentLiverStatusCode == LiverStatuCode.Left)
        {
            EventManager.TriggerEvent(TriggerEventNameLeft);
        }
        else
        {
            EventManager.TriggerEvent(TriggerEventNameRight);
        }

        // For a one-shot lever, it retracts toward the side it ended on. NotActive is set only
        // after the event, so the event still uses the real side.
        if (isMutipleAllowed == false)
        {
            if (CurrentLiverStatusCode == LiverStatuCode.Left)
            {
                liveranim.SetTrigger("IsLiverGoInsideLeft");
                
            }
            else
            {
                liveranim.SetTrigger("IsLiverGoInsideRight");
            }
            CurrentLiverStatusCode = LiverStatuCode.NotActive;
        }
    }

    //Call this to push the liver
    public void PlayerPushesLiver()
    {
        if (isPlayerInteracting)
        {
            // Disarmed before acting, so a second broadcast without a fresh PlayerInteractiveNow
            // does nothing.
            isPlayerInteracting = false;
            //Left to right
            if (CurrentLiverStatusCode == LiverStatuCode.Left)
            {
                liveranim.SetTrigger("IsLiverMoveRight");
                CurrentLiverStatusCode = LiverStatuCode.Right;

                GetComponent<PlayAudio>().PlaySoundWithDelay(0.2f);
            }
            else
            {
                liveranim.SetTrigger("IsLiverMoveLeft");
                CurrentLiverStatusCode = LiverStatuCode.Left;

                GetComponent<PlayAudio>().PlaySoundWithDelay(0.2f);
            }
        }


    }

    public LiverStatuCode GetCurrentLiverStatus()
    {
        return CurrentLiverStatusCode;
    }

}
