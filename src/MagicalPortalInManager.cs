/*
 * Runs the portal cutscene as a step machine that Update advances while isShowCutScene is set.
 * BeginMagicalPortalEnd starts it. Step 0 hides the HUD, locks input and pans the camera, and step
 * 1 waits for the pan, then starts the player's portal animation. Step 2 idles until the
 * PORTALIN_OVER event calls PlayerDisableAction, which hides the player and advances index. Step 3
 * pulls the camera back, saves the portal as active and, five seconds later, unlocks input and
 * loads the next scene.
 */
using UnityEngine;
using UnityEngine.Events;
using System.Collections;

public class MagicalPortalInManager : MonoBehaviour {
    int index = 0;
    public Vector3 CamTargetPosition;
    public int CamZoomValue;
    public float CamTravelTime; 

    private bool isShowCutScene;
    public GameObject MainPortalEffectObj;
    public GameObject VerticalRaysObj;
    public GameObject EffectHiddingPlayerObj;

    public static MagicalPortalInManager MagicalPortalInRef;
    UnityAction TempListener1;

    void Awake()
    {
        // A later instance replaces MagicalPortalInRef. The listener is built here because Awake
        // runs before OnEnable registers it.
        MagicalPortalInRef = this;

        TempListener1 = new UnityAction(PlayerDisableAction);
    }

    // Use this for initialization
	void Start () 
    {
	
	}

    void OnEnable()
    {
        EventManager.StartListening("PORTALIN_OVER", TempListener1);
    }

    void OnDisable()
    {
        EventManager.StopListening("PORTALIN_OVER", TempListener1);
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (isShowCutScene)
        {
            MagicalPortalEnd();
        }
	}

    public void BeginMagicalPortalEnd()
    {
        isShowCutScene = true;
    }

    void MagicalPortalEnd()
    {
        // index is never reset in this class, so the sequence plays once per instance.
        switch (index)
        {
            case 0:
                //Pan and zoom the camera
                GameHUD.GameHudRef.HideHud();

                GameManager.ManagerRef.isPlayerInputRestricted = true;
                GetComponent<PlayAudio>().PlaySound(AudioClipCollection.ClipName.PortalMagical);
                PanZoomCamera.PanZoomCameraRef.ZoomPanCamera(CamTargetPosition, CamZoomValue, CamTravelTime);
                VerticalRaysObj.SetActive(true);
                index++;
                break;
            case 1:
                //Wait for camera pan and then show the hiding animation onto player, and also play magical sound 
                if (!PanZoomCamera.PanZoomCameraRef.isLerpingCamera())
                {
                    // Reached on the first frame the camera lerp has ended; until then this case
                    // returns without advancing.
                    GetComponent<PlayAudio>().PlaySound(AudioClipCollection.ClipName.PortalIn_AirLock);
                    MapMakerNew.MapMakerRef.MainPlayerObj.GetComponent<MoveCharacter>().PlayMagicalPortalEndAnimation();
                    index++;
                }
                break;
            case 2:
                //WE USE the Animation event here
                //when the animation finnishes, disable the player animation 
                //Wait for player hide animation
                break;
            case 3:
                PanZoomCamera.PanZoomCameraRef.ZoomPanCamera(CamTargetPosition, 10, 5);
                VerticalRaysObj.SetActive(false);
                // Cleared so Update stops calling this method; the scene-switch coroutine below
                // keeps running on its own.
                isShowCutScene = false;
                MainPortalEffectObj.SetActive(false);
                // Recorded right away, before the five-second wait and the scene load.
                SaveManager.SaveManagerRef.PortalActive = 1;

                StartCoroutine(SceneSwitchDelay(5.0f));
          
                index++;
                break;
        }
    }

    public void PlayerDisableAction()
    {
        EffectHiddingPlayerObj.SetActive(true);
        GetComponent<PlayAudio>().PlaySound(AudioClipCollection.ClipName.PortalIn);
        StartCoroutine(Delay(0.2f));
        // Moves the machine from the idle step 2 to step 3, which Update runs on the next frame.
        index++;
    }
    IEnumerator Delay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // Runs 0.2 seconds after the hiding effect is switched on, so the effect is showing before
        // the art disappears.
        MapMakerNew.MapMakerRef.MainPlayerObj.GetComponent<MoveCharacter>().HidePlayerArt();
       
    }

    /// <summary>
    /// Input has stayed restricted since step 0 and is released only here, just before the next
    /// scene ID from MapMakerNew is loaded.
    /// </summary>
    IEnumerator SceneSwitchDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        GameManager.ManagerRef.isPlayerInputRestricted = false;
        GameManager.ManagerRef.BackupPreviousSceneID(-1);
        GameManager.ManagerRef.SetFlurryEventFinishedUniqueLevel();
        LevelSelectionManager.LevelSelectionRef.SetLevel(MapMakerNew.MapMakerRef.NextSceneIDToLoad);
    }
}
