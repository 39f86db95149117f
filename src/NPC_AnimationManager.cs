/*
 * Plays the legacy Animation clips of an NPC for a requested state, picking clip names by its
 * behaviour kind (idle, grounded or flying). Callers push states through
 * SetNPCPlayerAnimationState, and Start pushes the initial one. Attack and death lock out later
 * move requests through a flag that nothing in this class clears. The idle states run a
 * self-rescheduling coroutine that picks a random idle clip every few seconds.
 */
using UnityEngine;
using System.Collections;


public class NPC_AnimationManager : MonoBehaviour {


	///////////////////////////////////
	/// ENUM FOR PLAYER ANIMATION STATES																									
	///////////////////////////////////
	
	public enum NPC_PlayerAnimStates{
		
		IDLE,
		INITAL,
		MOVE,
		ATTACK,
		HIT,
		DEATH
	}
	
	
	///////////////////////////////////
	/// CHARACTER VARIABLES																									
	///////////////////////////////////
	
	private Animation npc_playeranim;
	public enum NPC_PlayerBehaviourStates{
		IDLE,
		GROUNDED,
		FLY
	}
	/// <summary>
	/// Set in the Inspector; decides which clip set each state plays and whether Start lifts the
	/// character into the air.
	/// </summary>
	public NPC_PlayerBehaviourStates NPC_Behaviour;
	public GameObject NPC_ShadowArtObj;
	/// <summary>
	/// Set by ATTACK and DEATH; once true, MOVE requests are dropped and isDragonMoveAllowed
	/// returns false.
	/// </summary>
	private bool isDragonMoveInvalid;
	private bool isDragonAfterActionAnimPlay;
	/// <summary>
	/// Starts at -1, which matches no enum value, so the very first state request always runs its
	/// switch.
	/// </summary>
	private int LastPlayerAnimState=-1; //USED TO PLAY ANIMATIONS ONLY WHEN NECESSARY ELSE SAME ANIMATION WILL KEEP REPLAYING
	

	///////////////////////////////////
	/// OTHER MONO FUNCTIONS																									
	///////////////////////////////////
	
	// Use this for initialization
	void Start () {


		// Flying characters start raised to z = 0.5 with their shadow hidden; other behaviours
		// keep their placed position.
		if(NPC_Behaviour==NPC_PlayerBehaviourStates.FLY){
			//DEFAULT TO AIR VALUE
			Vector3 tempPos;
			tempPos = this.transform.position;
			tempPos.z = 0.5f; //Put In Air
			this.transform.position = tempPos;

			NPC_ShadowArtObj.SetActive(false);

		}

		// Fetched before the first state call, since every case plays clips through this
		// component.
		npc_playeranim = this.GetComponent<Animation>();
		SetNPCPlayerAnimationState(NPC_PlayerAnimStates.INITAL);

	}
	
	// Update is called once per frame
	void Update () {
	

	}
	
	///////////////////////////////////
	/// SETTING FUNCTIONS																									
	///////////////////////////////////
	
