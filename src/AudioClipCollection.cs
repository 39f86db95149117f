using UnityEngine;

/// <summary>
/// The game's named sound clips. PlayAudio plays them by name.
/// </summary>
public class AudioClipCollection : MonoBehaviour
{
    public enum ClipName
    {
        FloorTap,
        PortalIn,
        PortalIn_AirLock,
        PortalOut,
        PortalMagical,
        MenuPillarTap,
        MainMenuPillarComingOut,
        GemCollection,
        GateOpenClose,
        WhenKeyPillariscomingout,
        DragonFireThrow,
        MiniDragonBark,
        MiniDragonHit,
        MiniDragonDie,
        RotaterHandleIN,
        RotaterHandleOUT,
        Rotater
    }

    // One clip for each name, in the order of ClipName.
    public AudioClip[] Clips;

    public AudioClip GetClip(ClipName Name_)
    {
        return Clips[(int)Name_];
    }
}
