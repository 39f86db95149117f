/*
 * Slides this object's local position along one axis chosen by Slide_Axis, toward MinLimitPos or
 * MaxLimitPos, driven either by a mouse drag or by the angle of a RootRotating lever. Update calls
 * MovePillar(true) while the pillar is held. After release it calls MovePillar(false) each frame
 * until isDestinationReached is set. MovePillar copies localPosition into tempPos, picks a target
 * from the sign of Relative_Value, steps tempPos by 0.1 through Pillarmovement and writes it back.
 * The axis helpers read or write the one component that Slide_Axis marks.
 * GameManager.isPillarMoving is true while a step is taken.
 */
using UnityEngine;

public class PillarSlider : MonoBehaviour
{
    RaycastHit hit;
    /// <summary>
    /// An axis is selected only by a component exactly equal to 1; getters check x, then y, then z,
    /// and return 0 if none matches.
    /// </summary>
    public Vector3 Slide_Axis;
    public Vector3 MinLimitPos;
    public Vector3 MaxLimitPos;
    public bool isDestinationSnapping;

    /// <summary>
    /// Holds the instance whose Awake ran last.
    /// </summary>
    public static PillarSlider PillarSliderRef;

    public bool isSlidingOverRotater;
    public GameObject RefRotaterObject;

    float RotaterAngle;
    Vector3 TargetPos;
    bool isPillarHit;
    /// <summary>
    /// Its sign picks the direction (negative toward MaxLimitPos, positive toward MinLimitPos), and
    /// it keeps its value between calls.
    /// </summary>
    float Relative_Value;
    Vector3 tempPos;
    float Previous_Value;
    /// <summary>
    /// Starts true so the release path in Update stays idle until the pillar has been moved once.
    /// </summary>
    bool isDestinationReached = true;
    float speed = 5;

    bool isRestingBackToPosition;
    float angle;

    float MousePosition;
    float tempPosValue;

    void Awake()
    {
        PillarSliderRef = this;
    }

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

        if (isSlidingOverRotater)
        {
            // The lever drives the pillar only while GetLiverHitCheck reports a hit; its rotation
            // angle becomes the drag amount.
            if (RefRotaterObject.GetComponent<RootRotating>() != null && RefRotaterObject.GetComponent<RootRotating>().GetLiverHitCheck())
            {
                SetIsPillarHit(true);
                angle = RefRotaterObject.GetComponent<RootRotating>().GetRotationAngle();
                MovePillar(true);
            }

        }
        else
        {

            // isPillarHit is set from outside through SetIsPillarHit, so holding the button alone
            // does not move the pillar.
            if (Input.GetMouseButton(0) && isPillarHit)
            {
                MovePillar(true);
            }
        }

        // Clearing the hit flag on release hands control to the release movement below.
        if (Input.GetMouseButtonUp(0) && isPillarHit)
        {
            isPillarHit = false;
        }

