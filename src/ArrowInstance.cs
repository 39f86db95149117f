/*
 * Whenever the named event fires, this spawns a copy of the arrow object at the assembly object's
 * position and rotation. It subscribes while enabled and unsubscribes when disabled.
 */
using UnityEngine;

public class ArrowInstance : MonoBehaviour
{
    public GameObject ARROW_OBJECT;
    public GameObject ASSEMBLYOBJ;

    private UnityEngine.Events.UnityAction TempListener;
    public string EventNameToListen;

    void Awake()
    {
        // Built once in Awake, which runs before OnEnable, so subscribing and unsubscribing both
        // use the same delegate.
        TempListener = new UnityEngine.Events.UnityAction(NextActionStory);
    }

    private void OnEnable()
    {
        EventManager.StartListening(EventNameToListen, TempListener);
    }

    private void OnDisable()
    {
        EventManager.StopListening(EventNameToListen, TempListener);
    }

    public void NextActionStory()
    {
        Debug.Log("Rotater instance called");
        CreateArrowInstance();
    }

    void CreateArrowInstance()
    {
        Instantiate(ARROW_OBJECT, ASSEMBLYOBJ.transform.position, ASSEMBLYOBJ.transform.rotation);
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
