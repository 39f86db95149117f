/*
 * Under an exact 1125 by 2436 screen, or when SaveManager reports an aspect ratio of exactly 0.46,
 * the CanvasScaler on this object is retuned.
 */
using UnityEngine;
using UnityEngine.UI;


public class IphoneXportCanvas : MonoBehaviour
{
    void Awake()
    {
        Debug.Log("IphoneXportCanvas  " + SaveManager.SaveManagerRef.GetAspectRatio());
        if ((Screen.width == 1125 && Screen.height == 2436) || SaveManager.SaveManagerRef.GetAspectRatio() == (0.46))
        {
            Debug.Log("Set Canvas ");
            // A value of 0.5 makes the CanvasScaler weight screen width and height equally when
            // scaling.
            GetComponent<CanvasScaler>().matchWidthOrHeight = (0.5f);
        }
    }
}
