/*
 * Runs a camera-and-dragon take-off sequence as a small state machine polled from Update. The
 * camera zooms in, and after 2.5 seconds the dragon's take-off animation is triggered. From then
 * on the dragon glides toward its target while the camera drifts up and to the right every frame.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class DragonTakeOff : MonoBehaviour
{
    public GameObject TargetDragonToReach;
    private GameObject SceneCameraObj;

    public GameObject DragonObj;
    private Vector3 DragonOriginalPosition;

    enum TAKEOFFSTATES
    {
        CAMERAZOOM_IN = 0, CAMERAZOOM_IN_PROCESS, TAKEOFF, CAMERAZOOM_OUT, CHANGESCENE
    }

    private TAKEOFFSTATES Statuscode;

    private bool isTakeOff;
    private Vector3 TempValue;
    private float ZoomInValue = 12;
    private float ZoomOutValue = 22;

    void Start()
    {
        DragonOriginalPosition = DragonObj.transform.position;
        Statuscode = TAKEOFFSTATES.CAMERAZOOM_IN;
        SceneCameraObj = MapMakerNew.MapMakerRef.MainCameraObj;
    }

    void Update()
    {
        ChangeSceneState();
    }

    void ChangeSceneState()
    {
        switch (Statuscode)
        {
            case TAKEOFFSTATES.CAMERAZOOM_IN:
                SceneCameraObj.GetComponent<PanZoomCamera>().ZoomPanCamera(MapMakerNew.MapMakerRef.MainCameraObj.transform.position, ZoomInValue, 3, false);
                StartCoroutine(Delay(2.5f));
                // Leaving CAMERAZOOM_IN in the same frame makes the zoom call and the Delay
                // coroutine run only once.
                Statuscode = TAKEOFFSTATES.CAMERAZOOM_IN_PROCESS;
                break;
            case TAKEOFFSTATES.CAMERAZOOM_IN_PROCESS:
                if (isTakeOff)
                {
                    Debug.Log("22");
                    DragonObj.GetComponent<Animator>().SetTrigger("IsTakeOff");
                    Statuscode = TAKEOFFSTATES.TAKEOFF;
                }
                break;
            case TAKEOFFSTATES.TAKEOFF:
                DragonObj.transform.position = Vector3.Lerp(DragonObj.transform.position, TargetDragonToReach.transform.position, Time.deltaTime * 0.21f);
                TempValue = SceneCameraObj.transform.position;
                // The camera moves 11 units per second along x and 2 along y; at 60 fps that is
                // about 0.18 and 0.033 units per frame.
                TempValue.x += Time.deltaTime * 11;
                TempValue.y += Time.deltaTime * 2;
                // Start cached this same camera object in SceneCameraObj, so the position read
                // above is the one written here.
                MapMakerNew.MapMakerRef.MainCameraObj.transform.position = TempValue;
                break;
            // No case here sets CHANGESCENE or CAMERAZOOM_OUT, and Statuscode is private, so
            // TAKEOFF is the last state reached.
            case TAKEOFFSTATES.CHANGESCENE:
                
                break;
        }
    }

    IEnumerator Delay(float waitTime)
    {
        Debug.Log("1111");
        yield return new WaitForSeconds(waitTime);
        isTakeOff = true;
    }
}
