/*
 * Adjusts the attached orthographic camera's size once in Awake. It adds an offset chosen from the
 * screen's aspect ratio and stores the rounded ratio in a public static field.
 */
using UnityEngine;
using System;

public class CameraFieldViewController : MonoBehaviour {

	float CameraOrthoSize;

	public static double AspectRatio = 1;

	float originalOrthoSize = 10;

	// Use this for initialization
	void Awake ()
    {
		CameraOrthoSize = transform.GetComponent<Camera> ().orthographicSize;

		SetOrthoSize ();

	}
	
	void Start () {
	
	}

	void Update () {

	}

	public  void SetOrthoSize()
	{
		// Reads the camera's current size rather than the field's default, so the offset is
		// applied on top of whatever the scene set.
		originalOrthoSize = transform.GetComponent<Camera> ().orthographicSize;

		originalOrthoSize += GetRelativeOrthoAdjustmentValue ();

		// If the result is below 1, it is dropped and the camera keeps its size.
		if (originalOrthoSize >= 1) 
		{
			transform.GetComponent<Camera> ().orthographicSize = originalOrthoSize;
		}
	}

	public float GetRelativeOrthoAdjustmentValue()
	{
		// Rounding to two decimals lets the exact comparisons below match. For example, a 3:4
		// screen gives 0.75, so a size of 10 becomes 8.8. Any ratio not listed gets an offset of
		// 0.
		AspectRatio = System.Math.Round (transform.GetComponent<Camera> ().aspect, 2);

        Debug.Log("AspectRatio" + AspectRatio);

        if (AspectRatio == 0.56) {
			
			return 0;
		}
		if (AspectRatio == 0.62) {
			
			return 0;
		}
		if (AspectRatio == 0.7) {
			
			return -0.5f;
		}
		if (AspectRatio == 0.75) {
			
			return -1.2f;
		}
		if (AspectRatio == 0.5) {

			return 1.5f;

		}
		if (AspectRatio == 0.46) {

			return 3;
		}
		if (AspectRatio == 0.67) {

			return -0.5f;
		}
		if (AspectRatio == 0.49) {
			
			return 1.5f;
		}
		if (AspectRatio == 0.6) {
			
			return 0;
		}
		if (AspectRatio == 0.53) {
			
			return 0;
		}

		return 0;
	}
}
