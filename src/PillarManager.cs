/*
 * Sets up one menu pillar: its number label, chapter caption, starting height and gems. On request
 * it sends its tiles moving and plays a delayed sound. Awake hides the gems before Start shows
 * them again, without the effect, for pillars below the unlock count.
 */
using UnityEngine;
using System.Collections;

public class PillarManager : MonoBehaviour 
{
	public int PillarNumber;	
	public GameObject Gems;	
	public ParticleSystem GemUnlockEffect;
	public GameObject TileManagerObj;
	public GameObject LevelNumberText;
	public GameObject ChapterDescText;
	public GameObject PillarUnlockEffect;
	
	private float lerp;
	private string[] ChapterDescriptions=new string[]{"The Beginning","Surprise","The Truth","Unknown","The Dark",
													 "Inception","Invisible","Dark World","After the end","Courage",
													 "Survival"}; 
	
	void Awake()
	{
		Gems.SetActive(false);
	}
	
	void Start() 
	{
		if(SaveManager.SaveManagerRef.GetMainMenuIntialSceneStatus()==0)
		{
			Vector3 TempPos = transform.position;
			// When the initial scene status is 0, the pillar starts far below, deeper for higher
			// numbers, e.g. pillar 3 goes to y = -16.
			TempPos.y = -10.0f + PillarNumber * -2.0f;
			transform.position = TempPos;		
		}
		
		LevelNumberText.GetComponent<TextMesh>().text = "" + PillarNumber;
		// PillarNumber is 1-based and must lie between 1 and 11, the length of
		// ChapterDescriptions.
		ChapterDescText.GetComponent<TextMesh>().text = "" + ChapterDescriptions[PillarNumber - 1];
		
		if(PillarNumber < SaveManager.SaveManagerRef.GetNumberOfLevelUnlocked())
		{
			EnableGem(false);
		}	
		
	}
	
	// Update is called once per frame
	void Update() 
	{
		if(lerp<0.98f)
		{			
			
		}
	}
	
	public void EnableGem(bool isUnlockEffect_) 
	{
		Gems.SetActive(true);
		if(isUnlockEffect_)
		{
			GemUnlockEffect.Play();
		}
	}
	
	public void UnlockTiles()
	{			
		TileManagerObj.GetComponent<TileManager>().TileUnlockedNow();
		StartCoroutine(UnlockTilesShakingSound(3.0f));
	}
	IEnumerator UnlockTilesShakingSound(float waitTime) 
	{
       yield return new WaitForSeconds(waitTime);
		// The sound starts three seconds after the tiles begin moving, at volume 0.2.
		GetComponent<PlayAudio>().SetVolume(0.2f);
		GetComponent<PlayAudio>().PlaySound(AudioClipCollection.ClipName.MainMenuPillarComingOut);
    }
}
