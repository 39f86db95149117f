/*
 * Outside play mode only, rounds each enabled axis of the local position to the nearest multiple
 * of snapValue on every update.
 */
using UnityEngine;

[ExecuteInEditMode]
public class EditModeGridSnap : MonoBehaviour {

	public float snapValue = 0.5f;
	private bool snapX = true, snapY = true, snapZ = true;

	void Update () {
		if(!Application.isPlaying) {
			float inversedSnapValue = 1 / snapValue;
			float x, y, z;
			if(snapX) {
				// With snapValue 0.5 the inverse is 2, so x = 1.3 gives round(2.6) = 3, and 3 / 2
				// = 1.5.
				x = Mathf.Round(transform.localPosition.x * inversedSnapValue) / inversedSnapValue;
			}
			else {
				x = transform.localPosition.x;
			}
			if(snapY) {
				y = Mathf.Round(transform.localPosition.y * inversedSnapValue) / inversedSnapValue;
			}
			else {
				y = transform.localPosition.y;
			}
			if(snapZ) {
				z = Mathf.Round(transform.localPosition.z * inversedSnapValue) / inversedSnapValue;
			}
			else {
				z = transform.localPosition.z;
			}
			transform.localPosition = new Vector3(x, y, z);
		}
	}
}
