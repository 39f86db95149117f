/*
 * Every play path, immediate or delayed, ends in Play, which checks the saved sound flag and then
 * puts the clip on the one shared AudioSource. Awake caches that source and keeps the clip it
 * started with, so PlaySound() still replays that clip after named clips have replaced
 * Source.clip.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// Plays sounds through this object's AudioSource: its own clip, or a named clip of ClipCollection.
/// Nothing plays while the player has turned sound off.
/// </summary>
public class PlayAudio : MonoBehaviour
{
    public AudioClipCollection ClipCollection;

    private AudioSource Source;
    private AudioClip OwnClip;

    void Awake()
    {
        Source = GetComponent<AudioSource>();
        OwnClip = Source.clip;
    }

    public void PlaySound()
    {
        Play(OwnClip);
    }

    public void PlaySound(AudioClipCollection.ClipName Name_)
    {
        Play(ClipCollection.GetClip(Name_));
    }

    public void PlaySoundWithDelay(float Delay_)
    {
        StartCoroutine(PlayAfterDelay(Delay_, OwnClip));
    }

    public void PlaySoundWithDelay(float Delay_, AudioClipCollection.ClipName Name_)
    {
        StartCoroutine(PlayAfterDelay(Delay_, ClipCollection.GetClip(Name_)));
    }

    public void StopSound()
    {
        Source.Stop();
    }

    public void SetPitch(float Pitch_)
    {
        Source.pitch = Pitch_;
    }

    public void SetVolume(float Volume_)
    {
        Source.volume = Volume_;
    }

    public bool isSoundPlaying()
    {
        return Source.isPlaying;
    }

    IEnumerator PlayAfterDelay(float Delay_, AudioClip Clip_)
    {
        yield return new WaitForSeconds(Delay_);
        // The sound flag is read when the delay ends, so turning sound off during the wait stops
        // this sound.
        Play(Clip_);
    }

    void Play(AudioClip Clip_)
    {
        if (SaveManager.SaveManagerRef.GetSoundStatus() == 0)
        {
            return;
        }
        // With one source, a new sound cuts off whatever this object was playing.
        Source.clip = Clip_;
        Source.Play();
    }
}
