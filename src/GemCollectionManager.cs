/*
 * Runs a level's ending: it unlocks the key pillar on an event, then plays the gem-collection
 * cutscene and changes scene. When the event named EventNameToListen fires, NextActionStory plays
 * the unravel animation, sound and particles once. After ShowGemColletionScene, Update steps
 * through a small state machine on index. Step 0 moves the camera to a fixed shot and starts a
 * one-second coroutine that hides the gem and advances index. Step 1 waits, step 2 pans the camera
 * back, and step 3 records completion and starts a delayed load of the menu or another scene.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;




public class GemCollectionManager : MonoBehaviour
{
    /// <summary>
    /// Cutscene step; only 0 to 3 act, and it ends at 4 after ChangeScene.
    /// </summary>
    int index;

    public Vector3 CamTargetPosition;
    public int CamZoomValue;
    public float CamTravelTime;
    
    bool isShowCutScene;

    public static GemCollectionManager GemCollectionRef;

    Vector3 OriginalCameraPosition;
    float OriginalCameraZoom;

    [HideInInspector]
    public bool isGemAvailable;

    public GameObject GemObject;
    public GameObject GemCollectionEffect;
    public ParticleSystem RaysParticle;
    public ParticleSystem GreenGlowParticle;

    Animator objAnimator;

    /// <summary>
    /// Created once in Awake, so StopListening receives the same delegate instance that
    /// StartListening registered.
    /// </summary>
    UnityAction TempListener;
    public string EventNameToListen;
    public string GemCollectedTriggerStr;

    /// <summary>
    /// Makes repeated events past the first do nothing.
    /// </summary>
    bool isUnraveled;

    

/// <summary>
/// Wait before loading; the default 5 s is longer than the 4 s pan back in step 2.
/// </summary>
public float SceneChangeDelay = 5.0f;

    public bool SwitchBackToMainMenu = true;
    public int OtherSceneIDtoLoad;

    Vector3 TempPos;


    // Use this for initialization
    void Awake ()
    {
        GemCollectionRef = this;

        TempListener = new UnityAction(NextActionStory);


    }

    private void OnEnable()
    {
        EventManager.StartListening(EventNameToListen, TempListener);
    }

    private void OnDisable()
    {
        EventManager.StopListening(EventNameToListen, TempListener);
    }

    public void NextActionStory()
    {
        if (isUnraveled == false)
        {
            UnravelKeyPillar();

            isUnraveled = true;
        }

    }
    void Start()
    {
        // Cleared here and again in step 0; SetAsGemAvailable sets it, and no code here reads it.
        isGemAvailable = false;
        
        objAnimator = GetComponent<Animator>();

    }

    public void SetAsGemAvailable()
    {
        isGemAvailable = true;
    }

    public void UnravelKeyPillar()
    {
        GetComponent<PlayAudio>().PlaySound(AudioClipCollection.ClipName.GateOpenClose);
        // Gate sound plays now; the key-pillar sound and green glow follow 3 s later.
        StartCoroutine(UnravelSoundDelay(3.0f));
        RaysParticle.Play();
      
        objAnimator.SetTrigger("UnravelKey");
    }
	
	// Update is called once per frame
	void Update ()
    {
        if(isShowCutScene)
        {
            ShowGemCollection();
        }
	}

    public void ShowGemColletionScene()
    {
        isShowCutScene = true;
    }

    private void ShowGemCollection()
    {
        switch (index)
        {
            case 0:

                // Saved so step 2 can pan back to this position and zoom.
                OriginalCameraPosition = MapMakerNew.MapMakerRef.MainCameraObj.transform.position;
                OriginalCameraZoom = MapMakerNew.MapMakerRef.MainCameraObj.GetComponent<Camera>().orthographicSize;

                MapMakerNew.MapMakerRef.MainCameraObj.transform.position = CamTargetPosition;
                MapMakerNew.MapMakerRef.MainCameraObj.GetComponent<Camera>().orthographicSize = CamZoomValue;

                isGemAvailable = false;
                
                PlayerGemCollection();

                // Fires in the same frame as the camera jump, a second before the gem is hidden.
                EventManager.TriggerEvent(GemCollectedTriggerStr);

                index++;

                break;

            case 1:

                break;

            case 2:

                // Pans back over 4 s; step 3 runs on the next frame without waiting for the pan.
                PanZoomCamera.PanZoomCameraRef.ZoomPanCamera(OriginalCameraPosition, OriginalCameraZoom, 4f, false);
                index++;

                break;

            case 3:

                isShowCutScene = false;

                ChangeScene();

                index++;

                break;
        }
    }

    public void PlayerGemCollection()
    {
        StartCoroutine(GemCollectionDelay(1f));
    }

    IEnumerator GemCollectionDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // For example, 3 unlocked levels reports achievement index 2; the count is read before
        // ChangeScene calls CheckNextLevelUnlocked.
        GPGSmanager.GPGSRef.SetAchievement(SaveManager.SaveManagerRef.GetNumberOfLevelUnlocked()-1);
        GemCollectionEffect.SetActive(true);
        RaysParticle.Stop();
        GreenGlowParticle.Stop();
        GemObject.GetComponent<MeshRenderer>().enabled = false;
        GetComponent<PlayAudio>().PlaySound(AudioClipCollection.ClipName.GemCollection);

        // Moves index from 1 to 2, which ends the wait in step 1.
        index++;
    }

    void ChangeScene()
    {
        if (GameAnalyticsScript.FlurryAgent != null)
        {
            GameAnalyticsScript.FlurryAgent.service.LogEvent(SceneManager.GetActiveScene().name + "_COMPLETED");
        }

        GameManager.ManagerRef.SetFlurryEventFinishedUniqueLevel();

        // -1 makes the resume scene MapMakerNew's NextSceneIDToLoad; this runs before
        // CheckNextLevelUnlocked, so its comparison sees the counts as they were before that call.
        GameManager.ManagerRef.BackupPreviousSceneID(-1);
        MapMakerNew.MapMakerRef.CheckNextLevelUnlocked();

        // True returns to the menu through BackToMenu; false loads OtherSceneIDtoLoad, both after
        // SceneChangeDelay seconds.
        if (SwitchBackToMainMenu)
        {
            StartCoroutine(MainMenuDelay(SceneChangeDelay));
            
        }
        else
        {
            StartCoroutine(NextSceneDelay(SceneChangeDelay));
        }
        
    }

    IEnumerator MainMenuDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        GameManager.ManagerRef.BackToMenu();
    }

    IEnumerator NextSceneDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        LevelSelectionManager.LevelSelectionRef.SetLevel(OtherSceneIDtoLoad);
    }

    IEnumerator UnravelSoundDelay(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        GetComponent<PlayAudio>().PlaySound(AudioClipCollection.ClipName.WhenKeyPillariscomingout);
        GreenGlowParticle.Play();
    }

   

}
