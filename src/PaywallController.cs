using UnityEngine;

using UnityEngine.UI;

/// <summary>
/// Shows the offer for the paid pack and loads NextSceneID once the pack is owned.
/// </summary>
public class PaywallController : MonoBehaviour {

	//EVENT TRIGGER HANDLE 
	UnityEngine.Events.UnityAction TempListener;
	public string EventNameOfferWall;

	//MAKE SELF INSTNACE

	public static PaywallController PaywallControllerRef;

	//NEXT SCENE ID
	public int NextSceneID = -1;//-1 For MainMenu Scene
	
	//TEXT COMPONENT TO PRICE AND DISCOUNT
	public Text PriceText;
	public Text DiscountText;
	
	// Use this for initialization
	void Awake () {
		PaywallControllerRef = this;
		
		TempListener = new UnityEngine.Events.UnityAction (NextActionStory);
	}
	
	// Use this for initialization
	void Start () {

	}


	void OnEnable() {
		EventManager.StartListening(EventNameOfferWall, TempListener);
	}
	
	void OnDisable(){
		EventManager.StopListening (EventNameOfferWall, TempListener);
	}

	public void NextActionStory() {

		// A pack flag of 1 means purchased; any other value records that the offer was shown and
		// stays on this screen.
		if (SaveManager.SaveManagerRef.PackOnePurchased == 1) {
			//Purchased Now Go To Level Next Scene

			SwitchToNextScene ();

		} else {

			SaveManager.SaveManagerRef.isPackPurchaseShownOnce = 1;

		}

	}


	public void PurchaseButtonClicked(){

		//Call Class To Purchse And Refresh Screen
		Purchaser.purchaserRef.BuyLostValleyPack ();

	}



	/// <summary>
	/// Marks the pack as owned before leaving, so later paywall checks pass straight through.
	/// </summary>
	public void ProductSuccessfullyPurchased(){
		SaveManager.SaveManagerRef.PackOnePurchased = 1;

		SwitchToNextScene ();

	}

	public void SwitchToNextScene(){

		LevelSelectionManager.LevelSelectionRef.SetLevel (NextSceneID);
	}





}
