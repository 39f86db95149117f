// Stand-in for the engine's rendering state (UnityEngine.Renderer, Mesh, ParticleSystem, ...): state only, nothing is drawn.
using System.Linq;

namespace UnityEngine
{
    public class Renderer : Component
    {
        public bool enabled = true;
    }

    public sealed class MeshRenderer : Renderer { }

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
