/*
 * Toggles this object's Renderer on or off at each mouse click on it.
 */
using UnityEngine;

public class DisableRendererOnMouseDown : MonoBehaviour
{
	void OnMouseDown()
	{
		this.GetComponent<Renderer>().enabled = !GetComponent<Renderer>().enabled;
	}
}
