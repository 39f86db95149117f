using UnityEngine;



/// <summary>
/// Copies the followed object's world position every frame; rotation and scale are not followed.
/// </summary>
public class FollowBoxFriendCube : MonoBehaviour
{
    public GameObject FollowingObj;

	// Update is called once per frame
	void Update ()
    {
        this.transform.position = FollowingObj.transform.position;
	}
}
