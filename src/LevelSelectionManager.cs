/*
 * Keeps a static reference to itself, makes sure a scene fader exists, and forwards level requests
 * to that fader as faded scene changes.
 */
using UnityEngine;

public class LevelSelectionManager : MonoBehaviour {

    public static LevelSelectionManager LevelSelectionRef = null;
    public GameObject SSFPrefab;
	
	void Awake ()
    {
        LevelSelectionRef = this;
        //If scene fader not spawned, Instantiate one
        if (GameObject.FindGameObjectWithTag("SceneFader") == null)
        {
            Instantiate(SSFPrefab, new Vector3(0.0f, 0.0f, 0.0f), Quaternion.identity);
        }
	}
	
	void Start ()
    {
	   
	}

    void Update()
    {
       
    }

    public void SetLevel(int Level_)
    {
        SimpleSceneFader.SceneFaderRef.ChangeSceneWithFade(Level_);
    }



}
