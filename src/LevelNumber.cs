/*
 * Exposes the pillar number of the enclosing PillarManager, read once in Awake, as this level
 * number.
 */
using UnityEngine;

public class LevelNumber : MonoBehaviour {

    [HideInInspector]
    public int levelnumber;

    public int Levelnumber
    {
        get
        {
            return levelnumber;
        }
    }

    void Awake()
    {
        levelnumber = GetComponentInParent<PillarManager>().PillarNumber;

    }

}
