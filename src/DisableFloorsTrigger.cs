using UnityEngine;

public class DisableFloorsTrigger : MonoBehaviour {

    public GameObject PlatformObj;//Platform object that this class enables or disables on trigger

    public bool isEnableFloorOnTrigger = false;
    private bool isTriggered;
	// Use this for initialization
	void Start () 
    {
	
	}
	
	void OnTriggerEnter(Collider ColObj) 
    {
        // Only the first collider to enter counts, whatever object it is; later entries leave the
        // platform as it is.
        if (isTriggered == false)
        {
            if (isEnableFloorOnTrigger)
            {
                PlatformObj.SetActive(true);
            }
            else
            {
                PlatformObj.SetActive(false);
            }
            isTriggered = true;
        }
	}
}
