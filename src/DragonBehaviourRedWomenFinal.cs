/*
 * Drives a dragon in response to two named events. One starts an eased walk toward a target, which
 * Update runs each frame until the dragon is within 5 units. The other launches a fireball with a
 * single physics push and plays the attack trigger and sound. The listeners are built once in
 * Awake and are added or removed as the component is enabled or disabled.
 */
using UnityEngine;

public class DragonBehaviourRedWomenFinal : MonoBehaviour {

    public GameObject DragonObj;
    public GameObject TargetDestinationToWalk;
    UnityEngine.Events.UnityAction TempListener;
    UnityEngine.Events.UnityAction TempListener1;

    public string EventNameToStartWalk;
    public string EventNameToAttack;

    Animator DragonAnimator;
    bool isDragonToWalkDest = false;
    Vector3 TargetPos;

    public GameObject FireBall;
    public Transform FirePoint;
    public Transform DestinationFireTransform;
    public Vector3 FireDirection;

    public float FireBallSpeed = 500;

    // Use this for initialization
    void Awake()
    {
        TempListener = new UnityEngine.Events.UnityAction(WalkDragonToDestination);
        TempListener1 = new UnityEngine.Events.UnityAction(ThrowFire);
    }

    void OnEnable()
    {

        EventManager.StartListening(EventNameToStartWalk, TempListener);
        EventManager.StartListening(EventNameToAttack, TempListener1);
    }

    void OnDisable()
    {

        EventManager.StopListening(EventNameToStartWalk, TempListener);
        EventManager.StopListening(EventNameToAttack, TempListener1);
    }

    // Use this for initialization
    void Start () 
    {
        DragonAnimator = GetComponent<Animator>();
        TargetPos = TargetDestinationToWalk.transform.position;
        // The target is moved to the dragon's height so the walk stays on one horizontal plane.
        TargetPos.y = DragonObj.transform.position.y;
        TargetDestinationToWalk.transform.position = TargetPos;
    }
	
	// Update is called once per frame
	void Update () 
    {
        if (isDragonToWalkDest)
        {

            // Each frame covers 0.4 × deltaTime of the remaining gap, about 0.7% at 60 fps, so the
            // dragon slows as it nears the target and is halted by the distance check below rather
            // than by arriving.
            DragonObj.transform.position = Vector3.Lerp(DragonObj.transform.position, TargetDestinationToWalk.transform.position, Time.deltaTime * 0.4f);
            if (Vector3.Distance(DragonObj.transform.position, TargetDestinationToWalk.transform.position) <= 5)
            {
                DragonAnimator.SetBool("isWalk", false);
                isDragonToWalkDest = false;
            }
        }
	}

    public void WalkDragonToDestination()
    {
        DragonAnimator.SetBool("isWalk", true);
        isDragonToWalkDest = true;
    }

    public void ThrowFire()
    {
        FireBall.SetActive(true);
        GetComponent<PlayAudio>().PlaySound(AudioClipCollection.ClipName.DragonFireThrow);
        FireBall.transform.position = FirePoint.transform.position;
        // This points from the destination to the fire point, and the -1 below flips it: a fire
        // point at (0,0,0) and a destination at (10,0,0) give (-1,0,0), so the force is (500,0,0),
        // toward the destination.
        FireDirection = FirePoint.position-DestinationFireTransform.position;
        FireDirection.Normalize();
        // The ball's speed from an earlier throw is cleared, so each throw flies the same.
        FireBall.GetComponent<Rigidbody>().velocity = Vector3.zero;
        FireBall.GetComponent<Rigidbody>().AddForce(FireDirection * FireBallSpeed*-1);
        DragonAnimator.SetTrigger("isAttack");
    }
}
