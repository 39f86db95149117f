/*
 * Places the main-menu player at a configured spot when the scene starts. When the saved
 * lying-down flag is 1, it also plays a particle effect and the portal-out sound beside the player
 * half a second later. Awake publishes the instance through a static field.
 */
using UnityEngine;
using System.Collections;

public class MainMenuMapMakerNew : MonoBehaviour 
{
	
	
	[Header("Main Player Parameters")]	
	public Vector3 MapPlayerPos;                         //PlayerPosition
	public GameObject MainPlayerObj;
	public GameObject CameraObj;
	public ParticleSystem PlayerLyingReviewEffect;
	public int MapNumber = 1;
	
	public static MainMenuMapMakerNew MainMenuMapMakerNewRef;
	
	
	void Awake ()
	{
		MainMenuMapMakerNewRef = this;	
	}
	
	void Start() 
	{
		SetUpPlayerCharacter();	
	}
	
	void SetUpPlayerCharacter () 
	{
		// The player is lifted one unit above the configured point, e.g. (2,0,5) becomes (2,1,5).
		MainPlayerObj.transform.position = new Vector3(MapPlayerPos.x,MapPlayerPos.y+1.0f,MapPlayerPos.z);
		MainPlayerObj.GetComponent<MainMenu_MoveCharacter>().Init();
		if (SaveManager.SaveManagerRef.isPlayerLieDown==1)
		{
			StartCoroutine(Delay(0.5f));
		}
	}
	 IEnumerator Delay(float waitTime) 
	 {
       yield return new WaitForSeconds(waitTime);
	   Vector3 TempVector = MainPlayerObj.transform.position;
		// Shifts the effect half a unit down on every axis, e.g. a player at (0,1,0) puts it at
		// (-0.5,0.5,-0.5).
		TempVector.x -= 0.5f;
		TempVector.y -= 0.5f;
		TempVector.z -= 0.5f;
	   PlayerLyingReviewEffect.transform.position = TempVector;
	   PlayerLyingReviewEffect.Play();
	   GetComponent<PlayAudio>().PlaySound(AudioClipCollection.ClipName.PortalOut);	   
    }
}
