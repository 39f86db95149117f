/*
 * Disables the BoxCollider of every active scene object tagged "Untagged" when DeleteColliders is
 * called; tagged objects and other collider types stay enabled.
 */
using UnityEngine;
public class ColliderButton : MonoBehaviour
{
    public void DeleteColliders()
    {
        GameObject[] gos = FindObjectsOfType<GameObject>();
        foreach (GameObject go in gos)
        {
            if (go.tag == "Untagged")
            {
                if (go.GetComponent<BoxCollider>() != null)
                    go.GetComponent<BoxCollider>().enabled = false;

            }
        }
        Debug.Log("Collider disable Process Done!!");
    }
}
