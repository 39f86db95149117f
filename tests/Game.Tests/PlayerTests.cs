/*
 * Checks tap-to-walk movement of MoveCharacter on small tile grids built by Level.Floor. Each test
 * makes managers, floor, camera and player, places the player with Level.Map and steps once. It
 * then taps, drags or flips GameManager flags and runs time before checking StandingFloor,
 * position and tile names. The tile under the player is expected to be named PlayerFloor, and a
 * tile it leaves goes back to Cube, so the names track where the player stands.
 */
using UnityEngine;
using Xunit;

public class PlayerTests
{
    /// <summary>
    /// The player rests one unit above its tile's position.
    /// </summary>
    static readonly Vector3 Up = new Vector3(0f, 1f, 0f);

    // A U-shaped floor: from (0,0) the way to (2,0) goes round through row z = 2.
    static GameObject[,] UFloor() => Level.Floor("#.#", "#.#", "###");

    [Fact]
    public void TapWalksThePlayerTileByTileWithFeedback()
    {
        World.Fresh();
        Level.Managers();
        AudioClipCollection clips = Level.Clips();
        GameObject[,] tiles = UFloor();
        Camera camera = Level.MainCamera(new Vector3(1f, 0f, 1f));
        MoveCharacter player = Level.Player<MoveCharacter>();
        Level.Map(player, tiles[0, 0].transform.position, camera);
        var feedbackObj = new GameObject("Feedback");
        // Built inactive so the sound and particle fields are in place before Unity runs the
        // component's Awake and OnEnable on activation.
        feedbackObj.SetActive(false);
        Level.Sound(feedbackObj, clips);
        InputFeedbackMark feedback = feedbackObj.AddComponent<InputFeedbackMark>();
        feedback.ParticleGameObject = new GameObject("Particle");
        feedback.ParticleGameObject.AddComponent<ParticleSystemRenderer>();
        feedback.ParticleObj = feedback.ParticleGameObject.AddComponent<ParticleSystem>();
        feedbackObj.SetActive(true);
        Host.Step();
        Assert.Equal(tiles[0, 0].transform.position + Up, player.transform.position);
        Assert.Equal("PlayerFloor", tiles[0, 0].name);

        // The tap plays the particle 0.51 above the tapped tile and the FloorTap clip, before any
        // movement.
        Level.TapTile(tiles[2, 0]);
        Assert.True(feedback.ParticleObj.isPlaying);
        Assert.Equal(tiles[2, 0].transform.position + new Vector3(0f, 0.51f, 0f), feedback.ParticleGameObject.transform.position);
        Assert.Equal("FloorTap", feedbackObj.GetComponent<AudioSource>().clip.name);

        // After 1.05 s the player has taken its first step to tiles[0,1]; by 7.05 s it has gone
        // the six steps round the U to tiles[2,0], and tiles[1,2] on the way is a Cube again.
        World.Run(1.05f);
        Assert.Same(tiles[0, 1], player.StandingFloor);
        Assert.Equal("Cube", tiles[0, 0].name);
        Assert.Equal("PlayerFloor", tiles[0, 1].name);
        World.Run(6f);
        Assert.Same(tiles[2, 0], player.StandingFloor);
        Assert.Equal(tiles[2, 0].transform.position + Up, player.transform.position);
        Assert.Equal("PlayerFloor", tiles[2, 0].name);
        Assert.Equal("Cube", tiles[1, 2].name);
    }

