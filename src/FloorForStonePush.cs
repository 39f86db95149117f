/*
 * Arms a push on a stone. At start it renames its own object to "RockToPush" and strips the tag
 * from an optional floor object. When the shared PLAYERPUSH event fires after
 * MakeStoneBallEligibleForRoll was called, it starts the associated stone rolling, renames itself
 * to "Cube" and gives the floor back its saved tag. Each eligibility call allows one push.
 */
using UnityEngine;
using UnityEngine.Events;

public class FloorForStonePush : MonoBehaviour
{
    public GameObject AssociatedSTONE;

    string BackupName;

    public GameObject RestrictedOBJ_FloorToAllow;

    private UnityAction TempListener;

    string BackupTagString;
    bool amIbeingPushed=false;

    void Awake()
    {
        TempListener = new UnityAction(PlayerPushStoneRollTrigger);
        
    }
    void OnEnable()
    {
        EventManager.StartListening("PLAYERPUSH",TempListener);
      
    }

    void OnDisable()
    {
        EventManager.StopListening("PLAYERPUSH",TempListener);
       
    }

    void Start()
    {
        BackupName = gameObject.name;

        gameObject.name = "RockToPush";

        if(RestrictedOBJ_FloorToAllow!=null)
        {
            // The floor's tag is saved before clearing, so PushStone restores exactly what was
            // there.
            BackupTagString = RestrictedOBJ_FloorToAllow.tag;
            RestrictedOBJ_FloorToAllow.tag = "Untagged";
        }
    }

    public void MakeStoneBallEligibleForRoll()
    {
        amIbeingPushed = true;
    }

    public void PlayerPushStoneRollTrigger()
    {
        // PLAYERPUSH is a fixed event name heard by every instance. This flag limits the response
        // to the floor marked eligible, and resetting it after the push stops the next firing from
        // pushing again.
        if(amIbeingPushed)
        {
            PushStone();
            amIbeingPushed = false;
        }
        
    }

    public void PushStone()
    {
        // Without a stone nothing happens, and the name and floor tag stay as Start set them.
        if(AssociatedSTONE!=null)
        {
            AssociatedSTONE.transform.GetComponent<StoneRollController>().SetToStartStoneRolling();

            gameObject.name = "Cube";
            if(RestrictedOBJ_FloorToAllow!=null)
            {
                RestrictedOBJ_FloorToAllow.tag = BackupTagString;
            }
            
        }
        
    }
}
