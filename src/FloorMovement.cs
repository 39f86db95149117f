/*
 * Lets the player drag a group of floor sections sideways with the mouse, and moves the player
 * object along with them. A left-button press whose raycast hits any section claims the static
 * GameManager.FloorMovementGroupID for that section's GroupID and stores the press point in
 * GameManager.HitPosition. While that ID matches, every section of the group moves along x inside
 * its own limits in Update. Releasing the button returns the ID to -1. Only sections whose
 * Directions is 0 react to the drag.
 */
using UnityEngine;



public class FloorMovement : MonoBehaviour
{
    /// <summary>
    /// Section speed in units per second; the carried player moves at a fixed 1.5 units per second
    /// instead.
    /// </summary>
    float speed = 4.0f;

    public float ScaleSize = 1.0f;
    /// <summary>
    /// Sections that share a GroupID move together when any one of them is clicked.
    /// </summary>
    public int GroupID = -1;

    bool playerMove;

    /// <summary>
    /// Compared with localPosition.x; on a snap the whole vector is copied, so y and z also take
    /// the limit's values.
    /// </summary>
    public Vector3 MinLimitPos;
    public Vector3 MaxLimitPos;

    public int Directions;

    /// <summary>
    /// Awake overwrites this for every section, so it refers to whichever section's Awake ran last.
    /// </summary>
    public static FloorMovement FloorMoveRef;

    public bool isFloorMoving;
    

    public bool PlayerMove
    {
        set { playerMove = value; }
    }

    Vector3 tempPos;
    Vector3 TempPlayerPos;
    // The frame in which a section of the active group last carried the player: once a frame.
    static int PlayerCarriedFrame = -1;

    int HorizontalDir;

    RaycastHit hit;

    float RelativeMouseDistanceTravelled;

    // Use this for initialization
    void Awake ()
    {
        FloorMoveRef = this;

       
	}

	void Start ()
    {
      
    }
	
	// Update is called once per frame
	void Update ()
    {
        // Looked up by name every frame; with no object named "NPC", Find returns null and the
        // next line throws.
        GameObject Player = GameObject.Find("NPC");
        NPCCharacterMove Player_ = (NPCCharacterMove)Player.GetComponent("NPCCharacterMove");

        if (Input.GetMouseButtonDown(0)) // Checks For Mouse Hit
        {
            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit))
            {
               
                // A group is claimed only while no group is active, so a second click during a
                // drag does not switch groups; every section runs this same raycast, and all of
                // them write the same value from the same hit.
                if ((hit.transform.GetComponent<FloorMovement>() != null) && GameManager.FloorMovementGroupID == -1)
                {
                    GameManager.FloorMovementGroupID = hit.transform.GetComponent<FloorMovement>().GroupID;
                    GameManager.HitPosition = Input.mousePosition;
                }
            }
        }

        // Every section of the active group runs this block; the first of them each frame carries
        // the player.
        if (GameManager.FloorMovementGroupID == GroupID)
        {
           
            tempPos = this.transform.localPosition;
            TempPlayerPos = Player.transform.position;

            if (Directions == 0)
            {
                if (Input.GetMouseButton(0))
                {
                    // Only the sign matters: pressing at x=300 and now at x=250 gives 50, so
                    // HorizontalDir becomes -1 and the floor moves left.
                    RelativeMouseDistanceTravelled = GameManager.HitPosition.x - Input.mousePosition.x;

                    if (RelativeMouseDistanceTravelled > 0)
                    {
                        HorizontalDir = -1;
                    }
                    else if (RelativeMouseDistanceTravelled < 0)
                    {
                        HorizontalDir = 1;
                    }
                    else
                    {
                        HorizontalDir = 0;
                    }
                }

                // Clears the shared drag state, but the movement below still runs once more this
                // frame with the last HorizontalDir.
                if (Input.GetMouseButtonUp(0))
                {
                    GameManager.FloorMovementGroupID = -1;
                    GameManager.HitPosition = Vector3.zero;
                    isFloorMoving = false;
                }

                if (HorizontalDir == -1) // move left
                {
                    // Snaps within 0.5 of the limit: with MinLimitPos.x = 2, a section at 2.4
                    // jumps to MinLimitPos; at 2.6 it steps left by deltaTime*4, about 0.067 at 60
                    // fps.
                    if (tempPos.x < MinLimitPos.x + 0.5)
                    {
                        tempPos = MinLimitPos;
                        isFloorMoving = true;
                    }

                    else
                    {
                        tempPos.x -= Time.deltaTime * speed;
                        TempPlayerPos.x -= Time.deltaTime * 1.5f;
                        isFloorMoving = false;
                    }
                }
                else if (HorizontalDir == 1) // move right
                {
                    if (tempPos.x > MaxLimitPos.x - 0.5)
                    {
                        tempPos = MaxLimitPos;
                        isFloorMoving = true;
                    }
                    else
                    {
                        tempPos.x += Time.deltaTime * speed;
                        TempPlayerPos.x += Time.deltaTime * 1.5f;
                        isFloorMoving = false;
                    }

                    
                }
            }

            

            // Written back every frame the group is active, even when HorizontalDir is 0.
            this.transform.localPosition = tempPos;
            if (PlayerCarriedFrame != Time.frameCount)
            {
                PlayerCarriedFrame = Time.frameCount;
                Player.transform.position = TempPlayerPos;
            }
            
            
        }
    }
}
