/*
 * Blocks and re-enables player input in response to two named events. Depending on
 * isMainMenuScene, it writes either the static menu flag on MainMenu_MoveCharacter or the in-game
 * flag on GameManager. A restrict event can also schedule its own release after
 * DelayBasedRestriction seconds, which takes the same AcceptTouchInput path as the accept event.
 * Both listeners are registered on enable and removed on disable.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EventTouchRestriction : MonoBehaviour
{
	private UnityEngine.Events.UnityAction TempListener;

    public string EventToRestrictTouch;

    private UnityEngine.Events.UnityAction TempListener1;

    public string EventToAcceptTouch;

    public float DelayBasedRestriction;

    public bool isMainMenuScene;
	// Use this for initialization

	void Awake()
    {
        TempListener = new UnityEngine.Events.UnityAction(RestrictTouchEvent);
        TempListener1 = new UnityEngine.Events.UnityAction(AcceptTouchInput);
	}

    void OnEnable()
    {
        EventManager.StartListening(EventToRestrictTouch,TempListener);
        EventManager.StartListening(EventToAcceptTouch,TempListener1);
    }

    void OnDisable()
    {
        EventManager.StopListening(EventToRestrictTouch,TempListener);
        EventManager.StopListening(EventToAcceptTouch,TempListener1);
    }
    
    
    public void RestrictTouchEvent()
    {
        if(isMainMenuScene)
        {
            // In the main menu, input is blocked only when SaveManager reports an initial-scene
            // status of 0. Otherwise the menu flag is left unchanged, though the timed release
            // below still runs.
            if(SaveManager.SaveManagerRef.GetMainMenuIntialSceneStatus()==0)
            {
                MainMenu_MoveCharacter.isMenuPlayerInputRestricted = true;    
            }
        }
        else
        {
            GameManager.ManagerRef.isPlayerInputRestricted = true;
        }
        

        // A delay of zero or less means no automatic release, so input stays blocked until the
        // accept event fires. With 2, input is released 2 seconds after the restriction.
        if(DelayBasedRestriction>0)
        {
            StartCoroutine(Delay(DelayBasedRestriction));
        }
        
    }

    IEnumerator Delay(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		AcceptTouchInput();
	}

    public void AcceptTouchInput()
    {
        // Release does not check the save status, so it clears the menu flag even when the
        // restriction did not set it.
        if(isMainMenuScene)
        {
            Debug.Log("Accept Input Touch");
            MainMenu_MoveCharacter.isMenuPlayerInputRestricted = false;
        }
        else
        {
            GameManager.ManagerRef.isPlayerInputRestricted = false;
        }
        
    }
}
