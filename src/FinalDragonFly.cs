/*
 * Plays a closing flight in which five dragon objects glide toward one shared target at their own
 * speeds while the camera zooms in. Start calls SetAchievement(9) and begins a wait of
 * initialWaitZoomTime. Until that wait ends, Update skips the camera; afterwards ZoomOnlyCamera is
 * requested every frame because Statuscode never leaves CAMERAZOOM_IN.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class FinalDragonFly : MonoBehaviour
{
    public GameObject TargetDragonToReach;
    private GameObject SceneCameraObj;
    public GameObject DragonObj;
    public GameObject DragonObjNoCharacter;
    public GameObject DragonObjNoCharacter1;
    public GameObject DragonObjNoCharacter2;
    public GameObject DragonObjNoCharacter3;
    private Vector3 DragonOriginalPosition;

    enum FLY_STATES
    {
        CAMERAZOOM_IN = 0, CAMERAZOOM_IN_PROCESS, FLY, CAMERAZOOM_OUT, CHANGESCENE
    }

    private FLY_STATES Statuscode;
    //FOR PROPER CAMERA ZOOMING TIME
    private bool isInitalZoomTimeOver;
    //FOR PROPER CAMERA ZOOMING TIME

    private bool isTakeOff;
    private Vector3 TempValue;
    private float ZoomInValue = 18;
    private float ZoomOutValue = 22;

    public float PlayerDragonSpeed = 0.3f;

    public float Dragon0Speed = 0.3f;
    public float Dragon1Speed = 0.3f;
    public float Dragon2Speed = 0.3f;
    public float Dragon3Speed = 0.3f;
    public float initialWaitZoomTime = 3;

    void Start()
    {
        DragonOriginalPosition = DragonObj.transform.position;
        Statuscode = FLY_STATES.CAMERAZOOM_IN;
        SceneCameraObj = MapMakerNew.MapMakerRef.MainCameraObj;
        GPGSmanager.GPGSRef.SetAchievement(9);

        StartCoroutine(Delay(initialWaitZoomTime));
    }

    void Update()
    {
        // The dragons below move from the first frame; only the camera waits for this flag.
        if (isInitalZoomTimeOver)
        {
            ChangeSceneState();
        }
        // The factor Time.deltaTime * speed is a share of the remaining gap, so motion slows near
        // the target. At 0.3 and 60 fps each frame closes 0.5 percent of the gap, about 26 percent
        // per second.
        DragonObj.transform.position = Vector3.Lerp(DragonObj.transform.position, TargetDragonToReach.transform.position, Time.deltaTime * PlayerDragonSpeed);
        DragonObjNoCharacter.transform.position = Vector3.Lerp(DragonObjNoCharacter.transform.position, TargetDragonToReach.transform.position, Time.deltaTime * Dragon0Speed);
        DragonObjNoCharacter1.transform.position = Vector3.Lerp(DragonObjNoCharacter1.transform.position, TargetDragonToReach.transform.position, Time.deltaTime * Dragon1Speed);
        DragonObjNoCharacter2.transform.position = Vector3.Lerp(DragonObjNoCharacter2.transform.position, TargetDragonToReach.transform.position, Time.deltaTime * Dragon2Speed);
        // Dragon0Speed to Dragon3Speed belong to DragonObjNoCharacter through
        // DragonObjNoCharacter3; unequal values keep them spread out on the way in.
        DragonObjNoCharacter3.transform.position = Vector3.Lerp(DragonObjNoCharacter3.transform.position, TargetDragonToReach.transform.position, Time.deltaTime * Dragon3Speed);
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

    IEnumerator Delay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        isInitalZoomTimeOver = true;
    }
}
