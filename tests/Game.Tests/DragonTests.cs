/*
 * Checks how dragon NPCs wander over the tile grid, how trigger zones make them walk, attack or
 * notice a box, and how a stone kills them. Zone adds an inactive trigger child at an offset in
 * the dragon's local frame, wires it to the dragon's NPC_MANAGER and then activates it. Walker
 * makes kinematic colliders that start far away and are moved into zones to raise contacts. ArtOf
 * returns the Animation component on the dragon's art, whose Played list records clip names in
 * order. Tile names NPC_Floor, PlayerFloor, BoxFriendFloor and Cube show which tile each dragon
 * holds.
 */
using System.Reflection;
using UnityEngine;
using Xunit;

public class DragonTests
{
    static readonly Vector3 Up = new Vector3(0f, 1f, 0f);

    static NPC_TriggerManager Zone(NPCCharacterMove dragon, string tag, Vector3 offset)
    {
        // Activation comes last, so NPC_TriggerManager wakes with NPCManagerObj already set.
        var zone = new GameObject(tag) { tag = tag };
        zone.SetActive(false);
        zone.transform.SetParent(dragon.transform, false);
        zone.transform.localPosition = offset;
        zone.AddComponent<BoxCollider>().isTrigger = true;
        NPC_TriggerManager trigger = zone.AddComponent<NPC_TriggerManager>();
        trigger.NPCManagerObj = dragon.NPC_MANAGER;
        zone.SetActive(true);
        return trigger;
    }

    static GameObject Walker(string tag)
    {
        var go = new GameObject(tag) { tag = tag };
        // Half-unit boxes start at (100,0,100), outside every zone. Their kinematic rigidbodies
        // let the physics engine report trigger contacts when the tests move them.
        go.AddComponent<BoxCollider>().size = new Vector3(0.5f, 0.5f, 0.5f);
        go.AddComponent<Rigidbody>().isKinematic = true;
        go.transform.position = new Vector3(100f, 0f, 100f);
        return go;
    }

    static Animation ArtOf(NPCCharacterMove dragon) => dragon.NPC_MANAGER.GetComponent<NPC_Manager>().NPCArtObj.GetComponent<Animation>();

    [Fact]
    public void DragonWandersOnlyOntoFreeTiles()
    {
        World.Fresh();
        Level.Managers();
        AudioClipCollection clips = Level.Clips();
        // Next to the centre (2,0,2), (2,0,3) is a slope and (2,0,1) is held by the box friend.
        // That leaves (3,0,2) as the free tile, while the turning (3,0,3) and the player's (4,0,2)
        // stay untaken.
        GameObject centre = Level.Tile(2f, 0f, 2f);
        Level.Slope(2f, 0f, 3f, new Vector3(0f, 0.7071f, -0.7071f));
        Level.Tile(2f, 0f, 1f, "BoxFriendFloor");
        GameObject right = Level.Tile(3f, 0f, 2f);
        GameObject turning = Level.Tile(3f, 0f, 3f);
        turning.AddComponent<Rotating>();
        GameObject playerTile = Level.Tile(4f, 0f, 2f, "PlayerFloor");
        NPCCharacterMove dragon = Level.Dragon(clips);
        // A turning tile ahead is passed over for the free one behind; a turning tile on the right is not taken.
        GameObject behind = Level.Tile(10f, 0f, 9f), between = Level.Tile(10f, 0f, 10f), alone = Level.Tile(20f, 0f, 10f);
        Level.Tile(10f, 0f, 11f).AddComponent<Rotating>();
        Level.Tile(21f, 0f, 10f).AddComponent<Rotating>();
        // backer starts on (10,0,10), with a turning tile at z 11 and a free tile at z 9. stayer
        // on (20,0,10) has only a turning tile at x 21 next to it.
        NPCCharacterMove backer = Level.Dragon(clips), stayer = Level.Dragon(clips);
        World.Make<MapMakerNew>("MapMaker", m =>
        {
            m.NpcPlayerPos = new[] { centre.transform.position, between.transform.position, alone.transform.position };
            m.NPC_OBJ = new[] { dragon.gameObject, backer.gameObject, stayer.gameObject };
        });
        // isFloorRotating is static, so it is reset in finally to keep the value from reaching
        // other tests.
        GameManager.isFloorRotating = true;
        try
        {
            Host.Step();
            Assert.Equal(centre.transform.position + Up, dragon.transform.position);
            Assert.Equal("NPC_Floor", centre.name);
            // After 2.2 s each dragon has made its choice: the centre dragon on the right tile,
            // backer on the tile behind, and stayer still in place. The names follow, and 4 s more
            // leave the turning and player tiles unchanged.
            World.Run(2.2f);
            Assert.Same(right, dragon.StandingFloor);
            Assert.Same(behind, backer.StandingFloor);
            Assert.Same(alone, stayer.StandingFloor);
            Assert.Equal("NPC_Floor", right.name);
            Assert.Equal("Cube", centre.name);
            World.Run(4f);
            Assert.Same(right, dragon.StandingFloor);
            Assert.Equal("Cube", turning.name);
            Assert.Equal("PlayerFloor", playerTile.name);
        }
        finally { GameManager.isFloorRotating = false; }
    }

