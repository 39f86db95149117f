using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;

/// <summary>
/// Plays the knocked-down fall: on the event it slows time, mutes audio, saves the lie-down flag and
/// the death's energy penalty, then tumbles the character each frame.
/// </summary>
public class PlayerMoveRotate : MonoBehaviour
{
    public bool isCollided;

	private UnityEngine.Events.UnityAction TempListener;

    public string EventNameToListen;
	// Use this for initialization

    void Awake()
    {
        TempListener = new UnityEngine.Events.UnityAction(NextActionStory);
	}
	void Start () {
	}

    void OnEnable()
    {
        EventManager.StartListening(EventNameToListen,TempListener);
    }

    void OnDisable()
    {
        EventManager.StopListening(EventNameToListen,TempListener);
		// Restores normal speed, since the 0.6 time scale set on hit affects the whole game.
		Time.timeScale=1f;
    }

	public void NextActionStory()
	{
        isCollided = true;
		Time.timeScale = 0.6f;
		GetComponent<PlayAudio>().SetVolume(0);


		SaveManager.SaveManagerRef.isPlayerLieDown = 1;
		// The death costs one energy, taken by EnergyManager in the menu.
		SaveManager.SaveManagerRef.isDieEnergyPenality = 1;
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(isCollided)
		{
			GetComponent<MoveCharacter>().ShadowArtObj.SetActive(false);

			// Disables player movement so it cannot fight the scripted fall.
			GetComponent<MoveCharacter>().enabled = false;

			Vector3 TempPos = transform.localPosition;
			
			// Per second this moves 15 units back along z and 7.5 down.
			TempPos.z =TempPos.z - Time.deltaTime*15;
			TempPos.y =TempPos.y - Time.deltaTime*7.5f;
			transform.localPosition = TempPos;

		
			Vector3 TempVec = transform.eulerAngles;
			TempVec.z +=Time.deltaTime*300;
			TempVec.x +=Time.deltaTime*100;
			TempVec.y +=Time.deltaTime*300;
			
			transform.eulerAngles= TempVec;

		}
	}
}
