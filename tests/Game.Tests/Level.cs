using System;
using UnityEngine;

/// <summary>Builds a level the way its scene holds it: managers, a camera looking down, floor tiles, the player.</summary>
static class Level
{
    public static GameManager Managers()
    {
        World.Make<SaveManager>("SaveManager");
        World.Make<GameAnalyticsScript>("Analytics");
        World.Make<InputManager>("InputManager");
        World.Make<LevelSelectionManager>("LevelSelection", l => l.SSFPrefab = FaderPrefab());
        return World.Make<GameManager>("GameManager");
    }

    public static GameObject FaderPrefab()
    {
        var holder = new GameObject("Prefabs");
        holder.SetActive(false);
        var fader = new GameObject("Fader") { tag = "SceneFader" };
        fader.transform.SetParent(holder.transform);
        fader.AddComponent<SimpleSceneFader>();
        return fader;
    }

    /// <summary>An orthographic main camera straight above the middle of the level.</summary>
    public static Camera MainCamera(Vector3 over)
    {
        var go = new GameObject("Main Camera") { tag = "MainCamera" };
        Camera camera = go.AddComponent<Camera>();
        camera.orthographic = true;
        camera.orthographicSize = 6f;
        go.transform.position = over + new Vector3(0f, 20f, 0f);
        go.transform.eulerAngles = new Vector3(90f, 0f, 0f);
        return camera;
    }

