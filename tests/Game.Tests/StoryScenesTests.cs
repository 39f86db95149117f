/*
 * Tests play the story scenes: the red woman's dialogue in cut scenes 1 and 4, the intro subtitles
 * and scene change, the credits fade and link, the final rate-us screen and the tutorial help
 * texts. RedWoman builds the character, a voice object with 14 named clips, and a
 * RedWomenSceneManager wired to the event and trigger names the tests send or listen for.
 * RedWomanStage adds the managers, localization and a camera carrying PanZoomCamera. Expected
 * texts come from LocalizationService in English, and World.Run places each assertion after a
 * known wait.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class StoryScenesTests
{
    /// <summary>
    /// Expected strings are looked up through the same localization table the scenes use, always in
    /// English.
    /// </summary>
    static string Text(string key) => LocalizationService.LocalizationRef.GetTextByKeyWithLocalize(key, "English");

    static RedWomenSceneManager RedWoman(int cutScene, AudioClipCollection clips, out GameObject woman, out AudioSource voice)
    {
        woman = new GameObject("RedWoman");
        // The object stays inactive while the Animator and the scene's components are added, so
        // they start together.
        woman.SetActive(false);
        woman.AddComponent<Animator>();
        RedWomenAnimManager anim = woman.AddComponent<RedWomenAnimManager>();
        anim.RedWomenArtObj = new GameObject("RedWomanArt");
        anim.MagicParticleEffect = new GameObject("Magic").AddComponent<ParticleSystem>();
        woman.AddComponent<RedWomenAnimationEventRegister>();
        woman.SetActive(true);
        var voiceObj = new GameObject("Voice");
        voiceObj.SetActive(false);
        voice = voiceObj.AddComponent<AudioSource>();
        RedWomenVoiceController voices = voiceObj.AddComponent<RedWomenVoiceController>();
        voices.VoiceOverClips = new AudioClip[14];
        // Clips are named Voice0 to Voice13, so a played one-shot's name gives its index.
        for (int i = 0; i < 14; i++) voices.VoiceOverClips[i] = new AudioClip { name = "Voice" + i };
        voiceObj.SetActive(true);
        // A C# lambda cannot use an out parameter, so the callback below captures this local copy.
        GameObject womanObj = woman;
        return World.Make<RedWomenSceneManager>("RedWomanScene", r =>
        {
            // The sound parts go onto the scene manager's own object, whose AudioSource later
            // plays PortalOut.
            Level.Sound(r.gameObject, clips);
            r.CutSceneNumber = cutScene;
            r.RedWomenAnimObj = womanObj;
            r.EventNameToStartChat = "RED_START";
            r.EventNameToAppear = "RED_APPEAR";
            r.EventNameToHit = "RED_HIT";
            r.ChatTextBox = Story.FadingText("RedText");
            r.RedWomenVoiceOverObj = voiceObj;
            r.TouchToContinue = Store.Label("RedTouch");
            r.TouchImageObj = new GameObject("TouchImage");
            r.TouchImageObj.AddComponent<Image>();
            r.EndChatTriggerName = "RED_END";
            r.AttackTriggerName = "RED_ATTACK";
            r.ParticlePoofObj = new GameObject("Poof").AddComponent<ParticleSystem>();
        });
    }

    static GameManager RedWomanStage()
    {
        GameManager manager = Level.Managers();
        World.Make<LocalizationService>("Localization");
        Level.MainCamera(Vector3.zero).gameObject.AddComponent<PanZoomCamera>();
        return manager;
    }

    [Fact]
    public void RedWomanSpeaksHerLinesThenDisappears()
    {
        World.Fresh();
        GameManager manager = RedWomanStage();
        AudioClipCollection clips = Level.Clips();
        RedWomenSceneManager scene = RedWoman(1, clips, out GameObject woman, out AudioSource voice);
        bool ended = false;
        EventManager.StartListening("RED_END", () => ended = true);
        Host.Step();
        Animator animator = woman.GetComponent<Animator>();
        // The art stays hidden until RED_APPEAR.
        Assert.False(woman.GetComponent<RedWomenAnimManager>().RedWomenArtObj.activeSelf);
        EventManager.TriggerEvent("RED_APPEAR");
        Assert.True(woman.GetComponent<RedWomenAnimManager>().RedWomenArtObj.activeSelf);

        EventManager.TriggerEvent("RED_START");
        string[] keys = { "RedWomen_Page1_1", "RedWomen_Page1_2", "RedWomen_Page1_3" };
        int[] talk = { 5, 3, 0 };
        float[] prompts = { 2f, 3f, 6f };
        // For each line, 3.05 s after it starts: the text is shown, the one-shot VoiceN with the
        // same index has played, TalkIndex reads 5, 3 and then 0, and input is restricted. After a
        // further 2, 3 and 6 s the touch prompt is on, and a tap moves on.
        for (int line = 0; line < 3; line++)
        {
            World.Run(3.05f);
            Assert.Equal(Text(keys[line]), scene.ChatTextBox.text);
            Assert.Equal("Voice" + line, voice.PlayedOneShots[line].name);
            Assert.Equal(talk[line], animator.GetInteger("TalkIndex"));
            Assert.True(manager.isPlayerInputRestricted);
            World.Run(prompts[line]);
            Assert.True(scene.TouchToContinue.enabled);
            Story.Tap();
        }
        // The third tap ends the chat: the end event fires, the text is hidden and DisAppear is
        // triggered.
        Assert.True(ended);
        Assert.False(scene.ChatTextBox.enabled);
        Assert.Contains("DisAppear", animator.Triggers);
        // The animation events are called by hand. The first plays PortalOut, and the second
        // deactivates the woman.
        woman.GetComponent<RedWomenAnimationEventRegister>().DisAppearAnimStart();
        Assert.Equal("PortalOut", scene.GetComponent<AudioSource>().clip.name);
        woman.GetComponent<RedWomenAnimationEventRegister>().DisAppearOver();
        Assert.False(woman.activeSelf);
        // After 2.1 s input is free again, the poof is playing and the scene flag is off.
        World.Run(2.1f);
        Assert.False(manager.isPlayerInputRestricted);
        Assert.True(scene.ParticlePoofObj.isPlaying);
        Assert.False(manager.isRedWomenSceneActive);

        var idle = new RedWomenRandomIdleAnim();
        for (int i = 0; i < 10; i++)
        {
            // Out of range beforehand, so an entry that sets nothing fails.
            animator.SetInteger("IdleIndex", -1);
            // The state is entered with a default state info on layer 0, ten times.
            idle.OnStateEnter(animator, default(AnimatorStateInfo), 0);
            Assert.InRange(animator.GetInteger("IdleIndex"), 0, 1);
        }
    }

    [Fact]
    public void RedWomanWaitsForTheHitThenSpeaksHerClosingLinesSilently()
    {
        World.Fresh();
        RedWomanStage();
        // With sound off, the voice source is muted after the first step.
        World.Make<AudioSourceManager>("Audio").SetSoundStatus(0);
        AudioClipCollection clips = Level.Clips();
        RedWomenSceneManager scene = RedWoman(4, clips, out GameObject woman, out AudioSource voice);
        bool attacked = false, ended = false;
        EventManager.StartListening("RED_ATTACK", () => attacked = true);
        EventManager.StartListening("RED_END", () => ended = true);
        Host.Step();
        Assert.True(voice.mute);
        Animator animator = woman.GetComponent<Animator>();

        EventManager.TriggerEvent("RED_START");
        World.Run(3.05f);
        Assert.Equal(Text("RedWomen_Page4_1"), scene.ChatTextBox.text);
        World.Run(2f);
        Story.Tap();
        World.Run(3.05f);
        Assert.Equal(Text("RedWomen_Page4_2"), scene.ChatTextBox.text);
        // Six seconds after the second line, a tap raises the attack event and the CreateAttack
        // trigger instead of the next line.
        World.Run(6f);
        Story.Tap();
        Assert.True(attacked);
        Assert.Contains("CreateAttack", animator.Triggers);
        // For 5 s the text stays on the second line, waiting for the hit.
        World.Run(5f);
        Assert.Equal(Text("RedWomen_Page4_2"), scene.ChatTextBox.text);

        // The hit sets Hurt, and the third line follows within 0.1 s; the fourth appears after
        // another 2.1 + 3.05 s.
        EventManager.TriggerEvent("RED_HIT");
        Assert.Contains("Hurt", animator.Triggers);
        World.Run(0.1f);
        Assert.Equal(Text("RedWomen_Page4_3"), scene.ChatTextBox.text);
        World.Run(2.1f);
        World.Run(3.05f);
        Assert.Equal(Text("RedWomen_Page4_4"), scene.ChatTextBox.text);
        World.Run(4f);
        Story.Tap();
        World.Run(3.05f);
        Assert.Equal(Text("RedWomen_Page4_5"), scene.ChatTextBox.text);
        // Eleven seconds after the fifth line, a tap ends the chat. Even muted, the last one-shot
        // recorded is Voice13.
        World.Run(11f);
        Story.Tap();
        Assert.True(ended);
        Assert.Equal("Voice13", voice.PlayedOneShots[voice.PlayedOneShots.Count - 1].name);
    }

    [Fact]
    public void IntroSubtitlesFollowTheirTimersAndTheIntroLoadsItsNextScene()
    {
        World.Fresh();
        GameManager manager = Level.Managers();
        World.Make<LocalizationService>("Localization");
        // The screen size and the static aspect ratio set the layout the controller sees at start.
        // The aspect ratio is put back to 1 at the end so other tests are not affected.
        Screen.width = 1125;
        Screen.height = 2436;
        Text subtitle = new GameObject("Subtitle", typeof(RectTransform)).AddComponent<Text>();
        ((RectTransform)subtitle.transform).sizeDelta = new Vector2(800f, 200f);
        CameraFieldViewController.AspectRatio = 0.46;
        var skip = new GameObject("Skip");
        World.Make<IntroSubtitleController>("Subtitles", s =>
        {
            s.IntroSceneID = 1;
            s.SubtitleText = subtitle;
            s.SkipButtonObj = skip;
            s.IntialWaitingTime = 1f;
            s.TextWaitingTimes = new float[16];
            for (int i = 0; i < 16; i++) s.TextWaitingTimes[i] = 2f;
        });
        World.Make<INTROConroller>("Intro", i => { i.EventNameToListen = "INTRO_OVER"; i.IntroSequnceNumber = 4; });
        Host.Step();
        Assert.True(manager.isPlayerInputRestricted);
        // At start the subtitle width shrinks from 800 to 700, the subtitle is inactive and the
        // skip button sits at y -20.
        Assert.Equal(new Vector2(700f, 200f), ((RectTransform)subtitle.transform).sizeDelta);
        Assert.False(subtitle.gameObject.activeSelf);
        Assert.Equal(-20f, skip.transform.position.y);

        World.Run(1.05f);
        Assert.Equal(Text("Story_Valley_1"), subtitle.text);
        World.Run(2f);
        Assert.Equal(Text("Story_Valley_2"), subtitle.text);
        World.Run(2f);
        Assert.Equal(Text("Story_Valley_3"), subtitle.text);
        World.Run(2f);
        Assert.Equal(string.Empty, subtitle.text);

        // INTRO_OVER leads to scene 6 within one second.
        EventManager.TriggerEvent("INTRO_OVER");
        World.Run(1f);
        Assert.Equal(6, SceneManager.GetActiveScene().buildIndex);
        CameraFieldViewController.AspectRatio = 1;
    }

    [Fact]
    public void CreditsMarkTheEndFadeTheirTextsAndOpenTheLinks()
    {
        World.Fresh();
        World.Make<SaveManager>("SaveManager");
        Text credit = Store.Label("Credit");
        CreditsConrtoller credits = World.Make<CreditsConrtoller>("Credits", c => { c.UITextObjects = new[] { credit }; c.DelayToText = 1f; });
        Host.Step();
        // Starting the credits records FinalRateUsReached as 1, and the credit text starts fully
        // transparent.
        Assert.Equal(1, SaveManager.SaveManagerRef.FinalRateUsReached);
        Assert.Equal(0f, credit.color.a);
        float peak = 0f;
        // Alpha is sampled over 400 frames: it reaches 1 and ends back at 0, so the text fades in
        // and out within that span.
        for (int frame = 0; frame < 400; frame++)
        {
            Host.Step();
            peak = Math.Max(peak, credit.color.a);
        }
        Assert.Equal(1f, peak);
        Assert.Equal(0f, credit.color.a);

        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        // Console output is captured so the printed link can be checked, and it is restored even
        // if LinkClicked throws.
        try { credits.LinkClicked(1); }
        finally { Console.SetOut(console); }
        Assert.Contains("https://www.freesfx.co.in", output.ToString());
    }

    [Fact]
    public void FinalRateUsFadesInSlidesTheButtonsAndRatesOrQuits()
    {
        World.Fresh();
        World.Make<SaveManager>("SaveManager");
        World.Make<GameAnalyticsScript>("Analytics");
        QuitWatcher watcher = World.Make<QuitWatcher>("Watcher");
        Text thanks = Store.Label("Thanks");
        FinalRateUsController rate = World.Make<FinalRateUsController>("FinalRate", r =>
        {
            r.UITextObjects = new[] { thanks };
            r.QuitButton = new GameObject("Quit");
            r.RateUsButton = new GameObject("Rate");
            r.DelayToText = 1f;
            r.DelayToRateUs = 1f;
        });
        Host.Step();
        Assert.Equal(0f, thanks.color.a);
        // Waits the 1 s delay plus 255/60 s (about 4.25 s) plus 0.1 s. By then the text is opaque
        // and the buttons have slid to x 15–16.5 and y 50–52.
        World.Run(1f + 255f / 60f + 0.1f);
        Assert.Equal(1f, thanks.color.a);
        Assert.InRange(rate.QuitButton.transform.position.x, 15f, 16.5f);
        Assert.InRange(rate.RateUsButton.transform.position.y, 50f, 52f);

        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        // The rate click logs FINALSCREEN_RATEUS_CLICKED and prints a store page address. The quit
        // click sets the watcher's quit flag.
        try { rate.RateUsButtonClicked(); }
        finally { Console.SetOut(console); }
        Assert.Contains("FINALSCREEN_RATEUS_CLICKED", GameAnalyticsScript.FlurryAgent.service.LoggedEvents);
        Assert.Contains("play.google.com/store/apps/details", output.ToString());
        rate.QuitButtonClicked();
        Assert.True(watcher.quit);
    }

    [Fact]
    public void TutorialShowsAndHidesItsHelpThenGoesToTheMenu()
    {
        World.Fresh();
        GameManager manager = Level.Managers();
        // Input starts restricted. The tutorial's start frees it, untags the restricted object and
        // logs FTUE_HELP_START.
        manager.isPlayerInputRestricted = true;
        var restricted = new GameObject("Restricted") { tag = "Floor" };
        FTUEController tutorial = World.Make<FTUEController>("Tutorial", f =>
        {
            f.LiverHelpTextObj = Story.FadingText("LeverHelp").gameObject;
            f.RotaterHelpTextObj = Story.FadingText("RotaterHelp").gameObject;
            f.ReachHereHelpTextObj = Story.FadingText("ReachHelp").gameObject;
            f.LeverEventNameToListen = "LEVER";
            f.OnLerpOverEventNameToListen = "LERP_OVER";
            f.RunOverEventListen = "RUN_OVER";
            f.ReachedMarkEventListen = "REACHED_MARK";
            f.ReachedRotatingPillarEventListen = "REACHED_PILLAR";
            f.RestrictedGameObject = restricted;
        });
        Host.Step();
        Assert.False(manager.isPlayerInputRestricted);
        Assert.Equal("Untagged", restricted.tag);
        Assert.Contains("FTUE_HELP_START", GameAnalyticsScript.FlurryAgent.service.LoggedEvents);
        Text lever = tutorial.LiverHelpTextObj.GetComponent<Text>();
        Text rotater = tutorial.RotaterHelpTextObj.GetComponent<Text>();
        Text reach = tutorial.ReachHereHelpTextObj.GetComponent<Text>();

        // RUN_OVER fades the lever help in within 6 s, and LEVER fades it out. A second RUN_OVER
        // does not bring it back.
        EventManager.TriggerEvent("RUN_OVER");
        World.Run(6f);
        Assert.Equal(1f, lever.color.a);
        EventManager.TriggerEvent("LEVER");
        World.Run(4f);
        Assert.Equal(0f, lever.color.a);
        EventManager.TriggerEvent("RUN_OVER");
        World.Run(1f);
        Assert.Equal(0f, lever.color.a);

        // LERP_OVER shows the rotater help. REACHED_PILLAR swaps it for the reach-here help.
        EventManager.TriggerEvent("LERP_OVER");
        World.Run(6f);
        Assert.Equal(1f, rotater.color.a);
        EventManager.TriggerEvent("REACHED_PILLAR");
        World.Run(6f);
        Assert.Equal(0f, rotater.color.a);
        Assert.Equal(1f, reach.color.a);

        // FTUE_HELP_END is logged between 0.55 and 0.65 s after REACHED_MARK, and menu scene 10 is
        // active within another second.
        EventManager.TriggerEvent("REACHED_MARK");
        World.Run(0.55f);
        Assert.DoesNotContain("FTUE_HELP_END", GameAnalyticsScript.FlurryAgent.service.LoggedEvents);
        World.Run(0.1f);
        Assert.Contains("FTUE_HELP_END", GameAnalyticsScript.FlurryAgent.service.LoggedEvents);
        World.Run(1f);
        Assert.Equal(10, SceneManager.GetActiveScene().buildIndex);
    }
}
