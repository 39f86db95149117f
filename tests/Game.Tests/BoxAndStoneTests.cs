/*
 * Drives the box-friend, stone and stone-press behaviours through whole scenes built with the
 * World, Level and Host helpers, then moves simulated time on and checks the results. Each test
 * starts from World.Fresh and sets up its managers, floor, camera, player and map before the first
 * Host.Step. Box and Stone build the objects that several tests share. Results are read back from
 * standing floors, tile names and tags, animator triggers, component flags and positions. Tile
 * names such as NPC_Floor, BoxFriendFloor and Cube show which tile is held by what after a move.
 */
using UnityEngine;
using Xunit;

public class BoxAndStoneTests
{
    static readonly Vector3 Up = new Vector3(0f, 1f, 0f);

    /// <summary>
    /// Builds a BOX-tagged box friend with a collider, sound, BoxFriendMove, the input component
    /// and a first child named Lid. The object stays inactive while its parts are added and is
    /// activated at the end, so its components wake with all their siblings already present.
    /// </summary>
    static GameObject Box(AudioClipCollection clips, string name = "BoxFriend")
    {
        var box = new GameObject(name) { tag = "BOX" };
        // Unity runs Awake on activation, so deactivating first keeps the components from waking
        // one by one as they are added.
        box.SetActive(false);
        box.AddComponent<BoxCollider>();
        Level.Sound(box, clips);
        box.AddComponent<BoxFriendMove>();
        box.AddComponent<InputGameobjectPlayerMove>();
        new GameObject("Lid").transform.SetParent(box.transform, false);
        box.SetActive(true);
        return box;
    }

