/*
 * Checks the puzzle pieces a player moves: a lever, dragged pillars and walls, sliding floor
 * groups, lifts, a spring pillar and a rotating trigger. Tests build each piece with World.Make or
 * by hand on an inactive object and step once. They then drive it with taps, mouse drags through
 * Host.Mouse, or colliders moved into trigger volumes, and run time before checking positions,
 * animator triggers, fired events and GameManager.isPillarMoving. Drags start from a world point
 * turned into a screen point through the main camera.
 */
using UnityEngine;
using Xunit;

public class PuzzleTests
{
    /// <summary>
    /// Turns a world point into a screen point with the main camera and hands it to
    /// Level.DragScreenX with a per-frame pixel step and frame count; a negative step drags left.
    /// </summary>
    static void DragAlongX(Vector3 world, float pixelsPerFrame, int frames) =>
        Level.DragScreenX(Camera.main.WorldToScreenPoint(world), pixelsPerFrame, frames);

    [Fact]
    public void PlayerPushesTheLeverAndItsMoveFiresTheSideEvent()
    {
        World.Fresh();
        AudioClipCollection clips = Level.Clips();
        // Stage gives a player and a row of three tiles; the lever at (2,0,1) sends the player to
        // tiles[2,0] when tapped.
        MoveCharacter player = Level.Stage(new Vector3(1f, 0f, 0f), out GameObject[,] tiles, "###");
        var lever = new GameObject("Lever");
        lever.SetActive(false);
        lever.transform.position = new Vector3(2f, 0f, 1f);
        lever.AddComponent<BoxCollider>();
        lever.AddComponent<Animator>();
        lever.AddComponent<AudioSource>().clip = new AudioClip { name = "LeverClick" };
        lever.AddComponent<PlayAudio>();
        lever.AddComponent<InputGameobjectPlayerMove>().AssociatedFloorObj = tiles[2, 0];
        LiverController liver = lever.AddComponent<LiverController>();
        liver.TriggerEventNameLeft = "LEVER_LEFT";
        liver.TriggerEventNameRight = "LEVER_RIGHT";
        // Multiple use is off here; after its move is done the lever is checked as NotActive.
        liver.isMutipleAllowed = false;
        lever.SetActive(true);
        var events = player.PlayerArtObj.AddComponent<PlayerAnimationEventRegister>();
        string fired = null;
        EventManager.StartListening("LEVER_RIGHT", () => fired = "RIGHT");
        Host.Step();

        // An animation event before any push leaves the lever's animator untouched.
        events.PlayerLiverHandleEvent();
        Assert.Empty(lever.GetComponent<Animator>().Triggers);

        Level.Tap(lever.transform.position);
        World.Run(2.2f);
        Assert.Same(tiles[2, 0], player.StandingFloor);
        Assert.Contains("LiverPush", player.PlayerArtObj.GetComponent<Animator>().Triggers);
        // Only once the player stands on the lever's floor with the push trigger does the event
        // move the lever right; its click sound starts 0.25 s later, not at once.
        events.PlayerLiverHandleEvent();
        Assert.Equal(new[] { "IsLiverMoveRight" }, lever.GetComponent<Animator>().Triggers);
        Assert.Equal(LiverController.LiverStatuCode.Right, liver.GetCurrentLiverStatus());
        Assert.False(lever.GetComponent<AudioSource>().isPlaying);
        World.Run(0.25f);
        Assert.True(lever.GetComponent<AudioSource>().isPlaying);

        // Finishing the move fires the right-side event, sends the lever inside and marks it
        // NotActive.
        liver.TriggerLiverMovementDone();
        Assert.Equal("RIGHT", fired);
        Assert.Contains("IsLiverGoInsideRight", lever.GetComponent<Animator>().Triggers);
        Assert.Equal(LiverController.LiverStatuCode.NotActive, liver.GetCurrentLiverStatus());
    }

