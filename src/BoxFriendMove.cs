/*
 * Moves a box-like object one grid tile at a time across objects tagged "Floor", comparing places
 * by a projected "floor value" in which positions one step apart along (-1,+1,-1) share x and y
 * and differ only in height z. Once MakeBoxFriendEligibleForMove has been called, a
 * "PLAYERBOXPUSH" event pushes the object away from the side the player's tile is on. Each push
 * runs a small A* search (FindNpcPathTo over FindNearFloors) to the neighbouring tile and starts a
 * step with MoveTo. LateUpdate animates the step, sets GameManager.isPillarMoving while it runs,
 * reseats the object on arrival and chains further pushes while PushCount remains. The occupied
 * tile is renamed "BoxFriendFloor" and its old name restored on leaving, so Init must run before
 * LateUpdate reads standingFloor.
 */
using UnityEngine;
using System.Collections;

public class BoxFriendMove : MonoBehaviour
{
    /// <summary>
    /// slope, floor and half come from the one-argument GetSlopeType; the _up and _down variants
    /// also weigh the move direction; half means the normal is sideways to the tested axis.
    /// </summary>
    private enum SlopeType { slope, slope_up, slope_down, floor, floor_down, floor_up, half };
    /// <summary>
    /// One path step: the world direction to face and the tile the step ends on.
    /// </summary>
    private struct MoveDataNPC
    {
        public Vector3 dir;
        public GameObject destFloor;
        
        public MoveDataNPC(Vector3 dir, GameObject obj)
        {
            this.dir = dir;
            this.destFloor = obj;
        }
    };

    /// <summary>
    /// Goal tile; arriving on it sets isDestinationObjectReached, which stops further chained
    /// pushes.
    /// </summary>
    public GameObject DestinationObject;
    /// <summary>
    /// Built once in Awake so that OnEnable and OnDisable hand the same delegate instance to
    /// EventManager.
    /// </summary>
    UnityEngine.Events.UnityAction TempListener;
    /// <summary>
    /// Search node for FindNpcPathTo: a tile, its floor value, the direction used to enter it and
    /// the node it was reached from. The G and H setters keep Weight equal to G + H, so costs must
    /// be changed only through them.
    /// </summary>
    private class AStarItem
    {
        public AStarItem(GameObject obj, Vector3 floor_value, int gweight, int hweight, Vector3 dir)
        {
            this.obj = obj;
            this.floor_value = floor_value;
            this.GWeight = gweight;
            this.HWeight = hweight;
            this.weight = gweight + hweight;
            this.dir = dir;
        }
        public GameObject Obj { get { return obj; } }
        public Vector3 FloorValue { get { return floor_value; } }
        public int Weight { get { return weight; } }
        public int G
        {
            get { return GWeight; }
            set { GWeight = value; weight = GWeight + HWeight; }
        }
        public int H
        {
            get { return HWeight; }
            set { HWeight = value; weight = GWeight + HWeight; }
        }
        public Vector3 dir;
        public AStarItem parent;
        private GameObject obj;
        private Vector3 floor_value;
        private int weight;
        private int GWeight;
        private int HWeight;
    }
    /// <summary>
    /// Sorts nodes by ascending Weight so the cheapest open node sits at index 0; ArrayList.Sort is
    /// not stable, so nodes of equal weight come out in no fixed order.
    /// </summary>
    class ItemComparer : System.Collections.IComparer 
    {
        public ItemComparer() { }

        public int Compare(object x, object y) 
        {
            return CompareItem((AStarItem)x, (AStarItem)y);
        }

        public int CompareItem(AStarItem a, AStarItem b) 
        {
            return a.Weight.CompareTo(b.Weight);
        }

    }
    /// <summary>
    /// Remaining progress of the current step: MoveTo sets it to 1 and LateUpdate runs it down; any
    /// value at or below 0 means idle.
    /// </summary>
    private float moving = 0;
    /// <summary>
    /// Vertical part of the step: 1 climbing, -1 descending, 0 flat; nonzero also means the object
    /// rests half a unit lower than on a flat tile.
    /// </summary>
    private float updown = 0;
    /// <summary>
    /// Set once the step passes its midpoint, so the destination's slope is read only once per
    /// step.
    /// </summary>
    private bool half_check = false;
    private GameObject standingFloor;
    /// <summary>
    /// Tile the current step ends on; null while idle.
    /// </summary>
    private GameObject destFloor;
    /// <summary>
    /// Steps from the last path search; MoveTo is started on entry 0.
    /// </summary>
    private MoveDataNPC[] moveList;
    private int moveListIndex;
    /// <summary>
    /// Position snapped to when the step ends: destination tile plus one unit of transform.up.
    /// </summary>
    private Vector3 moveDest = Vector3.zero;
    private bool isMoveRight;
    private bool isMoveLeft;
    public float NPC_Speed = 1f;
    private bool isMovementAllowed = true;
    private bool isStationary = true;
    private bool PlayerInfront;
    private float OriginalNPC_Speed;
    private Vector3 MinimumDragToMove = new Vector3(6, 6, 0);
    public GameObject StandingFloor { get { return standingFloor; } }
    /// <summary>
    /// Steps one push chains; copied into PushCount by PlayerPushBoxFriendTrigger.
    /// </summary>
    public int NumberOfBoxesOnPush = 3;
    GameObject DestinationGameObj = null;
    GameObject BufferGameObjectClick = null;
    /// <summary>
    /// Side the player pushed from; chained steps reuse it after the player's tile is no longer
    /// adjacent. Vector3.zero means no push is in progress.
    /// </summary>
    private Vector3 LastPlayerPushDirection = Vector3.zero;
    /// <summary>
    /// Real name of the occupied tile, restored on leaving, since the tile carries the name
    /// "BoxFriendFloor" meanwhile.
    /// </summary>
    private string FloorNameBeforeChange = string.Empty;
    bool isUserInputWhileMoving = false;

