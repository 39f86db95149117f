/*
 * Plays the final gem cut-scene as a step counter that Update advances while isShowCutScene is
 * set. Step 0 saves the camera's position and orthographic size, jumps to CamTargetPosition, and
 * after one second shows the gem and plays its animation. Step 1 waits until the
 * gem-animation-over event; a second later the gem is hidden and the counter moves on. Step 2
 * raises the gem-kept event, pans back to the saved view and times the dragon effect and refresh
 * event. Step 3 checks next-level unlocking and stops.
 */
using UnityEngine;
using System.Collections;

public class FinalLevelManager : MonoBehaviour {

    int index = 0;
    public Vector3 CamTargetPosition;
    public int CamZoomValue;
    public float CamTravelTime;

    bool isShowCutScene;
    public static FinalLevelManager FinalLevelManagerRef;

    Vector3 OriginalCameraPosition;
    float OriginalCameraZoom;

    public GameObject GemObject;
    public GameObject GemCollectionEffect;
    public GameObject GemReceivedEffect;
    public GameObject DragonReviewEffect;
    Animator objAnimator;
    Animator GemAnimator;
    UnityEngine.Events.UnityAction TempListener;
    UnityEngine.Events.UnityAction TempListener1;

    public string EventNameToListen;
    public string EventNameGemAnimOver;
    public string TriggerGemKept;
    public string TriggerRefreshEvent;

    void Awake()
    {
        // Static reference set in Awake; a second instance replaces it.
        FinalLevelManagerRef = this;
        TempListener = new UnityEngine.Events.UnityAction(NextActionStory);
        TempListener1 = new UnityEngine.Events.UnityAction(GetAnimOver);
    }

    void OnEnable()
    {

        EventManager.StartListening(EventNameToListen, TempListener);
        EventManager.StartListening(EventNameGemAnimOver, TempListener1);
    }

    void OnDisable()
    {

        EventManager.StopListening(EventNameToListen, TempListener);
        EventManager.StopListening(EventNameGemAnimOver, TempListener1);

    }

    public void NextActionStory()
    {
        ShowFinalKeyScene();
        print("NEXT ACTION STORY");
    }

    // Use this for initialization
    void Start () 
    {
        objAnimator = GetComponent<Animator>();
        GemAnimator = GemObject.GetComponent<Animator>();
        GemObject.SetActive(false);
    }

    public void UnravelKeyPillar()
    {
        objAnimator.SetTrigger("UnravelKey");
    }

	
	// Update is called once per frame
	void Update () 
    {
        // Runs every frame while set. Step 1 does nothing, so the counter moves past it only when
        // GemCollectionDelay increments index.
        if (isShowCutScene)
            ShowGemCollection();
	}

    public void ShowFinalKeyScene()
    {
        isShowCutScene = true;

    }

    bool isUnraveled;


    void ShowGemCollection()
    {


        // index is never reset, so once step 3 leaves it at 4, a later trigger matches no case and
        // the cut-scene does not replay.
        switch(index)
        {
            case 0:

                
                OriginalCameraPosition = MapMakerNew.MapMakerRef.MainCameraObj.transform.position;
                OriginalCameraZoom = MapMakerNew.MapMakerRef.MainCameraObj.GetComponent<Camera>().orthographicSize;

                MapMakerNew.MapMakerRef.MainCameraObj.transform.position = CamTargetPosition;
                MapMakerNew.MapMakerRef.MainCameraObj.GetComponent<Camera>().orthographicSize = CamZoomValue;

                StartCoroutine(GemAnimationDelay(1));

                index++;
                break;

            case 1:

                break;

            case 2:

                GemObject.SetActive(true);
                EventManager.TriggerEvent(TriggerGemKept);
                PanZoomCamera.PanZoomCameraRef.ZoomPanCamera(OriginalCameraPosition, OriginalCameraZoom, 6, false);
                StartCoroutine(DragonReviewTimer(2));
                // The refresh event follows 7 seconds after step 2, 5 seconds after the dragon
                // effect appears at 2 seconds.
                StartCoroutine(LevelRefreshTimer(7));
                index++;
                break;
            case 3:
                MapMakerNew.MapMakerRef.CheckNextLevelUnlocked();
                isShowCutScene = false; 
                index++;
                break;
        }
    }

    Vector3 TempPos;

    IEnumerator GemAnimationDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        GemObject.SetActive(true);
        GemReceivedEffect.SetActive(true);
        PlayerGemCollection();

    }

    public void PlayerGemCollection()
    {
        GemAnimator.SetTrigger("AnimGems");
    }

    public void GetAnimOver()
    {
        // The increment this leads to assumes the counter sits at step 1; arriving at another step
        // advances whichever step is current.
        StartCoroutine(GemCollectionDelay(1));
    }

    IEnumerator GemCollectionDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        GemCollectionEffect.SetActive(true);
        GemObject.SetActive(false);
        GPGSmanager.GPGSRef.SetAchievement(8);
        index++;


    }

    public void BackToMainMenu()
    {
        // Returns to the menu five seconds after the call.
        StartCoroutine(MainMenuDelay(5));
    }

    IEnumerator MainMenuDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        GameManager.ManagerRef.BackToMenu();
    }

    IEnumerator DragonReviewTimer(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        DragonReviewEffect.SetActive(true);

    }

    IEnumerator LevelRefreshTimer(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);

        EventManager.TriggerEvent(TriggerRefreshEvent);
    }
}
