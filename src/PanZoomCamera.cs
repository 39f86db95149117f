using UnityEngine;

/// <summary>
/// Lerps a camera's position and orthographic size to targets over TotalTravelTime, started from
/// events, from TestNow, or from the overload calls.
/// </summary>
public class PanZoomCamera : MonoBehaviour
{

	private GameObject CameraObject;

	public float TargetOrthoSize = 8f;
	public float TotalTravelTime = 1f;
	public Vector3 CameraTargetPanPosition;
	private Vector3 CameraSourcePosition;
	private float OriginalOrthoSize;
	public bool TestNow = false;

	UnityEngine.Events.UnityAction TempListener;
	public string ZoomOnlyEventNameToListen;


	UnityEngine.Events.UnityAction TempListener1;
	public string ZoomLerpEventNameToListen;


	private float timeSinceStarted;
	private float percentageComplete;
	private bool isLerping = false;
	private bool isStartingNow = false;

	Vector3 SourceTempPos;
	Vector3 FinalTempPos;

	float SourceOrthoSize;
	float FinalOrthoSize;



	public static PanZoomCamera PanZoomCameraRef;


	public bool isZoomOnly = false;
	private float shakeDuration = 4f;
	public float originalShakeDuration;
	public float shakeAmount = 0.05f;
	public float decreaseFactor = 1f;
	bool isCameraShaking = false;
	float _timeStartedLerping;


	Vector3 originalPos;

	void Awake(){

		PanZoomCameraRef = this;
		TempListener = new UnityEngine.Events.UnityAction (ZoomOnlyFuntion);
		TempListener1 = new UnityEngine.Events.UnityAction (ZoomLerpFuntion);



	}

	// Use this for initialization
	void Start ()
	{
		if (CameraObject == null) {

			CameraObject = this.gameObject;
			if (MainMenuMapMakerNew.MainMenuMapMakerNewRef != null) {
				CameraObject = MainMenuMapMakerNew.MainMenuMapMakerNewRef.CameraObj;
			}

			// When both map makers exist, the MapMakerNew camera wins because it is checked last.
			if (MapMakerNew.MapMakerRef != null) {
				CameraObject = MapMakerNew.MapMakerRef.MainCameraObj;
			}
		




		}



		if (TestNow) {
			isStartingNow = true;
		}

		// Stored targets include the offset from a CameraFieldViewController on this object, when
		// there is one.
		TargetOrthoSize = GetFinalOrthoSize(TargetOrthoSize);




	}

	void OnEnable() {
		EventManager.StartListening(ZoomOnlyEventNameToListen, TempListener);
		EventManager.StartListening(ZoomLerpEventNameToListen, TempListener1);
	}

	void OnDisable(){
		EventManager.StopListening (ZoomOnlyEventNameToListen, TempListener);
		EventManager.StopListening (ZoomLerpEventNameToListen, TempListener1);
	}

	
	void OnTriggerEnter( Collider ColObj){
		

		
	}

	public void ZoomOnlyFuntion() {
		ZoomOnlyCamera();
	}

	public void ZoomLerpFuntion() {
		ZoomPanCamera ();
	}

	// Update is called once per frame
	void Update (){

		// A new request is taken up only after any current lerp ends, so a request made mid-lerp
		// waits until then.
		if (!isLerping && isStartingNow) {
			
			isStartingNow = false;
			
			SourceTempPos = CameraObject.GetComponent<Camera> ().transform.position;
			FinalTempPos = CameraTargetPanPosition;
			
			SourceOrthoSize = CameraObject.GetComponent<Camera> ().orthographicSize;
			FinalOrthoSize = TargetOrthoSize;
			
			//Time.time maintains a value of the number of seconds since the game started. 
			//Its value is changed between frames of your game, hence it is a way to check the progress of time between frames.
			_timeStartedLerping = Time.time;

			// The rest point that a zoom-only shake offsets from and comes back to.
			originalPos = CameraObject.GetComponent<Camera>().transform.localPosition;
			
			isLerping = true;
			
		
		}


		if (isLerping) {
			
			// How long has it been since I started lerping?
			float timeSinceStarted = Time.time - _timeStartedLerping;
			// What's the percent complete? (timeSinceStarted / lerpTime)
			float percentageComplete = timeSinceStarted / TotalTravelTime;

		
			if(!isZoomOnly){
				CameraObject.GetComponent<Camera>().transform.position = Vector3.Lerp(SourceTempPos, FinalTempPos, percentageComplete);
			}


			if(isCameraShaking){ShakeCamera();}


			CameraObject.GetComponent<Camera>().orthographicSize = Mathf.Lerp(SourceOrthoSize, FinalOrthoSize, percentageComplete);
			
			if (percentageComplete >= 1.0f) {
				
				if(!isZoomOnly){
					CameraObject.GetComponent<Camera>().transform.position = FinalTempPos;
				}
				else if(isCameraShaking){
					CameraObject.GetComponent<Camera>().transform.localPosition = originalPos;
				}


				// The lerp ends exactly on the target size.
				CameraObject.GetComponent<Camera>().orthographicSize = FinalOrthoSize;
				// A request made during the lerp stays pending and starts on the next frame.
				isLerping = false;
				
			}
			
		}
		




	}


	void ShakeCamera(){
	
		if (shakeDuration > 0)
		{
			// A pan shake offsets from this frame's lerped position; a zoom-only shake from the rest
			// point taken when the lerp began.
			if(!isZoomOnly){originalPos = CameraObject.GetComponent<Camera>().transform.localPosition;}
			CameraObject.GetComponent<Camera>().transform.localPosition = (originalPos + ((Random.insideUnitSphere * shakeAmount)));
			shakeDuration -= Time.deltaTime * decreaseFactor;
		}
		else 
		{
			shakeDuration = 0f;
		}



	}
	

	public void ZoomPanCamera(){
		
		isStartingNow = true;
		isZoomOnly = false; 
		
	}

	public void ZoomOnlyCamera(){
		
		isStartingNow = true;
		isZoomOnly = true; 
		
	}
	public void ZoomPanCamera(Vector3 CameraTargetPanPosition_, float TargetOrthoSize_,  float TravelTime_, bool isCameraShake_ = false){
		
		CameraTargetPanPosition = CameraTargetPanPosition_;
		
		TotalTravelTime = TravelTime_;
		isStartingNow = true;
		isZoomOnly = false; 
		isCameraShaking = isCameraShake_;
		// The shake runs for as long as the travel time.
		shakeDuration = TravelTime_;
		
		TargetOrthoSize = GetFinalOrthoSize(TargetOrthoSize_);
	}

	public void ZoomOnlyCamera(float TargetOrthoSize_,  float TravelTime_, bool isCameraShake_ = false){
		
		TotalTravelTime = TravelTime_;
		isStartingNow = true;
		isZoomOnly = true; 
		isCameraShaking = isCameraShake_;
		shakeDuration = TravelTime_;

		TargetOrthoSize = GetFinalOrthoSize(TargetOrthoSize_);

	}

	public bool isLerpingCamera(){

		return isLerping;

	}




	private float GetFinalOrthoSize(float TargetOrthoSize_){
		
		if (this.GetComponent<CameraFieldViewController>() != null) {
			return (TargetOrthoSize_ + this.GetComponent<CameraFieldViewController>().GetRelativeOrthoAdjustmentValue());
		} else {
			return (TargetOrthoSize_);
		}
		
		
	}



}
