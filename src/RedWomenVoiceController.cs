using UnityEngine;

public class RedWomenVoiceController : MonoBehaviour {

	//Order of Voice Over , Case 1 to Case 5
	public AudioClip[] VoiceOverClips;  

	// Use this for initialization
	void Start () {
		//Checks the status of the sound and mutes it if the player selected it
		if (SaveManager.SaveManagerRef.GetSoundStatus () == 0) {
			GetComponent<AudioSource> ().mute = true;
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void PlayVoiceOver(int Index_)
	{
		// Index comes from VoiceIndex, so the clips must be ordered by cutscene, with 14 clips for
		// the 19 text slots.
		GetComponent<AudioSource> ().PlayOneShot (VoiceOverClips [Index_]);
	}
}