    Vector3 next_floorValue = Vector3.zero;

    /// <summary>
    /// Remaps a world position into a frame whose up is y when transform.up lies mostly along x or
    /// z (component above 0.125); otherwise the vector is returned unchanged. ArrangeDir undoes it:
    /// with up along x, (1,2,3) becomes (3,-1,-2) here and ArrangeDir turns that back into (1,2,3).
    /// </summary>
    private Vector3 ArrangePos(Vector3 vec)
    {
        float x = vec.x;
        float y = vec.y;
        float z = vec.z;
        if (Mathf.Abs(transform.up.x) > 0.125f)
        {
            vec.x = z;
            vec.y = -x;
            vec.z = -y;
        }
        else if (Mathf.Abs(transform.up.z) > 0.125f)
        {
            vec.x = -y;
            vec.y = -z;
            vec.z = x;
        }
        return vec;
    }
    /// <summary>
    /// Maps a direction given in the y-up frame back to world axes, so grid moves such as
    /// Vector3.forward follow the object's current up.
    /// </summary>
    private Vector3 ArrangeDir(Vector3 vec)
    {
        float x = vec.x;
        float y = vec.y;
        float z = vec.z;
        if (Mathf.Abs(transform.up.x) > 0.125f)
        {
            vec.x = -y;
            vec.y = -z;
            vec.z = x;
        }
        else if (Mathf.Abs(transform.up.z) > 0.125f)
        {
            vec.x = z;
            vec.y = -x;
            vec.z = -y;
        }
        return vec;
    }
    /// <summary>
    /// Projects a world position to its floor value (x+y, z+y, y) in the arranged frame. For
    /// example (2,1,3) gives (3,4,1) and (1,2,2) gives (3,4,2): same column, one level higher. The
    /// third component is the height used to pick the top tile of a column.
    /// </summary>
    private Vector3 FloorFunc(Vector3 pos)
    {
        var arranged = ArrangePos(pos);
        return new Vector3
        (
            arranged.x + arranged.y,
            arranged.z + arranged.y,
            arranged.y
        );
    }
    /// <summary>
    /// Same projection without the axis remap. It is applied to unit grid directions to get a
    /// neighbour's floor-value offset: Vector3.forward gives (0,1,0) and Vector3.right gives
    /// (1,0,0).
    /// </summary>
    private Vector3 FloorFuncWithoutArrange(Vector3 v)
    {
        return new Vector3
        (
            v.x + v.y,
            v.z + v.y,
            v.y
        );
    }
    /// <summary>
    /// Returns the topmost tile next to the standing tile in grid direction dir. It returns null
    /// when there is none, when that tile is the standing tile, when its name starts with 'S' (a
    /// slope) or when its name contains "NPC".
    /// </summary>
    private GameObject isNearFloorAvailable(Vector3 dir)
    {
        Vector3 pos = standingFloor.transform.position;
        Vector3 my_floor_value = FloorFunc(pos);
        Vector3 dir_for_calc = FloorFuncWithoutArrange(dir);
        Vector3 search_value = my_floor_value + dir_for_calc;
        // 1024 serves as a cap above every tile, so with find_next the search returns the top of
        // the column.
        search_value.z = 1024f;
        GameObject dest_floor = FindFloorWithFloorValue(search_value, true);
        if (dest_floor != null && dest_floor != StandingFloor && dest_floor.name[0] != 'S' && !(dest_floor.name.Contains("NPC")))
        {
            if (dest_floor.name.Contains("NPC"))
                DestinationGameObj = null;
            return dest_floor;
        }
        return null;
    }

    /// <summary>
    /// False when the object has no Rotating component.
    /// </summary>
    private bool isObjectRotating(GameObject Object_)
    {
        if (Object_.GetComponent<Rotating>() != null)
            return Object_.GetComponent<Rotating>().isRotatingCheck();
        return false;
    }
    
    /// <summary>
    /// Does nothing during a step. Otherwise it takes the neighbour in Dir_, drops it while it is
    /// rotating, and runs the path search, which starts a step only if a route is found. Callers
    /// read moving afterwards to learn whether a step began.
    /// </summary>
    public void GetNextDestinationObj(Vector3 Dir_)
    {
            if (moving <= 0)
            {
                TempGameObject = isNearFloorAvailable(Dir_);
                if ((TempGameObject != null) && isObjectRotating(TempGameObject))
                    TempGameObject = null;

                if (TempGameObject != null)
                {
                    FindNpcPathTo(TempGameObject);
                }
            }
    }