    [Fact]
    public void DraggedPillarSlidesWithinItsLimitsAndSnapsOnRelease()
    {
        World.Fresh();
        Level.Managers();
        Level.MainCamera(new Vector3(2f, 0f, 0f));
        World.Make<PillarHitCheck>("PillarHitCheck");
        PillarSlider pillar = World.Make<PillarSlider>("Pillar", p =>
        {
            p.gameObject.AddComponent<BoxCollider>();
            p.Slide_Axis = new Vector3(1f, 0f, 0f);
            p.MaxLimitPos = new Vector3(4f, 0f, 0f);
            p.isDestinationSnapping = true;
        });
        PillarSlider_Self mirror = World.Make<PillarSlider_Self>("Mirror", f => { f.ReferencePillar = pillar.gameObject; f.isReverseDirection = true; });
        mirror.transform.position = new Vector3(0f, 0f, 3f);
        Host.Step();

        // Press at the screen point of the world origin, then 25 frames of 10 px right; the pillar
        // is held between 2 and 3 in x with isPillarMoving set.
        Vector3 p0 = Camera.main.WorldToScreenPoint(Vector3.zero);
        Host.Mouse(p0, true);
        Host.Step();
        for (int i = 0; i < 25; i++)
        {
            p0.x += 10f;
            Host.Mouse(p0, true);
            Host.Step();
        }
        Assert.True(GameManager.isPillarMoving);
        float held = pillar.transform.localPosition.x;
        Assert.InRange(held, 2f, 3f);
        // On release it snaps to the 4 limit within a second and clears the flag; the reversed
        // mirror, starting at (0,0,3), ends near (-4,0,3), moved by the same 4 the other way.
        Host.Mouse(p0, false);
        World.Run(1f);
        Assert.Equal(new Vector3(4f, 0f, 0f), pillar.transform.localPosition);
        Assert.False(GameManager.isPillarMoving);
        World.Near(new Vector3(-4f, 0f, 3f), mirror.transform.position);

        // Dragged back past half the span, it settles on the other end.
        DragAlongX(new Vector3(4f, 0f, 0f), -10f, 25);
        World.Run(1f);
        Assert.Equal(Vector3.zero, pillar.transform.localPosition);
    }

    [Fact]
    public void HorizontalPillarFollowsADragThatCrossesIt()
    {
        World.Fresh();
        Level.Managers();
        Level.MainCamera(new Vector3(2f, 0f, 0f));
        World.Make<PillarHitCheck_Horizontal>("HitCheck");
        PillarSliderHorizontal pillar = World.Make<PillarSliderHorizontal>("Pillar", p =>
        {
            p.gameObject.AddComponent<BoxCollider>();
            p.MaxLimitPos = new Vector3(4f, 0f, 0f);
        });
        Host.Step();
        // A drag starting left of the pillar at (-1,0,0) and running 30 frames of 20 px right
        // crosses it; after a second the pillar rests on a whole-number x between 1 and 4.
        DragAlongX(new Vector3(-1f, 0f, 0f), 20f, 30);
        World.Run(1f);
        Assert.Equal(Mathf.Round(pillar.transform.localPosition.x), pillar.transform.localPosition.x);
        Assert.InRange(pillar.transform.localPosition.x, 1f, 4f);
        Assert.False(GameManager.isPillarMoving);
    }

    [Fact]
    public void WallSliderMovesWithTheDragTiltsTheCameraAndSpringsToAnEnd()
    {
        World.Fresh();
        Level.Managers();
        Camera camera = Level.MainCamera(Vector3.zero);
        var wall = new GameObject("Wall") { tag = "PILLAR" };
        wall.AddComponent<BoxCollider>().size = new Vector3(2f, 1f, 2f);
        var tilt = new GameObject("CameraTilt");
        World.Make<WallSlider>("WallSlider", w =>
        {
            w.PillarObj = wall;
            w.CameraObj = tilt;
            w.MaxLimitPos = new Vector3(0f, 4f, 0f);
            w.MaxRot = new Vector3(10f, 0f, 0f);
        });
        Host.Step();
        // Press at the origin and drag 45 frames of 8 px up: the wall is held between 2.1 and 2.4
        // in y, with the tilt's x angle equal to that y to three places.
        Vector3 p = camera.WorldToScreenPoint(Vector3.zero);
        Host.Mouse(p, true);
        Host.Step();
        for (int i = 0; i < 45; i++)
        {
            p.y += 8f;
            Host.Mouse(p, true);
            Host.Step();
        }
        float y = wall.transform.localPosition.y;
        Assert.InRange(y, 2.1f, 2.4f);
        Assert.Equal(y, tilt.transform.localEulerAngles.x, 3);
        // On release it springs to the MaxLimitPos y of 4 and the MaxRot x of 10.
        Host.Mouse(p, false);
        World.Run(1f);
        Assert.Equal(4f, wall.transform.localPosition.y);
        Assert.Equal(10f, tilt.transform.localEulerAngles.x, 3);
    }

