/*
 * Drops a set of platform pieces when the player or a STONE-tagged object enters the trigger; a
 * flag switches each kind on or off. It raises a named event, plays a sound for stones and turns
 * off kinematic on each piece so physics takes over. It may also destroy the pieces after
 * DestroyAfter seconds.
 */
using UnityEngine;
using System.Collections;

public class FallingPlatform : MonoBehaviour {

	bool isPlatformFallen; 
	public GameObject[] PlatformObj;
	bool isPlatformDisabled;
    public string HitEventTriggerName;
    public bool PlayerHitCheck = true;
    public bool StoneHitCheck = true;
    public float DestroyAfter = 5;
    public bool isDestory = true;
	// Use this for initialization
	void Start () 
	{
		
	}
	
	void OnTriggerEnter(Collider ColObj)
	{
		if((ColObj.CompareTag("Player") && PlayerHitCheck) || (ColObj.CompareTag("STONE") && StoneHitCheck))
		{
            // isPlatformFallen is set inside the loop below, so with an empty PlatformObj it stays
            // false and the event fires on every entry.
            if(!isPlatformFallen)
            {
                EventManager.TriggerEvent(HitEventTriggerName);

                if (ColObj.CompareTag("STONE") && GetComponent<PlayAudio>() != null)
                {
                    GetComponent<PlayAudio>().PlaySound();
                }

                for(int a=0;a<PlatformObj.Length;a++)
                {
                    // Each entry must have a Rigidbody, as it is read here without a null check.
                    PlatformObj[a].GetComponent<Rigidbody>().isKinematic = false;   
                    isPlatformFallen = true;
                    if (isDestory)
                    {
                        DestroyAutoDestroy();
                    }
                }
            }
			
		}
	}

    void DestroyAutoDestroy()
    {
        StartCoroutine(Delay(DestroyAfter));
    }

    IEnumerator Delay(float time_)
    {
        yield return new WaitForSeconds(time_);

        DestoryGameObjects();
        Debug.Log("Destory");
    }

    void DestoryGameObjects()
    {
        for(int a=0;a<PlatformObj.Length;a++)
        {
            Destroy(PlatformObj[a].gameObject);
        }

      
    }
	// Update is called once per frame
	void Update () 
	{
	
	}

}
