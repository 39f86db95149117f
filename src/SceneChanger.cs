/*
 * When the player enters this trigger, it records the scene change with GameManager and loads the
 * next scene that MapMakerNew names, once only.
 */
using UnityEngine;

public class SceneChanger : MonoBehaviour
{
	bool isActive = true;
	// Use this for initialization

	void Start ()
	{
		
	}
	
	void OnTriggerEnter(Collider ColObj)
	{
		if(ColObj.CompareTag("Player") && isActive)
		{
			GameManager.ManagerRef.BackupPreviousSceneID(-1);

			GameManager.ManagerRef.SetFlurryEventFinishedUniqueLevel();

			LevelSelectionManager.LevelSelectionRef.SetLevel(MapMakerNew.MapMakerRef.NextSceneIDToLoad);
			// Cleared so that further player entries during loading do not request the level
			// again.
			isActive = false;
		}
	}
}
