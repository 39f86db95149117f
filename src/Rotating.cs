using UnityEngine;

/// <summary>
/// Marks a tile of a rotating floor; movers do not step onto it while a floor turns.
/// </summary>
public class Rotating : MonoBehaviour
{
    public bool isRotatingCheck()
    {
        return GameManager.isFloorRotating;
    }
}
