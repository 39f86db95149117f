using UnityEngine;

public class EditModeGridSnapOperations : MonoBehaviour {

	// Use this for initialization
	void Awake () {
	
	}

	/// <summary>
	/// Enables or disables every EditModeGridSnap found among the loaded active objects; inactive
	/// objects are not returned by FindObjectsOfType.
	/// </summary>
	public void EditModesStatusOperation(bool status_ = true){


		//ROBUST FIND ALL GAMEOBJECTS
		GameObject[] gameObjects = FindObjectsOfType<GameObject>();
		
		for (int i=0; i<gameObjects.Length; i++)
		{

			//IF SNAP COMPONENT IS AVAILABLE SET ITS STATUS
			if(gameObjects[i].GetComponent<EditModeGridSnap>()!=null){

				if(status_){

					gameObjects[i].GetComponent<EditModeGridSnap>().enabled = true;
				}
				else{
					gameObjects[i].GetComponent<EditModeGridSnap>().enabled = false;
				}
			}
		}

		Debug.Log("All Gameobjects EditoModeGridSnap operation over");


	}
}
