/*
 * Moves this object's world position between its Awake position and TargetPoint over
 * TotalTravelTime seconds. Setting the trigger sends it out, and clearing it brings it back. A leg
 * in progress always finishes before the opposite leg can start, and GameManager.isPillarMoving is
 * true during each leg.
 */
using UnityEngine;

public class PillarWithSpring : MonoBehaviour
{
    
    Vector3 PivotPoint;
    /// <summary>
    /// Used directly as a world position.
    /// </summary>
    public Vector3 TargetPoint;

    bool isSpringExpanding;

    float _timeStartedLerping;

    Vector3 SourceTempPos;
    Vector3 FinalTempPos;

    float timeSinceStarted;
    public float TotalTravelTime = 1.0f;
    float percentageComplete;

    bool isLerping;

    bool isTriggered;

    void Awake()
    {
        PivotPoint = transform.position;
        FinalTempPos = TargetPoint;
    }

    // Start is called before the first frame update
    void Start()
    {
        
    }

    public void SetTriggerStatus(bool TriggerStat_){
        
            isTriggered = TriggerStat_;
        
    }

    // Update is called once per frame
    void Update()
    {

        // Starts the outward leg only when idle and currently retracted.
        if(isTriggered && !isLerping && !isSpringExpanding){
            SourceTempPos = PivotPoint;
            FinalTempPos = TargetPoint;
            _timeStartedLerping = Time.time;
            isLerping = true;
            GameManager.isPillarMoving = true;
        }

        // Starts the return leg only when idle and currently extended.
        if(!isTriggered && !isLerping && isSpringExpanding){
            SourceTempPos = TargetPoint;
            FinalTempPos = PivotPoint;
            _timeStartedLerping = Time.time;
            isLerping = true;
            GameManager.isPillarMoving = true;
        }

        if(isLerping){
            timeSinceStarted = Time.time - _timeStartedLerping;
            // With TotalTravelTime 1, 0.25 s elapsed gives 0.25. Lerp clamps the fraction, and
            // reaching 1 snaps to the end and finishes the leg.
            percentageComplete = timeSinceStarted / TotalTravelTime;

            transform.position = Vector3.Lerp(SourceTempPos, FinalTempPos, percentageComplete);
            if(percentageComplete >= 1.0f)
            {
                transform.position = FinalTempPos;
                isLerping = false;
                GameManager.isPillarMoving = false;

                // Flipping the state at the end of a leg is what lets the opposite leg start next.
                if(isSpringExpanding){
                    isSpringExpanding = false;
                }else{
                    isSpringExpanding = true;
                }
            }
        }
        
    }
}
