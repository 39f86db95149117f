/*
 * Checks the level hazards and mechanisms (falling platforms, rock groups, floor and foot
 * triggers, stone-breakable objects, a lerped lift with shaking, a swinging cube, a gate, a cage
 * and arrows) against simulated physics and time. The Body helper gives actors a kinematic
 * Rigidbody and a BoxCollider, and the tests move them by setting positions. A Host.Step after
 * each move lets trigger enter and exit happen, so moving away and back tests one-shot behaviour.
 * Components are built through World.Make so their fields are set before they wake, and events are
 * raised through EventManager under the names each component is configured with.
 */
using UnityEngine;
using Xunit;

public class TrapTests
{
    /// <summary>
    /// Builds a tagged actor that trigger colliders can detect. The body is kinematic, so physics
    /// never moves it and it goes only where the test puts it. With trigger left false, the
    /// collider is solid.
    /// </summary>
    static GameObject Body(string name, string tag, Vector3 at, bool trigger = false)
    {
        var go = new GameObject(name) { tag = tag };
        go.AddComponent<BoxCollider>().isTrigger = trigger;
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.transform.position = at;
        return go;
    }

    /// <summary>
    /// This point is far from every trigger the tests place near the origin, so moving an actor
    /// here makes it leave them.
    /// </summary>
    static readonly Vector3 Away = new Vector3(50f, 0f, 50f);

    [Fact]
    public void FallingPlatformDropsItsPlatformsOnceAndDestroysThem()
    {
        World.Fresh();
        var platform = new GameObject("Platform");
        platform.AddComponent<Rigidbody>().isKinematic = true;
        int fired = 0;
        EventManager.StartListening("FALL", () => fired++);
        // DestroyAfter is 2 s, so the platform must still exist 1 s after entry and be gone by 2.1
        // s.
        World.Make<FallingPlatform>("FallTrigger", f =>
        {
            f.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            f.PlatformObj = new[] { platform };
            f.HitEventTriggerName = "FALL";
            f.DestroyAfter = 2f;
        });
        GameObject player = Body("Player", "Player", Away);
        // The player starts away, so the first frame has no overlap and moving to the origin is a
        // real entry.
        Host.Step();
        player.transform.position = Vector3.zero;
        World.Run(1f);
        Assert.Equal(1, fired);
        Assert.True(platform.transform.position.y < -1f);
        // Leaving and re-entering must not raise FALL again; the count stays at 1.
        player.transform.position = Away;
        Host.Step();
        player.transform.position = Vector3.zero;
        Host.Step();
        Assert.Equal(1, fired);
        World.Run(1.1f);
        // 2.1 s have passed since entry, which is past DestroyAfter. Unity's overloaded == reports
        // a destroyed object as null.
        Assert.True(platform == null);
    }

    [Fact]
    public void RockGroupFallsOnItsEventAndIsDeactivated()
    {
        World.Fresh();
        // DisableParentAfter is 1 s. The rock is parented with worldPositionStays false, so it
        // starts at the group's origin, y 0.
        FallingRockParent group = World.Make<FallingRockParent>("Rocks", r => { r.EventNameToListen = "ROCKS"; r.DisableParentAfter = 1f; });
        var rock = new GameObject("Rock");
        rock.AddComponent<Rigidbody>().isKinematic = true;
        rock.transform.SetParent(group.transform, false);
        EventManager.TriggerEvent("ROCKS");
        // At 0.9 s the rock has dropped below 0 and the group is still active; by 1.1 s the group
        // is deactivated.
        World.Run(0.9f);
        Assert.True(rock.transform.position.y < 0f);
        Assert.True(group.gameObject.activeSelf);
        World.Run(0.2f);
        Assert.False(group.gameObject.activeSelf);
    }

    [Fact]
    public void FloorTriggerShowsItsPlatformOnce()
    {
        World.Fresh();
        var platform = new GameObject("Platform");
        platform.SetActive(false);
        World.Make<DisableFloorsTrigger>("FloorTrigger", d =>
        {
            d.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            d.PlatformObj = platform;
            d.isEnableFloorOnTrigger = true;
        });
        // The player starts inside the trigger, so the very first frame shows the platform.
        GameObject player = Body("Player", "Player", Vector3.zero);
        Host.Step();
        Assert.True(platform.activeSelf);
        // The test hides the platform again and then leaves and re-enters. The platform must stay
        // hidden, so the trigger acts only once.
        platform.SetActive(false);
        player.transform.position = Away;
        Host.Step();
        player.transform.position = Vector3.zero;
        Host.Step();
        Assert.False(platform.activeSelf);
    }

