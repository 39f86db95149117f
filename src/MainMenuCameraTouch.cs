using UnityEngine;

/// <summary>
/// Pans the menu camera along x by dragging, moves it to pillars, and crossfades music by camera x.
/// </summary>
public class MainMenuCameraTouch : MonoBehaviour
{
    RaycastHit hit;                                            //Mouse cliked hit point
    float startTime, endTime;                                  //This are variable to calculate the total time passes while the mouse is being dragged.
    Vector3 startPos, EndPos;                                  //Start Drag, End Drag Mouse Position
    float speed = 0.0f;                                        //Using this speed, we can move main camera
    bool isBoxAlreadyHit = false;                              //If a new grid hit by the mouse ray, only then Can use Extend and Shrink Function         
    float CameraPanSpeed = 5.0f;                               //Start Speed of camera after the camera is moved
    Vector3 TempPosition = Vector3.zero;                                  //Temp Position to Manage Different Operation on camera position cordinate
    Vector3 LastMousePosition = Vector3.zero;                             //Last Mouse Position is needed to add a kind of friction while movement of camera
    float RELATIVE_X_POS;
    float RightBoundaryLimit = 82.0f;                          //Camera can't move beyond this right boundary point
    /// <summary>
    /// This is never assigned, so the left limit is 0.
    /// </summary>
    float LeftBoundaryLimit;                                //Camer can't move left much before this point
    public float friction = 20.0f;                            //Friction factor
    bool WasMousePressed = false, isMouseReleasedNow = false;                


    public GameObject LastPartGameMusicObj;
    public GameObject FirstPartGameMusicObj;
    public GameObject WindBackgroundMusicObj;
    public GameObject FTUEArrowUI;

    public float LastPartMusic_StartX = 45.0f;
    float TotalTravelTime = 2.0f;
    public static MainMenuCameraTouch MMCameraRef;
    bool isFirstPartisPlaying = true;

    bool isCameraShifting = false;
    Vector3 SourceTempPos, FinalTempPos;
    float timeSinceStarted = 0f;
    float percentageComplete = 0f;
    float _timeStartedLerping;

    void Awake()
    {
        MMCameraRef = this;
    }
	// Use this for initialization
	void Start ()
    {
        SetCameraAtCurrentLevel();
        
	}

    float tempValue = 0.0f;
	// Update is called once per frame
	void Update ()
    {
        if (isCameraShifting == false)
        {
            if (MainMenuController.isNewLevelUnlocked == false)
            {
                if (Input.GetMouseButtonDown(0))
                {
                    LastMousePosition = Input.mousePosition;
                    //Take note of start time and position
                    startTime = Time.time;
                    startPos = Input.mousePosition;
                    WasMousePressed = true;
                    isMouseReleasedNow = false;
                 
                }

                if (InputManager.InputRef.isMouseDragging() == true)
                {

                    // The drag delta is in screen pixels, and lerping toward it scales it by frame
                    // time, so the pan speed depends on the frame rate.
                    RELATIVE_X_POS = LastMousePosition.x - Input.mousePosition.x;
                    TempPosition = this.transform.position;

                    TempPosition.x = Mathf.Lerp(TempPosition.x, TempPosition.x + RELATIVE_X_POS, Time.deltaTime * CameraPanSpeed * 0.45f);

                    //Apply left boundary limit
                    if (TempPosition.x < LeftBoundaryLimit)
                    {
                        TempPosition.x = LeftBoundaryLimit;
                    }

                    //Apply right boundary limit
                    if (TempPosition.x > RightBoundaryLimit)
                    {
                        TempPosition.x = RightBoundaryLimit;
                    }

                    this.transform.position = TempPosition;
                    LastMousePosition = Input.mousePosition;

                }

                if (Input.GetMouseButtonUp(0))
                {
                    //Mouse is released now
                    LastMousePosition = Vector3.zero;
                    //Calculate speed From Previous Position To Last Point
                    endTime = Time.time - startTime;
                    EndPos = Input.mousePosition;

                    // Speed is release distance in pixels divided by hold time. For example, 300
                    // px in 0.5 s gives 600; a press that took no time gives no glide.
                    speed = endTime > 0 ? Vector3.Distance(startPos, EndPos) / endTime : 0;
                    // The glide goes the way the whole press went, not only its last frame.
                    RELATIVE_X_POS = startPos.x - EndPos.x;
                    isMouseReleasedNow = true;
                }

                // After a release the camera glides on in the press's direction, within the limits,
                // until the speed runs out.
                if (WasMousePressed == true && isMouseReleasedNow == true)
                {
                    if (RELATIVE_X_POS > 0)
                    {
                        TempPosition = this.transform.position;
                        TempPosition.x = Mathf.Lerp(TempPosition.x, TempPosition.x + (speed), Time.deltaTime * (speed) * 0.2f);
                        this.transform.position = TempPosition;
                    }

                    else
                    {
                        TempPosition = this.transform.position;
                        TempPosition.x = Mathf.Lerp(TempPosition.x, TempPosition.x - (speed), Time.deltaTime * (speed) * 0.2f);
                        this.transform.position = TempPosition;
                    }

                    // The glide keeps to the drag's boundary limits.
                    TempPosition.x = Mathf.Clamp(TempPosition.x, LeftBoundaryLimit, RightBoundaryLimit);
                    this.transform.position = TempPosition;


                    if (speed > 0)
                    {
                        // Halving the speed every frame ends the glide quickly. For example, 600
                        // drops below 1 in about 10 frames.
                        speed -= (speed / 2.0f);
                        Debug.Log("speed   :" + speed);
                        if (speed < 1.0f)
                        {
                            RELATIVE_X_POS = 0.0f;
                            isMouseReleasedNow = false;

                        }
                    }
                }
            }
        }

        // Pillar moves are a linear lerp over TotalTravelTime (2 s) and ignore drag input until
        // they finish.
        if (isCameraShifting == true)
        {
            float timeSinceStarted = Time.time - _timeStartedLerping;
            float percentageComplete = timeSinceStarted / TotalTravelTime;
            
            this.transform.position = Vector3.Lerp(SourceTempPos, FinalTempPos, percentageComplete);

            // Snaps to the exact target, because the last lerp frame can overshoot past 1.
            if (percentageComplete >= 1.0f)
            {
                this.transform.position = FinalTempPos;
                isCameraShifting = false; 
            }

        }
        

        PlayLastPartMusic();
        CheckFTUEARROWPRESS();
	}


