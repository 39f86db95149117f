/*
 * Makes the child quads of a camera fill its view. Start gathers every transform under the camera
 * except the camera's own into quads, and Update rescales them each frame, so Start must run
 * first. An orthographic camera sizes all quads from orthographicSize and the screen aspect. A
 * perspective camera turns each quad toward itself and pushes it past the near clip plane. It then
 * sizes the quad to the frustum at that quad's distance.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(Camera))]
[ExecuteInEditMode]
public class CameraOverlay : MonoBehaviour {

	private List<Transform> quads;

	private void Start () {
        var quadTransforms = gameObject.GetComponentsInChildren<Transform>();

        if (quadTransforms.Length > 0) {
            foreach (var quad in quadTransforms) {
                // GetComponentsInChildren also returns the object's own transform and descendants
                // at any depth, so only the camera itself is skipped here.
                if (quad != transform) {
                    if (quads == null)
                    {
                        quads = new List<Transform>();
                    }
                    quads.Add(quad);
                }
            }
        }

		// quads stays null when the camera has no children, and Update checks the same null and
		// does nothing.
		if( (quads == null) || !GetComponent<Camera>() ) {
			Debug.Log("This script must be attached to Camera. Camera must have at least one Quad Transform as a child");
			return;
		}
	}

    private void Update() {
        if (GetComponent<Camera>() && (quads != null)) {
            if (GetComponent<Camera>().orthographic) {
                var aspectRatio = (float)Screen.width / (float)Screen.height;
                // An orthographicSize of 5 gives a height of 10, and on a 1920x1080 screen a width
                // of about 17.78.
                var height = GetComponent<Camera>().orthographicSize * 2;
                var size = new Vector3(height * aspectRatio, height, 0f);

                foreach (var quad in quads) {
                    quad.localScale = new Vector3(size.x, size.y, 1f);
                }
            }
            else {
                foreach (var quad in quads) {
                    var distance = Vector3.Distance(quad.position, GetComponent<Camera>().transform.position);
                    quad.LookAt(GetComponent<Camera>().transform);
                    // A quad nearer than the near clip plane would be clipped, so it is moved away from
                    // the camera (its forward now points at the camera) and its distance is measured again.
                    if (distance < GetComponent<Camera>().nearClipPlane) {
                        var translationVector = 1.1f * GetComponent<Camera>().nearClipPlane * quad.forward;
                        quad.Translate(-translationVector, Space.World);
                        distance = Vector3.Distance(quad.position, GetComponent<Camera>().transform.position);
                    }

                    // The frustum height at distance d is 2·d·tan(fov/2). A 60 degree view at d =
                    // 10 gives about 11.55, and aspect 16/9 then gives a width of about 20.5.
                    var height = Mathf.Tan(GetComponent<Camera>().fieldOfView * Mathf.Deg2Rad * 0.5f) * distance * 2;
                    var width = height * GetComponent<Camera>().aspect;

                    quad.localScale = new Vector3(width, height, 1f);
                }
            }
        }
    }
}
