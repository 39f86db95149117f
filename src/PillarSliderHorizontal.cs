/*
 * Horizontal-only sibling of the axis slider. It slides local x toward MinLimitPos.x or
 * MaxLimitPos.x, driven by mouse drag or a RootRotating lever angle. Movement is time based, at
 * Time.deltaTime times speed: 2 for the lever and 5 for the mouse. A target counts as reached
 * within 0.5. On release it either snaps to the nearer limit or rounds x to a whole unit, then
 * keeps moving in later frames until isDestinationReached is set. The whole vector is replaced
 * when a limit is chosen as the target, though only x is moved.
 */
using UnityEngine;

public class PillarSliderHorizontal : MonoBehaviour
{
    RaycastHit hit;
    public Vector3 MinLimitPos;
    public Vector3 MaxLimitPos;
    public bool isDestinationSnapping;

    /// <summary>
    /// Holds the instance whose Awake ran last.
    /// </summary>
    public static PillarSliderHorizontal PillarSliderHorizontalRef;

    public bool isSlidingOverRotater;
    public GameObject RefRotaterObject;

    float RotaterAngle;
    Vector3 TargetPos;
    bool isPillarHit;
    float Relative_X;
    Vector3 tempPos;
    float PreviousX;
    bool isDestinationReached = true;
    float speed = 5;

    bool isRestingBackToPosition;
    float angle;

    void Awake()
    {
        PillarSliderHorizontalRef = this;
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
            // Unlike PillarSlider, this assumes RootRotating is present on RefRotaterObject.
            if(RefRotaterObject.GetComponent<RootRotating>().GetLiverHitCheck()){
                SetIsPillarHit(true);
                angle = RefRotaterObject.GetComponent<RootRotating>().GetRotationAngle();
                MovePillar(true);
            }

        }else
        {

            if (Input.GetMouseButton(0) && isPillarHit)
            {
                MovePillar(true);
            }
        }

        if (Input.GetMouseButtonUp(0) && isPillarHit)
        {
            isPillarHit = false;
        }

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

    void MovePillar(bool isTouched_)
    {

        tempPos = transform.localPosition;

        if (isTouched_ && !isRestingBackToPosition)
        {

            if (isSlidingOverRotater)
            {
                speed = 2;
                Relative_X = angle;

            }else
            {
                speed = 5;
                // A positive delta (mouse moved left) selects MinLimitPos; a negative one selects
                // MaxLimitPos.
                Relative_X = PreviousX - Input.mousePosition.x;
            }
           

            if (Relative_X < 0)
            {
                TargetPos = MaxLimitPos;
            }

            if (Relative_X > 0)
            {
                TargetPos = MinLimitPos;
            }
        }
        else if (!isRestingBackToPosition)
        {
            if (isDestinationSnapping)
            {
                // With limits 0 and 6 on x, a position of 3.2 is at least 3, so Relative_X is -1
                // and the pillar heads to MaxLimitPos.
                if (Mathf.Abs(tempPos.x) >= Mathf.Abs((MaxLimitPos.x - MinLimitPos.x) / 2))
                {
                    Relative_X = -1;
                    TargetPos = MaxLimitPos;
                }
                else
                {
                    Relative_X = 1;
                    TargetPos = MinLimitPos;
                }
            }
            else
            {
                // Only x is rounded; the other components stay as they are. For example, 2.3
                // rounds to 2. Because it is within 0.5 of the target, the check below snaps it on
                // the same call.
                Vector3 RoundedPos = tempPos;
                RoundedPos.x = Mathf.RoundToInt(tempPos.x);

                if (Mathf.Abs(tempPos.x) >= Mathf.Abs(RoundedPos.x)) 
                {
                    Relative_X = -1;
                    TargetPos = RoundedPos;
                }
                else
                {
                    Relative_X = 1;
                    TargetPos = RoundedPos;
                } 
            }

            isRestingBackToPosition = true;
        }

        if (!isSlidingOverRotater)
        {
            PreviousX = Input.mousePosition.x;
        }
        

        if (Relative_X < 0)
        {

            // At speed 5 and a 0.02 s frame, x grows by 0.1 per frame until it comes within 0.5 of
            // the target.
            if (tempPos.x > TargetPos.x - 0.5)
            {
                tempPos.x = TargetPos.x;
                isDestinationReached = true;
                isRestingBackToPosition = false;
                GameManager.isPillarMoving = false;
            }
            else
            {
                tempPos.x += Time.deltaTime * speed;
                isRestingBackToPosition = false;
                isDestinationReached = false;
                GameManager.isPillarMoving = true;
            }

        }

        // Mirror case moving toward a smaller x, with the same 0.5 band.
        if (Relative_X > 0)
        {
            if (tempPos.x < TargetPos.x + 0.5)
            {
                tempPos.x = TargetPos.x;
                isDestinationReached = true;
                isRestingBackToPosition = false;
                GameManager.isPillarMoving = false;
            }
            else
            {
                tempPos.x -= Time.deltaTime * speed;
                isRestingBackToPosition = false;
                isDestinationReached = false;
                GameManager.isPillarMoving = true;
            }


        }

        transform.localPosition = tempPos;


    }


    public Vector3 GetPillarPosition(){
        
        return transform.localPosition;
    }

}
