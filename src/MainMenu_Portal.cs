using UnityEngine;

/// <summary>
/// Portal by which take our player to the Destination Portal and moves the player there
/// </summary>
public class MainMenu_Portal : MonoBehaviour
{
    private bool isTriggered = false;
    private GameObject PlayerObj;
    public GameObject DestinationObj;
    public GameObject DestinationWalkGameObject;

    private UnityEngine.Events.UnityAction TempListener;

    /// <summary>
    /// If Player Portal is assigned if it is true then we don't need to set nextactionstory
    /// </summary>
    private bool isPlayerPortalDone = false;

    /// <summary>
    /// Name of the event that triggers this portal; when empty, the portal is triggered by entering its collider
    /// </summary>
    public string EventNameToListen = string.Empty;

    void Awake()
    {
        // One delegate instance is kept so OnEnable and OnDisable register and remove the same
        // listener.
        TempListener = new UnityEngine.Events.UnityAction(NextActionStory);
    }

    void OnEnable()
    {
        EventManager.StartListening(EventNameToListen, TempListener);
    }

    void OnDisable()
    {
        EventManager.StopListening(EventNameToListen, TempListener);
    }

    void Start()
    {
        PlayerObj = MainMenuMapMakerNew.MainMenuMapMakerNewRef.MainPlayerObj;
    }

    /// <summary>
    /// Only reacts to colliders when no event name is set; otherwise the named event drives the
    /// portal.
    /// </summary>
    void OnTriggerEnter(Collider ColObj)
    {
        //If we want to use with collision enter but not in the event context
        if (EventNameToListen.Length <= 0)
        {
            NextActionStory();
        }
    }

    // Move to next level portal
    public void NextActionStory()
    {
        // A portal that has moved the player once does nothing more, so it sets no flag that only
        // the move would clear.
        if (isPlayerPortalDone) return;
        GameManager.isInsidePortal = true;
        isTriggered = true;

        SetUpPlayerCharacter();
    }

    /// <summary>
    /// Set Up Player Character Position 
    /// </summary>
    private void SetUpPlayerCharacter()
    {
        // The flag is never cleared, so each portal moves the player at most once.
        if (isPlayerPortalDone == false) // if Player Portal will be assigned then we don't need to follow the next action story.
        {
            // The player lands 1 unit above the destination, e.g. a point at y 2 puts the player
            // at y 3.
            PlayerObj.transform.position = new Vector3(DestinationObj.transform.position.x, DestinationObj.transform.position.y + 1f, DestinationObj.transform.position.z);
            PlayerObj.GetComponent<MainMenu_MoveCharacter>().Init();
            MainMenu_MoveCharacter.isMenuPlayerInputRestricted = true;
            isPlayerPortalDone = true;
            GameManager.isPlayerInDestinationPortal = true;
            GameManager.isInsidePortal = false;
            GameManager.DestWalkObj = DestinationWalkGameObject;
        }
    }
}