    public static GameObject Tile(float x, float y, float z, string name = "Cube")
    {
        var go = new GameObject(name) { tag = "Floor" };
        go.AddComponent<BoxCollider>();
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    /// <summary>A slope tile: its name starts with S, and its mesh keeps its face normal at index 10.</summary>
    public static GameObject Slope(float x, float y, float z, Vector3 normal)
    {
        var normals = new Vector3[11];
        normals[10] = normal;
        GameObject go = Tile(x, y, z, "Slope");
        go.AddComponent<MeshFilter>().mesh = new Mesh { normals = normals };
        return go;
    }

    /// <summary>Floor tiles at y 0 wherever the row's character is '#'; rows run along z, characters along x.</summary>
    public static GameObject[,] Floor(params string[] rows)
    {
        var tiles = new GameObject[rows[0].Length, rows.Length];
        for (int z = 0; z < rows.Length; z++)
            for (int x = 0; x < rows[z].Length; x++)
                if (rows[z][x] == '#') tiles[x, z] = Tile(x, 0, z);
        return tiles;
    }

    public static AudioClipCollection Clips()
    {
        var names = Enum.GetValues(typeof(AudioClipCollection.ClipName));
        return World.Make<AudioClipCollection>("Clips", c =>
        {
            c.Clips = new AudioClip[names.Length];
            for (int i = 0; i < names.Length; i++) c.Clips[i] = new AudioClip { name = names.GetValue(i).ToString() };
        });
    }

    /// <summary>Adds an AudioSource and a PlayAudio playing from the clip collection; the object is left inactive.</summary>
    public static PlayAudio Sound(GameObject go, AudioClipCollection clips)
    {
        go.AddComponent<AudioSource>();
        PlayAudio play = go.AddComponent<PlayAudio>();
        play.ClipCollection = clips;
        return play;
    }

    /// <summary>The player ("Player", tagged Player) with its art (Animator) and shadow; placed by a MapMakerNew.</summary>
    public static MoveCharacter Player<T>(string name = "Player") where T : MoveCharacter
    {
        var go = new GameObject(name) { tag = "Player" };
        go.SetActive(false);
        go.AddComponent<CapsuleCollider>();
        go.AddComponent<Rigidbody>().isKinematic = true;
        T move = go.AddComponent<T>();
        move.PlayerArtObj = new GameObject("PlayerArt");
        move.PlayerArtObj.AddComponent<Animator>();
        move.PlayerArtObj.transform.SetParent(go.transform, false);
        move.ShadowArtObj = new GameObject("Shadow");
        move.ShadowArtObj.transform.SetParent(go.transform, false);
        go.SetActive(true);
        return move;
    }

    /// <summary>A mini dragon: its mover, its manager child and its art with the legacy Animation.</summary>
    public static NPCCharacterMove Dragon(AudioClipCollection clips)
    {
        var go = new GameObject("Dragon") { tag = "NPC" };
        go.SetActive(false);
        go.AddComponent<CapsuleCollider>();
        var art = new GameObject("DragonArt");
        art.transform.SetParent(go.transform, false);
        art.AddComponent<Animation>();
        Sound(art, clips);
        NPC_AnimationManager animation = art.AddComponent<NPC_AnimationManager>();
        animation.NPC_Behaviour = NPC_AnimationManager.NPC_PlayerBehaviourStates.GROUNDED;
        animation.NPC_ShadowArtObj = new GameObject("DragonShadow");
        var manager = new GameObject("DragonManager");
        manager.transform.SetParent(go.transform, false);
        manager.AddComponent<NPC_Manager>().NPCArtObj = art;
        NPCCharacterMove move = go.AddComponent<NPCCharacterMove>();
        move.NPC_MANAGER = manager;
        go.SetActive(true);
        return move;
    }

    public static MapMakerNew Map(MoveCharacter player, Vector3 playerTile, Camera camera, Action<MapMakerNew> set = null) =>
        World.Make<MapMakerNew>("MapMaker", m =>
        {
            m.MainPlayerObj = player.gameObject;
            m.MapPlayerPos = playerTile;
            m.MainCameraObj = camera.gameObject;
            m.NpcPlayerPos = new Vector3[0];
            m.NPC_OBJ = new GameObject[0];
            set?.Invoke(m);
        });

    /// <summary>A level: the managers, floor tiles (see Floor), a camera over the given point, the player on tile (0,0).</summary>
    public static MoveCharacter Stage(Vector3 over, out GameObject[,] tiles, params string[] rows)
    {
        Managers();
        tiles = Floor(rows);
        Camera camera = MainCamera(over);
        MoveCharacter player = Player<MoveCharacter>();
        Map(player, tiles[0, 0].transform.position, camera);
        return player;
    }

    /// <summary>Presses and releases the pointer over a world point, a frame each.</summary>
    public static void Tap(Vector3 world)
    {
        Vector3 screen = Camera.main.WorldToScreenPoint(world);
        Host.Mouse(screen, true);
        Host.Step();
        Host.Mouse(screen, false);
        Host.Step();
    }

    public static void Drag(Vector3 from, Vector3 to)
    {
        Host.Mouse(Camera.main.WorldToScreenPoint(from), true);
        Host.Step();
        Host.Mouse(Camera.main.WorldToScreenPoint(to), true);
        Host.Step();
        Host.Mouse(Camera.main.WorldToScreenPoint(to), false);
        Host.Step();
    }

    /// <summary>Presses over a world point, then drags round it, a step a frame, counter-clockwise on screen.</summary>
    public static void DragAround(Vector3 world, int frames, float radius = 100f, float stepDegrees = 5f)
    {
        Vector3 center = Camera.main.WorldToScreenPoint(world);
        Host.Mouse(center, true);
        Host.Step();
        for (int i = 1; i <= frames; i++)
        {
            float a = (10f + i * stepDegrees) * Mathf.Deg2Rad;
            Host.Mouse(center + new Vector3(-(float)System.Math.Sin(a), (float)System.Math.Cos(a), 0f) * radius, true);
            Host.Step();
        }
        Host.Mouse(center, false);
        Host.Step();
    }

    /// <summary>Presses at a screen point, drags along screen x a step a frame, then releases.</summary>
    public static void DragScreenX(Vector3 screen, float pixelsPerFrame, int frames)
    {
        Host.Mouse(screen, true);
        Host.Step();
        for (int i = 0; i < frames; i++)
        {
            screen.x += pixelsPerFrame;
            Host.Mouse(screen, true);
            Host.Step();
        }
        Host.Mouse(screen, false);
        Host.Step();
    }

    public static void TapTile(GameObject tile) => Tap(tile.transform.position + new Vector3(0f, 0.5f, 0f));
}
