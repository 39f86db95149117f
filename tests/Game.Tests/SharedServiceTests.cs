/*
 * Tests cover the shared services: VibratorController forwarding an event to Vibration, PlayAudio
 * gated by AudioSourceManager's sound status, which persists across runs, LocalizationService's
 * English texts, and the analytics agent started through Program.Start. Sounding builds an
 * inactive object, attaches the sound components through Level.Sound and activates it, then
 * returns the PlayAudio and its AudioSource.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class SharedServiceTests
{
    [Fact]
    public void EventVibratesUntilTheObjectIsDisabled()
    {
        World.Fresh();
        VibratorController vibrator = World.Make<VibratorController>("Vibrator", v => { v.EventNameToListen = "SHAKE"; v.milliseconds = 250; });
        // The count is taken relative to the list's length before the event, since the list is not
        // cleared here. The one new entry holds the configured 250 ms.
        int before = Vibration.Vibrations.Count;
        EventManager.TriggerEvent("SHAKE");
        Assert.Equal(before + 1, Vibration.Vibrations.Count);
        Assert.Equal(250, Vibration.Vibrations[before]);

        // Once the object is disabled it no longer responds, so the second event adds nothing.
        vibrator.gameObject.SetActive(false);
        EventManager.TriggerEvent("SHAKE");
        Assert.Equal(before + 1, Vibration.Vibrations.Count);
    }

    static PlayAudio Sounding(out AudioSource source, out AudioClipCollection clips)
    {
        clips = Level.Clips();
        var go = new GameObject("Sounding");
        // The object stays inactive while Level.Sound attaches the components, so they start
        // together when it is activated.
        go.SetActive(false);
        PlayAudio play = Level.Sound(go, clips);
        go.SetActive(true);
        source = go.GetComponent<AudioSource>();
        return play;
    }

    [Fact]
    public void SoundOffIsSilentAndStaysOffInTheNextRun()
    {
        string folder = World.Fresh();
        World.Make<SaveManager>("SaveManager");
        // Status 0 is sound off: the clip request leaves the source silent, and after Quit and
        // Reset a new AudioSourceManager still reports 0.
        World.Make<AudioSourceManager>("Audio").SetSoundStatus(0);
        PlayAudio play = Sounding(out AudioSource source, out _);
        play.PlaySound(AudioClipCollection.ClipName.FloorTap);
        Assert.False(source.isPlaying);
        Application.Quit();

        Host.Reset(folder);
        World.Make<SaveManager>("SaveManager");
        Assert.Equal(0, World.Make<AudioSourceManager>("Audio").GetSoundStatus());
    }

    [Fact]
    public void SoundOnPlaysTheNamedClipAndDelayedClipsLater()
    {
        World.Fresh();
        World.Make<SaveManager>("SaveManager");
        World.Make<AudioSourceManager>("Audio").SetSoundStatus(1);
        PlayAudio play = Sounding(out AudioSource source, out AudioClipCollection clips);

        play.PlaySound(AudioClipCollection.ClipName.GemCollection);
        Assert.True(source.isPlaying);
        // The playing clip is the entry of clips.Clips indexed by the enum value.
        Assert.Same(clips.Clips[(int)AudioClipCollection.ClipName.GemCollection], source.clip);

        play.StopSound();
        // The delayed clip has not started at 1.9 s and has started by 2.1 s, which brackets the 2
        // s delay.
        play.PlaySoundWithDelay(2f, AudioClipCollection.ClipName.MiniDragonBark);
        World.Run(1.9f);
        Assert.False(source.isPlaying);
        World.Run(0.2f);
        Assert.True(source.isPlaying);
        Assert.Equal("MiniDragonBark", source.clip.name);
    }

    [Fact]
    public void KeyNamedByTheCodeGivesItsEnglishText()
    {
        World.Fresh();
        World.Make<SaveManager>("SaveManager");
        LocalizationService texts = World.Make<LocalizationService>("Localization");
        string language = SaveManager.SaveManagerRef.GetLanguage();
        Assert.Equal("I am Ethan, the last clan of Altorious.", texts.GetTextByKeyWithLocalize("ETHAN_STORY_1", language));
        Assert.Equal("Can you help me in \n this epic adventure journey?", texts.GetTextByKeyWithLocalize("ETHAN_STORY_4", language));
        Assert.Equal("Survival", texts.GetTextByKeyWithLocalize("Chapter_Title_11", language));
    }

    [Fact]
    public void AnalyticsEventsArriveInOrderAndArePrinted()
    {
        // A new Guid gives each run its own temporary data folder.
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        var output = new StringWriter();
        TextWriter console = Console.Out;
        // Console output is captured so the printed events can be checked. The finally block
        // restores the console even if Start or LogEvent throws.
        Console.SetOut(output);
        try
        {
            Program.Start(folder, 0.5f);
            GameAnalyticsScript.FlurryAgent.service.LogEvent("FIRST");
            GameAnalyticsScript.FlurryAgent.service.LogEvent("SECOND");
        }
        finally { Console.SetOut(console); }
        Assert.Equal(new[] { "FIRST", "SECOND" }, GameAnalyticsScript.FlurryAgent.service.LoggedEvents);
        string printed = output.ToString();
        // FIRST must be printed, and must appear before SECOND.
        Assert.True(printed.IndexOf("FIRST") >= 0 && printed.IndexOf("FIRST") < printed.IndexOf("SECOND"));
    }
}