    /// <summary>
    /// True only when idle and the neighbouring tile in Dir_ is named "PlayerFloor"; during a step
    /// it always returns false. It also overwrites TempGameObject.
    /// </summary>
    public bool isDirectionFloorHasPlayer(Vector3 Dir_)
    {
        if (moving <= 0)
        {
            TempGameObject = isNearFloorAvailable(Dir_);
            if ((TempGameObject != null) && TempGameObject.name == "PlayerFloor")
            {
                return true;
            }
        }
        return false;
    }
    GameObject TempGameObject;
    /// <summary>
    /// Raises a height to the highest slope that overlaps this spot. It walks down the tiles at
    /// floor value (x, y+1), the world-forward neighbour, then at (x+1, y), the world-right
    /// neighbour. In each column it stops on the first tile that is higher than the current maximum
    /// and is a slope reading floor_down along that direction. With no such slope the input z comes
    /// back unchanged.
    /// </summary>
    private float CalcMaxZ(Vector3 floor_value)
    {
        GameObject floor_plus_x = null;
        GameObject floor_minus_y = null;
        Vector3 check_pos_plus_x = new Vector3(floor_value.x, floor_value.y + 1f, 1024);
        Vector3 check_pos_minus_y = new Vector3(floor_value.x + 1f, floor_value.y, 1024);
        float maxz = floor_value.z;
        Vector3 pos;
        float h;
        while ((floor_plus_x = FindFloorWithFloorValue(check_pos_plus_x, true)))
        {
            pos = FloorFunc(floor_plus_x.transform.position);
            h = pos.z;
            if (h > maxz &&
                floor_plus_x.name[0] == 'S' &&
                GetSlopeType(floor_plus_x, ArrangeDir(Vector3.forward)) == SlopeType.floor_down)
            {
                maxz = h; break;
            }
            // The next call returns the tile just below this one in the same column.
            check_pos_plus_x.z = h;
        }
        while ((floor_minus_y = FindFloorWithFloorValue(check_pos_minus_y, true)))
        {
            pos = FloorFunc(floor_minus_y.transform.position);
            h = pos.z;
            if (h > maxz &&
                floor_minus_y.name[0] == 'S' &&
                GetSlopeType(floor_minus_y, ArrangeDir(Vector3.right)) == SlopeType.floor_down)
            {
                maxz = h; break;
            }
            check_pos_minus_y.z = h;
        }
        return maxz;
    }
    private Vector3 SlopeNormal(GameObject slope)
    {
        // Uses vertex normal 10 of the mesh, rotated into world space, as the tile's facing; the
        // mesh must have that index.
        Mesh mesh = slope.GetComponent<MeshFilter>().mesh;
        return slope.transform.rotation * mesh.normals[10];
    }
    /// <summary>
    /// Compares the tile's normal with transform.up: above 0.125 gives slope, below -0.125 (normal
    /// against up) gives floor, otherwise half. Each result is logged.
    /// </summary>
    private SlopeType GetSlopeType(GameObject slope)
    {
        Vector3 slope_normal = SlopeNormal(slope);
        Vector3 up = transform.up;
        float up_dot = Vector3.Dot(slope_normal, up);
        if (up_dot > 0.125f){
            Debug.Log("SlopeType.slope :" + SlopeType.slope);
            return SlopeType.slope;
            }
        else if (up_dot < -0.125f){
            Debug.Log("SlopeType.floor :" + SlopeType.floor);            
            return SlopeType.floor;
            }
        Debug.Log("SlopeType.half :" + SlopeType.half);        
        return SlopeType.half;
    }
    /// <summary>
    /// With the normal along up, a normal pointing along the move gives slope_down and one pointing
    /// against it gives slope_up. With the normal against up, the same tests give floor_up and
    /// floor_down. A dot product within ±0.125 gives half, which the move code treats as
    /// impassable.
    /// </summary>
    private SlopeType GetSlopeType(GameObject slope, Vector3 move_dir)
    {
        Vector3 slope_normal = SlopeNormal(slope);
        Vector3 up = transform.up;
        float up_dot = Vector3.Dot(slope_normal, up);
        float dir_dot = Vector3.Dot(slope_normal, move_dir);
        if (up_dot > 0.125f)
        {
            if (dir_dot > 0.125f) return SlopeType.slope_down;
            else if (dir_dot < -0.125f) return SlopeType.slope_up;
            else return SlopeType.half;
        }
        else if (up_dot < -0.125f)
        {
            if (dir_dot > 0.125f) return SlopeType.floor_up;
            else if (dir_dot < -0.125f) return SlopeType.floor_down;
            else return SlopeType.half;
        }
        return SlopeType.half;
    }
    /// <summary>
    /// Floor value of the tile under the object: one unit down along transform.up, or only half a
    /// unit on a slope, matching the offsets RecalcPlayerPos applies.
    /// </summary>
    private Vector3 PlayerFloorValue()
    {
        Vector3 TempVector_ = transform.position;
        TempVector_ -= transform.up;
        if (updown != 0) TempVector_ += transform.up * 0.5f;
        return FloorFunc(TempVector_);
    }
    /// <summary>
    /// Returns one slot per direction: forward, right, back, left, each mapped through ArrangeDir.
    /// A slot stays null when the tile is half that way or nothing reachable lies there. The rules
    /// match Move, but results are collected as zero-cost nodes for the search to fill in.
    /// </summary>
    private AStarItem[] FindNearFloors(GameObject obj)
    {
        Vector3[] dirs = { Vector3.forward, Vector3.right, Vector3.back, Vector3.left };
        AStarItem[] res_floors = new AStarItem[dirs.Length];
        Vector3 pos = obj.transform.position;
        for (int i = 0; i < dirs.Length; i++)
        {
            // Recomputed on each pass because the slope_down case below lowers it for that
            // direction only.
            Vector3 current_floor_value = FloorFunc(pos);
            Vector3 dir = dirs[i];
            Vector3 dir_for_move = ArrangeDir(dir);
            Vector3 dir_for_calc = FloorFuncWithoutArrange(dir);
            Vector3 search_value = current_floor_value + dir_for_calc;
            search_value.z = 1024f;
            // Names starting with 'S' mark slope tiles throughout this class.
            if (obj.name[0] == 'S')
            {
                SlopeType slope_type = GetSlopeType(obj, dir_for_move);
                if (slope_type == SlopeType.half)
                {
                    continue;
                }
                else if (slope_type == SlopeType.slope_down)
                {
                    // Leaving a slope downward means the neighbour is one level lower, so the
                    // search column shifts one step down the diagonal and the reference height
                    // drops by one.
                    search_value.x--;
                    search_value.y--;
                    current_floor_value.z--;
                }
            }
            GameObject dest_floor;
            Vector3 dest_floor_value = Vector3.zero;
            // Walks down the column from the top. Stepping outward (x+y grows), a higher tile is
            // passed over unless it is a slope reading floor_down. Stepping inward, a lower tile
            // is passed over unless the current tile is a slope reading floor_up. The first tile
            // not passed over is taken.
            while ((dest_floor = FindFloorWithFloorValue(search_value, true)))
            {
                dest_floor_value = FloorFunc(dest_floor.transform.position);
                if (dest_floor_value.z > current_floor_value.z &&
                    search_value.x + search_value.y > current_floor_value.x + current_floor_value.y
                )
                {
                    if (dest_floor.name[0] != 'S' || (GetSlopeType(dest_floor, dir_for_move) != SlopeType.floor_down))
                    {
                        search_value.z = dest_floor_value.z; continue;
                    }
                }
                else if (dest_floor_value.z < current_floor_value.z &&
                    search_value.x + search_value.y < current_floor_value.x + current_floor_value.y
                )
                {
                    if (obj.name[0] != 'S' || (GetSlopeType(obj, dir_for_move) != SlopeType.floor_up))
                    {
                        search_value.z = dest_floor_value.z; continue;
                    }
                }
                break;
            }
            if (dest_floor)
            {
                res_floors[i] = new AStarItem(dest_floor, dest_floor_value, 0, 0, dir_for_move);
                continue;
            }
            // Nothing found at this level, so the column one level higher is tried. There only a
            // slope reading slope_up is accepted; otherwise the loop runs until no tile is left
            // and dest_floor ends null.
            search_value.x++; search_value.y++; search_value.z = 1024f;
            while ((dest_floor = FindFloorWithFloorValue(search_value, true)))
            {
                dest_floor_value = FloorFunc(dest_floor.transform.position);
                if (dest_floor.name[0] == 'S' && GetSlopeType(dest_floor, dir_for_move) == SlopeType.slope_up)
                {
                    break;
                }
                else
                {
                    search_value.z = dest_floor_value.z;
                }
            }
            if (dest_floor)
            {
                res_floors[i] = new AStarItem(dest_floor, dest_floor_value, 0, 0, dir_for_move);
            }
        }
        return res_floors;
    }
    /// <summary>
    /// On each call, scans every "Floor"-tagged object for the given floor-value x and y and keeps
    /// the highest z. With find_next, only z strictly below floor_pos.z counts, so callers step
    /// down a column by passing the last height found. It also tracks the top tile at (x+1, y+1),
    /// one level up, and returns null when that tile sits exactly one level over the result. Floor
    /// values must match exactly.
    /// </summary>
    private GameObject FindFloorWithFloorValue(Vector3 floor_pos, bool find_next = false)
    {
        GameObject[] _floors = GameObject.FindGameObjectsWithTag("Floor");
        GameObject result = null;
        Vector3 res_value = Vector3.zero;
        GameObject result2 = null;
        // The starting z does not matter: the first match is taken because result2 is still null.
        Vector3 res2_value = new Vector3(floor_pos.x + 1, floor_pos.y + 1, floor_pos.z + 1);
        foreach (GameObject _floor in _floors)
        {
            Vector3 _floor_value = FloorFunc(_floor.transform.position);
            if (floor_pos.x == _floor_value.x && floor_pos.y == _floor_value.y)
            {
                if (!find_next || _floor_value.z < floor_pos.z)
                {
                    if (result == null || _floor_value.z > res_value.z)
                    {
                        result = _floor; res_value = _floor_value; continue;
                    }
                }
            }
            if (res2_value.x == _floor_value.x && res2_value.y == _floor_value.y)
            {
                if (result2 == null || _floor_value.z > res2_value.z)
                {
                    result2 = _floor; res2_value = _floor_value;
                }
            }
        }

        // Example: a result at (3,4,1) with a tile at (4,5,2) is covered, so null is returned.
        if (result == null || (result2 && res2_value.z == res_value.z + 1))
            return null;
        return result;
    }
    /// <summary>
    /// Starts one step onto obj facing dir. Tiles named "PlayerFloor" or "NPC_Floor" stop all
    /// movement instead. From a slope that is half in dir, nothing starts and moving is left as it
    /// was. Otherwise it sets updown from the standing slope, faces dir, sets moveDest and moving =
    /// 1. If the destination's CalcMaxZ is above the object's current height, it first lifts the
    /// object there with ChangeZ.
    /// </summary>
    private void MoveTo(GameObject obj, Vector3 dir)
    {
        if (obj.name == "PlayerFloor" || obj.name == "NPC_Floor")
        {
            StopMoving();
            return;
        }
        updown = 0;
        if (standingFloor.name[0] == 'S')
        {
            SlopeType slope_type = GetSlopeType(standingFloor, dir);
            if (slope_type == SlopeType.slope_up)
                updown = 1;
            else if (slope_type == SlopeType.slope_down)
                updown = -1;
            else if (slope_type == SlopeType.half)
                return;
        }
        transform.rotation = Quaternion.LookRotation(dir, transform.up);
        moveDest = obj.transform.position;

        // The object rests one unit above the tile it stands on.
        moveDest += transform.up;
        destFloor = obj;
        moving = 1;

        float dest_maxz = CalcMaxZ(FloorFunc(destFloor.transform.position));
        if (dest_maxz > PlayerFloorValue().z)
        {
            ChangeZ(dest_maxz);
        }
    }
    /// <summary>
    /// Single-direction form of FindNearFloors that starts the step through MoveTo instead of
    /// returning a node. It does nothing when no tile qualifies or the standing slope is half that
    /// way.
    /// </summary>
    private void Move(Vector3 dir)
    {
        Vector3 cpos = standingFloor.transform.position;
        Vector3 current_floor_value = FloorFunc(cpos);
        Vector3 dir_for_move = ArrangeDir(dir);
        Vector3 dir_for_calc = FloorFuncWithoutArrange(dir);
        Vector3 search_value = current_floor_value + dir_for_calc;
        search_value.z = 1024f;
        if (standingFloor.name[0] == 'S')
        {
            SlopeType slope_type = GetSlopeType(standingFloor, dir_for_move);
            if (slope_type == SlopeType.half)
            { return; }
            else if (slope_type == SlopeType.slope_down)
            {
                search_value.x--; search_value.y--;
                current_floor_value.z--;
            }
        }
        GameObject dest_floor;
        Vector3 dest_floor_value = Vector3.zero;
        while ((dest_floor = FindFloorWithFloorValue(search_value, true)))
        {
            dest_floor_value = FloorFunc(dest_floor.transform.position);
            if (dest_floor_value.z > current_floor_value.z &&
                search_value.x + search_value.y > current_floor_value.x + current_floor_value.y
            )
            {
                if (dest_floor.name[0] != 'S' || (GetSlopeType(dest_floor, dir_for_move) != SlopeType.floor_down))
                {
                    search_value.z = dest_floor_value.z; continue;
                }
            }
            else if (dest_floor_value.z < current_floor_value.z &&
                search_value.x + search_value.y < current_floor_value.x + current_floor_value.y
            )
            {
                if (standingFloor.name[0] != 'S' || (GetSlopeType(standingFloor, dir_for_move) != SlopeType.floor_up))
                {
                    search_value.z = dest_floor_value.z; continue;
                }
            }
            MoveTo(dest_floor, dir_for_move);
            return;
        }
        search_value.x++; search_value.y++; search_value.z = 1024f;
        while ((dest_floor = FindFloorWithFloorValue(search_value, true)))
        {
            dest_floor_value = FloorFunc(dest_floor.transform.position);
            if (dest_floor.name[0] == 'S' && GetSlopeType(dest_floor, dir_for_move) == SlopeType.slope_up)
            { break; }
            else
            { search_value.z = dest_floor_value.z; }
        }
        if (dest_floor)
        {
            MoveTo(dest_floor, dir_for_move);
            return;
        }
    }
    /// <summary>
    /// Cancels the step and the path at once, leaving the object where it is; LateUpdate's idle
    /// branch can then reseat it on standingFloor.
    /// </summary>
    public void StopMoving()
    {
        moving = 0;
        destFloor = null;
        moveList = null;
        moveListIndex = 0;
    }
    /// <summary>
    /// Shifts the object along (-1,+1,-1) so its floor value keeps x and y and its height becomes
    /// z. Example: height 2 and z = 5 give add = 3 and a move of (-3,+3,-3). The shift is applied
    /// in world axes, not through ArrangePos.
    /// </summary>
    private void ChangeZ(float z)
    {
        float add = z - PlayerFloorValue().z;
        if (add == 0) return;
        Vector3 pos = transform.position;
        transform.position = new Vector3(pos.x - add, pos.y + add, pos.z - add);
    }
    /// <summary>
    /// Sets the height with CalcMaxZ, then records RestOffset so LateUpdate's idle check sees the
    /// object as settled.
    /// </summary>
    private void RecalcPlayerZ()
    {
        Vector3 floor_value = PlayerFloorValue();
        ChangeZ(CalcMaxZ(floor_value));
        RestOffset = transform.position - standingFloor.transform.position;
    }
    // Where the object rests relative to its tile, as the last seating left it.
    Vector3 RestOffset;
    /// <summary>
    /// Snaps the object onto standingFloor: rounds its rotation to whole degrees, reads updown from
    /// the slope ahead, places it one unit above the tile (half a unit lower on a slope) and then
    /// corrects its height. It runs after each step and whenever the idle object drifts from
    /// RestOffset.
    /// </summary>
    public void RecalcPlayerPos()
    {

        Vector3 rawpos = standingFloor.transform.position;
        Vector3 e = transform.rotation.eulerAngles;
        transform.rotation = Quaternion.Euler(Mathf.Round(e.x), Mathf.Round(e.y), Mathf.Round(e.z));
        updown = 0;
        if (standingFloor.name[0] == 'S')
        {
            SlopeType slope_type = GetSlopeType(standingFloor, transform.forward);
            if (slope_type == SlopeType.slope_up)
                updown = 1;
            else if (slope_type == SlopeType.slope_down)
                updown = -1;
        }
        rawpos += transform.up;
        if (updown != 0)
            rawpos -= transform.up * 0.5f;
        transform.position = rawpos;
        RecalcPlayerZ();
    }
    /// <summary>
    /// Resets all movement state and takes the highest tile under the object with no height cap. A
    /// tile must exist there, and this must run before LateUpdate reads standingFloor.
    /// </summary>
    public void Init()
    {
        moving = 0;
        updown = 0;
        half_check = false;
        moveDest = Vector3.zero;
        standingFloor = null;
        destFloor = null;
        moveList = null;
        moveListIndex = 0;
        this.transform.rotation = Quaternion.identity;

        standingFloor = FindFloorWithFloorValue(PlayerFloorValue());
        // Keeps the tile's real name and marks it occupied; LateUpdate restores the name when the
        // object leaves.
        FloorNameBeforeChange = standingFloor.name;
        standingFloor.name = "BoxFriendFloor";
        Debug.Log("standingFloor " + standingFloor);
        RecalcPlayerZ();
    }
    /// <summary>
    /// Awake runs before OnEnable, so the listener exists by the time OnEnable registers it.
    /// </summary>
    private void Awake()
    {
        TempListener = new UnityEngine.Events.UnityAction(PlayerPushBoxFriendTrigger);
    }
    void OnEnable()
    {
        EventManager.StartListening("PLAYERBOXPUSH", TempListener);
    }
    void OnDisable()
    {
        EventManager.StopListening("PLAYERBOXPUSH", TempListener);
    }
    // Use this for initialization
    void Start()
    {
        // Pushes halve NPC_Speed, and EndPlayerPush restores this copy.
        OriginalNPC_Speed = NPC_Speed;
    }

