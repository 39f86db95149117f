/*
 * Sends the player to NextSceneID if the first pack is bought, else to PaywallSceneID, when either
 * the Player enters this trigger or the named event fires.
 */
using UnityEngine;

public class PaywallSceneChanger : MonoBehaviour {

	UnityEngine.Events.UnityAction MyEventLister;
	[Header("ACTION VIA EVENT NAME")]
	public string EventNameToListen;

	public int PaywallSceneID = -1;
	public int NextSceneID = -1;

	// Use this for initialization
	void Awake () {
		MyEventLister = new UnityEngine.Events.UnityAction (GeneralEventTrigger);
	}

	// Use this for initialization
	void Start () {
	
	}
	
	void OnTriggerEnter( Collider ColObj){
		
		if(ColObj.CompareTag("Player")){
			GeneralEventTrigger();
		}
	}

	void OnEnable() {
		EventManager.StartListening(EventNameToListen, MyEventLister);
	}
	
	void OnDisable(){
		EventManager.StopListening (EventNameToListen, MyEventLister);
	}

	public void GeneralEventTrigger() {

		// The saved purchase flag is read on every trigger, not cached.
		if (SaveManager.SaveManagerRef.PackOnePurchased == 1) {

			LevelSelectionManager.LevelSelectionRef.SetLevel(NextSceneID);
		} else {

			LevelSelectionManager.LevelSelectionRef.SetLevel(PaywallSceneID);
		}


	}

}
