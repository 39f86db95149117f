/*
 * Deactivates its own GameObject at Awake under the same screen-size and aspect-ratio test that
 * the canvas script uses.
 */
using UnityEngine;
using UnityEngine.UI;

public class IphoneXportDisable : MonoBehaviour {

    void Awake () {

        Debug.Log(SaveManager.SaveManagerRef.GetAspectRatio());
        if ((Screen.width == 1125 && Screen.height == 2436)  || SaveManager.SaveManagerRef.GetAspectRatio() == (0.46) )
        {
            Debug.Log("Disable this gameobject");
            // Deactivation happens in Awake, so the object is hidden before the first frame draws.
            this.gameObject.SetActive(false);
        }
       

       
		
	}
}
