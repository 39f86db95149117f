/*
 * Watches for a left press whose raycast hits any object tagged ROT_LIVER. On a hit it sends this
 * object's position to the parent RootRotating and fires LiverHitEventName the first time. While
 * that press is held and InputManager reports a drag, it keeps calling SetLiverHit(true) on the
 * RootRotating above the hit object. Release clears the hit state.
 */
using UnityEngine;

public class LiverHitCheck : MonoBehaviour {

    RaycastHit hit;
    Vector3 LiverPosition = new Vector3();
    public string LiverHitEventName;
    private bool isLiverAlreadyHit = false;

    private bool isEventFired = false;
	// Use this for initialization
    void Awake()
    {
        // Sent in Awake so the parent RootRotating has this position before any press.
        SetLiverPosition();
    }
	void Start () 
    {
	
	}
	
	// Update is called once per frame
	void Update () 
    {
        if (isLiverAlreadyHit == false)
        {
            if (Input.GetMouseButtonDown(0) && !GameManager.ManagerRef.isResetProgressing())
            {
                Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
               
                if (Physics.Raycast(ray, out hit))
                {
                    if (hit.transform.CompareTag("ROT_LIVER"))
                    {
                        if (LiverPosition != transform.position)
                        {
                            SetLiverPosition();
                        }
                        SetLiverPosition();
                        isLiverAlreadyHit = true;

                        // isEventFired is never cleared in this class, so the event fires once per
                        // component even though hits repeat on later presses.
                        if (isEventFired == false)
                        {
                            isEventFired = true;
                            EventManager.TriggerEvent(LiverHitEventName);
                        }

                    }
                }
            }
        }

        if (isLiverAlreadyHit)
        {
            if (InputManager.InputRef.isMouseDragging())
            {
                //Notify RootRotating class to enable pillar movement for this group associated pillar
                if (hit.transform.GetComponentInParent<RootRotating>() != null)
                {
                    hit.transform.GetComponentInParent<RootRotating>().SetLiverHit(true);
                }
            }

        }

        // The next press must hit a ROT_LIVER object again before drags count.
        if (Input.GetMouseButtonUp(0))
        {
            isLiverAlreadyHit = false;
        }
	}

    public void SetLiverPosition()
    {
        if (transform.GetComponentInParent<RootRotating>() != null)
        {
            transform.GetComponentInParent<RootRotating>().SetLiverPosition(transform.position);
        }
        LiverPosition = transform.position;
    }

  
}
