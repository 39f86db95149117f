using UnityEngine;
using System.Collections;
using UnityEngine.Events;


public class RootRotating : MonoBehaviour
{

    /// <summary>
    /// Only 0 and 1 produce rotation; any other value leaves the drag angle at 0.
    /// </summary>
    public int RotationDirection = 0;//0 for Normal rotation, 1 for Inversion Rotation

    bool rotating;

    [Header("Rotation Speed")]
    [Space(10)]
    public float rotationSpeed = 200f;

    float CurrentPitch = 1.0f;
    float PitchGapDiff = 0.1f;
    float MinPitch = 1.0f;
    float MaxPitch = 1.6f;
    bool isPitchGoingUp = true;

    float m_Angle;
    public Vector3 axis;

    private Vector3 CubePosScreen;
    private Vector3 CubeRotation;

    private float Ypos;
    private float Xpos;
    public bool playerRot = false;

    [Space(10)]
	[Header("Rotate on other's rotation")]
	public bool isReferingRot = false;
	public GameObject ReferingRotater;

	[Space(10)]
	[Header("Rotate Automatically")]
	public bool isSelfAutoRotation = false;
	public float HowMuchRotation = 0;
	float SelfRotationAngleCovered = 0;
	bool isSelfRotationTriggerHit = false;
	//Flag for disabling mouse input for rotating the cube
	public bool isDeactivateHandle = false;

    private float PreviousScreenAngle;
    private bool isLiverHit = false;

	private Animator Rotateranim;

	//Listener for next action signals
	private UnityAction TempListener;
	public string EventNameToListen;

	private GameObject player;
	private MoveCharacter script;

	//For other players
	private GameObject NPC_Player;
	private NPCCharacterMove NPC_script;
	
	private float RotationAngle = 0;
	bool isNPC_PlayerInLevel = false;

	public bool PlayerRot
	{
		set 
		{
			playerRot = value;
		}
	}

	public bool isPlayerStandingOnReferedFloor = false;

	private bool isAssignedToRotater = false;
	private float relativeValue;
	private float Previous_angle;

	bool NPC_player_stand = false;
	bool NPC_player_stand_this = false;
	bool player_stand = false;
	bool player_stand_this = false;

	private float ScreenAngle;

	float RotationDest = 0.0f;

	float Last_RotationDest = 0.0f;

	bool isHandleInside = false;

	//Awake function subscribing the event
	void Awake ()
	{
		TempListener = new UnityAction (ActivateHandleToRotate);
	}

	void OnEnable ()
	{
		EventManager.StartListening (EventNameToListen, TempListener);
	}

	void OnDisable ()
	{
		EventManager.StopListening (EventNameToListen, TempListener);
	}


	void Start()
    {
		Rotateranim = GetComponent<Animator> ();
		Xpos = transform.localEulerAngles.x;
		Ypos = transform.localEulerAngles.y;
		
		player = MapMakerNew.MapMakerRef.MainPlayerObj;
		
		// Cached once, so the main player object must exist in MapMakerNew before Start.
		script = (MoveCharacter)player.GetComponent ("MoveCharacter");
		if (MapMakerNew.MapMakerRef.NPC_OBJ.Length > 0) {
			isNPC_PlayerInLevel = true;
		}

		// A handle that starts deactivated is still played in once here, so the standing check
		// won't retrigger it.
		if (isDeactivateHandle) {
			Rotateranim.SetTrigger ("RotGoingIn");
			isHandleInside = true;
		}
    }

	//Sets the status of the liver hit for this root
	public void SetLiverHit(bool Flag_)
	{
		isLiverHit = Flag_;
	}
	
	//Gets the status of the flag
	public bool GetLiverHitCheck()
	{
		// A deactivated handle never reports a hit, which also blocks roots that refer to this
		// one.
		if (isDeactivateHandle) {
			return false;
		}
		return isLiverHit;
	}

