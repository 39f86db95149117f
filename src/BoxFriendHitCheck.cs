/*
 * While the mouse drags, this casts a ray from the cursor and marks the first hit object that has
 * a BoxFriendMove in its parents. It then waits until the left button is released.
 */
using UnityEngine;

public class BoxFriendHitCheck : MonoBehaviour
{

    private RaycastHit hit;
    private bool isBoxAlreadyHit;


    // Use this for initialization
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {

            // The flag allows only one SetBoxHit call per drag.
            if (!isBoxAlreadyHit && InputManager.InputRef.isMouseDragging())
        {

            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit))
            {
                    if(hit.transform.GetComponentInParent<BoxFriendMove>() != null)
                    {
                        hit.transform.GetComponentInParent<BoxFriendMove>().SetBoxHit(true);
                        isBoxAlreadyHit = true;
                    }
             
            }
        }

        // Releasing the button re-arms detection for the next drag.
        if (Input.GetMouseButtonUp(0))
        {
            isBoxAlreadyHit = false;
        }

    }
}
