/*
 * Offers parameterless public methods that show or hide the player and map art, or fire
 * EventManager.TriggerEvent with fixed event names. PlayerGotUp also clears input restrictions and
 * the saved lie-down flag.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class PlayerAnimationEventRegister : MonoBehaviour
{
    public GameObject PlayerArtObj;
    public GameObject MapArtObj;

    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    public void ShowPlayerArt(){
       
            PlayerArtObj.SetActive(true);
        
    }

    public void HidePlayerArt()
    {
        
            PlayerArtObj.SetActive(false);
        
    }

    public void PlayerPushEvent(){
        EventManager.TriggerEvent("PLAYERPUSH");
    }

    public void PlayerBoxPushEvent(){
        EventManager.TriggerEvent("PLAYERBOXPUSH");
    }

    public void PlayerLiverHandleEvent(){
        EventManager.TriggerEvent("LEVER_HANDLE_ACTION");
    }

    public void PlayerPortalInOverEvent(){
        EventManager.TriggerEvent("PORTALIN_OVER");
    }

    public void PlayerFootStepRightEvent(){
        EventManager.TriggerEvent("RIGHTFOOTSTEPEVENT");
    }

    public void PlayerFootStepLeftEvent(){
        EventManager.TriggerEvent("RIGHTFOOTSTEPEVENT");
    }

    public void PullActionStartedEvent(){
        EventManager.TriggerEvent("CAGELIVERPULLTRIGGERED");
    }

    public void PlayerGotUp(){

        // The restrictions are lifted only when the saved flag is 1, and the menu restriction only
        // in the scene with build index 10. The flag is reset to 0 in every case.
        if(SaveManager.SaveManagerRef.isPlayerLieDown == 1)
        {
            GameManager.ManagerRef.isPlayerInputRestricted = false;

            if (SceneManager.GetActiveScene().buildIndex == 10)
            {
                MainMenu_MoveCharacter.isMenuPlayerInputRestricted = false;
            }

        }

        SaveManager.SaveManagerRef.isPlayerLieDown = 0;
    }

    public void PlayerFinalGemPlacement(){
        
            EventManager.TriggerEvent("FINALGEMPLACEMENTTRIGGERED");
       
    }

    public void ShowMapImage()
    {
        // Toggles only the renderer, so the map object stays active, unlike the player art, which
        // is switched with SetActive.
        MapArtObj.GetComponent<MeshRenderer>().enabled = true;
    }

    public void HideMapImage()
    {
        MapArtObj.GetComponent<MeshRenderer>().enabled = false;
    }
}
