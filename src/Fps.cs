/*
 * Declares a count, a text color defaulting to white, a label and a GUI style.
 */
using UnityEngine;

public class Fps : MonoBehaviour {
	private float count;
	public Color textColor = Color.white;
	private string label = string.Empty;
	private GUIStyle style = new GUIStyle();
}
