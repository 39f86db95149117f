using UnityEngine;

public class LevelRotation : MonoBehaviour
{
    public bool PlayerRot
    {
        set
        {
            playerRot = value;
        }
    }
    //Varible avaiables from the outside.

    public int RotationDirection;

    private bool rotating;
    //1 we creeate a flag here 

    private float m_Angle;

    public Vector3 point;
    public Vector3 axis;
    public bool playerRot;

    // Create a few variables to hold the screen position
    // rotation, and start position of the object

    private Vector3 CubePosScreen;		// The object's screen position

    private Vector3 CubeRotation;       // Obtains the target rotation angle

    float Ypos;
    float Xpos;
    float PreviousScreenAngle;

    RaycastHit hit;

    bool isAssignedToRotater;

    /// <summary>
    /// The pivot's screen position is taken once here; drag angles are measured around that fixed
    /// point.
    /// </summary>
    void Start()
    {
        //get the object's current angle in screen space.
        CubePosScreen = Camera.main.WorldToScreenPoint(point);
        Xpos = this.transform.localEulerAngles.x;
        Ypos = this.transform.localEulerAngles.y;
    }

    void LateUpdate()
    {
        float toRot = 0;
        bool fIsItRoll, fIsMyFloorRoll;

        //Build a reference to the player
        GameObject player = GameObject.Find("Player");

        //Build a reference to the Moving script on the player
        MoveCharacter playerMove = (MoveCharacter)player.GetComponent("MoveCharacter");

        // condition manager because I want the player rotation and the floor to be silence depending on the situation
        fIsItRoll = (playerMove.StandingFloor.GetComponent("Rotating") != null);
        fIsMyFloorRoll = (playerMove.StandingFloor == this.gameObject);

        //Prevent the user from rotating a floor when the player is standing on one that is rotating

        if (playerRot == false && fIsItRoll)
        {
            // Returning here also skips the snap below, so a part-turned floor holds its angle
            // while this condition holds.
            return;
        }

        if (InputManager.InputRef.isMouseDragging() && !GameManager.ManagerRef.isResetProgressing())
        {
            /* This shoots a ray towards the direction of the user interface to find the collider
       * but the problem with the collider is that it ignores the fog that has been
        * created for the game so it renders the interface all your edges are visible
        * then create a condition so that if a collision occurs and the collider with the
        * label interface floor rot.
        */


            Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);

            if (Physics.Raycast(ray, out hit))
            {
                if (hit.transform.GetComponent<Rotating>() != null && GameManager.RotationGroupID == -1)
                {
                }
            }
        }

        //This prevents the user from activating the floor while rotating another one.

        if (Input.GetMouseButton(0) && !GameManager.ManagerRef.isResetProgressing())
        {
            // prevent the rotation is pressed and not moving mouse
            //stops shaking
            //Tries to move the cube relative to original mouse position

            float cubeAngle = Quaternion.FromToRotation(Vector3.up, Input.mousePosition - CubePosScreen).eulerAngles.z;
            // A new press starts from its own angle, and a step across 0/360 counts the short way round.
            if (Input.GetMouseButtonDown(0))
            {
                PreviousScreenAngle = cubeAngle;
            }
            // Example: previous 350 and current 10 give (10 - 350 + 540) % 360 - 180 = 20, a 20
            // degree step rather than -340. Both angles lie in 0..360, so the left side of % is
            // never negative.
            float angleStep = (cubeAngle - PreviousScreenAngle + 540f) % 360f - 180f;


            // Direction 0 turns with the finger and 1 against it. Any step over 0.5 degrees turns
            // at a fixed 200 degrees per second, whatever its size.
            if (RotationDirection == 0)
            {
                if (angleStep > 0.5)
                {
                    toRot = Time.deltaTime * 200;
                }
                if (angleStep < -0.5)
                {
                    toRot = -Time.deltaTime * 200;
                }
            }

            if (RotationDirection == 1)
            {
                if (angleStep > 0.5)
                {
                    toRot = -Time.deltaTime * 200;
                }
                if (angleStep < -0.5)
                {
                    toRot = Time.deltaTime * 200;
                }
            }

            PreviousScreenAngle = cubeAngle;
            m_Angle += toRot;
            // Kept in 0..360 so the snap below finds the nearest quarter turn from a single value.
            while (m_Angle > 360)
                m_Angle -= 360;
            while (m_Angle < 0)
                m_Angle += 360;

            transform.RotateAround(point, axis, toRot);


        }
        else
        {
            PreviousScreenAngle = 0;
            //IT NEEDS TO ROTATE TO AN INTEGRAL ANGLE
            float targetAngle = Mathf.Floor((m_Angle + 45) / 90) * 90;
            // Snap to the nearest multiple of 90: m_Angle 130 gives Floor(175 / 90) * 90 = 90, so
            // toRot is -40; 350 gives 360, so toRot is 10.
            toRot = targetAngle - m_Angle;
            // Gaps over 1 degree close by a quarter each frame; a smaller gap is applied whole in
            // one frame.
            if (Mathf.Abs(toRot) > 1)
            {
                toRot *= 0.25f;
            }

            // On the first frame with no turn after turning, the position is rounded to whole
            // units and the rotation group is released.
            if (rotating && toRot == 0)
            {
                rotating = false;

                Vector3 currentPosition = transform.position;
                transform.position = new Vector3(Mathf.Round(currentPosition.x), Mathf.Round(currentPosition.y), Mathf.Round(currentPosition.z));
                if (fIsMyFloorRoll)
                {
                    playerMove.RecalcPlayerPos();
                }

                GameManager.ManagerRef.ResetRotationGroupID();

            }

            m_Angle += toRot;
            while (m_Angle > 360)
                m_Angle -= 360;
            while (m_Angle < 0)
                m_Angle += 360;

            transform.RotateAround(point, axis, toRot);


        }


        // Any turn this frame stops the player's movement; the player is carried round only when
        // standing on this floor.
        if (toRot != 0)
        {
            rotating = true;
            playerMove.StopMovingForOtherClasses();
            if (!fIsItRoll)
            {
                playerMove.RecalcPlayerPos();
            }

            if (fIsMyFloorRoll)
            {
                player.transform.RotateAround(point, axis, toRot);
            }
        }
    }
}