    [Fact]
    public void FloorGroupSlidesTogetherToItsLimit()
    {
        World.Fresh();
        Level.Managers();
        Level.MainCamera(Vector3.zero);
        var npc = new GameObject("NPC");
        // The NPC is built inactive and only activated after the sections exist.
        npc.SetActive(false);
        npc.AddComponent<NPCCharacterMove>();
        FloorMovement[] sections = new FloorMovement[3];
        for (int i = 0; i < 3; i++)
        {
            // Sections 0 and 1 share group 1 and section 2 is alone in group 2, each at z equal to
            // its index with a -3 to 3 range in x.
            int g = i < 2 ? 1 : 2;
            float z = i;
            sections[i] = World.Make<FloorMovement>("Section" + i, f =>
            {
                f.gameObject.AddComponent<BoxCollider>();
                f.transform.position = new Vector3(0f, 0f, z);
                f.GroupID = g;
                f.MinLimitPos = new Vector3(-3f, 0f, z);
                f.MaxLimitPos = new Vector3(3f, 0f, z);
            });
        }
        npc.SetActive(true);
        Host.Step();
        // Dragging 80 frames of 10 px right from section 0 moves both group 1 sections to x 3 and
        // leaves section 2 at 0.
        DragAlongX(Vector3.zero, 10f, 80);
        Assert.Equal(new Vector3(3f, 0f, 0f), sections[0].transform.localPosition);
        Assert.Equal(new Vector3(3f, 0f, 1f), sections[1].transform.localPosition);
        Assert.Equal(new Vector3(0f, 0f, 2f), sections[2].transform.localPosition);
        // The two sections carry the player once a frame: 38 steps of 1/60 s at 1.5 a second.
        Assert.Equal(0.95f, npc.transform.position.x, 3);
        // After the drag the shared group id is back to -1.
        Assert.Equal(-1, GameManager.FloorMovementGroupID);
    }

    [Fact]
    public void LiftsMoveOnTheirTriggers()
    {
        World.Fresh();
        var lift = new GameObject("Lift");
        lift.SetActive(false);
        Lifter lifter = lift.AddComponent<Lifter>();
        lifter.TargetPoint = new Vector3(0f, 3f, 0f);
        var pad = new GameObject("Pad");
        pad.AddComponent<BoxCollider>().isTrigger = true;
        pad.AddComponent<LifterPillarTrigger>();
        // As a child of the lift, the trigger pad moves with the lift.
        pad.transform.SetParent(lift.transform, false);
        lift.SetActive(true);
        LifterAuto auto = World.Make<LifterAuto>("AutoLift", a =>
        {
            a.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            a.transform.position = new Vector3(10f, 0f, 0f);
            a.DownLimitPos = Vector3.zero;
            a.UpLimitPos = new Vector3(0f, 4f, 0f);
        });
        var rider = new GameObject("Rider");
        rider.AddComponent<BoxCollider>();
        rider.AddComponent<Rigidbody>().isKinematic = true;
        rider.transform.position = new Vector3(0f, 0f, 0f);
        // The rider overlaps the pad at the origin, so the lift reaches its 3 target within 0.6 s.
        Host.Step();
        World.Run(0.6f);
        Assert.Equal(new Vector3(0f, 3f, 0f), lift.transform.localPosition);

        // Stepping the rider away first lets it leave the trigger; entering again at (0,3,0),
        // where the raised pad now is, sends the lift back to zero.
        rider.transform.position = new Vector3(20f, 0f, 0f);
        Host.Step();
        rider.transform.position = new Vector3(0f, 3f, 0f);
        World.Run(0.6f);
        Assert.Equal(Vector3.zero, lift.transform.localPosition);

        // At the auto lift the rise is part way after 1 s, between 1.5 and 2.5, and at the 4 limit
        // after 2.2 s.
        rider.transform.position = new Vector3(10f, 0f, 0f);
        World.Run(1f);
        Assert.InRange(auto.transform.localPosition.y, 1.5f, 2.5f);
        World.Run(1.2f);
        Assert.Equal(4f, auto.transform.localPosition.y);
    }

