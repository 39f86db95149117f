/*
 * Shows tap feedback where a left-button release lands on a floor: a sound, and a particle burst
 * placed and angled on the tile, stopped 0.3 seconds later. LateUpdate reads the object
 * InputManager raycast during its own Update and asks InputManager whether the press counts as a
 * move. An object carrying InputGameobjectPlayerMove is swapped for its floor before the Floor tag
 * check.
 */
using UnityEngine;
using System.Collections;

public class InputFeedbackMark : MonoBehaviour {

    public ParticleSystem ParticleObj;
    ParticleSystemRenderer Psr;
    public GameObject ParticleGameObject;
    Vector3 TempValue = Vector3.zero;

	// Use this for initialization
	void Start ()
    {
        Psr = ParticleGameObject.GetComponent<ParticleSystemRenderer>();
	}
	
	// Update is called once per frame
	void LateUpdate ()
    {
        // LateUpdate runs after every Update, so the raycast InputManager stored for this release
        // is already current here.
        if (Input.GetMouseButtonUp(0) && InputManager.InputRef.isValidUserInputToMoveCharacter() && InputManager.InputRef.GetRayCastedObj() != null)
        {
            GameObject tempObj = InputManager.InputRef.GetRayCastedObj();
            if (tempObj.GetComponentInParent<InputGameobjectPlayerMove>() != null)
            {
                // The swap makes the tag check below test the floor this object stands for, not
                // the clicked object itself.
                tempObj = tempObj.GetComponentInParent<InputGameobjectPlayerMove>().GetAssociateFloorObject();
            }
            if (tempObj.CompareTag("Floor") && !GameManager.ManagerRef.isPlayerInputRestricted)
            {
                GetComponent<PlayAudio>().PlaySound(AudioClipCollection.ClipName.FloorTap);
                GetComponent<PlayAudio>().SetPitch(0.8f);
                ParticleObj.Play();
                //http://unity3d.com/support/documentation/ScriptReference/ParticleSystem.html
                TempValue = tempObj.transform.position;
                // Names starting with 'S' get a tilted effect, chosen by the tile's Y rotation,
                // and a 0.06 lift. All others lie flat 0.51 above the tile, or 0.66 when the name
                // contains FOOT.
                if (tempObj.name[0] == 'S')
                {
                    if (tempObj.transform.eulerAngles.y <= 0)
                    {
                        ParticleGameObject.transform.eulerAngles = new Vector3(315, 90, 0);
                    }
                    else
                    {
                        ParticleGameObject.transform.eulerAngles = new Vector3(0, 90, 315);
                    }
                    TempValue.y += 0.06f;
                }
                else
                {
                    ParticleGameObject.transform.eulerAngles = Vector3.zero;
                    TempValue.y += 0.51f;



                    if (tempObj.name.Contains("FOOT"))
                    {
                        TempValue.y += 0.15f;
                    }
                }

                ParticleGameObject.transform.position = TempValue;
                StartCoroutine(DisableFeedback(0.3f));
            }
        }
	
	}

    /// <summary>
    /// The wait lets a short burst play before emission stops.
    /// </summary>
    IEnumerator DisableFeedback(float Time_)
    {
        yield return new WaitForSeconds(Time_);
        ParticleObj.Stop();
    }
}