    [Fact]
    public void ZonesSetTheDragonMovingAttackingAndNoticingBoxes()
    {
        World.Fresh();
        Level.Managers();
        AudioClipCollection clips = Level.Clips();
        GameObject tile = Level.Tile(0f, 0f, 0f);
        NPCCharacterMove dragon = Level.Dragon(clips);
        NPCCharacterMove other = Level.Dragon(clips);
        // The second dragon starts in the IDLE behaviour, whose idle loop its attack is later
        // shown to end.
        ArtOf(other).GetComponent<NPC_AnimationManager>().NPC_Behaviour = NPC_AnimationManager.NPC_PlayerBehaviourStates.IDLE;
        // The second dragon is placed at (20,-1,0), above the tile added at y -2.
        World.Make<MapMakerNew>("MapMaker", m => { m.NpcPlayerPos = new[] { tile.transform.position, new Vector3(20f, -1f, 0f) }; m.NPC_OBJ = new[] { dragon.gameObject, other.gameObject }; });
        Level.Tile(20f, -2f, 0f);
        // The first dragon gets a detect zone 5 ahead and an attack zone 8 ahead. The second gets
        // an attack zone 5 behind.
        Zone(dragon, "NPC_FRONTSIDEPLAYERDETECT", new Vector3(0f, 0f, 5f));
        Zone(dragon, "NPC_FRONTSIDEATTACK", new Vector3(0f, 0f, 8f));
        Zone(other, "NPC_BACKSIDEATTACK", new Vector3(0f, 0f, -5f));
        GameObject player = Walker("Player");
        var box = new GameObject("Box") { tag = "BOX" };
        GameObject boxSide = Walker("Untagged");
        boxSide.transform.SetParent(box.transform, false);
        Host.Step();
        Animation art = ArtOf(dragon);

        // The detect zone makes the dragon play walk. The attack zone then plays attack 1 and idle
        // and turns the mover off, which stays off when the player is seen again.
        player.transform.position = dragon.transform.TransformPoint(new Vector3(0f, 0f, 5f));
        Host.Step();
        Assert.Equal("walk", art.Played[art.Played.Count - 1]);
        Assert.True(dragon.enabled);
        player.transform.position = dragon.transform.TransformPoint(new Vector3(0f, 0f, 8f));
        Host.Step();
        Assert.Equal(new[] { "attack 1", "idle" }, art.Played.GetRange(art.Played.Count - 2, 2));
        Assert.False(dragon.enabled);
        // Seen again after its attack, the dragon stays still.
        player.transform.position = dragon.transform.TransformPoint(new Vector3(0f, 0f, 5f));
        Host.Step();
        Assert.False(dragon.enabled);

        float facing = other.transform.eulerAngles.y;
        // A player behind the idle dragon turns its art 180 degrees about y before it attacks; the
        // angle is compared to 3 decimal places.
        player.transform.position = other.transform.TransformPoint(new Vector3(0f, 0f, -5f));
        Host.Step();
        Assert.Equal((facing + 180f) % 360f, ArtOf(other).transform.eulerAngles.y, 3);
        Assert.Contains("attack 1", ArtOf(other).Played);
        // The attack ended the idle loop that the idle dragon began with.
        World.Run(4.1f);
        Assert.Equal(new[] { "attack 1", "idle" }, ArtOf(other).Played.GetRange(ArtOf(other).Played.Count - 2, 2));

        // Only the box's parent carries the BOX tag, but its untagged child entering the attack
        // zone still sets the private isBoxFriendDetected flag.
        boxSide.transform.position = dragon.transform.TransformPoint(new Vector3(0f, 0f, 8f));
        Host.Step();
        Assert.True((bool)typeof(NPCCharacterMove).GetField("isBoxFriendDetected", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(dragon));

        // The state behaviour is called directly twenty times, and each IdleIndex it sets is
        // between 0 and 2.
        var idle = new DragonRandomIdleAnim();
        Animator animator = new GameObject("IdleDragon").AddComponent<Animator>();
        for (int i = 0; i < 20; i++)
        {
            idle.OnStateEnter(animator, default(AnimatorStateInfo), 0);
            Assert.InRange(animator.GetInteger("IdleIndex"), 0, 2);
        }
    }

    [Fact]
    public void StoneKillsTheDragonAndItsTileIsFreed()
    {
        World.Fresh();
        Level.Managers();
        AudioClipCollection clips = Level.Clips();
        GameObject tile = Level.Tile(0f, 0f, 0f);
        NPCCharacterMove dragon = Level.Dragon(clips);
        // Making the dragon's capsule a trigger lets the stone's kinematic collider raise a
        // trigger contact when moved onto it.
        dragon.GetComponent<CapsuleCollider>().isTrigger = true;
        World.Make<MapMakerNew>("MapMaker", m => { m.NpcPlayerPos = new[] { tile.transform.position }; m.NPC_OBJ = new[] { dragon.gameObject }; });
        GameObject stone = Walker("STONE");
        Host.Step();
        Assert.Equal("NPC_Floor", tile.name);

        // The stone's contact frees the tile back to Cube, plays hit 1 then death with the death
        // sound, and turns the mover off.
        stone.transform.position = dragon.transform.position;
        Host.Step();
        Animation art = ArtOf(dragon);
        Assert.Equal("Cube", tile.name);
        Assert.Equal(new[] { "hit 1", "death" }, art.Played.GetRange(art.Played.Count - 2, 2));
        Assert.Equal("MiniDragonDie", art.GetComponent<AudioSource>().clip.name);
        Assert.False(dragon.enabled);
        // The dragon object stays active until between 3.4 and 3.6 s after the hit.
        World.Run(3.4f);
        Assert.True(dragon.gameObject.activeSelf);
        World.Run(0.2f);
        Assert.False(dragon.gameObject.activeSelf);
    }
}
