/*
 * Each OnGUI pass draws the label field in a 100 by 25 rectangle at screen position (105, 10)
 * using style; Update does nothing.
 */
using UnityEngine;

public class PinchZoom : MonoBehaviour
{

    public float orthoZoomSpeed = 0.1f;
    public float MaxZoomIn = 8f;
    public float MaxZoomOut = 13.5f;

    // Update is called once per frame
    void Update()
    {



    }
    public Color textColor = Color.red;
    GUIStyle style = new GUIStyle();
    string label = string.Empty;

    void OnGUI()
    {
        GUI.Label(new Rect(105, 10, 100, 25), label, style);
    }


}
