using UnityEngine;

/// <summary>
/// Tags FloorObj as "Floor" once a STONE enters, making the filled hole walkable.
/// </summary>
public class RockBrokenHoleManager : MonoBehaviour
{
	
	public GameObject FloorObj;
	// Use this for initialization
	void Start ()
	{
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}


	void OnTriggerEnter(Collider ColObj)
	{
		if(ColObj.CompareTag("STONE"))
		{
			FloorObj.tag = "Floor";
		}
	}
}
