/*
 * Copies each frame's local-position change of ReferencePillar onto this object, negated when
 * isReverseDirection is set.
 */
using UnityEngine;

public class PillarSlider_Self : MonoBehaviour
{
    public GameObject ReferencePillar;
    public bool isReverseDirection;

    Vector3 ReferenceOriginalPos;
    Vector3 TempPosition;

    // Start is called before the first frame update
    void Start()
    {
        ReferenceOriginalPos = ReferencePillar.transform.localPosition;
    }

    /// <summary>
    /// The baseline is reset at the end, so each frame applies only that frame's delta. For
    /// example, a move of +0.1 on x adds 0.1 here.
    /// </summary>
    void LateUpdate()
    {
        TempPosition = ReferencePillar.transform.localPosition - ReferenceOriginalPos;

        if(isReverseDirection){
          transform.localPosition -= TempPosition;
        }else{
        transform.localPosition += TempPosition;
        }
        

        ReferenceOriginalPos = ReferencePillar.transform.localPosition;

    }
}
