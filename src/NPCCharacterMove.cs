/*
 * Moves a non-player character one tile at a time over objects tagged "Floor", where tiles whose
 * names start with 'S' are slopes. FloorFunc maps a position to a floor value: its x and y pick a
 * diagonal line of tiles and its z gives the level. FindFloorWithFloorValue searches these lines
 * from the top down. GetNextDestinationObj picks a neighbouring tile, FindNpcPathTo plans an A*
 * route to it and MoveTo starts the first step. Update animates that step and chooses again on
 * arrival. The tile being stood on is renamed "NPC_Floor", and its earlier name is kept in
 * FloorNameBeforeChange until the character leaves the tile or dies.
 */
using UnityEngine;
using System.Collections;

public class NPCCharacterMove : MonoBehaviour {

	public GameObject NPC_MANAGER;
	
	public float NPC_Speed = 1.0f;
	
	/// <summary>
	/// Step progress: MoveTo sets it to 1 and Update lowers it by Time.deltaTime * NPC_Speed. A
	/// value of 0 or below means the character is idle or has arrived.
	/// </summary>
	protected float moving = 0;
	/// <summary>
	/// Vertical part of each step: 1 climbs, -1 descends and 0 is level. It is set from the slope
	/// type of the standing or destination tile.
	/// </summary>
	protected float updown = 0;
	/// <summary>
	/// Set once a step passes its midpoint, so updown is recomputed from the destination tile only
	/// once per step.
	/// </summary>
	protected bool half_check = false;
	/// <summary>
	/// Tile position plus transform.up, where the character is placed when a step ends.
	/// </summary>
	protected Vector3 moveDest = Vector3.zero;
	protected GameObject standingFloor = null;
	protected GameObject destFloor = null;


	/// <summary>
	/// Name of standingFloor before it was renamed "NPC_Floor". It is written back when the
	/// character leaves the tile or dies.
	/// </summary>
	protected string FloorNameBeforeChange = string.Empty;
	protected enum SlopeType {
		slope, slope_up, slope_down, floor, floor_down, floor_up, half
	};
	/// <summary>
	/// One planned step: the direction to face and the tile to reach.
	/// </summary>
	protected struct MoveDataNPC {
		public MoveDataNPC(Vector3 dir, GameObject obj) {
			this.dir = dir;
			this.destFloor = obj;
		}
		public Vector3 dir;
		public GameObject destFloor;
	};
	/// <summary>
	/// Route built by FindNpcPathTo, ordered from the first step to the destination; StopMoving
	/// clears it.
	/// </summary>
	protected MoveDataNPC[] moveList = null;
	protected int moveListIndex = 0;
	private bool isMovementAllowed = true;
	private bool isMoveRight;
	private bool isMoveLeft;
	private bool PlayerInfront;
	private Animation npc_playeranim;
	private GameObject LastGameObject;
	

	/// <summary>
	/// Brings a position into the character's own frame by permuting axes when transform.up lies
	/// mostly along x or z (component over 0.125, with x tested first). With up along y the
	/// position is returned unchanged. For up along x, (1,2,3) becomes (3,-1,-2).
	/// </summary>
	private Vector3 ArrangePos(Vector3 vec) {
		float x = vec.x, y = vec.y, z = vec.z;
		if (Mathf.Abs (this.transform.up.x) > 0.125) {
			vec.x = z;
			vec.y = -x;
			vec.z = -y;
		} else if (Mathf.Abs (this.transform.up.z) > 0.125) {
			vec.x = -y; 
			vec.y = -z; 
			vec.z = x;
		}
		return vec;
	}
	/// <summary>
	/// Inverse of ArrangePos for the same orientation, used to turn a local direction into world
	/// axes. For up along x, (3,-1,-2) becomes (1,2,3) again.
	/// </summary>
	private Vector3 ArrangeDir(Vector3 vec) {
		float x = vec.x, y = vec.y, z = vec.z;
		if (Mathf.Abs (this.transform.up.x) > 0.125) {
			vec.x = -y; 
			vec.y = -z; 
			vec.z = x;
		} else if (Mathf.Abs (this.transform.up.z) > 0.125) {
			vec.x = z;
			vec.y = -x;
			vec.z = -y;
		}
		return vec;
	}
	/// <summary>
	/// Floor value of a position is (x+y, z+y, y) after ArrangePos. Moving by (+1,-1,+1) keeps the
	/// first two parts, so tiles on that diagonal share a line and differ only in level. For
	/// example, (2,1,3) gives (3,4,1) and (3,0,4) gives (3,4,0).
	/// </summary>
	private Vector3 FloorFunc(Vector3 pos) {
		Vector3 vec = ArrangePos (pos);
		return new Vector3 (vec.x + vec.y, vec.z + vec.y, vec.y);
	}
	/// <summary>
	/// Same mapping without ArrangePos. Applied to a unit direction it gives the line offset:
	/// forward (0,0,1) becomes (0,1,0) and left becomes (-1,0,0).
	/// </summary>
	private Vector3 FloorFuncWithoutArrange(Vector3 v) {
		return new Vector3 (v.x + v.y, v.z + v.y, v.y);
	}
	/// <summary>
	/// Floor value of the tile under the character. It looks one unit down along up, or half a unit
	/// on a slope, which undoes the offset RecalcPlayerPos applies.
	/// </summary>
	private Vector3 PlayerFloorValue() {
		Vector3 vec = this.transform.position;
		vec -= this.transform.up;
		if (updown != 0) vec += this.transform.up * 0.5f;
		return FloorFunc (vec);
	}
	
