/*
 * Moves to another scene when a named event fires. It takes the target from the map maker when one
 * is present and enabled, and otherwise from NextSceneID as set in the inspector.
 */
using UnityEngine;
using UnityEngine.Events;


public class CutSceneChanger : MonoBehaviour
{
    [Header("ACTION VIA EVENT NAME")]
    public string EventNameToListen;
    private UnityAction MyEventLister;
    public int NextSceneID = -1;

    void Awake()
    {
        // One delegate instance is made here so that OnEnable and OnDisable add and remove the
        // same listener.
        MyEventLister = new UnityAction(GeneralEventTrigger);
    }

    // Use this for initialization
    void Start()
    {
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
        // With the map maker active, its scene ID overrides the inspector value and the backed-up
        // previous scene ID is set to -1.
        if (MapMakerNew.MapMakerRef != null && MapMakerNew.MapMakerRef.gameObject.GetComponent<MapMakerNew>().enabled)
        {
            NextSceneID = MapMakerNew.MapMakerRef.NextSceneIDToLoad;
            GameManager.ManagerRef.BackupPreviousSceneID(-1);
        }
        LevelSelectionManager.LevelSelectionRef.SetLevel(NextSceneID);
    }
}
