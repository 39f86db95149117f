using UnityEngine;

/// <summary>
/// Holds chapter description strings set in the Inspector.
/// </summary>
public class MainMenuChapterDetails : MonoBehaviour {

    public string[] ChapterDescription;
    private int myPillarNumber = 0;
    
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
