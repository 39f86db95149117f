/*
 * Holds player input restricted from Start and, when its named event fires, loads the level that
 * follows this intro step.
 */
using UnityEngine;

public class INTROConroller : MonoBehaviour {

    UnityEngine.Events.UnityAction MyEventLister;

    [Header("ACTION VIA EVENT NAME")]
    public string EventNameToListen;

    /// <summary>
    /// Defaults to 1, which loads level 3.
    /// </summary>
    public int IntroSequnceNumber = 1;

    // Use this for initialization
    void Awake()
    {
        MyEventLister = new UnityEngine.Events.UnityAction(GeneralEventTrigger);

    }
	void Start () 
	{
        // Input stays restricted here; FTUEController is one place that lifts it.
        GameManager.ManagerRef.isPlayerInputRestricted = true;
	}
	
	void OnEnable()
    {

        EventManager.StartListening(EventNameToListen, MyEventLister);
    }

    void OnDisable()
    {

        EventManager.StopListening(EventNameToListen, MyEventLister);
    }

    public void GeneralEventTrigger()
    {
        // IntroSequnceNumber 1 to 7 maps to its value plus 2: 1 loads level 3 and 7 loads level 9.
        // Any other value loads nothing.
        if (IntroSequnceNumber == 1)
        {

            LevelSelectionManager.LevelSelectionRef.SetLevel(3);

        }

        if (IntroSequnceNumber == 2)
        {

            LevelSelectionManager.LevelSelectionRef.SetLevel(4);
        }

        if (IntroSequnceNumber == 3)
        {

            LevelSelectionManager.LevelSelectionRef.SetLevel(5);
        }

        if (IntroSequnceNumber == 4)
        {

            LevelSelectionManager.LevelSelectionRef.SetLevel(6);

        }
        if (IntroSequnceNumber == 5)
        {

            LevelSelectionManager.LevelSelectionRef.SetLevel(7);
        }

        if (IntroSequnceNumber == 6)
        {

            LevelSelectionManager.LevelSelectionRef.SetLevel(8);
        }

        if (IntroSequnceNumber == 7)
        {

            LevelSelectionManager.LevelSelectionRef.SetLevel(9);
        }
    }
}
