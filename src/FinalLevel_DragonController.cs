/*
 * Keeps the Animator on each direct child disabled from Start until a named event enables them all
 * again.
 */
using UnityEngine;

public class FinalLevel_DragonController : MonoBehaviour {

	
    UnityEngine.Events.UnityAction TempListener;
    public string AnimatorEnableEventName;


    void Awake ()
    {
        TempListener = new UnityEngine.Events.UnityAction(NextActionStory);
    }

    void OnEnable()
    {

        // OnEnable runs before Start, so an event fired before Start would be undone when Start
        // disables the animators.
        EventManager.StartListening(AnimatorEnableEventName, TempListener);
    }

    void OnDisable()
    {

        EventManager.StopListening(AnimatorEnableEventName, TempListener);
    }

    public void NextActionStory()
    {
        EnableDragonAnimator();
    }

    // Use this for initialization
    void Start () 
    {
        DisableDragonAnimator();
    }
	
	// Update is called once per frame
	void Update () 
    {
	
	}

    public void DisableDragonAnimator()
    {
        // Every direct child must carry an Animator, since a null GetComponent result throws here.
        for(int a=0;a<transform.childCount;a++)
        {
            transform.GetChild(a).GetComponent<Animator>().enabled = false;
        }
    }

    public void EnableDragonAnimator()
    {
        for(int a=0;a<transform.childCount;a++)
        {
            transform.GetChild(a).GetComponent<Animator>().enabled = true;
        }
    }
}