	//Sets the Liver Position (Used in Referring rotations
	public void SetLiverPosition(Vector3 LiverPosition_)
	{
		CubePosScreen = Camera.main.WorldToScreenPoint (LiverPosition_);
	}
	//Gets the Liver Position
	public Vector3 GetLiverPosition()
	{
		return CubePosScreen;
	}

	public void SetSelfRotationTriggerHit(bool Flag_)
	{
		isSelfRotationTriggerHit = Flag_;
	}

	public bool CheckSelfRotationTriggerHit()
	{
		return isSelfRotationTriggerHit;
	}
	//Sets the rotation angle, this is the base angle for refered cubes
	public void SetRotationAngle(float RotationAngle_)
	{
		RotationAngle = RotationAngle_;
	}

	//Gets the rotation angle
	public float GetRotationAngle()
	{
		return RotationAngle;
	}

	public void SetPlayerIsStandingOnReferingFloor(bool Value_)
	{
		isPlayerStandingOnReferedFloor = Value_;
	}

	public void ActivateHandleToRotate()
	{
		isDeactivateHandle = false;
	}

	public void DeActivateHandleToRotate()
	{
		isDeactivateHandle = true;
	}

    // Update is called once per frame
    void LateUpdate()
    {
		//Check if the root is affected by the refering root
		if (isReferingRot) {
			// The referred rotater supplies the hit state.
			if (ReferingRotater.GetComponent<RootRotating> () != null) {
				isLiverHit = ReferingRotater.GetComponent<RootRotating> ().GetLiverHitCheck ();
			}
		}

		if (!playerRot) {
			player_stand = (script.StandingFloor.GetComponent ("Rotating") != null);
			player_stand_this = (script.StandingFloor == gameObject);
		
			//Check if the Level has NPCs to move in it
			if (isNPC_PlayerInLevel) {
				// NPC_Player and NPC_script keep the last NPC checked, and that is the one carried
				// along and recalculated later.
				for (int i = 0; i < MapMakerNew.MapMakerRef.NPC_OBJ.Length; i ++) {
					NPC_Player = MapMakerNew.MapMakerRef.NPC_OBJ [i];
					NPC_script = ((NPCCharacterMove)NPC_Player.GetComponent ("NPCCharacterMove"));
					NPC_player_stand = (NPC_script.StandingFloor.GetComponent ("Rotating") != null);
					NPC_player_stand_this = (NPC_script.StandingFloor == gameObject);
		
					//Breaks early if NPC player stands on this rotater
					if (NPC_player_stand) {
						break;
					}
				}
			}

			if (player_stand || NPC_player_stand || isPlayerStandingOnReferedFloor) {
			
				//Appears the Handle
				if (Rotateranim != null && isHandleInside == false && isDeactivateHandle == false) {
					Rotateranim.SetTrigger ("RotGoingIn");
					GetComponent<PlayAudio>().PlaySound(AudioClipCollection.ClipName.RotaterHandleIN);

					GetComponent<PlayAudio> ().SetPitch (0.6f);

					isHandleInside = true;
				}

				//If it is allowed for players to refer refering roots then it does it, like for those manipulator mappings in Stage 5
				if (isReferingRot) {
					if (ReferingRotater.GetComponent<RootRotating> () != null) {
						ReferingRotater.GetComponent<RootRotating> ().SetPlayerIsStandingOnReferingFloor (true);
					}
				}
			
				// Rotation input is skipped for the whole frame while a character stands on a
				// rotating tile.
				return;
			} else//If player moves off
            {
				//Disappears the Handle
				if (Rotateranim != null && isHandleInside == true && isDeactivateHandle == false) {
					Rotateranim.SetTrigger ("RotGoingOut");
					//Audio
					GetComponent<PlayAudio>().PlaySound(AudioClipCollection.ClipName.RotaterHandleOUT);
					GetComponent<PlayAudio> ().SetPitch (0.4f);
				
					isHandleInside = false;
				}
				//Reset here if required
				if (isReferingRot) {
					if (ReferingRotater.GetComponent<RootRotating> () != null) {
						ReferingRotater.GetComponent<RootRotating> ().SetPlayerIsStandingOnReferingFloor (false);
					}
				}
			}
		}

        if (isLiverHit || isSelfRotationTriggerHit)
        {

			//Does not allow roots to be moved if isDeactivateHandle is Checked
			if(!isDeactivateHandle)
			{

	            float angle = 0;
				if ((Input.GetMouseButton (0) && !GameManager.ManagerRef.isResetProgressing ()) || !isSelfRotationAngleReached())
	            {
					if (isReferingRot) {
						if (ReferingRotater.GetComponent<RootRotating> () != null) {
							CubePosScreen = ReferingRotater.GetComponent<RootRotating> ().GetLiverPosition ();
						}
					}

					//If not self rotating then does mouse calculations to check how much angle is covered to rotate root
					if(!isSelfAutoRotation)
					{
						// Angle of the pointer around the handle's screen point; the
						// frame-to-frame change gives the drag direction.
						ScreenAngle = Quaternion.FromToRotation (Vector3.up, Input.mousePosition - CubePosScreen).eulerAngles.z;
						relativeValue = ScreenAngle - PreviousScreenAngle;
					}

					//Ignores jumps when the screen angle wraps around
					if (Mathf.Abs(relativeValue) < 250)
					{
						if (RotationDirection == 0)
						{
							// Changes within half a degree are treated as no drag, which holds the
							// floor still.
							if (relativeValue > 0.5)
							{
								angle = Time.deltaTime * rotationSpeed;
							}
							
							if (relativeValue < -0.5)
							{
								angle = -Time.deltaTime * rotationSpeed;
							}
						}

						if (RotationDirection == 1)
						{
							if (relativeValue > 0.5)
							{
								angle = -Time.deltaTime * rotationSpeed;
							}
							
							if (relativeValue < -0.5)
							{
								angle = Time.deltaTime * rotationSpeed;
							}
						}
					}
					else
					{
						angle = Previous_angle;
					}

					//For Self Rotating Mirrors
					if(isSelfAutoRotation)
					{
						// Self rotation ignores the pointer and turns at a constant speed until
						// HowMuchRotation is covered.
						if (RotationDirection == 0)
						{
							angle = Time.deltaTime * -rotationSpeed;
						}
						
						if (RotationDirection == 1)
						{
							angle = Time.deltaTime * rotationSpeed;
						}
					}

					PreviousScreenAngle = ScreenAngle;
					Previous_angle = angle;
				
					///Rotation
					m_Angle += angle;

					//Keep track of the angle it has rotated for self rotations
					SelfRotationAngleCovered += angle;


						
					// m_Angle is kept in [0, 360] for the right-angle snap maths.
					while (m_Angle > 360)
					{
						m_Angle -= 360;
					}
						
					while (m_Angle < 0)
					{
						m_Angle += 360;
					}
					
						
					//Puts it for the level scripts
					if (gameObject.CompareTag ("ROT_LIVER")) {
						// Only tagged roots publish the step for the level scripts.
						SetRotationAngle (angle);
					}

					transform.RotateAround(transform.position, axis, angle);

					// Index of the next quarter turn; 100 degrees gives 180, and each change plays
					// a rising click.
					RotationDest = Mathf.Floor ((m_Angle+90) / 90.0f) * 90.0f;

					if (RotationDest != Last_RotationDest) {
						PlayRotatingSound (false);
						Last_RotationDest = RotationDest;
					}


	                GameManager.isFloorRotating = true;
	                
	            }
	            else
	            {
					PreviousScreenAngle = 0;
					
					// Nearest right angle: 130 degrees gives 90, so the step is -40.
					float dest = Mathf.Floor((m_Angle + 45) / 90.0f) * 90.0f;
	                angle = (dest - m_Angle);
	                
	                if (Mathf.Abs(angle) > 1)
	                {
	                    // The floor eases in by a quarter of the gap per frame until it is within
	                    // a degree, then jumps the remainder.
	                    angle *= 0.25f;
	                }
	                
	                // release
	                if (rotating && angle == 0)
	                {

						PlayRotatingSound (true);

	                    rotating = false;
	                    
	                    Vector3 newPos = transform.position;
	                    // Rounding removes float drift so tile positions stay on the integer grid.
	                    transform.position = new Vector3((Mathf.Round(newPos.x)), (Mathf.Round(newPos.y)), (Mathf.Round(newPos.z)));

						if (player_stand)
	                    {
	                        script.RecalcPlayerPos();
	                    }

						if (NPC_player_stand)
						{
							NPC_script.StopMoving();
							NPC_script.RecalcPlayerPos();


							// On failure, the position is recalculated once and the call retried;
							// a second failure is not caught.
							try
							{
								NPC_script.GetNextDestinationObj();
							}
							catch
							{
								NPC_script.RecalcPlayerPos();
								NPC_script.GetNextDestinationObj();

							}


						}

						//Remove hit for self rotation if there
						isSelfRotationTriggerHit = false;
						SelfRotationAngleCovered = 0;

						// The hit flag and rotating state clear 0.1 s later, not on this frame.
						StartCoroutine(Delay(0.1f));

						transform.eulerAngles = new Vector3(Mathf.Round(transform.eulerAngles.x), Mathf.Round(transform.eulerAngles.y), Mathf.Round(transform.eulerAngles.z));

	                }
	                
	                     
	                m_Angle += angle;
					
						
					while (m_Angle > 360)
					{
						m_Angle -= 360;
					}
						
					while (m_Angle < 0)
					{
						m_Angle += 360;
					}
						
						
					transform.RotateAround(transform.position, axis, angle);
	                
	            }
	
	            if (angle != 0)
	            {
	                rotating = true;
	    			
					//Handles the movement of the characters around X axis, when rotating
	               
	                script.StopMovingForOtherClasses();
					
	                // Names starting with 'S' are skipped by this recalculation.
	                if (!player_stand && script.StandingFloor.name[0] != 'S')
	                {
	                    script.RecalcPlayerPos();
	                }
					
	                if (player_stand)
	                {
	                    player.transform.RotateAround(transform.position, axis, angle);
	                }


					//NPCs
					if (NPC_player_stand)
					{
						NPC_script.StopMoving();
						NPC_script.RecalcPlayerPos();

						NPC_Player.transform.RotateAround (transform.position, axis, angle);
					}
	            }
			}
        }
    }

