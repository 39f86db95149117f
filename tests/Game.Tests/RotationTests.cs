/*
 * Tests cover floor rotation: a lever drag turning a root that holds two tiles, the handle
 * animation while the player stands on rotating floor, a self-rotation trigger that turns once,
 * and free rotation that carries the player's floor. Each test starts with World.Fresh and builds
 * its scene through the Level and World helpers. It then calls Host.Step once so the components
 * start, drives input with Level.DragAround or Level.TapTile, and advances time with World.Run
 * before checking transforms, animator triggers, events and the GameManager flag.
 */
using UnityEngine;
using Xunit;

public class RotationTests
{
    static readonly Vector3 Up = new Vector3(0f, 1f, 0f);

    /// <summary>A floor root at (4,0,0) turning about y, two Rotating tiles and a lever handle as its children.</summary>
    static RootRotating Rotater(AudioClipCollection clips, out GameObject handle, System.Action<RootRotating> set = null)
    {
        var root = new GameObject("Rotater");
        // The root stays inactive until everything is attached. Unity defers Awake and OnEnable on
        // inactive objects, so the added components first run with the axis, the optional
        // callback's settings, both tiles and the handle already in place.
        root.SetActive(false);
        root.transform.position = new Vector3(4f, 0f, 0f);
        root.AddComponent<Animator>();
        Level.Sound(root, clips);
        RootRotating rotating = root.AddComponent<RootRotating>();
        rotating.axis = Vector3.up;
        // The optional callback runs before the children exist and before activation, so a test
        // can switch the root to self rotation before it starts.
        set?.Invoke(rotating);
        // Tiles at x 4 and 5 put child 0 on the pivot and child 1 one unit along x. A +90° turn
        // about y maps the offset (1,0,0) to (0,0,-1), so child 1 lands at (4,0,-1).
        foreach (float x in new[] { 4f, 5f })
        {
            GameObject tile = Level.Tile(x, 0f, 0f);
            tile.AddComponent<Rotating>();
            tile.transform.SetParent(root.transform);
        }
        // The tag and the event name "LEVER_HIT" match what
        // LeverDragTurnsTheFloorAndItSnapsToARightAngle listens for.
        handle = new GameObject("Handle") { tag = "ROT_LIVER" };
        handle.AddComponent<BoxCollider>();
        handle.transform.SetParent(root.transform);
        // The position is set after SetParent, so (4,0,-2) is a world position two units in front
        // of the pivot, and the tests drag around it.
        handle.transform.position = new Vector3(4f, 0f, -2f);
        handle.AddComponent<LiverHitCheck>().LiverHitEventName = "LEVER_HIT";
        root.SetActive(true);
        return rotating;
    }

    [Fact]
    public void LeverDragTurnsTheFloorAndItSnapsToARightAngle()
    {
        World.Fresh();
        AudioClipCollection clips = Level.Clips();
        MoveCharacter player = Level.Stage(new Vector3(3f, 0f, 0f), out GameObject[,] tiles, "####");
        RootRotating rotating = Rotater(clips, out GameObject handle);
        // The pillar slides along x down to -3 and is linked to the rotater, so the lever drag is
        // expected to move it past -1.
        PillarSlider pillar = World.Make<PillarSlider>("Pillar", p =>
        {
            p.Slide_Axis = new Vector3(1f, 0f, 0f);
            p.MinLimitPos = new Vector3(-3f, 0f, 0f);
            p.isSlidingOverRotater = true;
            p.RefRotaterObject = rotating.gameObject;
        });
        rotating.tag = "ROT_LIVER";
        bool hitEvent = false;
        EventManager.StartListening("LEVER_HIT", () => hitEvent = true);
        Host.Step();

        // Thirty drag steps around the handle. Straight afterwards the lever event has fired, the
        // global rotating flag is set and the pillar has slid left.
        Level.DragAround(handle.transform.position, 30);
        Assert.True(hitEvent);
        Assert.True(GameManager.isFloorRotating);
        Assert.True(pillar.transform.localPosition.x < -1f);
        // After one second the floor has settled on exactly 90° about y with its pivot unchanged,
        // and the rotating flag is cleared again.
        World.Run(1f);
        Assert.Equal(90f, rotating.transform.eulerAngles.y, 3);
        Assert.Equal(new Vector3(4f, 0f, 0f), rotating.transform.position);
        World.Near(new Vector3(4f, 0f, -1f), rotating.transform.GetChild(1).position);
        Assert.Equal("Rotater", rotating.GetComponent<AudioSource>().clip.name);
        // The player has not moved with the turn and still stands one unit above tile [0,0].
        Assert.Equal(tiles[0, 0].transform.position + Up, player.transform.position);
        Assert.False(GameManager.isFloorRotating);
    }

