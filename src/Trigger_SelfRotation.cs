using UnityEngine;

/// <summary>
/// Rotates the gameobject with the specified value
/// Always use full value for RotationSpeed. Eg: 360
/// OnTriggerEnter must happen between Collider and RigidBody. Only one should  have rigidbody.
/// Prefer to use RotationSpeed = 360 for complex rotation where RotationAngle usage in more than 360 degree.
/// </summary>

public class Trigger_SelfRotation : MonoBehaviour {
	
	public GameObject RotatingObj;
	public Vector3 RotatingSingleAxis;
	public float RotationAngle;
	public bool isAntiClockwise;
	public float RotationSpeed;
	public Vector3 TargetRotation;

	private bool isRotationComplete = false;
	private bool isTriggered = false;

	public bool isMultipleRotationAllowed = false;
	float relativeAngleCovered;
	float relativeangle;


	void OnTriggerEnter(Collider ColObj)
	{
		Debug.Log ("Triggered");
		// An entry while a turn is still under way leaves that turn and its target alone.
		if(isTriggered && !isRotationComplete) { return; }
		isTriggered = true;
		// Only the magnitude is kept; direction comes from isAntiClockwise, and the completion
		// check compares it against an angle that only grows.
		RotationAngle = Mathf.Abs(RotationAngle);
		if(isMultipleRotationAllowed)
		{
			// For repeat rotations the target is rebuilt from the current angles on every trigger
			// that starts a turn.
			// Otherwise the TargetRotation set in the inspector is used as it stands.
			SetFinalValue();
		}
	}

	void Update () 
	{
		if(isTriggered && !isRotationComplete)
		{
			if(isAntiClockwise)
			{
				relativeangle = Time.deltaTime * (-1f) * RotationSpeed;
			}
			else
			{
				relativeangle = Time.deltaTime * RotationSpeed;
			}


			// Every axis with a positive component turns by the same angle. A zero or negative
			// component leaves that axis alone.
			if(RotatingSingleAxis.x > 0f)
			{
				RotatingObj.transform.Rotate( new Vector3( relativeangle , 0f , 0f));
			}
			if(RotatingSingleAxis.y > 0f)
			{
				RotatingObj.transform.Rotate( new Vector3( 0f ,relativeangle , 0f));
			}
			if(RotatingSingleAxis.z > 0f)
			{
				RotatingObj.transform.Rotate( new Vector3( 0f , 0f, relativeangle));
			}

			relativeAngleCovered += Mathf.Abs(relativeangle);

			// This stops within one degree of the full angle and snaps to the target, which
			// absorbs the last frame's overshoot. Example: 90 degrees at speed 360 and 60 fps
			// turns 6 degrees a frame and finishes after 15 frames.
			if(Mathf.Abs(relativeAngleCovered) >= RotationAngle - 1f)
			{
				RotatingObj.transform.eulerAngles = TargetRotation;
				// Rounding removes float drift, so later targets start from whole degrees.
				RotatingObj.transform.eulerAngles = new Vector3 ( Mathf.Round(RotatingObj.transform.eulerAngles.x) , Mathf.Round(RotatingObj.transform.eulerAngles.y) , Mathf.Round(RotatingObj.transform.eulerAngles.z));
				isRotationComplete = true;
				relativeangle = 0f;
				relativeAngleCovered = 0f;
				if(isMultipleRotationAllowed)
				{
					// Clearing both flags lets the next trigger start a new turn. Without this the
					// object turns only once.
					isTriggered = false;
					isRotationComplete = false;
				}
			}
		}
	}

	void SetFinalValue()
	{
		if(RotatingSingleAxis.x > 0f)
		{
			if(isAntiClockwise)
			{
				TargetRotation.x = RotatingObj.transform.eulerAngles.x - RotationAngle;
			}
			else
			{
				TargetRotation.x = RotatingObj.transform.eulerAngles.x + RotationAngle;
			}
		}
		if(RotatingSingleAxis.y > 0f)
		{
			if(isAntiClockwise)
			{
				TargetRotation.y = RotatingObj.transform.eulerAngles.y - RotationAngle;
			}
			else
			{
				TargetRotation.y = RotatingObj.transform.eulerAngles.y + RotationAngle;
			}
		}
		if(RotatingSingleAxis.z > 0f)
		{
			if(isAntiClockwise)
			{
				TargetRotation.z = RotatingObj.transform.eulerAngles.z - RotationAngle;
			}
			else
			{
				TargetRotation.z = RotatingObj.transform.eulerAngles.z + RotationAngle;
			}
		}
	}
}