    [Fact]
    public void FootSwitchFiresOnceAndTurnsGrey()
    {
        World.Fresh();
        bool fired = false;
        EventManager.StartListening("FOOT", () => fired = true);
        World.Make<SaveManager>("SaveManager");
        var plate = new GameObject("FootPlate");
        // The plate stays inactive while its parts are added, so TriggerFootManager wakes only
        // after the AudioSource, Animator, renderer and PlayAudio exist.
        plate.SetActive(false);
        plate.AddComponent<BoxCollider>().isTrigger = true;
        plate.AddComponent<Animator>();
        plate.AddComponent<MeshRenderer>();
        plate.AddComponent<AudioSource>().clip = new AudioClip { name = "Click" };
        plate.AddComponent<PlayAudio>();
        plate.AddComponent<TriggerFootManager>().EventToFireOnTrigger = "FOOT";
        plate.SetActive(true);
        GameObject player = Body("Player", "Player", Vector3.zero);
        Host.Step();
        Assert.True(fired);
        Assert.True(plate.GetComponent<AudioSource>().isPlaying);
        Assert.Equal(new[] { "isFootTriggerPress" }, plate.GetComponent<Animator>().Triggers);
        // The expected "_MainColor" is Color32(98, 98, 98, 0) converted to a float Color.
        Assert.Equal((Color)new Color32(98, 98, 98, 0), plate.GetComponent<MeshRenderer>().material.GetColor("_MainColor"));
        player.transform.position = Away;
        Host.Step();
        player.transform.position = Vector3.zero;
        Host.Step();
        // Re-entering adds no second press trigger.
        Assert.Single(plate.GetComponent<Animator>().Triggers);
    }

