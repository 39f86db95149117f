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

        public Color color { get { return GetColor("_Color"); } set { SetColor("_Color", value); } }
        public void SetColor(string name, Color value) => properties[name] = value;
        public Color GetColor(string name) => properties.TryGetValue(name, out object v) ? (Color)v : Color.white;
        public void SetFloat(string name, float value) => properties[name] = value;
        public float GetFloat(string name) => properties.TryGetValue(name, out object v) ? (float)v : 0f;
    }

    public sealed class MeshRenderer : Renderer { }

    public sealed class SkinnedMeshRenderer : Renderer { }

    public sealed class Mesh : Object
    {
        public Vector3[] vertices = new Vector3[0];
        public Vector3[] normals = new Vector3[0];
        public Bounds bounds;

        /// <summary>The box around the vertices.</summary>
        public void RecalculateBounds()
        {
            if (vertices.Length == 0) { bounds = default(Bounds); return; }
            Vector3 lo = vertices.Aggregate(Vector3.Min), hi = vertices.Aggregate(Vector3.Max);
            bounds = new Bounds((lo + hi) * 0.5f, hi - lo);
        }
    }

    public sealed class MeshFilter : Component
    {
        public Mesh sharedMesh;
        public Mesh mesh { get { return sharedMesh; } set { sharedMesh = value; } }
    }

    public sealed class ParticleSystem : Component
    {
        public bool isPlaying { get; private set; }
        public void Play() => isPlaying = true;
        public void Stop() => isPlaying = false;
    }

    public sealed class ParticleSystemRenderer : Renderer { }
}
