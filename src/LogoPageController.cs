/*
 * Waits two seconds, then loads level 39 while the saved FTUE status is 0, level 38 when
 * FinalRateUsReached is 1, and level 10 otherwise, with no extra delay in the last case.
 */
using UnityEngine;
using System.Collections;

public class LogoPageController : MonoBehaviour {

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
           
            LevelSelectionManager.LevelSelectionRef.SetLevel(39);
            
        }
        else if (SaveManager.SaveManagerRef.FinalRateUsReached == 1)
        {
            LevelSelectionManager.LevelSelectionRef.SetLevel(38);
        }else
		{
			LevelSelectionManager.LevelSelectionRef.SetLevel(10);
		}
	}
}
