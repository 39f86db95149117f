/*
 * Tells a tap which floor this object stands for: a moving BOX gives its BoxFriendMove floor, else
 * the Inspector floor.
 */
using UnityEngine;

public class InputGameobjectPlayerMove : MonoBehaviour
{

    public GameObject AssociatedFloorObj;

	public GameObject GetAssociateFloorObject()
    {
        if (gameObject.CompareTag("BOX") && !GetComponent<BoxFriendMove>().isBoxFriendReachedDesitnation())
        {
            return GetComponent<BoxFriendMove>().StandingFloor;
        }
        return AssociatedFloorObj;
    }

    void Start()
    {

    }

}
