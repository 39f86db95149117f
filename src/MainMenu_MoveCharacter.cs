using UnityEngine;

/// <summary>
/// The menu character: it walks where the menu sends it (GameManager.DestWalkObj) once its input is
/// not restricted. Taps in the menu belong to the menu, so it does not answer them itself.
/// </summary>
public class MainMenu_MoveCharacter : MoveCharacter
{
    public static bool isMenuPlayerInputRestricted;

    void Update()
    {
        if (GameManager.isPlayerInDestinationPortal && !isMenuPlayerInputRestricted)
        {
            WalkToDestinationPortal();
        }
        Walk();
    }

    void LateUpdate()
    {
    }
}
