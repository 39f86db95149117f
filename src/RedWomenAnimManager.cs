/*
 * Drives a character's Animator from a single enum. It turns each state into a trigger or an
 * integer parameter, and it can also toggle the art object and a particle effect. A talk sets
 * TalkIndex to the given ID, then a coroutine resets it to -1 after half a second. The Animator is
 * fetched in Start, so SetRedWomenAnimation must not be called before that. If the flag is set,
 * Awake hides the art.
 */
using System.Collections;
using UnityEngine;

public class RedWomenAnimManager : MonoBehaviour
{
    private Animator objAnimator;

    public bool isHideRedWomenIntially = true;

    //Red Woman  ART
    public GameObject RedWomenArtObj;
    /// <summary>
    /// CreateAttack plays this effect and Hurt stops it. Other states leave it running.
    /// </summary>
    public ParticleSystem MagicParticleEffect;

    public enum RedWomenAnimations
    {
        Idle,
        Attack,
        CreateAttack,
        Appear,
        Disappear,
        Hurt,
        Talk,
        Die,
        FlyUp,
        FlyDown,
        CreateSomething
    }

    private RedWomenAnimations CurrentRedwomenAnim;
    /// <summary>
    /// Holds the latest talk ID, or -1 once the reset coroutine has run.
    /// </summary>
    private int TalkID;

    void Awake()
    {
        if (isHideRedWomenIntially)
        {
            HideRedWomen();
        }
    }

    // Use this for initialization
    void Start()
    {
        objAnimator = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {

    }




    /// <summary>
    /// ID_ is read only for Talk; every other state ignores it.
    /// </summary>
    public void SetRedWomenAnimation(RedWomenAnimations AnimState_, int ID_ = 0)
    {
        switch (AnimState_)
        {

            case RedWomenAnimations.Idle:
                // Idle and the default case both set IdleIndex to 0 instead of firing a trigger.
                objAnimator.SetInteger("IdleIndex", 0);
                break;

            case RedWomenAnimations.Appear:
                // The art is activated before the trigger fires, so a hidden character becomes
                // visible to appear.
                ShowRedWomen();
                objAnimator.SetTrigger("Appear");
                break;

            case RedWomenAnimations.Disappear:
                // This only fires the trigger. The art object stays active unless HideRedWomen is
                // called.
                objAnimator.SetTrigger("DisAppear");
                break;

            case RedWomenAnimations.Talk:
                TalkID = ID_;

                RedWomenTalkAnimID();

                break;

            case RedWomenAnimations.Attack:
                objAnimator.SetTrigger("Attack");
                break;

            case RedWomenAnimations.CreateAttack:
                MagicParticleEffect.Play();
                objAnimator.SetTrigger("CreateAttack");
                break;

            case RedWomenAnimations.Hurt:
                MagicParticleEffect.Stop();
                objAnimator.SetTrigger("Hurt");
                break;


            case RedWomenAnimations.Die:
                objAnimator.SetTrigger("Die");
                break;

            case RedWomenAnimations.FlyUp:
                objAnimator.SetTrigger("FlyUp");
                break;

            case RedWomenAnimations.FlyDown:
                objAnimator.SetTrigger("FlyDown");
                break;

            case RedWomenAnimations.CreateSomething:
                objAnimator.SetTrigger("Create");
                break;

            default:
                // Every named state has its own case, so this runs only for values cast from other
                // integers.
                objAnimator.SetInteger("IdleIndex", 0);
                break;

        }
    }

    public void RedWomenTalkAnimID()
    {
        objAnimator.SetInteger("TalkIndex", TalkID);
        // A newer talk replaces the pending reset of an earlier one.
        StopAllCoroutines();
        // If talk ID 3 starts at t=0 and ID 5 at t=0.3, the first reset is stopped, TalkIndex
        // stays 5 until t=0.8, and then becomes -1. StopAllCoroutines stops every coroutine on
        // this behaviour, and DisableTalkID is the only one it starts.
        StartCoroutine(DisableTalkID(0.5f));
    }

    /// <summary>
    /// Only the last talk's reset runs, so an earlier one cannot clear a newer TalkIndex.
    /// </summary>
    IEnumerator DisableTalkID(float waitTime)
    {
        yield return new WaitForSeconds(waitTime);
        // The -1 is written to both the field and the Animator so they stay in step.
        TalkID = -1;
        objAnimator.SetInteger("TalkIndex", TalkID);
    }

    public void ShowRedWomen()
    {
        RedWomenArtObj.SetActive(true);
    }

    public void HideRedWomen()
    {
        RedWomenArtObj.SetActive(false);
    }
}