    [Fact]
    public void PushedBoxSlidesTileByTileUntilBlockedOrHome()
    {
        // Tiles are indexed [column, row] of the strings: five strings give rows 0 to 4, so
        // columns 0 and 2 run the full length.
        World.Fresh();
        Level.Managers();
        AudioClipCollection clips = Level.Clips();
        GameObject[,] tiles = Level.Floor("###", "#.#", "#.#", "#.#", "#.#");
        // With the last tile of column 0 named NPC_Floor, box A's slide up that column stops on
        // row 3, one short of it.
        tiles[0, 4].name = "NPC_Floor";
        Camera camera = Level.MainCamera(new Vector3(1f, 0f, 2f));
        MoveCharacter player = Level.Player<MoveCharacter>();
        var events = player.PlayerArtObj.AddComponent<PlayerAnimationEventRegister>();
        GameObject blocked = Box(clips, "BoxA");
        GameObject homing = Box(clips, "BoxB");
        BoxFriendMove moverA = blocked.GetComponent<BoxFriendMove>();
        BoxFriendMove moverB = homing.GetComponent<BoxFriendMove>();
        // Box B is placed on (2,1) below, so a single push carries it onto its destination (2,2).
        moverB.DestinationObject = tiles[2, 2];
        var follower = World.Make<FollowBoxFriendCube>("BoxShadow", f => f.FollowingObj = blocked);
        // The map puts the player on (0,0) and box A, its box friend, on (0,1), directly ahead of
        // the player along the column.
        Level.Map(player, tiles[0, 0].transform.position, camera, m => { m.BoxFriendObj = blocked; m.BoxPlayerPos = tiles[0, 1].transform.position; });
        homing.transform.position = tiles[2, 1].transform.position + Up;
        // Box B is not the map's box friend, so it is placed by hand and then initialised here.
        moverB.Init();
        Host.Step();

        // Without the player's push the event moves nothing.
        events.PlayerBoxPushEvent();
        World.Run(1f);
        Assert.Same(tiles[0, 1], moverA.StandingFloor);

        // Tapping the box only starts the BoxPush animation; the animation event that follows is
        // what starts the slide.
        Level.Tap(blocked.transform.position);
        Assert.Contains("BoxPush", player.PlayerArtObj.GetComponent<Animator>().Triggers);
        events.PlayerBoxPushEvent();
        // At 2 s a tile, 2.1 s covers exactly one tile. The tile names move with the box: the new
        // tile becomes BoxFriendFloor and the one it left goes back to Cube.
        World.Run(2.1f);
        Assert.Same(tiles[0, 2], moverA.StandingFloor);
        Assert.Equal("BoxFriendFloor", tiles[0, 2].name);
        Assert.Equal("Cube", tiles[0, 1].name);
        // The slide keeps going without another push and ends on row 3, because row 4 is held. The
        // shadow object ends at the box's position.
        World.Run(12f);
        Assert.Same(tiles[0, 3], moverA.StandingFloor);
        Assert.Equal(blocked.transform.position, follower.transform.position);

        // The player first walks to (2,0), behind box B; 2.2 s is enough for that walk before the
        // push event.
        Level.Tap(homing.transform.position);
        World.Run(2.2f);
        Assert.Same(tiles[2, 0], player.StandingFloor);
        events.PlayerBoxPushEvent();
        World.Run(2.1f);
        Assert.Same(tiles[2, 2], moverB.StandingFloor);
        // Once at its destination the box's first child carries the name Child0, and 3 s later the
        // box rests exactly one unit above the home tile.
        Assert.True(moverB.isBoxFriendReachedDesitnation());
        Assert.Equal("Child0", homing.transform.GetChild(0).name);
        World.Run(3f);
        Assert.Equal(tiles[2, 2].transform.position + Up, homing.transform.position);

        // The chain that ran into the blocked tile was reset: the next push takes 2 s a tile again.
        tiles[0, 4].name = "Cube";
        // Freeing row 4 opens one more tile. The walk and the push then take 4.2 s plus 2.1 s, and
        // landing on row 4 within 2.1 s shows the time per tile is back to 2 s.
        Level.Tap(blocked.transform.position);
        World.Run(4.2f);
        events.PlayerBoxPushEvent();
        World.Run(2.1f);
        Assert.Same(tiles[0, 4], moverA.StandingFloor);

        // A push with no way by the step rules moves nothing: the only way round leads over a slope
        // whose back goes up hill, to the lower tile behind it.
        World.Fresh();
        Level.Managers();
        GameObject start = Level.Tile(11f, 0f, 9f);
        Level.Slope(10f, 0f, 10f, new Vector3(0f, 0.7071f, 0.7071f));
        Level.Tile(11f, -1f, 10f);
        Level.Tile(12f, -1f, 11f);
        player = Level.Player<MoveCharacter>();
        events = player.PlayerArtObj.AddComponent<PlayerAnimationEventRegister>();
        blocked = Box(Level.Clips());
        Level.Map(player, Level.Tile(12f, 0f, 9f).transform.position, Level.MainCamera(new Vector3(11f, 0f, 10f)),
            m => { m.BoxFriendObj = blocked; m.BoxPlayerPos = start.transform.position; });
        Host.Step();
        Level.Tap(blocked.transform.position);
        events.PlayerBoxPushEvent();
        World.Run(3f);
        // The box is still on its start tile 3 s after the push, and NPC_Speed reads 1 after the
        // refused push.
        Assert.Same(start, blocked.GetComponent<BoxFriendMove>().StandingFloor);
        Assert.Equal(1f, blocked.GetComponent<BoxFriendMove>().NPC_Speed);

        // A box turned by its last push looks for a dragon along the next push, not the way it faces.
        World.Fresh();
        // The player stands on (0,1) and the box on (1,1), so the first push runs along +x. The
        // NPC-tagged dragon at x 5, z 1 lies ahead on that line.
        Level.Managers();
        tiles = Level.Floor("###", "###", "###");
        player = Level.Player<MoveCharacter>();
        events = player.PlayerArtObj.AddComponent<PlayerAnimationEventRegister>();
        blocked = Box(Level.Clips());
        Level.Map(player, tiles[0, 1].transform.position, Level.MainCamera(new Vector3(1f, 0f, 1f)),
            m => { m.BoxFriendObj = blocked; m.BoxPlayerPos = tiles[1, 1].transform.position; });
        var dragon = new GameObject("Dragon") { tag = "NPC" };
        dragon.AddComponent<BoxCollider>();
        dragon.transform.position = new Vector3(5f, 2f, 1f);
        Host.Step();
        Level.Tap(blocked.transform.position);
        events.PlayerBoxPushEvent();
        World.Run(2.1f);
        Assert.Same(tiles[2, 1], blocked.GetComponent<BoxFriendMove>().StandingFloor);
        // The player walks to (1,0) and then (2,0), under the box, so the second push runs along
        // +z. The box reaching (2,2) shows the dragon, still ahead on +x, did not stop it.
        Level.TapTile(tiles[1, 0]);
        World.Run(2.2f);
        Level.TapTile(tiles[2, 0]);
        World.Run(1.2f);
        Level.Tap(blocked.transform.position);
        events.PlayerBoxPushEvent();
        World.Run(2.1f);
        Assert.Same(tiles[2, 2], blocked.GetComponent<BoxFriendMove>().StandingFloor);
    }

