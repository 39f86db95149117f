/*
 * Moves an arrow along its local up axis each frame while spinning its mesh, and schedules its
 * removal 4 s after the first Update. When its trigger touches an Untagged, BOX or Floor collider,
 * it plays hit particles at the arrow's position, hides the mesh, disables its collider, retags
 * itself Untagged, stops moving and is destroyed 2 s later.
 */
using UnityEngine;

public class ArrowController : MonoBehaviour {

    public GameObject ArrowObj;
    private string OriginalTagName;
    public float MovingSpeed = 10f;
    public float RotationSpeed = 100f;
    public ParticleSystem HitParticleObj;
    private Vector3 TempPos;
    /// <summary>
    /// Makes sure the 4 s destroy is scheduled only once rather than on every frame.
    /// </summary>
    private bool isDestoryedCalled = false;
    private Vector3 TempPosition;
    private bool isTranslationAllowed = true;
    // Use this for initialization
    void Start () {

        OriginalTagName = gameObject.tag;
	}
	
	// Update is called once per frame
	void Update () {
        if (isTranslationAllowed)
        {
            transform.Translate(Vector3.up * MovingSpeed * Time.deltaTime);
            // Spins by a fixed 15 degrees per frame; this spin is not scaled by deltaTime.
            ArrowObj.transform.Rotate(Vector3.up, 15f);
        }
            if(!isDestoryedCalled)
            {
                Destroy(gameObject,4f);
                isDestoryedCalled = true;
            }
        }

    /// <summary>
    /// Raises the trigger enter event. Used to detect if arrow is collided with anything and detroys it
    /// </summary>
    /// <param name="ColObj">Col object.</param>
    private void OnTriggerEnter(Collider ColObj)
    {
        Debug.Log("Trigged Entered ");
        if (ColObj.CompareTag("Untagged") || ColObj.CompareTag("BOX") ||ColObj.CompareTag("Floor"))
        {         
            TempPosition = ArrowObj.transform.position;           
                HitParticleObj.transform.position = TempPosition;
                HitParticleObj.Play();           
            ArrowObj.GetComponent<MeshRenderer>().enabled = false;
            GetComponent<BoxCollider>().enabled = false;
            // Retagging as Untagged changes how other colliders see the arrow once it has hit
            // something.
            gameObject.tag = "Untagged";
            Destroy(gameObject, 2f);          
            // Stopping translation keeps the hidden arrow from moving on during its 2 s delay.
            isTranslationAllowed = false;            
        }
    }

     bool isTargetDetected(Collider ColObj_)
    {
        // Returns true only for the three NPC attack and detection tags.
        if(ColObj_.CompareTag("NPC_FRONTSIDEATTACK") || ColObj_.CompareTag("NPC_BACKSIDEATTACK") || ColObj_.CompareTag("NPC_FRONTSIDEPLAYERDETECT"))
        {
            return (true);
        }
        return (false);
    }
}
