/*
 * Checks dragon flights and camera scripts on a fresh World. The caged dragon is moved through
 * named EventManager events, which only take effect in order; the take-off, sea and final flight
 * scripts zoom the map camera and send dragons toward a target; the cutscene camera answers one
 * event; and the overlay scales child quads to the view. MapCamera supplies what the flight
 * scripts use: the save manager, analytics, an orthographic main camera at size 22 with
 * PanZoomCamera, and a MapMakerNew with no NPCs.
 */
using GooglePlayGames;
using UnityEngine;
using Xunit;

public class FlightTests
{
    static Camera MapCamera(out MapMakerNew map)
    {
        World.Make<SaveManager>("SaveManager");
        World.Make<GameAnalyticsScript>("Analytics");
        Camera camera = Level.MainCamera(Vector3.zero);
        // 22 is the starting zoom the cutscene test later expects the camera to return to.
        camera.orthographicSize = 22f;
        camera.gameObject.AddComponent<PanZoomCamera>();
        GameObject cameraObj = camera.gameObject;
        map = World.Make<MapMakerNew>("MapMaker", m => { m.MainCameraObj = cameraObj; m.NpcPlayerPos = new Vector3[0]; m.NPC_OBJ = new GameObject[0]; });
        return camera;
    }

    [Fact]
    public void CagedDragonIdlesThenTakesOffClimbsAndFlies()
    {
        World.Fresh();
        DragonCageBehaviour dragon = World.Make<DragonCageBehaviour>("CagedDragon", d =>
        {
            d.gameObject.AddComponent<Animator>();
            d.EventNameIdleOver = "TAKE_OFF";
            d.EventNameFlyOver = "CLIMB";
            d.EventNameFlyInDirection = "FLY";
            d.FlyingDirection = new Vector3(1f, 0f, 0f);
        });
        Animator animator = dragon.GetComponent<Animator>();
        float waited = 0f;
        // Polls in 0.1 s steps, capped at about 10 s, until an idle variation is chosen; it is
        // expected after 4 to 10 s, with index 1 or 2, and back to -1 after 2.1 s more.
        while (animator.GetInteger("IdleIndex") == 0 && waited < 10.1f) { World.Run(0.1f); waited += 0.1f; }
        Assert.InRange(waited, 3.9f, 10.1f);
        Assert.InRange(animator.GetInteger("IdleIndex"), 1, 2);
        World.Run(2.1f);
        Assert.Equal(-1, animator.GetInteger("IdleIndex"));

        // CLIMB before TAKE_OFF leaves the dragon on the ground.
        EventManager.TriggerEvent("CLIMB");
        World.Run(1f);
        Assert.Equal(0f, dragon.transform.position.y);
        EventManager.TriggerEvent("TAKE_OFF");
        Assert.Contains("IsTakeOFF", animator.Triggers);
        // After TAKE_OFF, CLIMB lifts the dragon to about 10 in 3 s and starts the forward-flight
        // trigger; FLY then carries it about 10 along FlyingDirection.
        EventManager.TriggerEvent("CLIMB");
        World.Run(3f);
        Assert.InRange(dragon.transform.position.y, 9.8f, 10f);
        Assert.Contains("IsFlyForward", animator.Triggers);
        EventManager.TriggerEvent("FLY");
        World.Run(1.2f);
        Assert.InRange(dragon.transform.position.x, 9f, 11f);

        bool entered = false;
        EventManager.StartListening("FLY_TOP", () => entered = true);
        // The state behaviour is entered directly with default state info; entering is enough to
        // fire its event.
        new DragonCageFlyTop { EventNameToFire = "FLY_TOP" }.OnStateEnter(animator, default(AnimatorStateInfo), 0);
        Assert.True(entered);
    }

    [Fact]
    public void TakeOffZoomsInThenLaunchesTheDragon()
    {
        World.Fresh();
        Camera camera = MapCamera(out _);
        var target = new GameObject("Target");
        target.transform.position = new Vector3(100f, 0f, 0f);
        var dragon = new GameObject("Dragon");
        dragon.AddComponent<Animator>();
        World.Make<DragonTakeOff>("TakeOff", t => { t.DragonObj = dragon; t.TargetDragonToReach = target; });
        World.Run(2.4f);
        // Midway the camera is between its start of 22 and the target of 12, and the dragon has
        // neither been triggered nor moved.
        Assert.InRange(camera.orthographicSize, 12.5f, 16f);
        Assert.Empty(dragon.GetComponent<Animator>().Triggers);
        Assert.Equal(0f, dragon.transform.position.x);
        World.Run(1.1f);
        Assert.Equal(12f, camera.orthographicSize);
        // By 3.5 s the zoom has settled at 12, IsTakeOff has fired exactly once, and the dragon
        // and the camera have moved toward the target at x 100.
        Assert.Equal(new[] { "IsTakeOff" }, dragon.GetComponent<Animator>().Triggers);
        Assert.True(dragon.transform.position.x > 1f);
        Assert.True(camera.transform.position.x > 5f);
    }

