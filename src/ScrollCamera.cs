using UnityEngine;

/// <summary>
/// Drags the attached transform horizontally with the mouse, plus a speed-based glide that decays
/// by drag each frame.
/// </summary>
public class ScrollCamera : MonoBehaviour 
{
	float startTime, endTime;
	Vector3 startPos, EndPos;
	float speed = 0;
	float z;
	Vector3 hit_position = Vector3.zero;
    Vector3 current_position = Vector3.zero;
    Vector3 camera_position = Vector3.zero;
	public float orthoZoomSpeed = 0.5f;
    public Transform map;
	Vector3 TempPos;
	
	void Update()
	{
    		if (Input.GetMouseButton(0))
            {
                current_position = Input.mousePosition;
                speed = 50f;
            }
            if (Input.GetMouseButtonDown(0))
            {
                startTime = Time.time;
                startPos = Input.mousePosition;
                hit_position = Input.mousePosition;
                camera_position = map.position;
                LastDrag = Input.mousePosition.x;
                speed = 50f;
            }
            if (Input.GetMouseButtonUp(0))
            {
                // Speed on release is average pixels per second over the whole press; a
                // press that took no time gives no glide.
                endTime = Time.time - startTime;
                EndPos = Input.mousePosition;
                speed = endTime > 0 ? (Vector3.Distance(startPos, EndPos)) / endTime : 0;
            }
            // Uses the map's y as the screen-to-world depth for both points, so the drag direction
            // is measured at the map's distance from the camera.
            current_position.z = hit_position.z = camera_position.y;
            Vector3 direction = Camera.main.ScreenToWorldPoint(current_position) - Camera.main.ScreenToWorldPoint(hit_position);
            direction *=-1f;
			Debug.Log("speed : "+ speed + "factor" + factor +":::  "+direction.normalized.x);
            transform.Translate(direction.normalized * speed * factor * Time.deltaTime);
			if(Input.GetMouseButton(0))
			{
				TempPos = transform.localPosition;
				if(direction.normalized.x > 0)
				{
					// Moves by the raw pixel change since the last frame; LastDrag holds the
					// previous frame's x, and on the first frame of a drag the press's x.
					TempPos.x +=Mathf.Abs(LastDrag - Input.mousePosition.x);
				}
				else
				{
					TempPos.x -=Mathf.Abs(LastDrag - Input.mousePosition.x);
				}
				
				transform.localPosition = TempPos;
				
				LastDrag = Input.mousePosition.x;
			}
			
            // Speed can drop below zero for one frame before being clamped to zero on the next.
            if (speed >0)
                speed -= drag;
            else if (speed <0)
                speed = 0;
	}
	
	private float LastDrag;
	
	public float drag = 20.0f;
	public float factor = 1.05f;
}
