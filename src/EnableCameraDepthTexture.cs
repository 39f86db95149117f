using UnityEngine;

[ExecuteInEditMode]
public class EnableCameraDepthTexture : MonoBehaviour {
	// Use this for initialization
	void Start () {
		// Makes the camera render a depth texture for shaders that sample it, in edit mode as
		// well.
		GetComponent<Camera> ().depthTextureMode = DepthTextureMode.Depth;
	}
}
