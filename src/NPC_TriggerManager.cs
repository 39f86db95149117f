/*
 * Forwards trigger contacts from a tagged sensor collider to the NPC. A Player entering sets off
 * an attack or a move depending on this object's own tag, and a box-parented collider entering or
 * leaving the front attack sensor is reported to the parent's movement component.
 */
using UnityEngine;

public class NPC_TriggerManager : MonoBehaviour {

	public GameObject NPCManagerObj;
	
	private NPC_Manager NPC_ManagerScript;
	
	// Use this for initialization
	void Start () {
		
		NPC_ManagerScript = NPCManagerObj.GetComponent<NPC_Manager>();
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	
	
	
	void OnTriggerEnter( Collider ColObj){

		
		if(ColObj.CompareTag("Player")){


			// The sensor's tag picks the action; a sensor with none of these three tags ignores
			// the player.
			if(this.gameObject.CompareTag("NPC_FRONTSIDEATTACK")){NPC_ManagerScript.NPC_AttackFrontside();}
			if(this.gameObject.CompareTag("NPC_BACKSIDEATTACK")){NPC_ManagerScript.NPC_AttackBackside();}
			if(this.gameObject.CompareTag("NPC_FRONTSIDEPLAYERDETECT")){NPC_ManagerScript.NPC_Playerdetected();}

		}

		if(ColObj.transform.parent!=null){

			if(ColObj.transform.parent.CompareTag("BOX") && 
			   this.gameObject.CompareTag("NPC_FRONTSIDEATTACK")){

				this.GetComponentInParent<NPCCharacterMove>().BoxFriendDetectEnterAction();

			}

		}

	}


	void OnTriggerExit( Collider ColObj){
		
		
		if(ColObj.transform.parent!=null){
			
			if(ColObj.transform.parent.CompareTag("BOX") && 
			   this.gameObject.CompareTag("NPC_FRONTSIDEATTACK")){
				
				this.GetComponentInParent<NPCCharacterMove>().BoxFriendDetectExitAction();
				
			}
			
		}
		
	}




}