	/// <summary>
	/// Takes the normal at index 10 of the mesh and rotates it into world space. The object needs a
	/// MeshFilter whose mesh has at least eleven normals.
	/// </summary>
	private Vector3 SlopeNormal(GameObject slope) {
		Mesh mesh = slope.GetComponent<MeshFilter> ().mesh;
		return slope.transform.rotation * mesh.normals[10];
	}
	/// <summary>
	/// Classifies a slope by the dot product of its normal with the character's up: above 0.125 is
	/// slope, below -0.125 is floor, and anything else is half.
	/// </summary>
	private SlopeType GetSlopeType(GameObject slope) {
		Vector3 slope_normal = SlopeNormal (slope);
		Vector3 self_normal = this.transform.up;
		float dot_product = Vector3.Dot (slope_normal, self_normal);
		if (dot_product > 0.125) {
			Debug.Log ("SlopeType.slope :"+SlopeType.slope);
			return SlopeType.slope;
		} else if (dot_product < -0.125) {
			Debug.Log ("SlopeType.floor :"+SlopeType.floor);
			return SlopeType.floor;
		} else {
			Debug.Log ("SlopeType.half :"+SlopeType.half);
			return SlopeType.half;
		}
	}
	/// <summary>
	/// Adds the moving direction to the test. On a slope facing up (self_dp over 0.125), a
	/// direction along the normal gives slope_down and one against it gives slope_up. When the
	/// slope faces away, along the normal gives floor_up and against it floor_down. A direction
	/// nearly perpendicular to the normal, or a side-on slope, gives half.
	/// </summary>
	protected SlopeType GetSlopeType(GameObject slope, Vector3 move_dir) {
		Vector3 slope_normal = SlopeNormal (slope);
		Vector3 self_normal = this.transform.up;
		float self_dp = Vector3.Dot (slope_normal, self_normal);
		float dir_dp = Vector3.Dot (slope_normal, move_dir);
		if (self_dp > 0.125) {
			if (dir_dp > 0.125) return SlopeType.slope_down;
			else if (dir_dp < -0.125) return SlopeType.slope_up;
			else return SlopeType.half;
		} else if (self_dp < -0.125) {
			if (dir_dp > 0.125) return SlopeType.floor_up;
			else if (dir_dp < -0.125) return SlopeType.floor_down;
			else return SlopeType.half;
		} else {
			return SlopeType.half;
		}
	}
	
	/// <summary>
	/// Returns the highest tile whose floor value has the given x and y. With find_next only tiles
	/// below floor_pos.z count, so callers start at 1024 and lower z to each result to step down a
	/// line. Returns null when nothing matches, or when the highest tile in line (x+1, y+1) sits
	/// exactly one level above the result, which is the tile directly on top of it. Every call
	/// fetches all "Floor" objects again and compares floats exactly.
	/// </summary>
	private GameObject FindFloorWithFloorValue(Vector3 floor_pos, bool find_next = false) {
		GameObject[] objs = GameObject.FindGameObjectsWithTag ("Floor");
		GameObject found = null;
		Vector3 found_vec = Vector3.zero;
		
		GameObject on_found = null;
		// This starting z is overwritten on the first match, because on_found is still null at
		// that point.
		Vector3 on_found_vec = new Vector3 (floor_pos.x + 1, floor_pos.y + 1, floor_pos.z + 1);
		foreach (GameObject obj in objs) {
			Vector3 obj_vec = FloorFunc (obj.transform.position);
			if (floor_pos.x == obj_vec.x&& floor_pos.y == obj_vec.y) {
				if (!find_next || obj_vec.z < floor_pos.z) {
					if (found == null || obj_vec.z > found_vec.z) {
						found = obj;
						found_vec = obj_vec;
						continue;
					}
				}
			}
			if (on_found_vec.x == obj_vec.x && on_found_vec.y == obj_vec.y) {
				if (on_found == null || obj_vec.z > on_found_vec.z) {
					on_found = obj;
					on_found_vec = obj_vec;
				}
			}
		}
		if (found == null || (on_found && on_found_vec.z == found_vec.z + 1)) {
			return null;
		}
		return found;
	}
	
