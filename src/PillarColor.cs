/*
 * Colors a menu pillar and its play button from the save data. UpdateColorStatusCode decides
 * locked or unlocked by comparing the sibling PillarManager's number with the unlock count. The
 * two getters map that status to fixed colors written to each renderer's _MainColor. Start applies
 * this once; LerpColorTheme recomputes the status and reapplies it, so a later change to the count
 * or flag shows up.
 */
using UnityEngine;

public class PillarColor : MonoBehaviour 
{
	public GameObject[] ThemeDependentObjs;
	public GameObject PlayButtonObj;
	enum pillarStatus
	{
		Locked,
		Unlocked,
		Current
		
	}
	private pillarStatus PillarStatusCode;
	
	
	
	private float lerp;
	private bool isChangingTheme;
	private Color32 TempColor;
	
	void Awake () 
	{

	}
	
	void Start()
	{
		UpdateColorStatusCode();
		ChangeColorThemeDirectly();
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(lerp<0.98f)
		{			
		
		}
	}
	
	void ChangeColorThemeDirectly() //First time instant Color change 
	{
		for(int i=0;i<ThemeDependentObjs.Length;i++)
		{
			// Reading .material gives each renderer its own material instance, so the change does
			// not spread to other objects sharing the material.
			ThemeDependentObjs[i].GetComponent<MeshRenderer>().material.SetColor("_MainColor", GetPillarColor());
		}
		
		PlayButtonObj.GetComponent<MeshRenderer>().material.SetColor("_MainColor", GetPlayButtonColor());
	}
	
	public void LerpColorTheme() 
	{
		UpdateColorStatusCode();
		for(int i=0;i<ThemeDependentObjs.Length;i++)
		{
			ThemeDependentObjs[i].GetComponent<MeshRenderer>().material.SetColor("_MainColor", GetPillarColor());
		}
		
		PlayButtonObj.GetComponent<MeshRenderer>().material.SetColor("_MainColor", GetPlayButtonColor());
	}
	
	
	Color32 GetPillarColor()
	{
		if(PillarStatusCode == pillarStatus.Unlocked)
		{
			return new Color32(255,220,107,0);
		}
		else if(PillarStatusCode == pillarStatus.Current)
		{
			return new Color32(255,220,107,0);	
		}
		else if(PillarStatusCode == pillarStatus.Locked)
		{
			return new Color32(86,168,195,0);	
		}
		
		return new Color32(0,0,0,0);
	}
	
	void UpdateColorStatusCode()
	{
		// Resets to Locked on every call. While a new unlock is being shown, the newest pillar
		// stays locked: with a count of 5, pillars 1 to 4 unlock under the flag and 1 to 5 without
		// it.
		PillarStatusCode = pillarStatus.Locked;
		if (SaveManager.SaveManagerRef.IsNewLevelUnlockMenuSeq)
		{
			if ((GetComponent<PillarManager>().PillarNumber < SaveManager.SaveManagerRef.GetNumberOfLevelUnlocked()))
			{
				PillarStatusCode = pillarStatus.Unlocked;
			}
		}
		else
		{
			if ((GetComponent<PillarManager>().PillarNumber <= SaveManager.SaveManagerRef.GetNumberOfLevelUnlocked()))
			{
				PillarStatusCode = pillarStatus.Unlocked;
			}
		}
	}
	
	Color32 GetPlayButtonColor()
	{
		if(PillarStatusCode == pillarStatus.Unlocked)
		{
			return new Color32(255,255,255,0);
		}
		else if(PillarStatusCode == pillarStatus.Current)
		{
			return new Color32(255,255,255,0);	
		}
		else if(PillarStatusCode == pillarStatus.Locked)
		{
			return new Color32(79,79,79,0);	
		}
		
		return new Color32(0,0,0,0);
	}
}
