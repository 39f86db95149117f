/*
 * Moves the object back and forth along its speed vector, also in edit mode. It turns around each
 * time it has travelled maxMovement from the last turning point.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CubeMover : MonoBehaviour {

	public float  xSpeed, ySpeed, zSpeed;
	public float maxMovement = 10f;
	private Vector3 startPos = Vector3.zero;
	private bool forward = true;
	void Start()
	{
		startPos = this.transform.position;
	}
	void Update () 
	{
		Vector3 temp = this.transform.position;
		temp.x += xSpeed * Time.deltaTime * (forward ? 1 : -1);
		temp.y += ySpeed * Time.deltaTime * (forward ? 1 : -1);
		temp.z += zSpeed * Time.deltaTime * (forward ? 1 : -1);
		this.transform.position = temp;
		// startPos resets at every turn, so each leg is measured anew and may pass maxMovement by
		// one frame's step.
		if(Vector3.Distance(startPos, temp) >= maxMovement)
		{
			forward = !forward;
			startPos = this.transform.position;
		}

	}
}
