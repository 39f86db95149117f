using UnityEngine;

/// <summary>
/// The player's controller. A tap on a floor tile walks the player there, tile by tile, with the
/// floor-value and A* rules of NPCCharacterMove; the tile it stands on is named "PlayerFloor". What was
/// tapped decides what happens on arrival: a lever is pushed, a box friend in the way is pushed, on
/// the tile behind a stone the stone is pushed, on the magic portal's tile the portal opens, and on
/// the key pillar's tile an available gem is collected. A walk stops before another player's tile.
/// </summary>
public class MoveCharacter : NPCCharacterMove
{
    public enum PlayerMovingStyle
    {
        Run,
        SlowWalk,
        SurpriseWalk,
        Walk
    }

    public GameObject PlayerArtObj;
    public GameObject ShadowArtObj;

    // The object that the last tap hit, and a tile tapped while a step was still under way.
    private GameObject TappedObj;
    private GameObject PendingFloor;
    private bool isTapDragged;
    private bool isDestinationWalk;

    private Animator PlayerAnimator { get { return PlayerArtObj.GetComponent<Animator>(); } }

    // Awake and Start hide the NPC's own: the player has no NPC manager and does not wander.
    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
        // After a portal the player walks on to the destination it was handed.
        if (GameManager.isPlayerInDestinationPortal)
        {
            WalkToDestinationPortal();
        }
        Walk();
    }

    /// <summary>
    /// Taps are read after InputManager's Update, as InputFeedbackMark reads them.
    /// </summary>
    void LateUpdate()
    {
        if (Input.GetMouseButtonDown(0))
        {
            isTapDragged = false;
        }
        if (InputManager.InputRef.isMouseDragging())
        {
            isTapDragged = true;
        }
        if (Input.GetMouseButtonUp(0) && !isTapDragged && !GameManager.ManagerRef.isPlayerInputRestricted && InputManager.InputRef.isValidUserInputToMoveCharacter() && InputManager.InputRef.GetRayCastedObj() != null)
        {
            GameObject Tapped = InputManager.InputRef.GetRayCastedObj();
            TappedObj = Tapped;
            if (Tapped.GetComponentInParent<InputGameobjectPlayerMove>() != null)
            {
                Tapped = Tapped.GetComponentInParent<InputGameobjectPlayerMove>().GetAssociateFloorObject();
            }
            if (Tapped != null && Tapped.CompareTag("Floor"))
            {
                WalkTo(Tapped);
            }
        }
    }

    // The player's death comes through PlayerMoveRotate's event, not through the NPC's trigger.
    void OnTriggerEnter(Collider ColObj)
    {
    }

    public new void Init()
    {
        // Placed again (after a teleport), the tile left behind gets its own name back.
        if (StandingFloor != null && StandingFloor.name == "PlayerFloor")
        {
            StandingFloor.name = FloorNameBeforeChange;
        }
        base.Init();
        StandingFloor.name = "PlayerFloor";
        PendingFloor = null;
    }

    public void StopMovingForOtherClasses()
    {
        StopMoving();
        PendingFloor = null;
    }

    protected void WalkToDestinationPortal()
    {
        GameManager.isPlayerInDestinationPortal = false;
        isDestinationWalk = true;
        WalkTo(GameManager.DestWalkObj);
    }

    void WalkTo(GameObject Floor_)
    {
        if (moving > 0)
        {
            PendingFloor = Floor_;
            return;
        }
        if (Floor_ == null || Floor_ == StandingFloor)
        {
            Arrived();
            return;
        }
        moveListIndex = 0;
        FindNpcPathTo(Floor_);
        if (destFloor != null && destFloor.name == "BoxFriendFloor")
        {
            // The box friend stands right in front: the player has turned to it and stays.
            StopMoving();
            RecalcPlayerPos();
            Arrived();
        }
        else if (moving > 0)
        {
            PlayerAnimator.SetBool("Walk", true);
        }
    }

    /// <summary>
    /// Another player's tile ("PlayerFloor") is not stepped on: the walk ends before it, as before the box friend.
    /// </summary>
    protected override void MoveTo(GameObject obj, Vector3 dir)
    {
        if (obj.name == "PlayerFloor")
        {
            StopMoving();
            Arrived();
            return;
        }
        base.MoveTo(obj, dir);
    }

    /// <summary>
    /// Moves one frame along the current step; a finished step marks the new tile and starts the next.
    /// </summary>
    protected void Walk()
    {
        if (moving <= 0)
        {
            return;
        }
        moving -= Time.deltaTime * NPC_Speed;
        transform.Translate((Vector3.forward + Vector3.up * updown) * Time.deltaTime * NPC_Speed, Space.Self);
        if (moving <= 0)
        {
            // A tile renamed while the player stood on it (a used stone floor) keeps its new name.
            if (standingFloor.name == "PlayerFloor")
            {
                standingFloor.name = FloorNameBeforeChange;
            }
            transform.position = moveDest;
            standingFloor = destFloor;
            FloorNameBeforeChange = standingFloor.name;
            standingFloor.name = "PlayerFloor";
            destFloor = null;
            half_check = false;
            RecalcPlayerPos();
            moveListIndex++;
            if (PendingFloor != null)
            {
                GameObject Next = PendingFloor;
                PendingFloor = null;
                StopMoving();
                WalkTo(Next);
            }
            else if (moveList != null && moveListIndex < moveList.Length && moveList[moveListIndex].destFloor.name != "BoxFriendFloor")
            {
                MoveTo(moveList[moveListIndex].destFloor, moveList[moveListIndex].dir);
            }
            else
            {
                // The walk is over, or the box friend holds the next tile.
                StopMoving();
                Arrived();
            }
        }
        else if (!half_check && moving < 0.5f)
        {
            half_check = true;
            updown = 0;
            if (destFloor.name[0] == 'S')
            {
                SlopeType type = GetSlopeType(destFloor, transform.forward);
                if (type == SlopeType.slope_up)
                {
                    updown = 1;
                }
                else if (type == SlopeType.slope_down)
                {
                    updown = -1;
                }
            }
        }
    }

    void Arrived()
    {
        PlayerAnimator.SetBool("Walk", false);
        if (isDestinationWalk)
        {
            isDestinationWalk = false;
            if (GameManager.isPortalEnd_ActivatePlayerInput)
            {
                GameManager.ManagerRef.isPlayerInputRestricted = false;
            }
        }
        // The magic portal at a level's end stands on its tile: arriving there begins its cutscene.
        if (MagicalPortalInManager.MagicalPortalInRef != null && MagicalPortalInManager.MagicalPortalInRef.transform.position == StandingFloor.transform.position)
        {
            MagicalPortalInManager.MagicalPortalInRef.BeginMagicalPortalEnd();
        }
        // The gem on its key pillar is collected by arriving on the pillar's tile once it is available.
        if (GemCollectionManager.GemCollectionRef != null && GemCollectionManager.GemCollectionRef.isGemAvailable && GemCollectionManager.GemCollectionRef.transform.position == StandingFloor.transform.position)
        {
            GemCollectionManager.GemCollectionRef.ShowGemColletionScene();
        }
        // On the tile behind a stone ("RockToPush") the player pushes it; the push animation's event
        // rolls the stone.
        if (FloorNameBeforeChange == "RockToPush")
        {
            StandingFloor.GetComponent<FloorForStonePush>().MakeStoneBallEligibleForRoll();
            PlayerAnimator.SetTrigger("StonePush");
        }
        if (TappedObj == null)
        {
            return;
        }
        // A tapped lever is pushed from its tile; the push animation's event moves it.
        if (TappedObj.GetComponentInParent<LiverController>() != null)
        {
            TappedObj.GetComponentInParent<LiverController>().PlayerInteractiveNow();
            PlayerAnimator.SetTrigger("LiverPush");
        }
        // A tapped box friend next to the player is pushed when the tile behind it is free; the push
        // animation's event moves it.
        BoxFriendMove Box = TappedObj.GetComponentInParent<BoxFriendMove>();
        if (Box != null && Box.isFloorAvailableToPush())
        {
            Box.MakeBoxFriendEligibleForMove();
            PlayerAnimator.SetTrigger("BoxPush");
        }
        TappedObj = null;
    }

    public void HidePlayerArt()
    {
        PlayerArtObj.SetActive(false);
        ShadowArtObj.SetActive(false);
    }

    public void ShowPlayerArt()
    {
        PlayerArtObj.SetActive(true);
        ShadowArtObj.SetActive(true);
    }

    public void PlayMagicalPortalEndAnimation()
    {
        PlayerAnimator.SetTrigger("MagicalPortalEnd");
    }

    public void PlayMagicalPortalSTARTAnimation()
    {
        PlayerAnimator.SetTrigger("MagicalPortalStart");
    }

    public void ChangePlayerMovingStyle(PlayerMovingStyle Style_)
    {
        PlayerAnimator.SetInteger("MovingStyle", (int)Style_);
    }
}
