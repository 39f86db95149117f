/*
 * At start, shows the sign-in button only when the local user is not yet authenticated.
 */
using UnityEngine;


public class GPGSLogin : MonoBehaviour
{
    public GameObject GooglePlayButtonUI;
    // Use this for initialization
    void Start ()
    {
        if (Social.localUser.authenticated == true)
        {
            GooglePlayButtonUI.SetActive(false);
        }
        else
        {
            GooglePlayButtonUI.SetActive(true);
        }

    }
	

}
