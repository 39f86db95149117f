/*
 * Checks effect and editor helper scripts on a fresh World: the ocean mesh, particle objects that
 * remove or switch themselves off once all their systems stop, a parent that goes with its last
 * child, the thread fix, the demo mover, click toggle and depth switch, and the edit-mode snapping
 * and tidying helpers. Each test calls World.Fresh first, drives frames with World.Run or
 * Host.Step, then reads plain object state.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class EffectsTests
{
    [Fact]
    public void OceanIsAFlatShadedThirtyByThirtyPlane()
    {
        World.Fresh();
        Mesh ocean = Torletia.OceanCreator.createOcean();
        // 5400 is 30 × 30 cells, each two triangles of three vertices of their own; since no
        // vertex is shared, the index list is simply 0 to 5399 in order.
        Assert.Equal(5400, ocean.vertices.Length);
        Assert.Equal(Enumerable.Range(0, 5400), ocean.triangles);
        Assert.All(ocean.normals, n => World.Near(Vector3.up, n));
        Assert.All(ocean.colors, c => { Assert.InRange(c.r, 0f, 1f); Assert.Equal(0f, c.g); Assert.Equal(0f, c.b); });
        // More than 100 distinct red values shows the tint varies across the surface rather than
        // being one colour.
        Assert.True(ocean.colors.Select(c => c.r).Distinct().Count() > 100);
        // The bounds run from -15 to 15 on x and z at height 0, so the plane is 30 units wide and
        // centred on the origin.
        World.Near(new Vector3(-15f, 0f, -15f), ocean.bounds.min);
        World.Near(new Vector3(15f, 0f, 15f), ocean.bounds.max);
    }

    /// <summary>
    /// The object is assembled inactive and switched on only at the end, so the auto-destruct
    /// component starts with both the parent and the Sparks child systems already playing; the
    /// child is handed back so the test can stop it on its own.
    /// </summary>
    static GameObject Effect(bool onlyDeactivate, out ParticleSystem child)
    {
        var go = new GameObject("Effect");
        go.SetActive(false);
        go.AddComponent<ParticleSystem>().Play();
        var sub = new GameObject("Sparks");
        sub.transform.SetParent(go.transform, false);
        child = sub.AddComponent<ParticleSystem>();
        child.Play();
        go.AddComponent<CFX_AutoDestructShuriken>().OnlyDeactivate = onlyDeactivate;
        go.SetActive(true);
        return go;
    }

    [Fact]
    public void FinishedParticlesAndEmptyParentsGoAway()
    {
        World.Fresh();
        GameObject effect = Effect(false, out ParticleSystem sparks);
        GameObject kept = Effect(true, out ParticleSystem keptSparks);
        World.Run(1.1f);
        Assert.False(effect == null);
        // Stop(false) halts only the parent system, so the still-playing Sparks child must keep
        // the object alive.
        effect.GetComponent<ParticleSystem>().Stop(false);
        World.Run(0.6f);
        Assert.False(effect == null);
        sparks.Stop();
        kept.GetComponent<ParticleSystem>().Stop();
        World.Run(0.6f);
        // Unity's overloaded == makes a destroyed object compare equal to null, which is how
        // removal is detected here; the OnlyDeactivate one survives but is switched off.
        Assert.True(effect == null);
        Assert.False(kept == null);
        Assert.False(kept.activeSelf);

        var parent = new GameObject("Holder");
        var child = new GameObject("Child");
        child.transform.SetParent(parent.transform, false);
        parent.AddComponent<CFX_AutodestructWhenNoChildren>();
        Host.Step();
        Assert.False(parent == null);
        // Object.Destroy takes effect at the end of the frame, so two steps pass before the holder
        // is expected gone.
        Object.Destroy(child);
        Host.Step();
        Host.Step();
        Assert.True(parent == null);
    }

    [Fact]
    public void ThreadFixRestartsChildSystemsAFrameLater()
    {
        World.Fresh();
        var go = new GameObject("Fix");
        go.SetActive(false);
        var sub = new GameObject("Sub");
        sub.transform.SetParent(go.transform, false);
        ParticleSystem system = sub.AddComponent<ParticleSystem>();
        system.Play();
        go.AddComponent<CFX_ShurikenThreadFix>();
        go.SetActive(true);
        // Right after activation the child system is not playing; it only plays again after two
        // frames.
        Assert.False(system.isPlaying);
        Host.Step();
        Host.Step();
        Assert.True(system.isPlaying);
    }

    [Fact]
    public void DemoMovesClickTogglesAndCameraDepthIsAsked()
    {
        World.Fresh();
        Camera camera = Level.MainCamera(Vector3.zero);
        CFX_Demo_Translate mover = World.Make<CFX_Demo_Translate>("Mover", m => { m.speed = 4f; m.rotation = Vector3.zero; m.axis = Vector3.forward; });
        World.Run(1f);
        // Speed 4 along forward for one second gives (0, 0, 4).
        World.Near(new Vector3(0f, 0f, 4f), mover.transform.position);

        var clickable = new GameObject("Clickable");
        clickable.transform.position = new Vector3(2f, 0f, 2f);
        clickable.AddComponent<BoxCollider>();
        MeshRenderer renderer = clickable.AddComponent<MeshRenderer>();
        clickable.AddComponent<DisableRendererOnMouseDown>();
        Level.Tap(clickable.transform.position);
        Assert.False(renderer.enabled);
        Level.Tap(clickable.transform.position);
        Assert.True(renderer.enabled);
        Level.Tap(new Vector3(-4f, 0f, -4f));
        Assert.True(renderer.enabled);

        World.Make<EnableCameraDepthTexture>("Depth", d => d.gameObject.AddComponent<Camera>());
        Host.Step();
        Assert.Equal(DepthTextureMode.Depth, GameObject.Find("Depth").GetComponent<Camera>().depthTextureMode);
    }

    [Fact]
    public void EditorHelpersSnapGatherAndSwitchObjects()
    {
        World.Fresh();
        Application.isPlaying = false;
        EditModeGridSnap snap = World.Make<EditModeGridSnap>("Snapped");
        snap.transform.localPosition = new Vector3(1.3f, 0.2f, -0.8f);
        Host.Step();
        // (1.3, 0.2, -0.8) becoming (1.5, 0, -1) fits rounding each axis to the nearest 0.5 while
        // not playing; disabling the component stops this, and play mode leaves positions alone.
        Assert.Equal(new Vector3(1.5f, 0f, -1f), snap.transform.localPosition);
        World.Make<EditModeGridSnapOperations>("SnapOps").EditModesStatusOperation(false);
        Assert.False(snap.enabled);
        snap.transform.localPosition = new Vector3(1.3f, 0f, 0f);
        Host.Step();
        Assert.Equal(1.3f, snap.transform.localPosition.x);
        GameObject.Find("SnapOps").GetComponent<EditModeGridSnapOperations>().EditModesStatusOperation(true);
        Host.Step();
        Assert.Equal(1.5f, snap.transform.localPosition.x);
        Application.isPlaying = true;
        snap.transform.localPosition = new Vector3(1.3f, 0f, 0f);
        Host.Step();
        Assert.Equal(1.3f, snap.transform.localPosition.x);

        var root = new GameObject("Root");
        var looseCube = new GameObject("Cube (12)");
        looseCube.AddComponent<MeshRenderer>();
        looseCube.AddComponent<BoxCollider>();
        var taggedCube = new GameObject("Cube (13)") { tag = "Floor" };
        taggedCube.AddComponent<MeshRenderer>();
        taggedCube.AddComponent<BoxCollider>();
        var plainCube = new GameObject("Cube (14)");
        OptimizationOperations ops = World.Make<OptimizationOperations>("Optimizer", o => o.RootObj = root);
        // Only the untagged cube with a renderer and collider is moved under RootObj; the
        // Floor-tagged cube and the bare cube stay at the top.
        ops.TransferUnderROOT();
        Assert.Same(root.transform, looseCube.transform.parent);
        Assert.Null(taggedCube.transform.parent);
        Assert.Null(plainCube.transform.parent);

        var untagged = new GameObject("Decor");
        untagged.transform.SetParent(ops.transform, false);
        var tagged = new GameObject("Path") { tag = "Floor" };
        tagged.transform.SetParent(ops.transform, false);
        ops.DisableUntaggedOBJ();
        Assert.False(untagged.activeSelf);
        Assert.True(tagged.activeSelf);
        ops.EnableUntaggedOBJ();
        Assert.True(untagged.activeSelf);

        World.Make<ColliderButton>("Colliders").DeleteColliders();
        // The collider is left on the untagged cube but disabled; the Floor-tagged cube's stays
        // enabled.
        Assert.False(looseCube.GetComponent<BoxCollider>().enabled);
        Assert.True(taggedCube.GetComponent<BoxCollider>().enabled);
    }
}