	/// <summary>
	/// Starts a step onto obj facing dir. When standing on a slope, a side-on direction returns
	/// before anything changes. The target is the tile top, and if a higher slope next to the
	/// target raises its level, the character is lifted at once through ChangeZ. Reaching the tile
	/// named "PlayerFloor" sets the manager to idle, and StopMoving then cancels the step just
	/// started, so only the new facing and height remain.
	/// </summary>
	protected virtual void MoveTo(GameObject obj, Vector3 dir) {
		updown = 0;
		if (standingFloor.name [0] == 'S') {
			SlopeType type = GetSlopeType (this.standingFloor, dir);
			if (type == SlopeType.slope_up) {
				updown = 1;
			} else if (type == SlopeType.slope_down) {
				updown = -1;
			} else if (type == SlopeType.half) {
				return;
			}
		}
		transform.rotation = Quaternion.LookRotation (dir, transform.up);
		moveDest = obj.transform.position;
		moveDest += this.transform.up;
		destFloor = obj;
		moving = 1.0f;
		
		float max_z = CalcMaxZ (this.FloorFunc (destFloor.transform.position));
		if (max_z > PlayerFloorValue().z) {
			ChangeZ (max_z);
		}
		if (obj.name == "PlayerFloor") {
			Npc_managerScript.NPC_IDLE();
			StopMoving();
		}
		
	}
	
	/// <summary>
	/// Finds the tile one step away in dir and moves there. The neighbour line is walked down from
	/// level 1024. A tile higher than the current level in a line ahead (larger x+y) is skipped
	/// unless it is a slope met as floor_down. A lower tile in a line behind is skipped unless the
	/// character stands on a floor_up slope. Forward and right give lines ahead; back and left give
	/// lines behind.
	/// </summary>
	private void Move(Vector3 dir) {
		Vector3 floor_pos = standingFloor.transform.position;
		Vector3 floor_value = FloorFunc (floor_pos);
		Vector3 arranged_dir = ArrangeDir (dir);
		Vector3 original_dir = FloorFuncWithoutArrange ( dir );
		Vector3 floor_value_to_find = floor_value + original_dir;
		floor_value_to_find.z = 1024;
		
		
		// Going down a slope the next tile is one level lower, so the search line and the current
		// level both drop by one.
		if (standingFloor.name [0] == 'S') {
			SlopeType type = GetSlopeType (this.standingFloor, arranged_dir);
			if (type == SlopeType.half) {
				return;
			} else if (type == SlopeType.slope_down) {
				floor_value_to_find.x --;
				floor_value_to_find.y --;
				floor_value.z --;
			}
		}
		GameObject found;
		Vector3 found_vec = Vector3.zero;
		while ((found = FindFloorWithFloorValue (floor_value_to_find, true)) != null) {
			found_vec = FloorFunc (found.transform.position);
			if (found_vec.z > floor_value.z && floor_value_to_find.x+floor_value_to_find.y > floor_value.x+floor_value.y) {
				if (found.name [0] != 'S' || GetSlopeType (found, arranged_dir) != SlopeType.floor_down) {
					floor_value_to_find.z = found_vec.z;
					continue;
				}
			}
			if (found_vec.z < floor_value.z && floor_value_to_find.x+floor_value_to_find.y < floor_value.x+floor_value.y) {
				if (this.standingFloor.name [0] != 'S' || GetSlopeType (this.standingFloor, arranged_dir) != SlopeType.floor_up) {
					floor_value_to_find.z = found_vec.z;
					continue;
				}
			}
			MoveTo (found, arranged_dir);
			return;
		}
		// With nothing usable, the line shifted by (1,1) is searched, which holds tiles one unit
		// higher. Only a slope_up tile there is taken.
		floor_value_to_find.x ++;
		floor_value_to_find.y ++;
		floor_value_to_find.z = 1024;
		while ((found = FindFloorWithFloorValue (floor_value_to_find, true)) != null) {
			found_vec = FloorFunc (found.transform.position);
			if (found.name [0] == 'S' && GetSlopeType (found, arranged_dir) == SlopeType.slope_up) {
				MoveTo (found, arranged_dir);
				return;
			}
			floor_value_to_find.z = found_vec.z;
		}
	}
	