    [Fact]
    public void DragsRestrictedTapsMovesAndUnreachableTilesMoveNobody()
    {
        World.Fresh();
        GameManager manager = Level.Managers();
        GameObject[,] tiles = UFloor();
        GameObject island = Level.Tile(5f, 0f, 5f);
        Camera camera = Level.MainCamera(new Vector3(2f, 0f, 2f));
        MoveCharacter player = Level.Player<MoveCharacter>();
        Level.Map(player, tiles[0, 0].transform.position, camera);
        Host.Step();
        Vector3 start = player.transform.position;

        // A drag between two tiles is not taken as a tap.
        Level.Drag(tiles[0, 1].transform.position + Up * 0.5f, tiles[0, 2].transform.position + Up * 0.5f);
        World.Run(2f);
        Assert.Equal(start, player.transform.position);

        manager.isPlayerInputRestricted = true;
        Level.TapTile(tiles[0, 2]);
        World.Run(2f);
        Assert.Equal(start, player.transform.position);
        manager.isPlayerInputRestricted = false;

        // The flag is raised only for the tap and cleared before time runs, so this shows the tap
        // itself is ignored while a pillar moves.
        GameManager.isPillarMoving = true;
        Level.TapTile(tiles[0, 2]);
        GameManager.isPillarMoving = false;
        World.Run(2f);
        Assert.Equal(start, player.transform.position);

        // The island at (5,0,5) has no tile linking it to the floor.
        Level.TapTile(island);
        World.Run(2f);
        Assert.Equal(start, player.transform.position);
        Assert.Same(tiles[0, 0], player.StandingFloor);

        // Nor is the lower tile behind a slope whose back goes up hill, after a way down its front was looked at.
        World.Fresh();
        Level.Managers();
        Level.Slope(10f, 0f, 10f, new Vector3(0f, 0.7071f, 0.7071f));
        GameObject low = Level.Tile(11f, -1f, 10f);
        GameObject front = Level.Tile(10f, 0f, 11f);
        player = Level.Player<MoveCharacter>();
        Level.Map(player, front.transform.position, Level.MainCamera(new Vector3(10f, 0f, 10f)));
        Host.Step();
        Level.TapTile(low);
        World.Run(3f);
        Assert.Same(front, player.StandingFloor);
    }

    [Fact]
    public void APlayerStopsBeforeTheSecondPlayersTile()
    {
        World.Fresh();
        Level.Managers();
        GameObject[,] tiles = Level.Floor("#####");
        Camera camera = Level.MainCamera(new Vector3(2f, 0f, 0f));
        MoveCharacter player = Level.Player<MoveCharacter>();
        MoveCharacter second = Level.Player<MoveCharacter>("Player2");
        // Duplicate mode puts the second player on tiles[1,0]. A tap sends the second player to
        // the tapped tile, while the first only advances up to the tile before the second's.
        Level.Map(player, tiles[0, 0].transform.position, camera, m =>
        {
            m.isDuplicatePlayer = true;
            m.MainPlayer2Obj = second.gameObject;
            m.MapPlayerPos2 = tiles[1, 0].transform.position;
        });
        Host.Step();

        // The first step would land on the other player's tile.
        Level.TapTile(tiles[3, 0]);
        World.Run(3f);
        Assert.Same(tiles[0, 0], player.StandingFloor);
        Assert.Same(tiles[3, 0], second.StandingFloor);

        // A later step would.
        Level.TapTile(tiles[4, 0]);
        World.Run(5f);
        Assert.Same(tiles[3, 0], player.StandingFloor);
        Assert.Same(tiles[4, 0], second.StandingFloor);
        Assert.Equal("PlayerFloor", tiles[3, 0].name);
        Assert.Equal("Cube", tiles[2, 0].name);
    }

    [Fact]
    public void TapOnTheBoxWalksToItsFloorAndReadiesThePush()
    {
        World.Fresh();
        Level.Managers();
        AudioClipCollection clips = Level.Clips();
        GameObject[,] tiles = Level.Floor("#", "#", "#", "#");
        Camera camera = Level.MainCamera(new Vector3(0f, 0f, 2f));
        MoveCharacter player = Level.Player<MoveCharacter>();
        // The box is tagged BOX and built inactive so its collider, sound and move components are
        // all attached before activation.
        var box = new GameObject("BoxFriend") { tag = "BOX" };
        box.SetActive(false);
        box.AddComponent<BoxCollider>();
        Level.Sound(box, clips);
        box.AddComponent<BoxFriendMove>();
        box.AddComponent<InputGameobjectPlayerMove>();
        box.SetActive(true);
        // The box's place is set to tiles[0,2], whose tile is then named BoxFriendFloor.
        Level.Map(player, tiles[0, 0].transform.position, camera, m => { m.BoxFriendObj = box; m.BoxPlayerPos = tiles[0, 2].transform.position; });
        Host.Step();
        Assert.Equal("BoxFriendFloor", tiles[0, 2].name);

        // Tapping the box walks the player to the adjacent tiles[0,1], turns it forward towards
        // the box and fires the BoxPush trigger.
        Level.Tap(box.transform.position);
        World.Run(3f);
        Assert.Same(tiles[0, 1], player.StandingFloor);
        Assert.Equal(Vector3.forward, player.transform.forward);
        Assert.Contains("BoxPush", player.PlayerArtObj.GetComponent<Animator>().Triggers);
    }
}
