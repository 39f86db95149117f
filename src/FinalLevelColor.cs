/*
 * On a named event, swaps each dragon's skinned mesh material and starts a fade that Update runs
 * each frame. The fade raises the shader float "_AmbientPower" on every mesh renderer found at
 * Start from -0.5 to 0 over about one second.
 */
using UnityEngine;

public class FinalLevelColor : MonoBehaviour {

    GameObject[] AllObjects;
    public Material DragonNewMaterial;
    public GameObject[] DragonObj;
	
    UnityEngine.Events.UnityAction TempListener;

    public string EventNameToListen;

    enum pillarStatus
    {
        Locked,
        Unlocked,
        Current
    }

    bool isLerpActive;
    float AmbientValue_ = -0.5f;

    pillarStatus PillarStatusCode;

    void Awake()
    {
        TempListener = new UnityEngine.Events.UnityAction(NextActionStory);
    }

    void OnEnable()
    {

        EventManager.StartListening(EventNameToListen, TempListener);
    }

    void OnDisable()
    {

        EventManager.StopListening(EventNameToListen, TempListener);
    }


    // Use this for initialization
    void Start () 
	{

        // Only objects active at Start are gathered; anything created later is not faded.
        AllObjects = FindObjectsOfType<GameObject>();
        
	}
	
	// Update is called once per frame
	void Update () 
	{
	    if(isLerpActive)
        {
            AmbientValue_ += Time.deltaTime * 0.5f;
            foreach(GameObject a in AllObjects)
            {
                // An object destroyed since Start is passed over.
                if(a != null && a.GetComponent<MeshRenderer>()!=null)
                {
                    // Reading .material gives each renderer its own material instance, so the
                    // shared material asset is not changed.
                    a.GetComponent<MeshRenderer>().material.SetFloat("_AmbientPower", AmbientValue_);
                }
            }

            // The value is never reset, so a later event finds it at or above 0 and the fade stops
            // after one more step.
            if(AmbientValue_>=0)
            {
                isLerpActive = false;
            }
        }
	}

    Color32 TempColor;

    bool isChangingTheme;

    public void NextActionStory()
    {
        ChangeAmibent();
    }

    public void ChangeDragonMaterial()
    {
        foreach (GameObject child in DragonObj)
        {
            child.GetComponent<SkinnedMeshRenderer>().material = DragonNewMaterial;
        }
    }

    void ChangeAmibent()
    {
        isLerpActive = true;
        ChangeDragonMaterial();
    }
}
