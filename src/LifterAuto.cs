/*
 * Moves this object along local Y between two limits. A trigger entry or SetPillarMovement(true)
 * starts a trip only when none is running, and SetDirection then picks the limit farther from the
 * current height. Update calls MovePillar each frame until the object snaps onto that target. Only
 * Y changes; X and Z of the limits are never applied.
 */
using UnityEngine;

public class LifterAuto : MonoBehaviour
{
    public Vector3 UpLimitPos;
    public Vector3 DownLimitPos;
    private bool isTriggered;
    private bool isPlayerStanding;

    private Vector3 TargetPos;
    private bool isPillarMoving = false;

   
    private Vector3 tempPos;

    private bool isDestinationReached = false;
    private int Direction;
    private float speed = 2.0f;

    void Awake()
    {

    }

    void Start()
    {

    }

   

    void OnTriggerEnter(Collider ColObj)
    {
        if (isPillarMoving == false)
        {
            isPillarMoving = true;
            SetDirection();
        }
    }

    /// <summary>
    /// Example: with limits at y 0 and 4 the midpoint is 2. From y 3 the target is 0 with Direction
    /// 1, which lowers; from y 1 it is 4 with Direction -1, which raises.
    /// </summary>
    void SetDirection()
    {
        Direction = 0;
        //Set the target pillar position: from the upper half it goes down, else up
        if (transform.localPosition.y >= (UpLimitPos.y + DownLimitPos.y) / 2f)
        {
            Direction = 1;
            TargetPos = DownLimitPos;  
        }
        else
        {
            Direction = -1;
            TargetPos = UpLimitPos;  
        }
    }

    void Update()
    {
            //Move pillar down first and then start up 
            if (isPillarMoving)
            {
                MovePillar(true);
            }
    }

    /// <summary>
    /// For external class to set pillar movement
    /// </summary>
    /// <param name="Flag_"></param>
    public void SetPillarMovement(bool Flag_)
    {
        if (isPillarMoving == false)
        {
            // With false the pillar stays idle, though SetDirection still retargets it.
            isPillarMoving = Flag_;
            SetDirection();
        }
    }

    public bool CheckIsPillarMoving()
    {
        return true;
    }


    void MovePillar(bool isMoving_)
    {
        tempPos = transform.localPosition;

        // Moves 2 units per second and snaps onto the target once within 0.5 of it. Rising from y
        // 1 toward 4, it climbs until it passes 3.5, then jumps to 4 and stops.
        if (Direction < 0)
        {
            if (tempPos.y > TargetPos.y - 0.5)
            {
                tempPos.y = TargetPos.y;
                isPillarMoving = false;
            }
            else
            {
                tempPos.y += Time.deltaTime * speed;
            }
        }

        if (Direction > 0)
        {
            if (tempPos.y < TargetPos.y + 0.5)
            {
                tempPos.y = TargetPos.y;
                isPillarMoving = false;
            }
            else
            {
                tempPos.y -= Time.deltaTime * speed;
            }

        }

        transform.localPosition = tempPos;
    }

    public Vector3 GetPillarPosition()
    {
        return transform.localPosition;
    }
}
