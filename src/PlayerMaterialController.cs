/*
 * Awake wraps NextActionStory in a UnityAction kept in TempListener. NextActionStory and
 * ChangeAmbientPower have empty bodies, and the cave build indices and the reset event name are
 * kept as fields.
 */
using UnityEngine;

public class PlayerMaterialController : MonoBehaviour
{
    UnityEngine.Events.UnityAction TempListener;
    int[] CaveLevelsIndexIDs = new int[]{13,14,15,23,27,19,34,20,35};

    public string EventNameToResetColor;

    void Awake()
    {
        TempListener = new UnityEngine.Events.UnityAction(NextActionStory);
    }

    public void NextActionStory()
    {

    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    void ChangeAmbientPower(float Power_){
        
    }

}
