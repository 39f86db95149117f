// Stand-in for the engine's camera (UnityEngine.Camera): the projection maths for rays and screen points; nothing is drawn.
using System;
using System.Linq;

namespace UnityEngine
{
    [Flags]
    public enum DepthTextureMode { None = 0, Depth = 1, DepthNormals = 2, MotionVectors = 4 }

    public sealed class Camera : Behaviour
    {
        public DepthTextureMode depthTextureMode;
        public bool orthographic;
        public float orthographicSize = 5f;
        public float fieldOfView = 60f;
        public float nearClipPlane = 0.3f;
        public Color backgroundColor;

        /// <summary>The enabled camera tagged MainCamera.</summary>
        public static Camera main =>
            Host.Active().Where(g => g.CompareTag("MainCamera")).Select(g => g.GetComponent<Camera>()).FirstOrDefault(c => c != null && c.enabled);

        /// <summary>
        /// Read-only here and always the screen's ratio; Unity's aspect can also be set.
        /// </summary>
        public float aspect => (float)Screen.width / Screen.height;

        float HalfHeight(float depth) => orthographic ? orthographicSize : depth * (float)Math.Tan(fieldOfView * Mathf.Deg2Rad / 2f);

        /// <summary>The view-space point for a screen point at the given depth.</summary>
        Vector3 ViewPoint(Vector3 screen, float depth)
        {
            float h = HalfHeight(depth);
            // Spans the whole screen; Unity spans the camera's pixel rect, which is the whole
            // screen only for the default viewport.
            return new Vector3((2f * screen.x / Screen.width - 1f) * h * aspect, (2f * screen.y / Screen.height - 1f) * h, depth);
        }

        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 near = ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane));
            return new Ray(near, orthographic ? transform.forward : (near - transform.position).normalized);
        }

        public Vector3 ScreenToWorldPoint(Vector3 position) =>
            transform.position + transform.rotation * ViewPoint(position, position.z);

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 v = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float h = HalfHeight(v.z);
            return new Vector3((v.x / (h * aspect) + 1f) / 2f * Screen.width, (v.y / h + 1f) / 2f * Screen.height, v.z);
        }
    }
}
