// Stand-in for the engine's rendering state (UnityEngine.Renderer, Mesh, ParticleSystem, ...): state only, nothing is drawn.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
        public Material sharedMaterial;

        /// <summary>This renderer's own copy of its material, made on first use.</summary>
        public Material material
        {
            get
            {
                if (!ownMaterial) { sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial); ownMaterial = true; }
                return sharedMaterial;
            }
            set { sharedMaterial = value; ownMaterial = true; }
        }
        bool ownMaterial;
    }

    public sealed class Material : Object
    {
        readonly Dictionary<string, object> properties;

        public Material() { properties = new Dictionary<string, object>(); }
        public Material(Material source) { name = source.name; properties = new Dictionary<string, object>(source.properties); }

        public void SetColor(string name, Color value) => properties[name] = value;
        public Color GetColor(string name) => properties.TryGetValue(name, out object v) ? (Color)v : Color.white;
        public void SetFloat(string name, float value) => properties[name] = value;
        public float GetFloat(string name) => properties.TryGetValue(name, out object v) ? (float)v : 0f;
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class SkinnedMeshRenderer : Renderer { }

    public sealed class Mesh : Object
    {
        /// <summary>
        /// These fields hand out the arrays themselves, so changing an element changes the mesh.
        /// Unity's Mesh properties return and take copies instead.
        /// </summary>
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public int[] triangles = new int[0];
        public Vector2[] uv = new Vector2[0];
        public Vector2[] uv2 = new Vector2[0];
        public Color[] colors = new Color[0];
        public Bounds bounds;

        /// <summary>The box around the vertices.</summary>
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = default(Bounds); return; }
            Vector3 lo = vertices.Aggregate(Vector3.Min), hi = vertices.Aggregate(Vector3.Max);
            bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
        }

        /// <summary>Each vertex's normal is the normalized sum of the normals of the triangles that use it.</summary>
        public void RecalculateNormals()
        {
            var sums = new Vector3[vertices.Length];
            for (int t = 0; t + 2 < triangles.Length; t += 3)
            {
                Vector3 a = vertices[triangles[t]], b = vertices[triangles[t + 1]], c = vertices[triangles[t + 2]];
                Vector3 face = Vector3.Cross(b - a, c - a).normalized;
                for (int k = 0; k < 3; k++) sums[triangles[t + k]] += face;
            }
            normals = sums.Select(n => n.normalized).ToArray();
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
        /// <summary>
        /// This returns the shared mesh itself. Unity's MeshFilter.mesh makes and returns an
        /// instance of its own.
        /// </summary>
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    /// <summary>Plays until stopped; it emits no particles here, so there is nothing to clear.</summary>
    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }

        System.Collections.Generic.IEnumerable<ParticleSystem> Systems(bool withChildren) =>
            withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };

        public void Play(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) p.isPlaying = true; }
        public void Stop(bool withChildren = true) { foreach (ParticleSystem p in Systems(withChildren)) p.isPlaying = false; }
        public void Clear(bool withChildren = true) { }
        /// <summary>
        /// This is true only while a system is marked as playing. Unity's IsAlive also stays true
        /// after Stop while emitted particles are still alive.
        /// </summary>
        public bool IsAlive(bool withChildren = true) => Systems(withChildren).Any(p => p.isPlaying);
    }

    public sealed class ParticleSystemRenderer : Renderer { }
}
