/*
 * Helpers that reorganize scene objects: one gathers loose mesh objects under RootObj, and the
 * other two hide or show this object's untagged direct children.
 */
using UnityEngine;

public class OptimizationOperations : MonoBehaviour 
{
	public GameObject RootObj;

	
	void Awake()
	{
		
	}
						
	public void TransferUnderROOT()
	{
	 	GameObject[] allObjects;
   		allObjects = FindObjectsOfType<GameObject>();
    		foreach (GameObject go in allObjects) 
		{
    				// Only root-level, childless, untagged objects whose name contains one of four
    				// substrings and that carry a MeshRenderer are moved. FindObjectsOfType skips
    				// inactive objects, so hidden ones stay where they are.
    				if(go.transform.parent == null && go.transform.childCount == 0 && go.tag == "Untagged")
				{
	    				if(go.name.Contains("Cube")||go.name.Contains("Broken")||go.name.Contains("Frozen") || go.name.Contains("Outline"))
					{
						if(go.GetComponent<MeshRenderer>() != null)
						{
							go.transform.SetParent(RootObj.transform);
						}
	    				}
	    			}
    		}
		Debug.Log("Root Transfer Successfull");	
	}
	
	public void DisableUntaggedOBJ()
	{
		// Only direct children are visited, and tagged children are left as they are.
		foreach (Transform child in gameObject.transform)
		 {
		   if(child.CompareTag("Untagged")) 
		   {
		     child.gameObject.SetActive(false);
		   }
		}
	}
		
	public void EnableUntaggedOBJ()
	{
		foreach (Transform child in gameObject.transform)
		 {
		   if(child.CompareTag("Untagged")) 
		   {
		     child.gameObject.SetActive(true);
		   }
		}
	}
	
	public void FindAssignRootObject()
	{
	}
}
