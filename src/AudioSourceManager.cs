using UnityEngine;

/// <summary>
/// Sound on (1) or off (0), saved; SaveManager.GetSoundStatus reads the same flag. Turning sound off
/// mutes every AudioSource in play.
/// </summary>
public class AudioSourceManager : MonoBehaviour
{
    public static AudioSourceManager AudioSourceRef = null;

    void Awake()
    {
        AudioSourceRef = this;
        DontDestroyOnLoad(transform.gameObject);
    }

    public int GetSoundStatus()
    {
        return SaveManager.SaveManagerRef.GetSoundStatus();
    }

    public void SetSoundStatus(int Status_)
    {
        PlayerPrefs.SetInt("SoundStatus", Status_);
        foreach (AudioSource Source in FindObjectsOfType<AudioSource>())
        {
            Source.mute = (Status_ == 0);
        }
    }
}