    [Fact]
    public void HandleGoesInWhileThePlayerStandsOnTheRotatingFloor()
    {
        World.Fresh();
        Level.Managers();
        AudioClipCollection clips = Level.Clips();
        GameObject[,] tiles = Level.Floor("####");
        Camera camera = Level.MainCamera(new Vector3(3f, 0f, 0f));
        MoveCharacter player = Level.Player<MoveCharacter>();
        Level.Map(player, tiles[3, 0].transform.position, camera);
        RootRotating rotating = Rotater(clips, out GameObject handle);
        Host.Step();
        Animator handleAnimator = rotating.GetComponent<Animator>();

        // Tapping child 0 walks the player onto the rotating floor, and within 1.2 s the root's
        // Animator has received RotGoingIn.
        Level.TapTile(rotating.transform.GetChild(0).gameObject);
        World.Run(1.2f);
        Assert.Contains("RotGoingIn", handleAnimator.Triggers);
        // With the player standing on it, the same drag that turns the floor in the first test
        // leaves the angle at 0.
        Level.DragAround(handle.transform.position, 30);
        World.Run(0.5f);
        Assert.Equal(0f, rotating.transform.eulerAngles.y, 3);

        // Walking back onto an outside tile sends RotGoingOut.
        Level.TapTile(tiles[3, 0]);
        World.Run(1.2f);
        Assert.Contains("RotGoingOut", handleAnimator.Triggers);
    }

    [Fact]
    public void SelfRotationTurnsOnceByItsAmountWhenEntered()
    {
        World.Fresh();
        AudioClipCollection clips = Level.Clips();
        MoveCharacter player = Level.Stage(Vector3.zero, out GameObject[,] tiles, "#");
        // Self rotation by 90° in direction 1; nothing here touches the lever.
        RootRotating rotating = Rotater(clips, out _, r => { r.isSelfAutoRotation = true; r.HowMuchRotation = 90f; r.RotationDirection = 1; });
        var trigger = new GameObject("SelfTrigger");
        trigger.AddComponent<BoxCollider>().isTrigger = true;
        trigger.AddComponent<SelfRotationTrigger>();
        trigger.transform.SetParent(rotating.transform);
        trigger.transform.position = new Vector3(8f, 0f, 8f);
        var ball = new GameObject("Ball");
        ball.AddComponent<SphereCollider>();
        // A kinematic Rigidbody on the ball lets Unity report trigger contacts with the trigger
        // box, and the ball starts far away at (20,0,20).
        ball.AddComponent<Rigidbody>().isKinematic = true;
        ball.transform.position = new Vector3(20f, 0f, 20f);
        Host.Step();
        // With the ball outside, half a second passes without any turn.
        World.Run(0.5f);
        Assert.Equal(0f, rotating.transform.eulerAngles.y, 3);

        // Entering the trigger turns the root once, to 90°.
        ball.transform.position = trigger.transform.position;
        World.Run(2f);
        Assert.Equal(90f, rotating.transform.eulerAngles.y, 3);
        ball.transform.position = new Vector3(20f, 0f, 20f);
        Host.Step();
        // The trigger's position is read again because the turn carried the child: its offset
        // (4,0,8) from the pivot (4,0,0) became (8,0,-4), which puts it at (12,0,-4). Re-entering
        // leaves the angle at 90, so the turn does not repeat.
        ball.transform.position = trigger.transform.position;
        World.Run(2f);
        Assert.Equal(90f, rotating.transform.eulerAngles.y, 3);
    }

    [Fact]
    public void FreeFloorRotationCarriesThePlayerUnlessItStandsOnARotatingFloor()
    {
        World.Fresh();
        Level.Managers();
        Level.Tile(0f, 0f, 0f);
        // The tile at (2,0,0) is one unit along x from the rotation point (1,0,0), and the player
        // stands on it.
        GameObject turning = Level.Tile(2f, 0f, 0f);
        Camera camera = Level.MainCamera(new Vector3(1f, 0f, 0f));
        MoveCharacter player = Level.Player<MoveCharacter>();
        Level.Map(player, turning.transform.position, camera);
        LevelRotation rotation = turning.AddComponent<LevelRotation>();
        rotation.point = new Vector3(1f, 0f, 0f);
        rotation.axis = Vector3.up;
        Host.Step();

        // A quarter turn about y maps the offset (1,0,0) to (0,0,-1), which puts the tile at
        // (1,0,-1). The player is carried one unit above it and still reports it as its standing
        // floor.
        Level.DragAround(new Vector3(1f, 0f, 0f), 30);
        World.Run(1f);
        Assert.Equal(new Vector3(1f, 0f, -1f), turning.transform.position);
        Assert.Equal(turning.transform.position + Up, player.transform.position);
        Assert.Same(turning, player.StandingFloor);

        // Once the tile also has Rotating, the same drag leaves it where it was.
        turning.AddComponent<Rotating>();
        Level.DragAround(new Vector3(1f, 0f, 0f), 30);
        World.Run(1f);
        Assert.Equal(new Vector3(1f, 0f, -1f), turning.transform.position);
        // With playerRot set, the drag turns it again: the offset (0,0,-1) becomes (-1,0,0), which
        // puts the tile at (0,0,0).
        rotation.playerRot = true;
        Level.DragAround(new Vector3(1f, 0f, 0f), 30);
        World.Run(1f);
        Assert.Equal(new Vector3(0f, 0f, 0f), turning.transform.position);
    }
}
