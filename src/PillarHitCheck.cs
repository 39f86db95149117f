using UnityEngine;

//MAKE PILLAR RESPOND TO AS SOON AS ON HIT NOT AFTER NEXT FRAME JUST ADD SOME CHECKS AND BALANCES
public class PillarHitCheck : MonoBehaviour {

	//Raycasting
	RaycastHit hit;

	bool isPillarAlreadyHit=false;
	bool isPillarTouched = false;

	
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		

		//USE THIS TO CHECK OBJECT FROM FIRST TOUCH
		if(!isPillarAlreadyHit && Input.GetMouseButtonDown(0)){

			Ray MyRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			if(Physics.Raycast(MyRay, out hit))
			{

				//IF HIT OBJECT IS PILLAR _ VERTICAL
				if(hit.transform.GetComponentInParent<PillarSlider>()!=null){isPillarTouched=true;}
				//IF HIT OBJECT IS PILLAR _ HORIZONTAL
				if(hit.transform.GetComponentInParent<PillarSliderHorizontal>()!=null){isPillarTouched=true;}

			}
			
			
		}



		//CHECK DINAMICALLY FOR EACH OBJECT ENTERING FROM TOUCH POSITION
		if(isPillarTouched && InputManager.InputRef.isMouseDragging()){

			//RETURN HIT GAMEOBJECT INFO AND SALVAGE NECESSARY COMPONENTS FROM IT
			Ray MyRay = Camera.main.ScreenPointToRay(Input.mousePosition);
			
			if(Physics.Raycast(MyRay, out hit))
			{
				
				//IF HIT OBJECT IS PILLAR _ VERTICAL
				if(hit.transform.GetComponentInParent<PillarSlider>()!=null){

					hit.transform.GetComponentInParent<PillarSlider>().SetIsPillarHit(true);
					// After the first slider is hit, no further press checks run until release.
					isPillarAlreadyHit = true;
				}
				//IF HIT OBJECT IS PILLAR _ HORIZONTAL
				if(hit.transform.GetComponentInParent<PillarSliderHorizontal>()!=null){

					hit.transform.GetComponentInParent<PillarSliderHorizontal>().SetIsPillarHit(true);
					isPillarAlreadyHit = true;
				}


			}


		}


		// Releasing the button clears both flags for the next touch.
		if (Input.GetMouseButtonUp (0)) {

			isPillarAlreadyHit=false;
			isPillarTouched = false;
		}



	}
	

}