	//When rotation ends,sets the flag to false
	IEnumerator Delay(float waitTime)
	{
		yield return new WaitForSeconds (waitTime);
		SetLiverHit (false);
		GameManager.ManagerRef.ResetRotationGroupID();//Removes the current roots UIDs from referrals
		GameManager.isFloorRotating = false;
	}

	//Checks if the self rotation has reached the angle to stop self rotation
	bool isSelfRotationAngleReached()
	{
		if (Mathf.Abs (SelfRotationAngleCovered) >= Mathf.Abs (HowMuchRotation)) {
			return true;
		}

		return false;
	}

	void PlayRotatingSound(bool isReseting_)
	{
		if (!isReseting_) {
			// Pitch climbs in 0.1 steps from 1.0 and wraps to 1.0 once the next step would pass
			// 1.6; a reset replays the current pitch.
			if (CurrentPitch + PitchGapDiff > MaxPitch) {
				isPitchGoingUp = false;

				CurrentPitch = MinPitch;
			} else {
				CurrentPitch += PitchGapDiff;
			}
		}

		//Plays the audio
		if (GetComponent<PlayAudio> () != null) {
			GetComponent<PlayAudio>().PlaySound(AudioClipCollection.ClipName.Rotater);
			GetComponent<PlayAudio>().SetPitch(CurrentPitch);
			GetComponent<PlayAudio>().SetVolume(0.05f);
		}
	}
}
