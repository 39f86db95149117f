/*
 * Moves a tile either instantly or by a timed linear slide to a new y. Update advances the slide
 * each frame and snaps the tile to the end point once the full time has passed.
 */
using UnityEngine;

public class Tile : MonoBehaviour 
{
	private bool isLerping ;
	 private float timeSinceStarted;
 	 private float percentageComplete;
	 private float _timeStartedLerping;
	 private Vector3 SourceTempPos,FinalTempPos;
	 private float TotalTravelTime=1.0f;
	
	void Start() 
	{
	
	}
	
	// Update is called once per frame
	void Update() 
	{
		if(isLerping)
		{
			 float timeSinceStarted = Time.time - _timeStartedLerping;
 			 float percentageComplete = timeSinceStarted / TotalTravelTime;
			 transform.position  = Vector3.Lerp(SourceTempPos, FinalTempPos, percentageComplete);
 			 if (percentageComplete >= 1.0f)
			 {
				transform.position  = FinalTempPos;
			 	isLerping = false;
			 }
		}		
	}	
	
	public void SetTilePosition(Vector3 FinalPos_) 
	{
		transform.position  = FinalPos_;
	}
	
	public void TranslateTilePosition(float Duration_,float FinalY_) 
	{
        _timeStartedLerping = Time.time;
		isLerping = true;
		// Each tile's travel time is randomized to within 0.9 s of the duration, so with 4 s the
		// tiles land between 3.1 and 4.9 s after the call, staggered.
		TotalTravelTime = Random.Range(Duration_-0.9f,Duration_+0.9f);
		SourceTempPos = this.transform.position;
		FinalTempPos  =this.transform.position;
		FinalTempPos.y = FinalY_;		
	}
}
