/*
 * Teleports the player to a destination through a small step machine driven from Update. It starts
 * either from the named EventManager event or, when no name is set, from any collider entering the
 * trigger; NextActionStory only sets flags and resets the step. Step 0 locks input, can hide the
 * player, moves it, and starts a timer coroutine. Step 1 waits until that coroutine advances the
 * index, and step 2 restores the art and hands results to other code through static GameManager
 * fields. Each portal runs once for the life of the component.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Portal : MonoBehaviour
{
    private bool isTriggered;

    private GameObject PlayerObj;
    public GameObject DestinationObj;
    public GameObject DestinationWalkGameObject;

    /// <summary>
    /// One delegate is kept so that OnEnable and OnDisable pass the same listener.
    /// </summary>
    private UnityEngine.Events.UnityAction TempListener;

    /// <summary>
    /// While true, Update runs SetUpPlayerCharacter every frame; NextActionStory sets it and step 2
    /// clears it.
    /// </summary>
    private bool isBeignPortalProcess=false;
    /// <summary>
    /// Nothing shown here clears this, so after step 2 the portal ignores further triggers and
    /// events.
    /// </summary>
    private bool isPlayerPortalDone;
    /// <summary>
    /// Step index that both the step machine and the PlayerPortalDelay coroutine advance.
    /// </summary>
    private int Index;

    /// <summary>
    /// Each value maps onto the MoveCharacter.PlayerMovingStyle value of the same name in
    /// SetPlayerMovingType.
    /// </summary>
    public enum NewPlayerMovingStyle
    {
        Walk,
        SurpriseWalk,
        Run,
        SlowWalk
    }

    public NewPlayerMovingStyle NewMovingType= NewPlayerMovingStyle.Run;
    /// <summary>
    /// If left empty, the portal fires on trigger entry. If set, only this event starts it.
    /// </summary>
    public string EventNameToListen = string.Empty;
    /// <summary>
    /// Seconds that step 1 lasts before step 2 runs.
    /// </summary>
    public float PortalTransitionTime = 2f;
    public bool isGatePortal = true;
    public bool ActivatePlayerInput_Destination = true;



    void Awake()
    {
        // The delegate is built in Awake, which Unity runs before OnEnable registers it.
        TempListener = new UnityEngine.Events.UnityAction(NextActionStory);

    }

    void OnEnable()
    {
        EventManager.StartListening(EventNameToListen, TempListener);
    }

    void OnDisable()
    {
        EventManager.StopListening(EventNameToListen, TempListener);
    }

    // Use this for initialization
    void Start()
    {

            // Steps run only from Update, which comes after Start, so PlayerObj is set before the
            // machine first uses it.
            PlayerObj = MapMakerNew.MapMakerRef.MainPlayerObj;
        


    }

    void OnTriggerEnter(Collider ColObj)
    {
        // This check ignores which collider entered.
        if (EventNameToListen.Length <= 0)
        {
            NextActionStory();
        }

    }

    public void NextActionStory()
    {
        // A portal that has teleported the player once, or is doing so now, does nothing more, so
        // it sets no flag that only its step machine would clear and restarts no step.
        if (isPlayerPortalDone || isBeignPortalProcess) return;
        // This flag stays true for the whole transition and is cleared in step 2.
        GameManager.isInsidePortal = true;

        isTriggered = true;
        Index = 0;
        isBeignPortalProcess = true;




    }


    // Update is called once per frame
    void Update()
    {
        if (isBeignPortalProcess)
        {
            SetUpPlayerCharacter();
        }
    }


    void SetUpPlayerCharacter()
    {
        if (!isPlayerPortalDone)
        {

            switch (Index)
            {
                case 0:
                    // Input stays restricted here. Step 2 only passes
                    // ActivatePlayerInput_Destination on to GameManager.
                    GameManager.ManagerRef.isPlayerInputRestricted = true;

                    if(isGatePortal)
                    {
                        PlayerObj.GetComponent<MoveCharacter>().HidePlayerArt();
                    }

                    //Step1: Set Player Position
                    PlayerObj.transform.position = new Vector3(DestinationObj.transform.position.x, DestinationObj.transform.position.y + 1.0f, DestinationObj.transform.position.z);

                    //Init to do Ray Cast from PLayer
                    PlayerObj.GetComponent<MoveCharacter>().Init();
                    // Only this coroutine moves Index from 1 to 2, because case 1 does nothing.
                    StartCoroutine(PlayerPortalDelay(PortalTransitionTime));
                    // Index becomes 1 at once, so step 0 runs on one frame only.
                    Index++;
                    break;

                case 1:
                    break;

                case 2:
                    if (isGatePortal)
                    {
                        PlayerObj.GetComponent<MoveCharacter>().ShowPlayerArt();
                    }

                    //Player Portal Done
                    isPlayerPortalDone = true;

                    // These static flags are how other code learns that the transition finished.
                    GameManager.isPlayerInDestinationPortal = true;

                    //Inside Portal Done
                    {
                        GameManager.isInsidePortal = false;

                        // The walk target and the input choice go to GameManager rather than being
                        // applied here.
                        GameManager.DestWalkObj = DestinationWalkGameObject;
                        GameManager.isPortalEnd_ActivatePlayerInput = ActivatePlayerInput_Destination;
                        SetPlayerMovingType();
                    }

                    // Index ends at 3, which matches no case, and Update stops calling the
                    // machine.
                    isBeignPortalProcess = false;

                    //End of Portal System and Move Character Call
                    Index++;
                    break;


            }
        }
    }

    /// <summary>
    /// With the default 2 seconds, step 0 runs on frame one, step 1 idles for about 2 seconds, then
    /// Index becomes 2 and the next Update finishes.
    /// </summary>
    IEnumerator PlayerPortalDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        Index++;
    }

    /// <summary>
    /// The four checks are exclusive, so exactly one ChangePlayerMovingStyle call is made.
    /// </summary>
    void SetPlayerMovingType()
    {
             
        //Set Player Moving Type by calling Change Moving Style
        if (NewMovingType == NewPlayerMovingStyle.Run)
        {
            PlayerObj.GetComponent<MoveCharacter>().ChangePlayerMovingStyle(MoveCharacter.PlayerMovingStyle.Run);
        }
        if (NewMovingType == NewPlayerMovingStyle.SlowWalk)
        {
            PlayerObj.GetComponent<MoveCharacter>().ChangePlayerMovingStyle(MoveCharacter.PlayerMovingStyle.SlowWalk);
        }
        if (NewMovingType == NewPlayerMovingStyle.SurpriseWalk)
        {
            PlayerObj.GetComponent<MoveCharacter>().ChangePlayerMovingStyle(MoveCharacter.PlayerMovingStyle.SurpriseWalk);
        }



        if (NewMovingType == NewPlayerMovingStyle.Walk)
        {
            PlayerObj.GetComponent<MoveCharacter>().ChangePlayerMovingStyle(MoveCharacter.PlayerMovingStyle.Walk);
        }
    }
}
