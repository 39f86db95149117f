using UnityEngine;

/// <summary>
/// The stone that the player pushes: once pushed it rolls, driven by its ConstantForce as
/// TriggerStoneActivate starts a stone.
/// </summary>
public class StoneRollController : MonoBehaviour
{
    public void SetToStartStoneRolling()
    {
        GetComponent<ConstantForce>().enabled = true;
    }
}