    public void CheckFTUEARROWPRESS()
    {
        if (SaveManager.SaveManagerRef.GetFTUEStatus() == 0)
        {
            if (FTUEArrowUI.activeSelf == true)
            {
                // The FTUE arrow hides once the camera has panned at least 2 units right.
                if (this.transform.position.x >= 2.0f)
                {
                    FTUEArrowUI.SetActive(false);
                }

            }
        }
    }

    public void SetCameraAtCurrentLevel()
    {
        TempPosition = this.transform.position;
        // Pillars are 5 units apart starting at x=0, so level 1 is at 0 and level 4 at 15.
        TempPosition.x = 5.0f * (SaveManager.SaveManagerRef.GetLastPlayedLevel() - 1);
        this.transform.position = TempPosition;
    }

    public void MoveCameraToPillar(int LevelNumber_)
    {
        isCameraShifting = true;

        _timeStartedLerping = Time.time;

        SourceTempPos = this.transform.position;
        FinalTempPos = this.transform.position;
        FinalTempPos.x = 5.0f * (LevelNumber_ - 1);
    }

    void PlayLastPartMusic()
    {
        if (this.transform.position.x >= LastPartMusic_StartX)
        {
            // Last-part volume rises linearly from the start x to the right limit. With the
            // defaults, x=63.5 gives (63.5-45)/(82-45)=0.5.
            tempValue = (this.transform.position.x - LastPartMusic_StartX) / (RightBoundaryLimit - LastPartMusic_StartX);
            LastPartGameMusicObj.GetComponent<PlayAudio>().SetVolume(tempValue);

            if (LastPartGameMusicObj.GetComponent<PlayAudio>().isSoundPlaying() == false)
            {
                LastPartGameMusicObj.GetComponent<PlayAudio>().PlaySound();
            }

            FirstPartGameMusicObj.GetComponent<PlayAudio>().StopSound();
            WindBackgroundMusicObj.GetComponent<PlayAudio>().StopSound();
            isFirstPartisPlaying = false;
        }

        else
        {
            LastPartGameMusicObj.GetComponent<PlayAudio>().SetVolume(0.0f);

            // The flag makes the first-part music and wind restart only once on crossing back, not
            // every frame.
            if (isFirstPartisPlaying == false)
            {
                isFirstPartisPlaying = true;
                FirstPartGameMusicObj.GetComponent<PlayAudio>().PlaySoundWithDelay(0.3f);
                WindBackgroundMusicObj.GetComponent<PlayAudio>().PlaySound();
            }
        }
    }
}
