using UnityEngine;



/// <summary>
/// Copies the followed object's world position every frame; rotation and scale are not followed.
/// </summary>
public class FollowBoxFriendCube : MonoBehaviour
{
    public GameObject FollowingObj;
    Vector3 TempPos;

	// Update is called once per frame
	void Update ()
    {
        TempPos = FollowingObj.transform.position;
        this.transform.position = TempPos;
	}
}