    [Fact]
    public void SeaAndFinalFlightsEaseTheDragonsInAndZoomAfterTheWait()
    {
        World.Fresh();
        // Signing in first lets the achievement sent during the final flight be recorded.
        StandInAccount.SignIn();
        Camera camera = MapCamera(out _);
        World.Make<GPGSmanager>("GPGS");
        var target = new GameObject("Target");
        target.transform.position = new Vector3(0f, 0f, 50f);
        GameObject[] dragons = new GameObject[5];
        for (int i = 0; i < 5; i++) dragons[i] = new GameObject("Dragon" + i);
        World.Make<FinalDragonFly>("FinalFly", f =>
        {
            f.TargetDragonToReach = target;
            f.DragonObj = dragons[0];
            f.DragonObjNoCharacter = dragons[1];
            f.DragonObjNoCharacter1 = dragons[2];
            f.DragonObjNoCharacter2 = dragons[3];
            f.DragonObjNoCharacter3 = dragons[4];
            f.Dragon3Speed = 0.6f;
        });
        World.Run(2.9f);
        Assert.Equal(100.0, StandInAccount.Progress["ACHIEVEMENT_ID_10"]);
        Assert.Equal(22f, camera.orthographicSize);
        // At 2.9 s the achievement is at 100, the zoom has not started, and the last riderless
        // dragon, given Dragon3Speed 0.6, is ahead of the ridden one.
        Assert.True(dragons[0].transform.position.z > 20f && dragons[4].transform.position.z > dragons[0].transform.position.z);
        World.Run(5.5f);
        // The third argument is xUnit's decimal precision, so the zoom only needs to be near 18
        // after the wait.
        Assert.Equal(18f, camera.orthographicSize, 1);

        World.Fresh();
        camera = MapCamera(out _);
        GameObject rider = new GameObject("Rider"), riderless = new GameObject("Riderless");
        target = new GameObject("Target");
        target.transform.position = new Vector3(0f, 0f, 50f);
        World.Make<DragonSeaFly>("SeaFly", f => { f.TargetDragonToReach = target; f.DragonObj = rider; f.DragonObjNoCharacter = riderless; });
        World.Run(5.5f);
        Assert.Equal(18f, camera.orthographicSize, 1);
        Assert.True(riderless.transform.position.z > rider.transform.position.z && rider.transform.position.z > 30f);
    }

    [Fact]
    public void CameraCutsceneWaitsZoomsAndComesBackOnce()
    {
        World.Fresh();
        Camera camera = MapCamera(out _);
        Vector3 home = camera.transform.position;
        World.Make<CameraTimeZoom>("CutsceneCamera", c =>
        {
            c.EventNameToListen = "LOOK";
            c.CamTargetPosition = new Vector3(10f, 20f, 10f);
            c.CamZoomValue = 5;
        });
        EventManager.TriggerEvent("LOOK");
        World.Run(1.9f);
        Assert.Equal(home, camera.transform.position);
        World.Run(3.9f);
        // Bounded at 30 frames so a zoom that never reaches 5 fails on the assert instead of
        // looping forever.
        for (int i = 0; i < 30 && camera.orthographicSize != 5f; i++) Host.Step();
        Assert.Equal(new Vector3(10f, 20f, 10f), camera.transform.position);
        Assert.Equal(5f, camera.orthographicSize);
        World.Run(4.3f);
        Assert.Equal(home, camera.transform.position);
        Assert.Equal(22f, camera.orthographicSize);

        // A second LOOK does not move the camera again.
        EventManager.TriggerEvent("LOOK");
        World.Run(6f);
        Assert.Equal(home, camera.transform.position);
    }

    [Fact]
    public void OverlayQuadsFillTheCameraView()
    {
        World.Fresh();
        var cameraObj = new GameObject("OverlayCamera");
        cameraObj.SetActive(false);
        Camera camera = cameraObj.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 5f;
        var quad = new GameObject("Quad");
        quad.transform.SetParent(cameraObj.transform, false);
        quad.transform.localPosition = new Vector3(0f, 0f, 10f);
        cameraObj.AddComponent<CameraOverlay>();
        cameraObj.SetActive(true);
        Host.Step();
        // Orthographic size 5 gives a view 10 high; the width takes the 1080/1920 aspect, and the
        // z scale stays 1.
        World.Near(new Vector3(10f * 1080f / 1920f, 10f, 1f), quad.transform.localScale);

        camera.orthographic = false;
        Host.Step();
        // At the quad's distance of 10, a 60° vertical field of view is 2 × 10 × tan 30° high.
        float height = 2f * 10f * Mathf.Tan(30f * Mathf.Deg2Rad);
        World.Near(new Vector3(height * 1080f / 1920f, height, 1f), quad.transform.localScale);

        // A quad nearer than the near plane goes beyond it, straight ahead of the turned camera.
        cameraObj.transform.eulerAngles = new Vector3(0f, 90f, 0f);
        quad.transform.localPosition = new Vector3(0f, 0f, 0.1f);
        Host.Step();
        World.Near(new Vector3(0f, 0f, 0.43f), quad.transform.localPosition);
    }
}