    [Fact]
    public void NewBoxFriendTakesOverAtItsPositionAndDragMarksItHit()
    {
        // The map starts with the old box on (1,0). BoxFriendReInitialize holds the new box and
        // the position of (3,0) until NEW_BOX is raised.
        World.Fresh();
        Level.Managers();
        AudioClipCollection clips = Level.Clips();
        GameObject[,] tiles = Level.Floor("####");
        Camera camera = Level.MainCamera(new Vector3(1.5f, 0f, 0f));
        MoveCharacter player = Level.Player<MoveCharacter>();
        GameObject oldBox = Box(clips, "OldBox");
        GameObject newBox = Box(clips, "NewBox");
        MapMakerNew map = Level.Map(player, tiles[0, 0].transform.position, camera, m => { m.BoxFriendObj = oldBox; m.BoxPlayerPos = tiles[1, 0].transform.position; });
        World.Make<BoxFriendReInitialize>("ReInit", r => { r.NewBoxFriendObj = newBox; r.NewBoxFriendPosition = tiles[3, 0].transform.position; r.EventNameToListen = "NEW_BOX"; });
        World.Make<BoxFriendHitCheck>("BoxHitCheck");
        Host.Step();
        Assert.False(newBox.GetComponent<BoxFriendMove>().enabled);

        // The event swaps the map's box friend and turns the movers off and on. It places the new
        // box one unit above (3,0), with that tile as its standing floor.
        EventManager.TriggerEvent("NEW_BOX");
        Assert.Same(newBox, map.BoxFriendObj);
        Assert.False(oldBox.GetComponent<BoxFriendMove>().enabled);
        Assert.True(newBox.GetComponent<BoxFriendMove>().enabled);
        Assert.Equal(tiles[3, 0].transform.position + Up, newBox.transform.position);
        Assert.Same(tiles[3, 0], newBox.GetComponent<BoxFriendMove>().StandingFloor);

        // A 0.2-unit sideways drag that starts on the box, with BoxFriendHitCheck in the scene,
        // sets the private isBoxHit flag. The flag is not public, so reflection reads it.
        Level.Drag(newBox.transform.position, newBox.transform.position + new Vector3(0.2f, 0f, 0f));
        Assert.True((bool)typeof(BoxFriendMove).GetField("isBoxHit", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(newBox.GetComponent<BoxFriendMove>()));

        // A level that has no box friend takes the new one in too.
        map.BoxFriendObj = null;
        EventManager.TriggerEvent("NEW_BOX");
        Assert.Same(newBox, map.BoxFriendObj);
    }

    /// <summary>
    /// Makes a STONE-tagged sphere with a gravity-free rigidbody and a ConstantForce of 20 along
    /// +z. The force is disabled, so the stone rests until some code enables it; the tests treat
    /// that as the start of its roll.
    /// </summary>
    static GameObject Stone(Vector3 at)
    {
        var stone = new GameObject("Stone") { tag = "STONE" };
        stone.AddComponent<SphereCollider>();
        Rigidbody body = stone.AddComponent<Rigidbody>();
        body.useGravity = false;
        stone.AddComponent<ConstantForce>().force = new Vector3(0f, 0f, 20f);
        stone.GetComponent<ConstantForce>().enabled = false;
        stone.transform.position = at;
        return stone;
    }

    [Fact]
    public void PlayerPushesTheStoneWhichRollsAndFillsTheHole()
    {
        // The hole tile at z 6 has its tag cleared. The rolling stone is expected to make it Floor
        // again.
        World.Fresh();
        Level.Managers();
        GameObject[,] tiles = Level.Floor("#", "#", "#");
        GameObject hole = Level.Tile(0f, 0f, 6f, "Hole");
        hole.tag = "Untagged";
        Camera camera = Level.MainCamera(new Vector3(0f, 0f, 2f));
        MoveCharacter player = Level.Player<MoveCharacter>();
        var events = player.PlayerArtObj.AddComponent<PlayerAnimationEventRegister>();
        GameObject stone = Stone(tiles[0, 2].transform.position + Up);
        stone.AddComponent<StoneRollController>();
        // The push floor on row 1 is given the stone and the tile the stone stands on. After the
        // first Step the push tile is named RockToPush, and the stone's tile stays untagged until
        // the push.
        FloorForStonePush push = tiles[0, 1].AddComponent<FloorForStonePush>();
        push.AssociatedSTONE = stone;
        push.RestrictedOBJ_FloorToAllow = tiles[0, 2];
        // The filler is a trigger box one unit above the hole; it is tied to the hole through
        // FloorObj.
        World.Make<RockBrokenHoleManager>("HoleFiller", h =>
        {
            h.FloorObj = hole;
            h.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            h.transform.position = hole.transform.position + Up;
        });
        Level.Map(player, tiles[0, 0].transform.position, camera);
        Host.Step();
        Assert.Equal("RockToPush", tiles[0, 1].name);
        Assert.Equal("Untagged", tiles[0, 2].tag);

        // Before the player stands on the push tile, the push event leaves the force off. After
        // the walk the StonePush trigger plays, and the next event enables the force and tags the
        // stone's tile Floor.
        events.PlayerPushEvent();
        Assert.False(stone.GetComponent<ConstantForce>().enabled);
        Level.TapTile(tiles[0, 1]);
        World.Run(1.2f);
        Assert.Contains("StonePush", player.PlayerArtObj.GetComponent<Animator>().Triggers);
        events.PlayerPushEvent();
        Assert.True(stone.GetComponent<ConstantForce>().enabled);
        Assert.Equal("Floor", tiles[0, 2].tag);
        // 1.5 s under the 20-unit force takes the stone past z 4, and by then the hole is tagged
        // Floor.
        World.Run(1.5f);
        Assert.True(stone.transform.position.z > 4f);
        Assert.Equal("Floor", hole.tag);

        // The used push floor keeps its new name once the player steps off, and does not push again.
        Level.TapTile(tiles[0, 0]);
        World.Run(1.2f);
        Assert.Equal("Cube", tiles[0, 1].name);
        Level.TapTile(tiles[0, 1]);
        World.Run(1.2f);
        // Only one StonePush is recorded across both visits to the push tile.
        Assert.Single(player.PlayerArtObj.GetComponent<Animator>().Triggers, "StonePush");
    }

    [Fact]
    public void StoneTriggerStartsItsStoneAndDestroysItLater()
    {
        // The walker's kinematic body overlaps the trigger at the origin on the first Step, so the
        // stone's force is enabled at once. With DestroyAfter at 2 s, the stone still exists at
        // 1.9 s and is gone by 2.1 s.
        World.Fresh();
        GameObject stone = Stone(new Vector3(0f, 0f, 10f));
        World.Make<TriggerStoneActivate>("StoneTrigger", t =>
        {
            t.StoneObject = stone;
            t.DestroyAfter = 2f;
            t.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        });
        var walker = new GameObject("Walker");
        walker.AddComponent<BoxCollider>();
        walker.AddComponent<Rigidbody>().isKinematic = true;
        walker.transform.position = new Vector3(0f, 0f, 0f);
        Host.Step();
        Assert.True(stone.GetComponent<ConstantForce>().enabled);
        World.Run(1.9f);
        // Unity overloads == so that a destroyed object compares equal to null; these checks rely
        // on that.
        Assert.False(stone == null);
        World.Run(0.2f);
        Assert.True(stone == null);
    }

    [Fact]
    public void StonePressButtonComesOutOnce()
    {
        World.Fresh();
        var press = new GameObject("StonePress");
        press.AddComponent<Animator>();
        press.AddComponent<StonePressController>();
        World.Make<StonePressTrigger>("PressTrigger", t => { t.TargetStonePressObject = press; t.EventNameToListen = "PRESS"; });
        // The event is raised twice but gives a single TakeOutStoneButton trigger, so the press
        // comes out only once.
        EventManager.TriggerEvent("PRESS");
        EventManager.TriggerEvent("PRESS");
        Assert.Equal(new[] { "TakeOutStoneButton" }, press.GetComponent<Animator>().Triggers);
    }
}
