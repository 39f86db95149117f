using UnityEngine;

public class RedWomenAnimationEventRegister : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// Raises RED_DISAPPEARED, which RedWomenSceneManager uses to deactivate the animated object
	/// once its disappear animation was started by the chat ending.
	/// </summary>
	public void DisAppearOver()
	{
		//Call this at the Disappear=>Completed animation event. This will hold when the animation completed
		EventManager.TriggerEvent("RED_DISAPPEARED");
	}

	/// <summary>
	/// Raises RED_DISAPPEAR_ANIMSTART; the scene manager plays the portal-out sound only if it
	/// started the disappear itself.
	/// </summary>
	public void DisAppearAnimStart()
    {
		//Call this at the Disappear=>Completed animation event. This will hold when the animation is going to start
		EventManager.TriggerEvent("RED_DISAPPEAR_ANIMSTART");
	}
}
