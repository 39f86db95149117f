/*
 * Moves a pillar's tiles to height Destination_Y. Pillars already unlocked are moved at once on
 * Start. TileUnlockedNow instead starts a staggered slide on each tile.
 */
using UnityEngine;

public class TileManager : MonoBehaviour 
{
	
	public float Destination_Y;
	public GameObject[] Tiles;
	public float duration = 4.0f;
	private Vector3 TempPosition = Vector3.zero;
	
	void Start() 
	{
			if (SaveManager.SaveManagerRef.IsNewLevelUnlockMenuSeq)
			{
				// During a new unlock the threshold drops by one. With a count of 5, pillars 1 to
				// 3 snap and pillar 4 is left for the animated path; otherwise pillars 1 to 4
				// snap.
				if (GetComponentInParent<PillarManager>().PillarNumber<SaveManager.SaveManagerRef.GetNumberOfLevelUnlocked()-1) //Life Energy Popped at currentlevel-1
				{
					Debug.Log("TilesAlreadyUnlocked 222 ");
					TilesAlreadyUnlocked();
				}
			}
			else
			{
				if (GetComponentInParent<PillarManager>().PillarNumber<SaveManager.SaveManagerRef.GetNumberOfLevelUnlocked())
				{
					Debug.Log("TilesAlreadyUnlocked 111");
					TilesAlreadyUnlocked();
				}
			}							
	}
	
	// Update is called once per frame
	void Update() 
	{
	
	}
	
	public void TilesAlreadyUnlocked() 
	{
		foreach(GameObject tile in Tiles)
		{
			TempPosition = tile.transform.position;
			TempPosition.y = Destination_Y;
			tile.GetComponent<Tile>().SetTilePosition(TempPosition);
		}
	}
	
	public void TileUnlockedNow() 
	{
	   foreach(GameObject tile in Tiles)
		{
            tile.GetComponent<Tile>().TranslateTilePosition(duration,Destination_Y);
		}
	}
}