	/// <summary>
	/// Cancels the current step and the route; the character stays where Update left it.
	/// </summary>
	public void StopMoving() {
		moving = 0.0f;
		destFloor = null;
		moveList = null;
		moveListIndex = 0;
	}
	
	/// <summary>
	/// Changes the character's level to z by moving (-d, +d, -d) in world space. With up along y
	/// this keeps the first two floor values and changes the third by d. For example, d = 1 takes
	/// position (2,1,3), with floor value (3,4,1), to (1,2,2), with floor value (3,4,2).
	/// </summary>
	private void ChangeZ(float z) {
		float distance = z - PlayerFloorValue ().z;
		if (distance == 0) return;
		
		Vector3 player_pos = this.transform.position;
		this.transform.position = new Vector3 (player_pos.x - distance, player_pos.y + distance, player_pos.z - distance);
		
	}
	
	/// <summary>
	/// Returns the level the character should take at floor_value. This is its own z, raised to the
	/// level of a higher slope in the forward line (x, y+1) or the right line (x+1, y) that meets
	/// forward or right as floor_down. Each line is walked down from 1024 and stops at the first
	/// such slope. The right line is compared against the value the forward line may already have
	/// raised.
	/// </summary>
	private float CalcMaxZ(Vector3 floor_value) {
		GameObject found;
		GameObject foundX;
		
		Vector3 d1 = new Vector3 (floor_value.x, floor_value.y + 1, 1024);
		Vector3 d2 = new Vector3 (floor_value.x + 1, floor_value.y, 1024);
		
		float player_z = floor_value.z;
		float z_value;
		
		while ((found = FindFloorWithFloorValue (d1, true)) != null) {
			z_value = FloorFunc (found.transform.position).z;
			if (z_value > player_z && found.name [0] == 'S' && GetSlopeType (found, ArrangeDir (Vector3.forward)) == SlopeType.floor_down) {
				player_z = z_value;
				break;
			} else {
				d1.z = z_value;
			}
		}
		while ((foundX = FindFloorWithFloorValue (d2, true)) != null) {
			z_value = FloorFunc (foundX.transform.position).z;
			if (z_value > player_z && foundX.name [0] == 'S' && GetSlopeType (foundX, ArrangeDir (Vector3.right)) == SlopeType.floor_down) {
				player_z = z_value;
				break;
			} else {
				d2.z = z_value;
			}
		}
		return player_z;
		
	}
	

	/// <summary>
	/// Snaps the character onto standingFloor. It rounds the rotation angles to whole degrees and
	/// sets updown from the slope under it and the facing. It then places the character one unit
	/// above the tile, or half a unit on a slope, and corrects the level.
	/// </summary>
	public void RecalcPlayerPos() {
		Vector3 floor_pos = standingFloor.transform.position;
		Vector3 rot = this.transform.rotation.eulerAngles;
		
		this.transform.rotation = Quaternion.Euler(Mathf.Round(rot.x), Mathf.Round(rot.y),Mathf.Round(rot.z));
	
		updown = 0;
		if (standingFloor.name [0] == 'S') {
			SlopeType type = GetSlopeType (standingFloor, transform.forward);
			if (type == SlopeType.slope_up) {
				updown = 1;
			} else if (type == SlopeType.slope_down) {
				updown = -1;
			}
		}
		floor_pos += this.transform.up;
		if (updown != 0) {
			floor_pos -= this.transform.up * 0.5f;
		}
		this.transform.position = floor_pos;
		this.RecalcPlayerZ ();
    }

    /// <summary>
    /// Lifts the character to the highest level CalcMaxZ finds around its current tile.
    /// </summary>
    private void RecalcPlayerZ() {
		Vector3 floor_value = PlayerFloorValue ();
		ChangeZ(CalcMaxZ (floor_value));
    }

	
	/// <summary>
	/// Resets all movement state and finds the tile under the character with no level limit. A tile
	/// must be there, since its name is read and replaced straight away. updown is cleared first so
	/// PlayerFloorValue looks a full unit down.
	/// </summary>
	public void Init() {
		moving = 0;
		updown = 0;
		half_check = false;
		moveDest = Vector3.zero;
		standingFloor = null;
		destFloor = null; 
		moveList = null;
		moveListIndex = 0;
		standingFloor = FindFloorWithFloorValue (PlayerFloorValue());
		FloorNameBeforeChange = StandingFloor.name;
		StandingFloor.name = "NPC_Floor";
		RecalcPlayerZ ();
	}
	
