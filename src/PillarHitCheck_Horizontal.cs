/*
 * While the mouse drags, raycasts from the cursor and marks the first horizontal pillar hit; a
 * flag then blocks further marks until the button is released.
 */
using UnityEngine;

public class PillarHitCheck_Horizontal : MonoBehaviour {

	//Raycasting
	RaycastHit hit;
	
	bool isPillarAlreadyHit=false;

	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		
		if(!isPillarAlreadyHit && InputManager.InputRef.isMouseDragging()){
			Ray MyRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			if(Physics.Raycast(MyRay, out hit))
			{
				
				if(hit.transform.GetComponentInParent<PillarSliderHorizontal>()!=null){

					hit.transform.GetComponentInParent<PillarSliderHorizontal>().SetIsPillarHit(true);
					isPillarAlreadyHit = true;
				}

			}
			
			
		}
		
		
		// Releasing the button rearms the check for the next drag.
		if (Input.GetMouseButtonUp (0)) {
			
			isPillarAlreadyHit=false;
		}
		
		
		
	}
	

}