        // Keeps easing toward the target every frame after release until MovePillar reports
        // arrival.
        if (!isDestinationReached && !isPillarHit)
        {
            MovePillar(false);
        }
    }

    public void SetIsPillarHit(bool Flag_){
        
            isPillarHit = Flag_;
        
    }

    public bool CheckIsPillarMoving(){
        
            return true;
        
    }

    public float GetMousePosition()
    {
        // For the z axis the horizontal mouse coordinate is negated, so dragging right yields a
        // positive delta in MovePillar and heads toward MinLimitPos.
        if (Slide_Axis.x == 1)
        {
            return Input.mousePosition.x;
        }

        if (Slide_Axis.y == 1)
        {
            return Input.mousePosition.y;
        }

        if (Slide_Axis.z == 1)
        {
            return Input.mousePosition.x * -1;
        }
        return 0;
    }

    public float GetMaxLimitPosition()
    {
        if (Slide_Axis.x == 1)
        {
            return MaxLimitPos.x;
        }

        if (Slide_Axis.y == 1)
        {
            return MaxLimitPos.y;
        }

        if (Slide_Axis.z == 1)
        {
            return MaxLimitPos.z;
        }
        return 0;
    }

    public float GetMinLimitPosition()
    {
        if (Slide_Axis.x == 1)
        {
            return MinLimitPos.x;
        }

        if (Slide_Axis.y == 1)
        {
            return MinLimitPos.y;
        }

        if (Slide_Axis.z == 1)
        {
            return MinLimitPos.z;
        }
        return 0;
    }

    public float GetTempPosValue()
    {
        if (Slide_Axis.x == 1)
        {
            return tempPos.x;
        }

        if (Slide_Axis.y == 1)
        {
            return tempPos.y;
        }

        if (Slide_Axis.z == 1)
        {
            return tempPos.z;
        }
        return 0;
    }

    /// <summary>
    /// Writes every component marked 1, whereas the getters read only the first, so the two agree
    /// only when a single axis is set.
    /// </summary>
    public void SetTempPosValue(float TempPos_)
    {
        if (Slide_Axis.x == 1)
        {
            tempPos.x = TempPos_;
        }

        if (Slide_Axis.y == 1)
        {
            tempPos.y = TempPos_;
        }

        if (Slide_Axis.z == 1)
        {
            tempPos.z = TempPos_;
        }

    }

    public float GetTargetPosValue()
    {
        if (Slide_Axis.x == 1)
        {
            return TargetPos.x;
        }

        if (Slide_Axis.y == 1)
        {
            return TargetPos.y;
        }

        if (Slide_Axis.z == 1)
        {
            return TargetPos.z;
        }
        return 0;
    }

    public void SetTargetPosValue(float TempValue_)
    {
        if (Slide_Axis.x == 1)
        {
             TargetPos.x = TempValue_;
        }

        if (Slide_Axis.y == 1)
        {
             TargetPos.y = TempValue_;
        }

        if (Slide_Axis.z == 1)
        {
             TargetPos.z = TempValue_;
        }
        
    }

    void MovePillar(bool isTouched_)
    {

        // Starts from the real transform each call, so outside changes to the position are kept.
        tempPos = transform.localPosition;

        // Example drag: previous mouse 300, now 280, gives 20 > 0, so the target is MinLimitPos; a
        // zero delta leaves TargetPos unchanged.
        if (isTouched_ && !isRestingBackToPosition)
        {
            if (isSlidingOverRotater)
            {
                speed = 2;
                Relative_Value = angle;
            }
            else
            {
                speed = 5;
                Relative_Value = Previous_Value - GetMousePosition();
            }

            if (Relative_Value < 0)
            {
                TargetPos = MaxLimitPos;
            }

            if (Relative_Value > 0)
            {
                TargetPos = MinLimitPos;
            }
        }
        else if (!isRestingBackToPosition)
        {
            if (isDestinationSnapping)
            {
                // Compares the absolute coordinate with half the span, not the offset from
                // MinLimitPos. With Min 0 and Max 4, a position of 2.5 is at least 2, so it snaps
                // toward Max.
                if (Mathf.Abs(GetTempPosValue()) >= Mathf.Abs((GetMaxLimitPosition() - GetMinLimitPosition()) / 2))
                {
                    Relative_Value = -1;
                    TargetPos = MaxLimitPos;
                }
                else
                {
                    Relative_Value = 1;
                    TargetPos = MinLimitPos;
                }
            }
            else
            {
                // Rounds to the nearest whole unit and places the pillar there at once, ending the
                // movement. For example, 2.6 becomes 3.
                float RoundedValue = Mathf.RoundToInt(GetTempPosValue());

                SetTargetPosValue(RoundedValue);

                if (Mathf.Abs(GetTempPosValue()) >= Mathf.Abs(RoundedValue))
                {
                    SetTempPosValue(GetTargetPosValue());
                    isDestinationReached = true;
                    isRestingBackToPosition = false;
                    GameManager.isPillarMoving = false;
                }
                else
                {
                    SetTempPosValue(GetTargetPosValue());
                    isDestinationReached = true;
                    isRestingBackToPosition = false;
                    GameManager.isPillarMoving = false;
                }
            }


        }

        // Stores this frame's mouse value so the next call measures only the new drag.
        if (!isSlidingOverRotater)
        {
            Previous_Value = GetMousePosition();
        }

        if (Relative_Value < 0)
        {

            // Moving up toward the target, the pillar snaps once within 0.2 below it. With a
            // target of 4, 3.85 snaps to 4, while 3.5 steps to 3.6.
            if (GetTempPosValue() > GetTargetPosValue() - 0.2)
            {

                SetTempPosValue(GetTargetPosValue());

                isDestinationReached = true;
                isRestingBackToPosition = false;
                GameManager.isPillarMoving = false;

            }
            else
            {

                isRestingBackToPosition = false;
                isDestinationReached = false;
                GameManager.isPillarMoving = true;
                Pillarmovement(0.1f, -1);

            }

        }

        // Mirror case moving down, with the same 0.2 snap band above the target.
        if (Relative_Value > 0)
        {
            if (GetTempPosValue() < GetTargetPosValue() + 0.2)
            {

                SetTempPosValue(GetTargetPosValue());
                isDestinationReached = true;
                isRestingBackToPosition = false;
                GameManager.isPillarMoving = false;

            }
            else
            {
                GameManager.isPillarMoving = true;
                isRestingBackToPosition = false;
                isDestinationReached = false;
                Pillarmovement(0.1f, 1);
            }

        }

        transform.localPosition = tempPos;

    }

    /// <summary>
    /// The step is a fixed amount per call, not scaled by frame time. Direction -1 adds Value_ and
    /// 1 subtracts it; any other value leaves tempPos unchanged.
    /// </summary>
    public void Pillarmovement(float Value_, int direction)
    {

        if (direction == -1)
        {
            if (Slide_Axis.x == 1)
            {
                tempPos.x += Value_;
            }

            if (Slide_Axis.y == 1)
            {
                tempPos.y += Value_;
            }

            if (Slide_Axis.z == 1)
            {
                tempPos.z += Value_;
            }
        }

        if (direction == 1)
        {
            if (Slide_Axis.x == 1)
            {
                tempPos.x -= Value_;
            }

            if (Slide_Axis.y == 1)
            {
                tempPos.y -= Value_;
            }

            if (Slide_Axis.z == 1)
            {
                tempPos.z -= Value_;
            }
        }

    }



    public Vector3 GetPillarPosition(){
        
        return transform.localPosition;
    }
}
