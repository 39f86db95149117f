/*
 * Plays a short cutscene as the player comes out of a portal. BeginMagicalPortalStart sets a flag,
 * and Update then calls MagicalPortalStart every frame, which steps index from 0 to 3. Steps 0 and
 * 1 advance right away; step 2 waits until PlayerShowDelay, at the end of the coroutine chain,
 * moves index to 3. Player input stays blocked from step 0 until step 3.
 */
using UnityEngine;
using System.Collections;

public class MagicalPortalOutsideManager : MonoBehaviour {

    private int index = 0;
    public Vector3 CamTargetPosition = new Vector3(0f, 0f, 0f);
    public int CamZoomValue = 0;
    public float CamTravelTime = 0f;
    private bool isShowCutScene = false;
    public GameObject VerticalRaysObj;
    public GameObject EffectHiddingPlayerObj;

    public static MagicalPortalOutsideManager MagicalPortalOutRef = null;

    void Awake()      
    {
        MagicalPortalOutRef = this;
    }

	// Use this for initialization
	void Start () {

    
	}
	
	// Update is called once per frame
	void Update () {

        if (isShowCutScene == true)
        {
            MagicalPortalStart();
        }
	}

    public void BeginMagicalPortalStart()
    {
        isShowCutScene = true;
    }


    private Vector3 OriginalCameraPosition;
    private float OriginalCameraZoom = 0.0f;
    private Vector3 TempPos;


    private void MagicalPortalStart()
    {
        switch (index)
        {
            case 0:
                GameManager.ManagerRef.isPlayerInputRestricted = true;
                TempPos = (MapMakerNew.MapMakerRef.MainPlayerObj.transform.position);
                // The portal is placed one unit below the player.
                TempPos.y += -1f;
                this.transform.position = TempPos;
                // Camera position and zoom are saved here so step 1 can pan back to them.
                OriginalCameraPosition = MapMakerNew.MapMakerRef.MainCameraObj.transform.position;
                OriginalCameraZoom = MapMakerNew.MapMakerRef.MainCameraObj.GetComponent<Camera>().orthographicSize;
                MapMakerNew.MapMakerRef.MainCameraObj.transform.position = CamTargetPosition;
                MapMakerNew.MapMakerRef.MainCameraObj.GetComponent<Camera>().orthographicSize = CamZoomValue;
                VerticalRaysObj.SetActive(true);
                StartCoroutine(EffectShowActionDelay(0.5f));
                index++;
                break;
            case 1:
                // Pans back to the saved view over 4 seconds while the effect and animation
                // coroutines run.
                PanZoomCamera.PanZoomCameraRef.ZoomPanCamera(OriginalCameraPosition, OriginalCameraZoom, 4f, false);
                index++;
                break;
            case 2:
                // Waits for PlayerShowDelay to move index on to 3.
                break;
            case 3:
                // The rays stay on 1.8 seconds after the cutscene ends. Index becomes 4, which
                // matches no case, so a later BeginMagicalPortalStart call runs no step.
                StartCoroutine(RayDelay(1.8f));
                isShowCutScene = false;
                index++;
                GameManager.ManagerRef.isPlayerInputRestricted = false;
                break;
        }
    }

    /// <summary>
    /// Shows the effect and plays the sound half a second after step 0, then starts
    /// PlayerShowDelay.
    /// </summary>
    private IEnumerator EffectShowActionDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        EffectHiddingPlayerObj.SetActive(true);
        this.GetComponent<PlayAudio>().PlaySound(AudioClipCollection.ClipName.PortalOut);
        StartCoroutine(PlayerShowDelay(0.5f));
    }

    private IEnumerator PlayerShowDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        MapMakerNew.MapMakerRef.MainPlayerObj.GetComponent<MoveCharacter>().PlayMagicalPortalSTARTAnimation();
        // Moves index from 2 to 3, about one second after step 0, letting step 3 run on the next
        // frame.
        index++;
    }

    private IEnumerator RayDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        VerticalRaysObj.SetActive(false);
    }
}
