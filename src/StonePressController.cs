using UnityEngine;

/// <summary>
/// The stone press: its animation brings the press button out.
/// </summary>
public class StonePressController : MonoBehaviour
{
    public void TakeOutStoneButton()
    {
        GetComponent<Animator>().SetTrigger("TakeOutStoneButton");
    }
}