	public GameObject StandingFloor { get { return standingFloor; }}
	public GameObject DestinationFloor { get { return destFloor; }}
	
	private NPC_Manager Npc_managerScript;
	
	private GameObject DestinationGameObj;
	
	private GameObject BufferGameObjectClick;
	
	/// <summary>
	/// NPC_MANAGER must be assigned and carry an NPC_Manager, since Start, MoveTo, Update and
	/// OnTriggerEnter call the cached script.
	/// </summary>
	void Awake()
	{  Npc_managerScript = NPC_MANAGER.GetComponent<NPC_Manager>(); }

	/// <summary>
	/// The first destination is chosen one second after start through Invoke, which finds
	/// GetNextDestinationObj by its name string, so renaming that method breaks this call. When the
	/// dragon is flying, the capsule's centre is raised to 1.2.
	/// </summary>
	void Start () {
		Invoke ("GetNextDestinationObj",1.0f);
		if (Npc_managerScript.isDragonFlying()) {
			Vector3 tempCenter = this.GetComponent<CapsuleCollider>().center;
			tempCenter.y = 1.2f;
			this.GetComponent<CapsuleCollider>().center = tempCenter;
		}
	}

	private bool isUserInputWhileMoving;

	private Vector3 next_floorValue;
 
	/// <summary>
	/// Tries forward, back, left and right in that order and takes the first free neighbour. A tile
	/// whose Rotating component reports rotation is dropped. If none is found, it heads back to the
	/// previous tile and records the current one as the previous, and CurrentMovingDir becomes
	/// zero. The result goes to FindNpcPathTo, which does nothing for null.
	/// </summary>
	public void GetNextDestinationObj() {
		indexDir = 0;
		if ((TempGameObject = isNearFloorAvailable (Vector3.forward)) != null) 
		{
			if (isObjectRotating (TempGameObject)) { Debug.Log("1"); TempGameObject = null; };
		} 
		
		if (TempGameObject == null) 
		{ 
			TempGameObject = isNearFloorAvailable (Vector3.back); indexDir = 1; 
			if ((TempGameObject != null) && isObjectRotating (TempGameObject)) { Debug.Log("2");  TempGameObject = null; };
		}
		
		if (TempGameObject == null) 
		{
			TempGameObject = isNearFloorAvailable (Vector3.left); indexDir = 2; 
			if ((TempGameObject != null) && isObjectRotating (TempGameObject)) { Debug.Log("3"); TempGameObject = null; };
		}
		
		if (TempGameObject == null) 
		{
			TempGameObject = isNearFloorAvailable (Vector3.right); indexDir = 3; 
			if ((TempGameObject != null) && isObjectRotating (TempGameObject)) { TempGameObject = null; }
		}
		if (TempGameObject == null) 			
		{ 
			TempGameObject = LastGameObject; 
			LastGameObject = StandingFloor;  
			indexDir = 44;
		}
		
		if (TempGameObject != null) 
		{
			switch (indexDir)
			{
				case 0: CurrentMovingDir = Vector3.forward; break;
				case 1: CurrentMovingDir = Vector3.back; break;
				case 2: CurrentMovingDir = Vector3.left; break;
				case 3: CurrentMovingDir = Vector3.right; break;
				default:  CurrentMovingDir = Vector3.zero; break;
			}
		}
		FindNpcPathTo (TempGameObject);
	}

    private GameObject TempGameObject;

    private int indexDir;

    private bool isNextDestinationSet;

    private int LastPlayerAnimState;
	
    /// <summary>
    /// Looks at the highest uncovered tile one step away in dir, without the level checks of Move.
    /// While a box friend is detected, the first query along CurrentMovingDir is refused and
    /// isDirectionChanged is set, so the character turns once. Later queries in that direction pass
    /// until BoxFriendDetectExitAction clears the flags. The previous tile, the current tile, and
    /// tiles whose names start with 'S' or 'I' or contain "Box" are refused.
    /// </summary>
    private GameObject isNearFloorAvailable (Vector3 dir) {
        Vector3 floor_pos = standingFloor.transform.position;
        Vector3 floor_value = FloorFunc (floor_pos);
        Vector3 arranged_dir = ArrangeDir (dir);
        Vector3 original_dir = FloorFuncWithoutArrange ( dir );
        Vector3 floor_value_to_find = floor_value + original_dir;
        floor_value_to_find.z = 1024;
        GameObject found = FindFloorWithFloorValue (floor_value_to_find, true);

        if (isBoxFriendDetected && !isDirectionChanged && dir == CurrentMovingDir) 
        { found = null; isDirectionChanged = true; return found; }
        if (found != null && found != LastGameObject && found != StandingFloor && found.name[0] != 'S' && found.name[0] != 'I' && !found.name.Contains("Box")) { return found; }   
        else { return null; }
    }

