/*
 * A one-shot floor button. The first trigger entry plays a sound, sets the press animation
 * trigger, fires a named event and turns the material grey.
 */
using UnityEngine;

public class TriggerFootManager : MonoBehaviour
{
	

	Animator objAnimator;

	public string EventToFireOnTrigger;

    bool isActive = true;
	// Use this for initialization


	
	void Start ()
	{
		objAnimator = GetComponent<Animator>();
	}

	void OnTriggerEnter(Collider ColObj)
    {
        if(isActive)
        {
			FootTriggerPressed();
            isActive = false;
        }
        
    }
	public void FootTriggerPressed()
	{

		GetComponent<PlayAudio>().PlaySound();
		objAnimator.SetTrigger("isFootTriggerPress");

		EventManager.TriggerEvent(EventToFireOnTrigger);

		ChangeColor();
	}
	
	
	void ChangeColor()
	{
		// Reading material gives this renderer its own material instance, so only this button
		// turns grey.
		GetComponent<MeshRenderer>().material.SetColor("_MainColor",new Color32(98,98,98,0));
	}
	
}
