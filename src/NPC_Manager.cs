using UnityEngine;
using System.Collections;


/// <summary>
/// Forwards trigger and game events to the animation manager and switches the parent's
/// NPCCharacterMove on only while moving.
/// </summary>
public class NPC_Manager : MonoBehaviour {

	///////////////////////////////////
	/// MAKE INSTANCE VARIABLE TO PLAYER ARTICAL OBJ																									
	///////////////////////////////////
	public GameObject NPCArtObj;

	private NPC_AnimationManager Npc_AnimationManagerScript;
	
	// Use this for initialization
	void Awake () {
		// NPCArtObj must carry an NPC_AnimationManager, because every public method here uses it.
		Npc_AnimationManagerScript = NPCArtObj.GetComponent<NPC_AnimationManager>();
	}
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	///////////////////////////////////
	/// OTHER CHARACTER ANIMATION CONTROLL FUNCTIONS																									
	///////////////////////////////////
	public void NPC_AttackFrontside(){
		NPC_Attack();
	}

	public void NPC_AttackBackside(){
		float yrot;
		yrot = transform.eulerAngles.y;
		// Faces the art the opposite way before attacking, e.g. a y rotation of 30 becomes 210.
		yrot = yrot + 180f;
		NPCArtObj.transform.eulerAngles = new Vector3( transform.eulerAngles.x,yrot, transform.eulerAngles.z  );
		NPC_Attack();

	}

	


	public void NPC_Playerdetected(){
		NPC_MOVE();
		
	}


	public void NPC_Death(){
		Npc_AnimationManagerScript.SetNPCPlayerAnimationState(NPC_AnimationManager.NPC_PlayerAnimStates.DEATH);
		this.gameObject.GetComponentInParent<NPCCharacterMove>().enabled = false;

		//Deactivate Dragon After His Death Animation Play Once
		StartCoroutine(DestroyDragon(3.5f));
	}



	public void NPC_MOVE(){		
		Npc_AnimationManagerScript.SetNPCPlayerAnimationState(NPC_AnimationManager.NPC_PlayerAnimStates.MOVE);
		// After an attack or death the move is refused, and the character stays still.
		this.gameObject.GetComponentInParent<NPCCharacterMove>().enabled = Npc_AnimationManagerScript.isDragonMoveAllowed();
	}

	public void NPC_IDLE(){		
		Npc_AnimationManagerScript.SetNPCPlayerAnimationState(NPC_AnimationManager.NPC_PlayerAnimStates.IDLE);
		this.gameObject.GetComponentInParent<NPCCharacterMove>().enabled = false;
	}

	public void NPC_Attack(){		
		Npc_AnimationManagerScript.SetNPCPlayerAnimationState(NPC_AnimationManager.NPC_PlayerAnimStates.ATTACK);
		this.gameObject.GetComponentInParent<NPCCharacterMove>().enabled = false;
	}


	public bool isDragonFlying(){

		return Npc_AnimationManagerScript.isDragonFlying();


	}



	///////////////////////////////////
	/// OTHER CHARACTER ANIMATION END TRIGGER OPERATIONS																									
	///////////////////////////////////
	
	private IEnumerator DestroyDragon(float waitTime) {
		
		yield return new WaitForSeconds(waitTime);
		
		this.transform.parent.gameObject.SetActive(false);
	}



}