    /// <summary>
    /// Stores the new state as an int in LastPlayerAnimState when it differs; no animation is
    /// played here.
    /// </summary>
    private void SetNPCPlayerAnimationState(PlayerAnimStates AnimStateID_) 
	{
		if (LastPlayerAnimState != (int)AnimStateID_)
			switch (AnimStateID_)
			{
				case PlayerAnimStates.Idle: { LastPlayerAnimState = (int)PlayerAnimStates.Idle; break; }
				case PlayerAnimStates.Walk: { LastPlayerAnimState = (int)PlayerAnimStates.Walk; break; }
				default : break;
			}
	}
	private enum PlayerAnimStates {Idle,Walk};

    /// <summary>
    /// True only when the object has a Rotating component that reports it is rotating.
    /// </summary>
    private bool isObjectRotating (GameObject Object_) 
	{
		if (Object_.GetComponent<Rotating>() != null) 
		{
			return Object_.GetComponent<Rotating>().isRotatingCheck();			
		}
		else return false;
	}

    private GameObject GetNextTargetFloor () {
        CheckNextFloorAvailablity(Vector3.left);
        return null;
    }

    /// <summary>
    /// Returns the highest uncovered tile one step away in dir, or null. No slope or level rules
    /// apply.
    /// </summary>
    private GameObject CheckNextFloorAvailablity(Vector3 dir)
        {
        Vector3 floor_pos = standingFloor.transform.position;
        Vector3 floor_value = FloorFunc(floor_pos);
        Vector3 arranged_dir = ArrangeDir(dir);
        Vector3 original_dir = FloorFuncWithoutArrange(dir);
        Vector3 floor_value_to_find = floor_value + original_dir;
        floor_value_to_find.z = 1024;
        GameObject found = FindFloorWithFloorValue(floor_value_to_find, true);
                 if (found != null) { return found;  }
        else     { return null; }
    }
	
	private Vector3 CurrentMovingDir = Vector3.zero;
	
	/// <summary>
	/// Runs only while PlayerInfront is false. During a step, moving falls from 1 to 0, so a step
	/// lasts 1 / NPC_Speed seconds and covers about one unit forward plus updown units up. At speed
	/// 2 a step takes half a second.
	/// </summary>
	void Update () {
		  if (!PlayerInfront)
		  {       
			if (moving > 0)
			{
				moving -= Time.deltaTime * NPC_Speed;
				this.transform.Translate ((Vector3.forward + Vector3.up*updown) * Time.deltaTime * NPC_Speed, Space.Self);
                Npc_managerScript.NPC_MOVE();
                // When the height differs from the tile top and the absolute heights differ by
                // less than 2, y is snapped to one unit above the standing tile.
                if (standingFloor.transform.position.y != this.transform.position.y - 1)
                {
                    if ((Mathf.Abs(standingFloor.transform.position.y) - Mathf.Abs(this.transform.position.y)) < 2)
                    {
                             Vector3 tempPosition = this.transform.position;
                             tempPosition.y = standingFloor.transform.position.y + 1;
                             this.transform.position = tempPosition;
                    }
                }
				// On arrival, the old tile gets its name back and becomes LastGameObject. The
				// character snaps to moveDest, the destination becomes the standing tile, and the
				// next target is chosen at once.
				if (moving <= 0)
				{
                    standingFloor.name = FloorNameBeforeChange;
					LastGameObject = StandingFloor;
					this.transform.position = moveDest;
					standingFloor = destFloor;
					// Keeps "NPC_Floor" from being stored as the saved name when the new tile
					// already carries it.
					if (StandingFloor.name != "NPC_Floor")
					{
						FloorNameBeforeChange = standingFloor.name;
						StandingFloor.name = "NPC_Floor";
					}
					destFloor = null;
					half_check = false;
					RecalcPlayerPos();
					GetNextDestinationObj();
				}
				else if(!half_check && moving < 0.5)
				{
					half_check = true;
					updown = 0;
					if (destFloor.name [0] == 'S') 
					{
						SlopeType type = GetSlopeType (this.destFloor, this.transform.forward);
						if (type == SlopeType.slope_up) {
							updown = 1;
						} else if (type == SlopeType.slope_down) {
							updown = -1;
						}
					}
				}
			}
			else if (standingFloor.transform.position.y != this.transform.position.y - 1)
            {
                Debug.Log("Mismatch" + standingFloor.transform.position.y + "## " + (this.transform.position.y + 1));
                if ((Mathf.Abs(standingFloor.transform.position.y) - Mathf.Abs(this.transform.position.y)) < 2)
                {
                    Vector3 tempPosition = this.transform.position;
                    tempPosition.y = standingFloor.transform.position.y + 1;
                    this.transform.position = tempPosition;
                    GetNextDestinationObj();
                }
            }
		  }
	}

