/*
 * Lets the player drag an object tagged PILLAR up and down between two limits, tilting a camera's
 * x angle by the same amount. While the button is held, the pillar moves with the vertical mouse
 * direction. On release it travels on its own to whichever limit lies on its side of the midpoint.
 * At either limit, the position and the camera angle snap to the set values.
 */
using UnityEngine;

public class WallSlider : MonoBehaviour {

	public GameObject CameraObj;
	public GameObject PillarObj;

	private RaycastHit hit;
	public Vector3 MinLimitPos;
	public Vector3 MaxLimitPos;

	public Vector3 MinRot;
	public Vector3 MaxRot;

	float speed = 3f;
	private bool isDestinationReached = true;

	private bool isPillarHit = false;
	private float Relative_Y;

	private Vector3 tempPos;
	private Vector3 tempRot;

	private float PreviousY;

	private bool isRestingBackToPosition = false;

	void Start ()
	{

	}

	void Update () 
	{
		if(InputManager.InputRef.isMouseDragging())
		{
			Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
			if(Physics.Raycast(ray, out hit))
			{
				if(!isPillarHit)
				{
					if (hit.transform.CompareTag ("PILLAR"))
					{
						// Grabbing resets the tracking state. With PreviousY at 0, the first held
						// frame gives Relative_Y = -mouse y, so that frame raises the pillar.
						Relative_Y = 0f;
						PreviousY = 0f;
						isPillarHit = true;
						isDestinationReached = false;
					}
				}
			}
		}
		

		if (Input.GetMouseButton(0) && isPillarHit)
		{
			MovePillar(true);
		}
		if(Input.GetMouseButtonUp(0) && isPillarHit)
		{
			isPillarHit = false;
		}
		// After release this keeps running each frame until MovePillar reaches a limit and sets
		// isDestinationReached.
		if(!isDestinationReached && !isPillarHit)
		{
			MovePillar(false);
		}
	}

	void MovePillar(bool isTouched_)
	{
		tempPos = PillarObj.transform.localPosition;
		tempRot = CameraObj.transform.localEulerAngles;

		if(isTouched_)
		{
			// A mouse moving from y 100 to 105 gives -5 and raises the pillar. A still mouse gives
			// 0 and leaves it in place.
			Relative_Y = PreviousY - Input.mousePosition.y;
		}
		else
		{
			if(!isRestingBackToPosition)
			{
				// On release the direction is chosen once, and the flag stops it being chosen
				// again each frame. The threshold is the limits' midpoint: Min 0 and Max 4 give 2,
				// and at 2 or above the pillar springs up to Max.
				if(tempPos.y >= (MaxLimitPos.y + MinLimitPos.y)/2f)
				{
					Relative_Y = -1f;
				}
				else
				{
					Relative_Y = 1f;
				}
				isRestingBackToPosition = true;
			}
		}


		PreviousY = Input.mousePosition.y;

		if(Relative_Y < 0)
		{
			// Within 0.1 of the max limit, the pillar snaps to it and the camera x to MaxRot.x,
			// which ends the motion. Otherwise both step by speed·deltaTime, which is 3 units per
			// second.
			if(tempPos.y > (MaxLimitPos.y - 0.1))
			{
				tempPos.y = MaxLimitPos.y;
				isDestinationReached = true;
				isRestingBackToPosition = false;
				tempRot.x = MaxRot.x;
			}
			else
			{
				tempPos.y += (Time.deltaTime * speed);
				isRestingBackToPosition = false;
				isDestinationReached = false;
				tempRot.x += (Time.deltaTime * speed);
			}
		}
		if(Relative_Y > 0)
		{
			// The same as above in the other direction: the pillar snaps to the min limit and
			// MinRot.x, or it steps down.
			if(tempPos.y < (MinLimitPos.y + 0.1))
			{
				tempPos.y = MinLimitPos.y;
				isDestinationReached = true;
				isRestingBackToPosition = false;
				tempRot.x = MinRot.x;
			}
			else
			{
				tempPos.y -= (Time.deltaTime * speed);
				isRestingBackToPosition = false;
				isDestinationReached = false;
				tempRot.x -= (Time.deltaTime * speed);
			}
		}

		PillarObj.transform.localPosition = tempPos;
		CameraObj.transform.localEulerAngles = tempRot; 
	}
}
