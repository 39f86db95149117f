/*
 * Glides two dragon objects toward a shared target while keeping the scene camera zoomed in.
 * Statuscode starts at CAMERAZOOM_IN and nothing here changes it, so ZoomOnlyCamera is requested
 * every frame.
 */
using UnityEngine;

public class DragonSeaFly : MonoBehaviour
{
    public GameObject TargetDragonToReach;
    private GameObject SceneCameraObj;
    public GameObject DragonObj;
    public GameObject DragonObjNoCharacter;
    private Vector3 DragonOriginalPosition;

    enum FLY_STATES
    {
        CAMERAZOOM_IN = 0, CAMERAZOOM_IN_PROCESS, FLY, CAMERAZOOM_OUT, CHANGESCENE
    }

    private FLY_STATES Statuscode;
    

    private bool isTakeOff;
    private Vector3 TempValue;
    private float ZoomInValue = 18;
    private float ZoomOutValue = 22;

    void Start()
    {
        DragonOriginalPosition = DragonObj.transform.position;
        Statuscode = FLY_STATES.CAMERAZOOM_IN;
        SceneCameraObj = MapMakerNew.MapMakerRef.MainCameraObj;
    }

    void Update()
    {
        ChangeSceneState();
        DragonObj.transform.position = Vector3.Lerp(DragonObj.transform.position, TargetDragonToReach.transform.position, Time.deltaTime * 0.2f);
        // The second object uses 0.21 against 0.2, so it closes on the target slightly faster: at
        // 60 fps that is about 0.35 percent versus 0.33 percent of the remaining gap per frame.
        DragonObjNoCharacter.transform.position = Vector3.Lerp(DragonObjNoCharacter.transform.position, TargetDragonToReach.transform.position, Time.deltaTime * 0.21f);
    }

    void ChangeSceneState()
    {
        switch (Statuscode)
        {
            case FLY_STATES.CAMERAZOOM_IN:
                SceneCameraObj.GetComponent<PanZoomCamera>().ZoomOnlyCamera(ZoomInValue, 5, false);
                break;
        }
    }
}
