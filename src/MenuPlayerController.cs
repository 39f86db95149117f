/*
 * Moves the menu player to a level's destination object, chosen by a 1-based level number from
 * LevelDestinationGameObjects, and exposes the last-woken instance through MenuPlayerRef. One
 * method hands the target to GameManager as the walk destination; the other places the player one
 * unit above it and calls Init.
 */
using UnityEngine;

public class MenuPlayerController : MonoBehaviour
{
    public static MenuPlayerController MenuPlayerRef;
    public GameObject PlayerObj;

    public GameObject[] LevelDestinationGameObjects;

    private GameObject DestinationWalkGameObject;

    private bool isPlayerPortalDone = false;

    void Awake()
    {
        MenuPlayerRef = this;
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public void MovePlayerToSelectedLevel(int LevelNumberSelected_)
    {
        // Turns the level number into an array index: level 3 gives index 2, and level 1, 0 or any
        // negative gives 0.
        LevelNumberSelected_--;
        if (LevelNumberSelected_ <= 0)//because 0 means for player cell so it can wind up in negative numbers.
            LevelNumberSelected_ = 0;

        // No walk target is set while isPlayerLieDown is nonzero or when the target object is
        // named PlayerFloor.
        if (SaveManager.SaveManagerRef.isPlayerLieDown == 0 && LevelDestinationGameObjects[LevelNumberSelected_].name!="PlayerFloor")
        {
            isPlayerPortalDone = true;
            GameManager.isPlayerInDestinationPortal = true;
            GameManager.isInsidePortal = false;
            GameManager.DestWalkObj = LevelDestinationGameObjects[LevelNumberSelected_];
        }
    }

    public void SetPlayerPosition(int LevelNumber_)
    {
        LevelNumber_--;
        if (LevelNumber_ <= 0)//because 0 means for player cell so it can wind up in negative numbers.
            LevelNumber_ = 0;

        GameObject LevelDest = LevelDestinationGameObjects[LevelNumber_];
        PlayerObj.transform.position = new Vector3(LevelDest.transform.position.x, LevelDest.transform.position.y + 1f, LevelDest.transform.position.z);
        PlayerObj.GetComponent<MainMenu_MoveCharacter>().Init();
    }

}
