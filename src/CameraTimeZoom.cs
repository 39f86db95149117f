/*
 * Runs a short camera cutscene once a named event fires: it waits, pans and zooms the main camera
 * to a target, holds, then returns the camera to where it was. Update advances a state index each
 * frame while the cutscene flag is set. States 1 and 4 do nothing, and a WaitForSeconds coroutine
 * moves the index past them.
 */
using UnityEngine;
using System.Collections;
using Random = UnityEngine.Random;
using UnityEngine.Events;
public class CameraTimeZoom : MonoBehaviour {

	int index;

	Vector3 TempPos;

	public Vector3 CamTargetPosition;

	public int CamZoomValue;

	public float StartWaitTime = 2f, CamZoomWaitTime = 2f, CamTravelTime;

	bool isShowCutScene;

	Vector3 OriginalCameraPosition;

	float OriginalCameraZoom;

	UnityAction TempListener;

    public string EventNameToListen;

	void Awake()
	{
		TempListener = new UnityAction (NextActionStory);

	}

	void OnEnable()
    {
        EventManager.StartListening(EventNameToListen, TempListener);
	}

	void OnDisable()
    {
        EventManager.StopListening(EventNameToListen, TempListener);
	}

	public void NextActionStory()
	{
		isShowCutScene = true;
	}

	// Use this for initialization
	void Start () 
	{
	}
	
	// Update is called once per frame
	void Update () 
	{
		if (isShowCutScene)
        {
			ShowCutScene ();
		}
	}

	void ShowCutScene()
	{
		// Sequence: 0 starts the StartWaitTime wait, 2 saves the camera's position and size and
		// then zooms in, 3 starts the CamZoomWaitTime hold, 5 zooms back, and 6 ends the cutscene.
		// The index is never reset. After it reaches 7, a repeated event sets the flag again but
		// no case matches.
		switch (index) {
		case 0:
			
			StartCoroutine (WaitForNextState (StartWaitTime));

			index++;

			break;

		case 1:
			

			break;

		case 2:

			// The camera is captured here rather than at the event, so the return pan goes back to
			// where it stood just before zooming.
			OriginalCameraPosition = MapMakerNew.MapMakerRef.MainCameraObj.transform.position;

			OriginalCameraZoom =  MapMakerNew.MapMakerRef.MainCameraObj.GetComponent<Camera>().orthographicSize;

			PanZoomCamera.PanZoomCameraRef.ZoomPanCamera (CamTargetPosition, CamZoomValue, 4, true);

			index++;

			break;

		case 3:
			
			StartCoroutine (WaitForNextState (CamZoomWaitTime));

			index++;

			break;

		case 4:
			

			break;

		case 5:

			PanZoomCamera.PanZoomCameraRef.ZoomPanCamera (OriginalCameraPosition, OriginalCameraZoom, 4, false);
			
			index++;

			break;

		case 6:

			isShowCutScene = false;

			index++;

			break;

		}
	}

	IEnumerator WaitForNextState(float waitTime)
	{
		yield return new WaitForSeconds (waitTime);

		// Incrementing from the coroutine moves the index off the idle state that is waiting for
		// it.
		index++;
	}

}