    [Fact]
    public void StonesBreakTrapsAndAreNoticed()
    {
        World.Fresh();
        var trap = new GameObject("Trap");
        Animator trapAnimator = trap.AddComponent<Animator>();
        var check = new GameObject("TrapCheck");
        // TrapCheck is inactive until its collider and component are added. It is parented to the
        // trap so the test can check the parent's animator.
        check.SetActive(false);
        check.transform.SetParent(trap.transform, false);
        check.AddComponent<BoxCollider>().isTrigger = true;
        check.AddComponent<TriggerCheckForTraps>();
        check.SetActive(true);
        TriggerDestroyAfterHit wall = World.Make<TriggerDestroyAfterHit>("Breakable", t =>
        {
            t.gameObject.AddComponent<BoxCollider>();
            t.transform.position = new Vector3(10f, 0f, 0f);
            t.DestroyAfter = 1f;
        });
        TriggerNotifyParent notifier = World.Make<TriggerNotifyParent>("Notifier", t =>
        {
            t.gameObject.AddComponent<BoxCollider>();
            t.transform.position = new Vector3(20f, 0f, 0f);
        });
        // A STONE-tagged body at the origin overlaps TrapCheck on the first frame. The breakable
        // at x 10 and the notifier at x 20 are reached later by moving the stone.
        GameObject stone = Body("Stone", "STONE", Vector3.zero);
        Host.Step();
        Assert.Contains("isBroken", trapAnimator.Triggers);
        World.Run(1.1f);
        // 1.1 s after the break trigger, the trap's animator has been disabled.
        Assert.False(trapAnimator.enabled);

        stone.transform.position = new Vector3(10f, 0f, 0f);
        // The breakable survives 0.5 s after contact and is gone by 1.1 s, which brackets
        // DestroyAfter of 1 s.
        World.Run(0.5f);
        Assert.False(wall == null);
        World.Run(0.6f);
        Assert.True(wall == null);

        stone.transform.position = new Vector3(20f, 0f, 0f);
        Host.Step();
        // isCollided is private, so it is read by reflection to confirm the notifier saw the
        // stone.
        Assert.True((bool)typeof(TriggerNotifyParent).GetField("isCollided", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(notifier));
    }

    [Fact]
    public void LerpMovesItsObjectAfterTheDelayShakingAndFiresOnArrival()
    {
        World.Fresh();
        var lifted = new GameObject("Lifted");
        ObjectShakeController shake = World.Make<ObjectShakeController>("Shaker", s => { s.originalShakeDuration = 3f; s.EventNameToListen = "SHAKE"; });
        bool arrived = false;
        EventManager.StartListening("LERP_DONE", () => arrived = true);
        World.Make<TriggerMoveObjectLerp>("Lerp", l =>
        {
            l.LiftingObj = lifted;
            l.TargetPos = new Vector3(0f, 4f, 0f);
            // The lift waits InitalDelay of 1 s, then travels for 2 s to y 4, so it arrives about
            // 3 s after LIFT.
            l.InitalDelay = 1f;
            l.TotalTravelTime = 2f;
            l.EventNameToListen = "LIFT";
            l.LerpOverEventName = "LERP_DONE";
            l.ObjectShakeObj = shake.gameObject;
        });
        EventManager.TriggerEvent("LIFT");
        // At 0.9 s the delay has not elapsed and the object has not moved.
        World.Run(0.9f);
        Assert.Equal(Vector3.zero, lifted.transform.localPosition);
        // At 2.0 s the lift is one second into its 2 s travel, so y is about 2, within 1.5 to 2.5.
        // The shaker is displaced while it moves.
        World.Run(1.1f);
        Assert.InRange(lifted.transform.localPosition.y, 1.5f, 2.5f);
        Assert.NotEqual(Vector3.zero, shake.transform.localPosition);
        Assert.False(arrived);
        // At 3.1 s the lift sits exactly on the target and LERP_DONE has fired.
        World.Run(1.1f);
        Assert.Equal(new Vector3(0f, 4f, 0f), lifted.transform.localPosition);
        Assert.True(arrived);
        // By 4.1 s the shaker has returned to exactly zero.
        World.Run(1f);
        Assert.Equal(Vector3.zero, shake.transform.localPosition);

        // The shaker's own event jiggles it for its duration and puts it back exactly.
        shake.transform.localPosition = new Vector3(1f, 2f, 3f);
        EventManager.TriggerEvent("SHAKE");
        World.Run(1f);
        Assert.NotEqual(new Vector3(1f, 2f, 3f), shake.transform.localPosition);
        World.Run(2.1f);
        Assert.Equal(new Vector3(1f, 2f, 3f), shake.transform.localPosition);
    }

    [Fact]
    public void CubeMoverSwingsBackAndForth()
    {
        World.Fresh();
        // The cube moves at xSpeed 2, so after 0.9 s it is near x 1.8. That is inside the 1.6 to 2
        // range below maxMovement of 2.
        CubeMover cube = World.Make<CubeMover>("Cube", c => { c.xSpeed = 2f; c.maxMovement = 2f; });
        World.Run(0.9f);
        float outward = cube.transform.position.x;
        Assert.InRange(outward, 1.6f, 2f);
        // One more second later x has decreased but stays within 0 to 2, so the cube turned back.
        World.Run(1f);
        Assert.True(cube.transform.position.x < outward);
        Assert.InRange(cube.transform.position.x, 0f, 2f);
    }

    [Fact]
    public void GateOpensAndClosesOnEventsAndWaitsForThePlayerToLeave()
    {
        World.Fresh();
        GameObject floor = Level.Tile(0f, 0f, 0f);
        GateManager gate = World.Make<GateManager>("Gate", g =>
        {
            g.gameObject.AddComponent<Animator>();
            g.AssociatedFloorObj = floor;
            g.GateOpen_EventNameToListen = "OPEN";
            g.GateClose_EventNameToListen = "CLOSE";
            g.AutoGateCloseTimer = 1f;
        });
        Animator animator = gate.GetComponent<Animator>();
        // The floor starts untagged, so the gate's floor is not walkable until the gate opens.
        Host.Step();
        Assert.Equal("Untagged", floor.tag);
        EventManager.TriggerEvent("OPEN");
        Assert.Contains("OpenGate", animator.Triggers);
        // Tagging happens only when the open-animation event method runs, so the test calls it
        // directly after OPEN.
        gate.OpenGateOverAnimationEvent();
        Assert.Equal("Floor", floor.tag);
        // CLOSE untags the floor at once, as well as triggering CloseGate.
        EventManager.TriggerEvent("CLOSE");
        Assert.Contains("CloseGate", animator.Triggers);
        Assert.Equal("Untagged", floor.tag);

        animator.Triggers.Clear();
        EventManager.TriggerEvent("OPEN");
        gate.OpenGateOverAnimationEvent();
        // The test expects a floor named PlayerFloor to count as occupied. With it, the 1 s
        // auto-close timer has run twice by 2 s and the gate still stays open.
        floor.name = "PlayerFloor";
        World.Run(2f);
        Assert.Equal("Floor", floor.tag);
        // Once the floor's name changes, one frame is enough for the gate to close and untag the
        // floor.
        floor.name = "Cube";
        Host.Step();
        Assert.Equal("Untagged", floor.tag);
        Assert.Contains("CloseGate", animator.Triggers);
    }

    [Fact]
    public void CagePullsItsChainOncePerEnabling()
    {
        World.Fresh();
        CageController cage = World.Make<CageController>("Cage", c =>
        {
            c.gameObject.AddComponent<Animator>();
            c.EventNameToListen = "PULL";
            c.EventEnableCageHandle = "ARM";
        });
        // PULL before ARM must be ignored, leaving the animator with no triggers.
        Host.Step();
        EventManager.TriggerEvent("PULL");
        Assert.Empty(cage.GetComponent<Animator>().Triggers);
        EventManager.TriggerEvent("ARM");
        // After one ARM, two PULLs add only one trigger, so each arming allows one pull.
        EventManager.TriggerEvent("PULL");
        EventManager.TriggerEvent("PULL");
        Assert.Single(cage.GetComponent<Animator>().Triggers);
        // After re-arming, a player entering the cage's trigger collider pulls the chain instead
        // of the event, bringing the count to 2.
        EventManager.TriggerEvent("ARM");
        cage.gameObject.AddComponent<BoxCollider>().isTrigger = true;
        Body("Player", "Player", Vector3.zero);
        Host.Step();
        Assert.Equal(2, cage.GetComponent<Animator>().Triggers.Count);
    }

    [Fact]
    public void ArrowFliesFromTheLauncherAndBreaksOnAHit()
    {
        World.Fresh();
        var holder = new GameObject("Prefabs");
        // The prefab lives under an inactive holder so the template's ArrowController never runs.
        // The ARROW tag lets the test find the spawned copy.
        holder.SetActive(false);
        var prefab = new GameObject("Arrow") { tag = "ARROW" };
        prefab.transform.SetParent(holder.transform, false);
        prefab.AddComponent<BoxCollider>().isTrigger = true;
        prefab.AddComponent<Rigidbody>().isKinematic = true;
        ArrowController arrow = prefab.AddComponent<ArrowController>();
        arrow.ArrowObj = new GameObject("ArrowArt");
        arrow.ArrowObj.AddComponent<MeshRenderer>();
        arrow.ArrowObj.transform.SetParent(prefab.transform, false);
        ParticleSystem hit = new GameObject("HitParticles").AddComponent<ParticleSystem>();
        arrow.HitParticleObj = hit;
        var launcher = new GameObject("Launcher");
        launcher.transform.position = new Vector3(0f, 0f, -5f);
        launcher.transform.eulerAngles = new Vector3(90f, 0f, 0f);
        World.Make<ArrowInstance>("ArrowSpawner", a => { a.ARROW_OBJECT = prefab; a.ASSEMBLYOBJ = launcher; a.EventNameToListen = "SHOOT"; });
        var wall = new GameObject("Wall");
        // The 4 by 4 wall sits at z 5, ten units ahead of the launcher at z -5.
        wall.AddComponent<BoxCollider>().size = new Vector3(4f, 4f, 1f);
        wall.transform.position = new Vector3(0f, 0f, 5f);

        EventManager.TriggerEvent("SHOOT");
        GameObject flying = GameObject.FindGameObjectWithTag("ARROW");
        // The arrow spawns at the launcher's position.
        Assert.Equal(launcher.transform.position, flying.transform.position);
        World.Run(0.3f);
        Assert.True(flying.transform.position.z > -5f);
        // During flight the first child's local rotation differs from identity.
        Assert.NotEqual(Quaternion.identity.eulerAngles, flying.transform.GetChild(0).localEulerAngles);
        // By 1.1 s the arrow has hit the wall: hit particles play, its art is hidden, and it stops
        // moving.
        World.Run(0.8f);
        Assert.True(hit.isPlaying);
        Assert.False(flying.transform.GetChild(0).GetComponent<MeshRenderer>().enabled);
        float stopped = flying.transform.position.z;
        World.Run(0.5f);
        Assert.Equal(stopped, flying.transform.position.z);
        // 3.6 s after launch the arrow is destroyed.
        World.Run(2f);
        Assert.True(flying == null);

        // Moving the launcher to x 100 puts the wall out of the arrow's path. The missed arrow
        // still exists at 3.9 s and is gone at 4.1 s.
        launcher.transform.position = new Vector3(100f, 0f, 0f);
        EventManager.TriggerEvent("SHOOT");
        World.Run(3.9f);
        Assert.NotNull(GameObject.FindGameObjectWithTag("ARROW"));
        World.Run(0.2f);
        Assert.Null(GameObject.FindGameObjectWithTag("ARROW"));
    }
}
