/*
 * After a two-second wait, picks the next level from saved state: level 39 while the FTUE status
 * is 0, otherwise level 38 when FinalRateUsReached is 1, otherwise level 10 after a further two
 * seconds.
 */
using UnityEngine;
using System.Collections;

public class AudioPageController : MonoBehaviour {

	// Use this for initialization
	void Start () 
	{
		StartCoroutine (SwitchToNextScreen(2.0f));   
	}

	IEnumerator SwitchToNextScreen(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		if(SaveManager.SaveManagerRef.GetFTUEStatus() == 0)
		{
			LevelSelectionManager.LevelSelectionRef.SetLevel (39);
		}else if(SaveManager.SaveManagerRef.FinalRateUsReached == 1)
		{
            LevelSelectionManager.LevelSelectionRef.SetLevel (38);
        }else
		{
			StartCoroutine (AdditionalDelay(2.0f));
		}
	}

	IEnumerator AdditionalDelay(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		LevelSelectionManager.LevelSelectionRef.SetLevel (10);
	}
}
