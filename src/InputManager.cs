/*
 * Works as a singleton: it raycasts from the mouse on each left press and release, tracks whether
 * the current press has become a drag, and notes whether the press overlapped pillar movement or
 * floor rotation. Other scripts read these through InputRef: the last hit object, the drag flag,
 * and isValidUserInputToMoveCharacter. That check rejects presses that touched moving pillars or
 * floors, and every press in build index 7.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Input manager class
/// [SINGLETON CLASS]
/// </summary>


public class InputManager : MonoBehaviour
{
    public static InputManager InputRef;

    bool InputTouchedForPillarMove = false;


    //http://docs.unity3d.com/ScriptReference/Input.html
    void Awake()
    {
        // Assigned in Awake so other scripts can use InputRef from their Start; a later instance
        // overwrites it.
        InputRef = this;
    }

    void Update()
    {
        if (Input.GetMouseButtonUp(0) || Input.GetMouseButtonDown(0))
        {
            LastRaycastedGameObject = InputTouchedObject();
        }
        OnMouseDrag();
    
        if (Input.GetMouseButtonDown(0))
        {
            // Cleared on each new press and set while the button is held during movement, so the
            // flag covers the whole press and is still readable on the release frame.
            InputTouchedForPillarMove = false;
        }

        if (Input.GetMouseButton(0))
        {
            if (GameManager.isPillarMoving || GameManager.isFloorRotating)
            {
                InputTouchedForPillarMove = true;
            }
        }
    }

    //Mouse drag support
    Vector3 PrevMousePos;
    Vector3 Distance;
    public bool isMouseDragged;
    /// <summary>
    /// A press becomes a drag once the cursor is more than 5 pixels from where it went down, and
    /// stays one until release. Example: from (100,100), (104,103) is exactly 5 and no drag;
    /// (104,104) is about 5.66 and a drag.
    /// </summary>
    private void OnMouseDrag()
    {
        if (Input.GetMouseButtonDown(0) && isMouseDragged == false)
        {
            PrevMousePos = Input.mousePosition;
        }

        if (Input.GetMouseButton(0) && isMouseDragged == false)
        {
            Distance = Input.mousePosition - PrevMousePos;
            if (Distance.magnitude > 5)
            {
                isMouseDragged = true;
            }
        }

        if (Input.GetMouseButtonUp(0))
        {
            isMouseDragged = false;
            PrevMousePos = Input.mousePosition;
        }
    }

    public bool isMouseDragging()
    {
        return isMouseDragged;
    }

    float DragDirection;
    GameObject LastRaycastedGameObject;

    public bool isValidUserInputToMoveCharacter()
    {
        if (InputTouchedForPillarMove)
        {
            return false;
        }

        if (SceneManager.GetActiveScene().buildIndex == 7)
        {
            return false;
        }

        return true;
    }

    public GameObject InputTouchedObject()
    {
        Ray screenPointToRay = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit raycastHit;
        // Returns null when the ray hits nothing, so callers must check before use.
        if (Physics.Raycast(screenPointToRay, out raycastHit))
        {
            return raycastHit.transform.gameObject;
        }

        return null;
    }

    /// <summary>
    /// Return recent touched game-object, isValidInput function checks if this input wanted to move the character or some other actions.
    /// </summary>
    /// <returns></returns>
    public GameObject GetRayCastedObj()
    {
        return LastRaycastedGameObject;
    }
}
