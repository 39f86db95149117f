/*
 * Sets up a level scene on start. It places the main player, an optional second player, an
 * optional box companion and any NPCs at configured points, each lifted one unit in y, and calls
 * Init on their movement components. It then starts or hides the outside portal depending on the
 * saved portal flag. CheckNextLevelUnlocked raises the saved unlock count when this level is the
 * newest one. SwitchBoxFriend hands the companion role to another object.
 */
using UnityEngine;

public class MapMakerNew : MonoBehaviour 
{
	[Header("Main Level Number,SubLevels share same number")]	
	public int MyLevelNumber=1;
	public int NextSceneIDToLoad=10;
	public GameObject MainCameraObj;
	[Header("Main Player Parameters")]	
	public Vector3 MapPlayerPos,MapPlayerRotation;                         //PlayerPosition
	public GameObject MainPlayerObj;
	[Space(10)]
	[Header("Duplicate Player Parameters")]	
	public bool isDuplicatePlayer;
	public GameObject MainPlayer2Obj;
	public Vector3 MapPlayerPos2;                         //PlayerPosition
	[Space(10)]
	[Header("Box Friend Parameters")]	
	public GameObject BoxFriendObj;
	public Vector3 BoxPlayerPos;	
	[Space(10)]
	[Header("NPC Characters Parameters")]									//NPC POSITION
	public Vector3[] NpcPlayerPos;
	public GameObject[ ] NPC_OBJ;
	
	public static MapMakerNew MapMakerRef;
	
	
	void Awake ()
	{
		MapMakerRef = this;	
	}
	
	void Start() 
	{
		// Skipped when the player object is unassigned or inactive, so its movement component is
		// never initialized.
		if( (MainPlayerObj!=null) && (MainPlayerObj.activeSelf))
		{
			SetUpPlayerCharacter();
		}
		
		if(NpcPlayerPos.Length>0)
		{
			SetUpNpcCharacter();	
		}
		
			// A flag of 1 relies on a portal manager instance existing, since only the other
			// branch checks it for null.
			if(SaveManager.SaveManagerRef.PortalActive==1)
			{
				MagicalPortalOutsideManager.MagicalPortalOutRef.BeginMagicalPortalStart();
			}
			else
			{
				if(MagicalPortalOutsideManager.MagicalPortalOutRef!=null)
				{
                    
				MagicalPortalOutsideManager.MagicalPortalOutRef.gameObject.SetActive(false);
				}
			}
			

	}
	
	void SetUpPlayerCharacter() 
	{
		MainPlayerObj.transform.position = new Vector3(MapPlayerPos.x,MapPlayerPos.y+1.0f,MapPlayerPos.z);
		MainPlayerObj.transform.eulerAngles = MapPlayerRotation;
		MainPlayerObj.GetComponent<MoveCharacter>().Init();
		
		if(isDuplicatePlayer)
		{
			MainPlayer2Obj.transform.position = new Vector3(MapPlayerPos2.x,MapPlayerPos2.y+1.0f,MapPlayerPos2.z);
			MainPlayer2Obj.GetComponent<MoveCharacter>().Init();
		}
		
		if(BoxFriendObj != null)
		{
			BoxFriendObj.transform.position = new Vector3(BoxPlayerPos.x,BoxPlayerPos.y+1.0f,BoxPlayerPos.z);
            BoxFriendObj.GetComponent<BoxFriendMove>().Init();
		}
	}
	
	void SetUpNpcCharacter() 
	{
		// Loops over NPC_OBJ but reads NpcPlayerPos at the same index, so the position array must
		// be at least as long as the object array.
		for (int i = 0; i < NPC_OBJ.Length; i++)
		{
			NPC_OBJ[i].transform.position = new Vector3(NpcPlayerPos[i].x,NpcPlayerPos[i].y+1.0f,NpcPlayerPos[i].z);			
			NPC_OBJ[i].GetComponent<NPCCharacterMove>().Init();			
		}
	}
	
	public void SwitchBoxFriend(GameObject Obj_,Vector3 Pos_) 
	{
		// The old box friend, if there is one, is disabled before the reference is replaced, and
		// passing null leaves no box friend.
		if(BoxFriendObj != null)
		{
			// Only the old object's movement component is turned off; the object itself stays
			// active where it is.
			BoxFriendObj.GetComponent<BoxFriendMove>().enabled = false;
		}
		
		BoxFriendObj = Obj_;
		if(Obj_ != null) 
		{
			Obj_.transform.position = new Vector3(Pos_.x,Pos_.y+1.0f,Pos_.z);
			Obj_.GetComponent<BoxFriendMove>().Init();	
		}
	}
	
	public void CheckNextLevelUnlocked()
	{
		// Runs only when this level is at or above the unlock count. With level 3 and count 3, the
		// last played level becomes 3, the count becomes 4 and the new-unlock menu flag is set.
		// Replaying level 2 changes nothing.
		if(MyLevelNumber>=SaveManager.SaveManagerRef.GetNumberOfLevelUnlocked()) 
		{
			SaveManager.SaveManagerRef.SetLastPlayedLevel(MyLevelNumber);
            SaveManager.SaveManagerRef.SetNumberOfLevelUnlocked (SaveManager.SaveManagerRef.GetNumberOfLevelUnlocked() + 1);
			SaveManager.SaveManagerRef.IsNewLevelUnlockMenuSeq = true;	
			{
				Debug.Log("CheckNextLevelUnlocked  MyLevelNumber" + MyLevelNumber);
				Debug.Log("NUMBER OF LEVEL UNLOKCED  :" + (SaveManager.SaveManagerRef.GetNumberOfLevelUnlocked() + 1));
			}
			if(GameAnalyticsScript.FlurryAgent != null)
			{
				GameAnalyticsScript.FlurryAgent.service.LogEvent("CHAPTER_UNLOCKED_"+SaveManager.SaveManagerRef.GetNumberOfLevelUnlocked());
			}
			
		}
		
	}
}