	public void SetNPCPlayerAnimationState(NPC_PlayerAnimStates AnimStateID_){

		// Returns before LastPlayerAnimState is updated, so a refused move leaves the previous
		// state recorded.
		if(AnimStateID_==NPC_PlayerAnimStates.MOVE && isDragonMoveInvalid){return;}

		
		// A state equal to the last one is skipped so a looping clip is not restarted every call;
		// the last state is still recorded below even when the switch is skipped. A new state ends
		// the idle loop of the last one.
		if(LastPlayerAnimState!=(int)AnimStateID_){
			StopAllCoroutines();
					switch(AnimStateID_){
			case NPC_PlayerAnimStates.INITAL://Initial
				if(NPC_Behaviour==NPC_PlayerBehaviourStates.IDLE){PlayRandomIdleAnimation(); Debug.Log("IDLE 11");}
				if(NPC_Behaviour==NPC_PlayerBehaviourStates.GROUNDED){npc_playeranim.Play("walk");}
				if(NPC_Behaviour==NPC_PlayerBehaviourStates.FLY) {npc_playeranim.Play("fly forward");}
				
				break;
				
			case NPC_PlayerAnimStates.IDLE: //IDLE
				Debug.Log("IDLE" );

				// Idle also turns off the parent's movement component, so the character stands
				// still while the idle clips loop.
				this.gameObject.GetComponentInParent<NPCCharacterMove>().enabled = false;
				if(NPC_Behaviour==NPC_PlayerBehaviourStates.IDLE){PlayRandomIdleAnimation();}
				if(NPC_Behaviour==NPC_PlayerBehaviourStates.GROUNDED){PlayRandomIdleAnimation();}
				if(NPC_Behaviour==NPC_PlayerBehaviourStates.FLY) {npc_playeranim.Play("fly");}

				break;
				
				
				
			case NPC_PlayerAnimStates.MOVE://MOVE
				if(NPC_Behaviour==NPC_PlayerBehaviourStates.IDLE){npc_playeranim.Play("walk");}
				if(NPC_Behaviour==NPC_PlayerBehaviourStates.GROUNDED){npc_playeranim.Play("walk");}
				if(NPC_Behaviour==NPC_PlayerBehaviourStates.FLY) {npc_playeranim.Play("fly forward");}

				break;
							
				
				
			// Attack locks out movement and queues the looping idle or fly clip, so the character
			// settles into it once the attack clip ends.
			case NPC_PlayerAnimStates.ATTACK://ATTACK
				isDragonMoveInvalid = true;
				isDragonAfterActionAnimPlay = true;

				if(NPC_Behaviour==NPC_PlayerBehaviourStates.IDLE){npc_playeranim.Play("attack 1");}
				if(NPC_Behaviour==NPC_PlayerBehaviourStates.GROUNDED){npc_playeranim.Play("attack 1");}
				if(NPC_Behaviour==NPC_PlayerBehaviourStates.FLY) {npc_playeranim.Play("fly attack 1");}

				if(NPC_Behaviour==NPC_PlayerBehaviourStates.IDLE){npc_playeranim.PlayQueued("idle");}
				if(NPC_Behaviour==NPC_PlayerBehaviourStates.GROUNDED){npc_playeranim.PlayQueued("idle");}
				if(NPC_Behaviour==NPC_PlayerBehaviourStates.FLY) {npc_playeranim.PlayQueued("fly");}


				break;
							
				
				
				
			case NPC_PlayerAnimStates.DEATH://DEATH
				Debug.Log("Death ");
				// Death plays the hit clip, then queues the death clip behind it; the shadow is
				// hidden and movement locked.
				NPC_ShadowArtObj.SetActive(false);
				isDragonMoveInvalid = true;

				if(NPC_Behaviour==NPC_PlayerBehaviourStates.IDLE){npc_playeranim.Play("hit 1");}
				if(NPC_Behaviour==NPC_PlayerBehaviourStates.GROUNDED){npc_playeranim.Play("hit 1");}
				if(NPC_Behaviour==NPC_PlayerBehaviourStates.FLY) {npc_playeranim.Play("fly hit");}

				PlayDeathSound();

				if(NPC_Behaviour==NPC_PlayerBehaviourStates.IDLE){npc_playeranim.PlayQueued("death");}
				if(NPC_Behaviour==NPC_PlayerBehaviourStates.GROUNDED){npc_playeranim.PlayQueued("death");}
				if(NPC_Behaviour==NPC_PlayerBehaviourStates.FLY) {npc_playeranim.PlayQueued("fly death");}



				
				break;
							
				
				
			// HIT has no case of its own and lands here, behaving the same as IDLE.
			default:
					Debug.Log("Default" );
					this.gameObject.GetComponentInParent<NPCCharacterMove>().enabled = false;
					if(NPC_Behaviour==NPC_PlayerBehaviourStates.IDLE){PlayRandomIdleAnimation();}
					if(NPC_Behaviour==NPC_PlayerBehaviourStates.GROUNDED){PlayRandomIdleAnimation();}
					if(NPC_Behaviour==NPC_PlayerBehaviourStates.FLY) {npc_playeranim.Play("fly");}

				break;

			}


		}
		LastPlayerAnimState = (int)AnimStateID_;
	}


	public bool isDragonFlying(){

		// True only for the FLY behaviour, whatever state is playing.
		if(NPC_Behaviour==NPC_PlayerBehaviourStates.FLY){return true;}
		else{return false;}
	}

	public bool isDragonMoveAllowed(){
		return !isDragonMoveInvalid;
	}

	public void PlayBarkingSound(){
		this.GetComponent<PlayAudio>().PlaySoundWithDelay(2f,AudioClipCollection.ClipName.MiniDragonBark);
	}

	public void PlayHitSound(){
		this.GetComponent<PlayAudio>().PlaySound(AudioClipCollection.ClipName.MiniDragonHit);
	}
	
	public void PlayDeathSound(){
		this.GetComponent<PlayAudio>().PlaySound(AudioClipCollection.ClipName.MiniDragonDie);
	}



	private void PlayRandomIdleAnimation(){
		// Integer Random.Range excludes the upper bound, giving 1 to 9: values 1 to 5 (five of
		// nine) play stand and wait 3 s, values 6 to 9 play idle with a bark and wait 4 s.
		int randNumber = Random.Range(1,10);

		if(randNumber<=5){
			npc_playeranim.Play("stand");
			// Each idle pick schedules the next one, so once started this loop runs until the
			// state changes or the object is disabled.
			StartCoroutine(NextPlayerRandomAnimation(3f));
		}
		else{
			npc_playeranim.Play("idle");
			PlayBarkingSound();
			StartCoroutine(NextPlayerRandomAnimation(4f));
		}


	}
	
	/// <summary>
	/// Waits the given seconds, then calls PlayRandomIdleAnimation, which starts a fresh instance
	/// of this coroutine.
	/// </summary>
	private IEnumerator NextPlayerRandomAnimation(float time_) {


		yield return new WaitForSeconds(time_);
		PlayRandomIdleAnimation();

	}


}