    bool isDestinationObjectReached = false;
    bool isBoxHit = false;
    Camera camera;

    public void SetBoxHit(bool Flag_)
    {
        isBoxHit = Flag_;
    }

    /// <summary>
    /// Handles "PLAYERBOXPUSH". It is ignored unless MakeBoxFriendEligibleForMove was called since
    /// the last push ended; otherwise it loads PushCount and starts the first step.
    /// </summary>
    public void PlayerPushBoxFriendTrigger()
    {
        
        if (IsEligibleForPlayerPush)
        {
            PushCount = NumberOfBoxesOnPush;
            PlayerPushBoxFriend();
            GetComponent<PlayAudio>().PlaySound();
        }
    }

    Vector3 NewPos;
    Vector3 StartPosition;
    Vector3 StartMousePoints;
    Vector3 EndMousePoints;
    bool isMoving = false;
    bool isNextDestinationSet;

    float Difference_X;
    float Difference_Y;
    bool isMovingDirectionIdentified = false;
    bool IsEligibleForPlayerPush = false;
    int PushCount = 0;
    /// <summary>
    /// Finds a side where the player stands and checks that the opposite tile is free. A ray of 3
    /// units along the push, whichever way the object faces, from one unit above the object,
    /// hitting an "NPC" collider, blocks the push.
    /// </summary>
    public bool isFloorAvailableToPush()
    {
        GameObject Temp_Floor = null;
        // The lift is along world y whatever transform.up is.
        TempPosValue = this.transform.position;
        TempPosValue.y += 1f;
        // Sides are tried back, forward, left, right. A side with the player but no free tile
        // beyond falls through to the next check.
        if (isDirectionFloorHasPlayer(Vector3.back))
        {
            Temp_Floor = isNearFloorAvailable(Vector3.forward);
            if (Temp_Floor != null)
            {
                if (Physics.Raycast(TempPosValue, ArrangeDir(Vector3.forward), out objectHit, 3f))
                {

                    if (objectHit.collider.CompareTag("NPC"))
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        if (isDirectionFloorHasPlayer(Vector3.forward))
        {
            Temp_Floor = isNearFloorAvailable(Vector3.back);
            if (Temp_Floor != null)
            {
                if (Physics.Raycast(TempPosValue, ArrangeDir(Vector3.back), out objectHit, 3f))
                {

                    if (objectHit.collider.CompareTag("NPC"))
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        if (isDirectionFloorHasPlayer(Vector3.left))
        {
            Temp_Floor = isNearFloorAvailable(Vector3.right);
            if (Temp_Floor != null)
            {

                if (Physics.Raycast(TempPosValue, ArrangeDir(Vector3.right), out objectHit, 3f))
                {

                    if (objectHit.collider.CompareTag("NPC"))
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        if (isDirectionFloorHasPlayer(Vector3.right))
        {
            Temp_Floor = isNearFloorAvailable(Vector3.left);
            if (Temp_Floor != null)
            {

                if (Physics.Raycast(TempPosValue, ArrangeDir(Vector3.left), out objectHit, 3f))
                {

                    if (objectHit.collider.CompareTag("NPC"))
                    {
                        return false;
                    }
                }
                return true;
            }
        }
        return false;
    }

    RaycastHit objectHit;
    /// <summary>
    /// Starts one step away from the player's side, or along LastPlayerPushDirection on chained
    /// calls. Once a branch starts a step, moving is above zero, so the later branches neither find
    /// the player nor move again. Each call halves NPC_Speed: starting from 1, a three-step chain
    /// runs at 0.5, 0.25 and 0.125.
    /// </summary>
    public void PlayerPushBoxFriend()
    {
        PushCount--;
        NPC_Speed = NPC_Speed / 2;//delay for player to go that floor.

        // With the player's tile behind, the object moves forward; each branch moves opposite the
        // player's side.
        if (isDirectionFloorHasPlayer(Vector3.back) || LastPlayerPushDirection == Vector3.back)
        {

            LastPlayerPushDirection = Vector3.back;
            GetNextDestinationObj(Vector3.forward);
        }
        if (isDirectionFloorHasPlayer(Vector3.forward) || LastPlayerPushDirection == Vector3.forward)
        {
            LastPlayerPushDirection = Vector3.forward;
            GetNextDestinationObj(Vector3.back);
        }
        if (isDirectionFloorHasPlayer(Vector3.left) || LastPlayerPushDirection == Vector3.left)
        {
            LastPlayerPushDirection = Vector3.left;
            GetNextDestinationObj(Vector3.right);
        }
        if (isDirectionFloorHasPlayer(Vector3.right) || LastPlayerPushDirection == Vector3.right)
        {
            LastPlayerPushDirection = Vector3.right;
            GetNextDestinationObj(Vector3.left);
        }
        // A push that starts no step ends there.
        if (moving <= 0)
        {
            EndPlayerPush();
        }
    }

    /// <summary>
    /// Eligibility, direction and speed reset for the next push.
    /// </summary>
    void EndPlayerPush()
    {
        IsEligibleForPlayerPush = false;
        PushCount = 0;
        LastPlayerPushDirection = Vector3.zero;
        NPC_Speed = OriginalNPC_Speed;
    }


    /// <summary>
    /// Must be called before each push, because EndPlayerPush clears eligibility.
    /// </summary>
    public void MakeBoxFriendEligibleForMove()
    {
        IsEligibleForPlayerPush = true;
    }

    Vector3 TempPosValue;
    /// <summary>
    /// Advances the step by Time.deltaTime * NPC_Speed, so one tile takes 1 / NPC_Speed seconds
    /// (two seconds at speed 0.5). Motion is along local forward plus updown, so on a slope the
    /// object climbs or drops one unit per tile.
    /// </summary>
    void LateUpdate()
    {
        if (!PlayerInfront)
        {
            if (moving > 0)
            {
                moving -= Time.deltaTime * NPC_Speed;
                transform.Translate((Vector3.forward + Vector3.up * updown) * Time.deltaTime * NPC_Speed, Space.Self);
                GameManager.isPillarMoving = true;
                if (moving <= 0)
                {
                    // On arrival the old tile gets its name back, and the snap to moveDest cancels
                    // the last frame's overshoot. Then the new tile is marked and the object
                    // reseated.
                    standingFloor.name = FloorNameBeforeChange;
                    LastGameObject = StandingFloor;
                    transform.position = moveDest;
                    standingFloor = destFloor;
                    FloorNameBeforeChange = standingFloor.name;
                    standingFloor.name = "BoxFriendFloor";
                    GameManager.isPillarMoving = false;
                    destFloor = null;
                    half_check = false;
                    RecalcPlayerPos();

                    if (standingFloor == DestinationObject)
                    {
                        isDestinationObjectReached = true;
                        // Every child is renamed once the goal tile is reached.
                        for (int i = 0; i < this.transform.childCount; i++)
                        {
                            this.transform.GetChild(i).name = "Child" + i;
                        }
                    }
                    // The chain continues while pushes remain and the goal is not reached;
                    // otherwise the push ends here.
                    if (PushCount > 0 && !isDestinationObjectReached)
                    {
                        PlayerPushBoxFriend();
                    }
                    else
                    {
                        EndPlayerPush();
                    }

                }
                else if (!half_check && moving < .5)
                {
                    // Past the midpoint the object is over the destination, so updown now follows
                    // that tile. A step from flat ground onto an up-slope runs level for its first
                    // half and climbs for its second.
                    half_check = true;
                    updown = 0;
                    if (destFloor.name[0] == 'S')
                    {
                        SlopeType slope_type = GetSlopeType(destFloor, transform.forward);
                        if (slope_type == SlopeType.slope_up)
                            updown = 1;
                        else if (slope_type == SlopeType.slope_down)
                            updown = -1;
                    }
                }
            }
            else
            {
                // When idle and moved off its rest place on its tile (half a unit lower on a slope,
                // lifted under an overhang), the object is seated again unless a portal is in use.
                if (transform.position - standingFloor.transform.position != RestOffset && !GameManager.isInsidePortal)
                {
                    RecalcPlayerPos();
                }
            }
        }

    }
    public bool isBoxFriendReachedDesitnation() { return isDestinationObjectReached; }
    GameObject GetNextTargetFloor()
    {
        CheckNextFloorAvailablity(Vector3.left);
        return null;
    }
    /// <summary>
    /// Topmost neighbouring tile in dir, without isNearFloorAvailable's checks on the standing
    /// tile, slopes or names.
    /// </summary>
    GameObject CheckNextFloorAvailablity(Vector3 dir)
    {

        Vector3 pos = standingFloor.transform.position;
        Vector3 current_floor_value = FloorFunc(pos);
        Vector3 dir_for_calc = FloorFuncWithoutArrange(dir);
        Vector3 search_value = current_floor_value + dir_for_calc;
        search_value.z = 1024f;
        GameObject dest_floor = FindFloorWithFloorValue(search_value, true);
        if (dest_floor != null)
        {
            return dest_floor;
        }
        return null;
    }

    void OnTriggerEnter(Collider ColObj)
    {
        if (ColObj.CompareTag("Player"))
        {

        }
    }

    void OnTriggerExit(Collider ColObj)
    {
        if (ColObj.CompareTag("Player"))
        {
        }
    }

    GameObject LastGameObject;


    /// <summary>
    /// A* search from standingFloor to dest, with neighbours from FindNearFloors, a step cost of 1
    /// and the x/y Manhattan distance between floor values as heuristic. The open list is re-sorted
    /// on every pass and its cheapest node expanded; the closed list is scanned linearly. When dest
    /// is reached, the route goes into moveList and its first step starts via MoveTo. If the open
    /// list empties first, no step is started.
    /// </summary>
    private void FindNpcPathTo(GameObject dest)
    {
        ArrayList open_list = new ArrayList();
        ArrayList close_list = new ArrayList();
        IComparer item_comparer = new ItemComparer();
        // The start node has G = H = 0, hence Weight 0, which is where the route rebuild below
        // stops.
        open_list.Add(new AStarItem(standingFloor, FloorFunc(standingFloor.transform.position), 0, 0, Vector3.zero));
        Vector3 destination = FloorFunc(dest.transform.position);
        AStarItem found_item = null;
        while (open_list.Count > 0)
        {
            open_list.Sort(item_comparer);
            AStarItem cur_item = (AStarItem)open_list[0];
            open_list.RemoveAt(0);
            close_list.Add(cur_item);

            if (cur_item.Obj == dest)
            {

                found_item = cur_item;
                break;
            }
            AStarItem[] nears = FindNearFloors(cur_item.Obj);
            for (int i = 0; i < nears.Length; i++)
            {
                // A null slot is a direction with no reachable tile.
                if (nears[i] == null) continue;
                AStarItem item = nears[i];
                bool should_continue = true;
                foreach (AStarItem it in close_list)
                {
                    if (it.Obj == item.Obj)
                    { should_continue = false; break; }
                }
                if (!should_continue) continue;
                item.G = cur_item.G + 1;
                // Example: destination (3,4) and node (1,5) give H = 2 + 1 = 3.
                item.H = (int)(Mathf.Abs(destination.x - item.FloorValue.x) +
                    Mathf.Abs(destination.y - item.FloorValue.y));
                item.parent = cur_item;
                for (int j = 0; j < open_list.Count; j++)
                {
                    AStarItem it = (AStarItem)open_list[j];
                    if (it.Obj == item.Obj)
                    {
                        // An item already open keeps its entry; reached by a cheaper route, it
                        // takes that route.
                        should_continue = false; if (item.G < it.G) { it.G = item.G; it.parent = cur_item; it.dir = item.dir; } break;
                    }
                }

                if (!should_continue) continue;

                open_list.Add(item);
            }
        }

        if (found_item != null)
        {
            ArrayList find_result = new ArrayList();
            // Every node after the start has G of at least 1, so Weight stays above 0 until the
            // walk reaches the start node, which is left out of the route.
            for (AStarItem item = found_item; item.Weight > 0; item = item.parent)
            {
                find_result.Add(new MoveDataNPC(item.dir, item.Obj));
            }
            // Nodes were collected goal-first; reversing puts the steps in travel order.
            find_result.Reverse();

            moveList = new MoveDataNPC[find_result.Count];
            for (int i = 0; i < find_result.Count; i++)
            {   
                moveList[i] = (MoveDataNPC)find_result[i];
            }
            MoveTo(moveList[0].destFloor, moveList[0].dir);
        }
    }

}