    /// <summary>
    /// Touching a trigger tagged "DEADLYOBSTACLE" or "STONE" gives the standing tile its name back
    /// and reports death to the manager.
    /// </summary>
    void OnTriggerEnter(Collider ColObj)
    {
        if (ColObj.CompareTag("DEADLYOBSTACLE") || ColObj.CompareTag("STONE"))
        {
            standingFloor.name = FloorNameBeforeChange;
            Npc_managerScript.NPC_Death();
            Debug.Log("Dragon DEAD *************** ");
        }
    }
    void OnTriggerExit(Collider ColObj)
    {
    }

    /// <summary>
    /// Enables the one-time refusal of the current direction in isNearFloorAvailable.
    /// </summary>
    public void BoxFriendDetectEnterAction()
    {
            isBoxFriendDetected = true;
     }

    /// <summary>
    /// Clears both flags, so the next detection can again force one turn.
    /// </summary>
    public void BoxFriendDetectExitAction()
    {
            isBoxFriendDetected = false;
            isDirectionChanged = false;
    }

    private bool isBoxFriendDetected;

    private bool isDirectionChanged;

	/// <summary>
	/// Node of the A* search. G counts steps from the start, H is the distance estimate and Weight
	/// is their sum, kept current by the G and H setters. dir is the facing used to enter the tile,
	/// and parent is the node it was reached from.
	/// </summary>
	class AStarItem {
		private GameObject obj;
		private Vector3 floor_value;
		private int weight;
		private int GWeight;
		private int HWeight;
		public Vector3 dir;
		public AStarItem parent;
		public AStarItem(GameObject obj, Vector3 floor_value, int gweight, int hweight, Vector3 dir) {
			this.obj = obj;
			this.floor_value = floor_value;
			this.GWeight = gweight;
			this.HWeight = hweight;
			this.weight = gweight+hweight;
			this.dir = dir;
		}
		public GameObject Obj { get { return obj; } }
		public Vector3 FloorValue { get { return floor_value; } }
		public int Weight { get { return weight; } }
		public int G { 
			get { return GWeight; }
			set { GWeight = value; weight = GWeight + HWeight; }
		}
		public int H { 
			get { return HWeight; }
			set { HWeight = value; weight = GWeight + HWeight; }
		}
	}
	/// <summary>
	/// Orders nodes by Weight, lowest first. Nodes of equal weight have no fixed order after
	/// ArrayList.Sort.
	/// </summary>
	class ItemComparer : System.Collections.IComparer
	{
		public ItemComparer() {}
		public int Compare(object x, object y)
		{
			return CompareItem((NPCCharacterMove.AStarItem)x, (NPCCharacterMove.AStarItem)y);
		}
		public int CompareItem(AStarItem a, AStarItem b)
		{
			return a.Weight.CompareTo(b.Weight);
		}
	}
	/// <summary>
	/// A* search from standingFloor to dest over tiles linked by FindNearFloors. Each step costs 1,
	/// and H is the difference of floor values in x plus in y. The open set is sorted on every pass
	/// and the lowest-Weight node is expanded, while tiles already closed are ignored. An
	/// unreachable dest leaves the open set empty and nothing moves.
	/// </summary>
	protected void FindNpcPathTo(GameObject dest) {
		if (dest == null) return;
		System.Collections.ArrayList open_set = new System.Collections.ArrayList();
		System.Collections.ArrayList close_set = new System.Collections.ArrayList();

		System.Collections.IComparer comparer = new ItemComparer();

		open_set.Add(new AStarItem(standingFloor, FloorFunc(standingFloor.transform.position), 0, 0, Vector3.zero));
		
		Vector3 dest_floor_value = FloorFunc (dest.transform.position);
		
		AStarItem final_result = null;
		while(open_set.Count > 0) {
			open_set.Sort(comparer);
			AStarItem p = (AStarItem)open_set[0];
			open_set.RemoveAt(0);
			
			close_set.Add(p);
			if (p.Obj == dest) {
				final_result = p;
				break;
			}

			AStarItem[] nears = FindNearFloors(p.Obj);
			for(int i = 0 ; i < nears.Length ; i++) {
				if (nears[i] == null) continue;
				AStarItem each = nears[i];
				bool should_continue = true;
				foreach(AStarItem e in close_set) {
					if (e.Obj == each.Obj) {
						should_continue = false;
						break;
					}
				}
				if (!should_continue) continue;
				
				each.G = p.G + 1;
				each.H = (int)(Mathf.Abs (dest_floor_value.x - each.FloorValue.x) + Mathf.Abs (dest_floor_value.y - each.FloorValue.y));
				each.parent = p;
				for(int j = 0 ; j < open_set.Count ; j++) {
					AStarItem e = (AStarItem)open_set[j];
					if (e.Obj == each.Obj) {
						should_continue = false;
						// An already open tile reached by a cheaper route takes that route.
						if (each.G < e.G) { e.G = each.G; e.parent = p; e.dir = each.dir; }
						break;
					}
				}
				if (!should_continue) continue;
				open_set.Add(each);
			}
		}
		// The walk back stops at the start node, the only one with weight 0, since every other
		// node has a G of at least 1. The list is reversed so it runs from the first step to dest,
		// and MoveTo begins the first step.
		if (final_result != null) {
			System.Collections.ArrayList result = new System.Collections.ArrayList();
			for(AStarItem pos = final_result ; pos.Weight > 0 ; pos = pos.parent) {
				result.Add (new MoveDataNPC(pos.dir, pos.Obj));
			}
			result.Reverse();
			
			moveList = new MoveDataNPC[result.Count];
			for (int i = 0 ; i < result.Count ; i++) {
				moveList[i] = (MoveDataNPC)result[i];
			}
			MoveTo(moveList[0].destFloor, moveList[0].dir);
		}
	}
	
