using UnityEngine;

public class FrameRate : MonoBehaviour {
	void Start () {
		// Requests 60 fps instead of the platform default.
		Application.targetFrameRate = 60;
	}
	
	// Update is called once per frame
	void Update () {
	}
}
