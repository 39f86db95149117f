/*
 * Chooses the idle behaviour each time the animator enters the attached state. Branches are
 * checked in priority order: portal exit, then a one-time get-up from lying down that also locks
 * input, then a fixed idle in the red-women scene, then an alternating pattern in build index 7,
 * and otherwise a random idle.
 */
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.SceneManagement;

/// <summary>
/// Character random idle animation.
/// </summary>
public class CharacterRandomIdleAnim : StateMachineBehaviour {

	int RandomGroupSelect = 2;

	bool isLyingAnimationPlayed = false;

    // Use this for initialization
    void Start ()
    {
    }
	
	// Update is called once per frame
	void Update ()
    {
	
	}

	override public void OnStateEnter (Animator animator, AnimatorStateInfo stateInfo, int layerIndex)

    {
        if (SaveManager.SaveManagerRef.PortalActive == 1)
        {
            // Clearing PortalActive means the portal exit plays only on the first entry after it
            // is set.
            animator.SetTrigger("PortalOut_Top");

            SaveManager.SaveManagerRef.PortalActive = 0;

        }
        else if (SaveManager.SaveManagerRef.isPlayerLieDown == 1 && !isLyingAnimationPlayed) 
		{

			animator.SetTrigger ("LieGetUp");

			// The flag belongs to this behaviour instance, so the get-up plays only once even if
			// isPlayerLieDown stays 1.
			isLyingAnimationPlayed = true;

			GameManager.ManagerRef.isPlayerInputRestricted = true;

			if (SceneManager.GetActiveScene ().buildIndex == 10)            //StartPage
			{			
				MainMenu_MoveCharacter.isMenuPlayerInputRestricted = true;
			}
		} 
		else if (GameManager.ManagerRef.isRedWomenSceneActive) 
		{
			animator.SetInteger("IdleIndex", 2);
		}
		else if (SceneManager.GetActiveScene ().buildIndex == 7) 
		{
			if (RandomGroupSelect == 1) 
			{
				animator.SetTrigger ("LookUpDown");
			} 
			else 
			{
				// Integer Random.Range excludes its maximum, so IdleIndex becomes 2, 3 or 4.
				animator.SetInteger ("IdleIndex", Random.Range (2, 5));
			}

		    // Picks 1 or 2 for the next entry. The first entry always takes the random-idle path
		    // because the field starts at 2.
		    RandomGroupSelect = Random.Range(1,3);
		}
		else
        {
		    animator.SetInteger ("IdleIndex", Random.Range (2, 5));
		}
  
    }
		
}