    [Fact]
    public void SpringPillarHoldsWhileOccupiedAndWorksOnceUnlessMultiple()
    {
        World.Fresh();
        var pillar = new GameObject("SpringPillar");
        pillar.SetActive(false);
        pillar.AddComponent<PillarWithSpring>().TargetPoint = new Vector3(0f, -2f, 0f);
        pillar.SetActive(true);
        World.Make<SpringPillarTrigger>("Pad", t =>
        {
            t.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            t.transform.position = new Vector3(0f, 5f, 0f);
            t.PillarObject = pillar;
        });
        var weight = new GameObject("Weight");
        weight.AddComponent<BoxCollider>();
        weight.AddComponent<Rigidbody>().isKinematic = true;
        // The weight sits on the pad, so within 1.1 s the pillar drops to its -2 target and no
        // pillar-moving flag is left set.
        weight.transform.position = new Vector3(0f, 5f, 0f);
        Host.Step();
        World.Run(1.1f);
        Assert.Equal(new Vector3(0f, -2f, 0f), pillar.transform.position);
        Assert.False(GameManager.isPillarMoving);

        // Removed, the weight lets the pillar return to zero; put back, it leaves the pillar at
        // zero, with no multiple use set here.
        weight.transform.position = new Vector3(30f, 0f, 0f);
        World.Run(1.1f);
        Assert.Equal(Vector3.zero, pillar.transform.position);

        weight.transform.position = new Vector3(0f, 5f, 0f);
        World.Run(1.1f);
        Assert.Equal(Vector3.zero, pillar.transform.position);
    }

    [Fact]
    public void EntryTurnsTheObjectByItsAngleAgainWhenAllowed()
    {
        World.Fresh();
        var turned = new GameObject("Turned");
        Trigger_SelfRotation turn = World.Make<Trigger_SelfRotation>("Turner", t =>
        {
            t.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            t.RotatingObj = turned;
            t.RotatingSingleAxis = new Vector3(0f, 1f, 0f);
            t.RotationAngle = 90f;
            t.RotationSpeed = 360f;
            t.isMultipleRotationAllowed = true;
        });
        var ball = new GameObject("Ball");
        ball.AddComponent<SphereCollider>();
        ball.AddComponent<Rigidbody>().isKinematic = true;
        Host.Step();
        // At 360 degrees a second the 90-degree turn takes 0.25 s, so 0.5 s is enough to reach it.
        World.Run(0.5f);
        Assert.Equal(90f, turned.transform.eulerAngles.y, 3);

        // Leaving and re-entering adds another 90, since multiple rotation is allowed.
        ball.transform.position = new Vector3(30f, 0f, 0f);
        Host.Step();
        ball.transform.position = Vector3.zero;
        World.Run(0.5f);
        Assert.Equal(180f, turned.transform.eulerAngles.y, 3);

        // Another entry during a turn leaves the turn to end on its own target.
        ball.transform.position = new Vector3(30f, 0f, 0f);
        Host.Step();
        ball.transform.position = Vector3.zero;
        // The second collider appears three steps into the turn that started on re-entry; the
        // angle still ends at 270 rather than 360.
        for (int i = 0; i < 3; i++) Host.Step();
        var other = new GameObject("Other");
        other.AddComponent<SphereCollider>();
        other.AddComponent<Rigidbody>().isKinematic = true;
        World.Run(0.5f);
        Assert.Equal(270f, turned.transform.eulerAngles.y, 3);
    }
}