	/// <summary>
	/// Returns four slots in the order forward, right, back, left, using the same line search and
	/// level rules as Move. A slot stays null where no tile is reachable or the slope is side on.
	/// </summary>
	private AStarItem[] FindNearFloors(GameObject obj) {
	     Vector3[] dirs = { Vector3.forward, Vector3.right, Vector3.back, Vector3.left };
		AStarItem[] result = new AStarItem[dirs.Length];
		Vector3 floor_pos = obj.transform.position;
		
		for (int i = 0 ; i < dirs.Length ; i++) {
			// Recomputed for each direction because the slope_down case lowers floor_value.z for
			// that direction only.
			Vector3 floor_value = FloorFunc (floor_pos);
			Vector3 dir = dirs [i];
			Vector3 arranged_dir = ArrangeDir (dir);
			Vector3 original_dir = FloorFuncWithoutArrange ( dir );
			Vector3 floor_value_to_find = floor_value + original_dir;
			floor_value_to_find.z = 1024;
			if (obj.name [0] == 'S') {
				SlopeType type = GetSlopeType (obj, arranged_dir);
				if (type == SlopeType.half) continue;
				else if (type == SlopeType.slope_down) {
					floor_value_to_find.x --;
					floor_value_to_find.y --;
					floor_value.z --;
				}
			}
			GameObject found;
			Vector3 found_vec = Vector3.zero;
			while ((found = FindFloorWithFloorValue (floor_value_to_find, true)) != null) {
				found_vec = FloorFunc (found.transform.position);
				if (found_vec.z > floor_value.z && floor_value_to_find.x+floor_value_to_find.y > floor_value.x+floor_value.y) {
					if (found.name [0] != 'S' || GetSlopeType (found, arranged_dir) != SlopeType.floor_down) {
						floor_value_to_find.z = found_vec.z;
						continue;
					}
				}
				if (found_vec.z < floor_value.z && floor_value_to_find.x+floor_value_to_find.y < floor_value.x+floor_value.y) {
					if (obj.name [0] != 'S' || GetSlopeType (obj, arranged_dir) != SlopeType.floor_up) {
						floor_value_to_find.z = found_vec.z;
						continue;
					}
				}
				break;
			}
			if (found) {
				result [i] = new AStarItem (found, found_vec, 0, 0, arranged_dir);
			} else {
				floor_value_to_find.x ++;
				floor_value_to_find.y ++;
				floor_value_to_find.z = 1024;
				while ((found = FindFloorWithFloorValue (floor_value_to_find, true)) != null) {
					found_vec = FloorFunc (found.transform.position);
					if (found.name [0] == 'S' && GetSlopeType (found, arranged_dir) == SlopeType.slope_up) {
						break;
					}
					floor_value_to_find.z = found_vec.z;
				}
				if (found) {
					result [i] = new AStarItem (found, found_vec, 0, 0, arranged_dir);
				}
			}
		}
		return result;
	}


	
}
