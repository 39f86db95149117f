/*
 * Drives the story dialogue end to end: a story chat started by walking into a trigger collider,
 * gameplay chat bubbles started by events, and the text fade controllers. Each test calls
 * World.Fresh first and builds components with World.Make, so every field is set before the object
 * activates. It then advances simulated time with World.Run, or one frame with Host.Step, and
 * checks text, face sprites, animator trigger lists and the manager's input restriction flag. Most
 * waits run slightly past an expected delay (for example 3.1 s or 2.1 s), so the checks depend on
 * both the order and the length of these runs.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StoryTests
{
    [Fact]
    public void StoryChatShowsEthansLinesInTurnAndEnds()
    {
        World.Fresh();
        GameManager manager = Level.Managers();
        World.Make<LocalizationService>("Localization");
        // A one-tile floor gives Level.Map a position to place the player at; tiles[0, 0] is the
        // only tile.
        GameObject[,] tiles = Level.Floor("#");
        MoveCharacter player = Level.Player<MoveCharacter>();
        Level.Map(player, tiles[0, 0].transform.position, Level.MainCamera(Vector3.zero));
        // The popup parts are assigned inside the setter so they exist when the conversation
        // wakes. Story.Faces(6) supplies six sprites, which the face checks below compare by name.
        EthanConversation chat = World.Make<EthanConversation>("EthanChat", c =>
        {
            c.ConversationPopUpObj = new GameObject("Popup");
            c.PopupBackgroundObj = Story.WithAnimator("PopupBackground");
            c.EthanFacialExpressions = Story.Faces(6);
            c.ChatTextBox = Story.FadingText("ChatText");
            c.EthanImageObj = new GameObject("EthanImage");
            c.EthanImageObj.AddComponent<Image>();
            c.TouchToContinue = Store.Label("TouchToContinue");
        });
        // The trigger sits at (0, 1, 5) and the player is later moved onto that point to enter it.
        // The test expects cut scene 1 to show the four ETHAN_STORY keys checked below.
        World.Make<EthanStoryChatTrigger>("StoryTrigger", t =>
        {
            t.gameObject.AddComponent<BoxCollider>().isTrigger = true;
            t.transform.position = new Vector3(0f, 1f, 5f);
            t.CutSceneNumber = 1;
            t.EventNameToStartChat = "STORY";
            t.EndChatTriggerName = "STORY_END";
        });
        bool ended = false;
        // Records the event named by EndChatTriggerName so the test can confirm the chat announces
        // its end.
        EventManager.StartListening("STORY_END", () => ended = true);
        // One frame lets the scene start before the player moves. The facing captured next is
        // checked after the chat to confirm the player's yaw is put back.
        Host.Step();
        float facing = player.transform.eulerAngles.y;

        player.transform.position = new Vector3(0f, 1f, 5f);
        // 3.1 s after entering, the popup must be open and player input restricted.
        World.Run(3.1f);
        Assert.True(chat.ConversationPopUpObj.activeSelf);
        Assert.True(manager.isPlayerInputRestricted);
        Animator playerAnimator = player.PlayerArtObj.GetComponent<Animator>();
        Animator portrait = chat.PopupBackgroundObj.GetComponent<Animator>();
        // These are parallel arrays, one entry per dialogue line: the localization key, the
        // expected face sprite, and the seconds to wait until the continue prompt appears. For
        // example, line index 2 expects Face5 and a 6 s wait.
        string[] keys = { "ETHAN_STORY_1", "ETHAN_STORY_2", "ETHAN_STORY_3", "ETHAN_STORY_4" };
        string[] faces = { "Face0", "Face3", "Face5", "Face1" };
        float[] prompts = { 4f, 4f, 6f, 6f };
        for (int line = 0; line < 4; line++)
        {
            World.Run(3.1f);
            // The expected text comes from the localization service's English lookup, not from a
            // literal, so it follows the localization data.
            Assert.Equal(LocalizationService.LocalizationRef.GetTextByKeyWithLocalize(keys[line], "English"), chat.ChatTextBox.text);
            Assert.Equal(faces[line], chat.EthanImageObj.GetComponent<Image>().sprite.name);
            // The count of "left_ComingIn" equals line + 1, so each line adds exactly one entry
            // animation. "left_ComingIn" and "Left_ComingOut" differ in case and are matched
            // exactly.
            Assert.Equal(line + 1, portrait.Triggers.FindAll(t => t == "left_ComingIn").Count);
            // This tap comes before the prompt, and the ComingOut count must stay at line. On the
            // first line it stays 0, so an early tap does not dismiss the line.
            Story.Tap();
            Assert.Equal(line, portrait.Triggers.FindAll(t => t == "Left_ComingOut").Count);
            // After the per-line wait the TouchToContinue label is enabled, and the second tap
            // advances to the next line.
            World.Run(prompts[line]);
            Assert.True(chat.TouchToContinue.enabled);
            Story.Tap();
        }
        // The player animator must have received both triggers at some point during the four
        // lines.
        Assert.Contains("Waving", playerAnimator.Triggers);
        Assert.Contains("MapRead", playerAnimator.Triggers);
        // 0.1 s after the last tap the popup is hidden and the end event has fired. The player's
        // yaw matches the saved facing to three decimal places.
        World.Run(0.1f);
        Assert.False(chat.ConversationPopUpObj.activeSelf);
        Assert.True(ended);
        Assert.Equal(facing, player.transform.eulerAngles.y, 3);
        // Input stays restricted briefly after the popup closes, and is checked as released only
        // after a further 2 s.
        World.Run(2f);
        Assert.False(manager.isPlayerInputRestricted);

        // The trigger starts the chat only once.
        player.transform.position = new Vector3(0f, 1f, 20f);
        // Stepping one frame away from the trigger lets the player leave it, so the move back is a
        // fresh entry that must not reopen the chat.
        Host.Step();
        player.transform.position = new Vector3(0f, 1f, 5f);
        World.Run(3.1f);
        Assert.False(chat.ConversationPopUpObj.activeSelf);
    }

    /// <summary>
    /// Covers two bubble triggers that share one EthanConversationGamePlay. One shows two
    /// bottom-placed lines that wait for a tap; the other shows one top-placed line that advances
    /// on ChatDuration alone.
    /// </summary>
    [Fact]
    public void ChatBubbleShowsLocalizedLinesByTapOrTimerAndReleasesInput()
    {
        World.Fresh();
        GameManager manager = Level.Managers();
        World.Make<LocalizationService>("Localization");
        EthanConversationGamePlay bubble = World.Make<EthanConversationGamePlay>("Bubble", b =>
        {
            b.GameplayConversationPopUpObj = new GameObject("BubblePopup");
            b.TopPopupObj = Story.WithAnimator("Top");
            b.ChatTextBox_TOP = Story.FadingText("TopText");
            b.EthanImageObj_TOP = new GameObject("TopFace");
            b.EthanImageObj_TOP.AddComponent<Image>();
            b.BottomPopupObj = Story.WithAnimator("Bottom");
            b.ChatTextBox_BOTTOM = Story.FadingText("BottomText");
            b.EthanImageObj_BOTTOM = new GameObject("BottomFace");
            b.EthanImageObj_BOTTOM.AddComponent<Image>();
            b.EthanFacialExpressions = Story.Faces(6);
        });
        // The key and expression arrays pair up by index. This chat waits 1 s before appearing and
        // needs a touch to advance each line.
        World.Make<EthanChatGamePlayTrigger>("TapChat", t =>
        {
            t.Text_KEYS_ToShow = new[] { "ETHAN_CHAT_1", "ETHAN_CHAT_2" };
            t.ExpressionType = new[] { EthanConversationGamePlay.ChatExpressionType.HAPPY, EthanConversationGamePlay.ChatExpressionType.THINKING };
            t.ChatBoxPlacement = EthanConversationGamePlay.ChatBoxPlacementTypes.BOTTOM;
            t.ChatDuration = 2f;
            t.EventNameToStartChat = "TAP_CHAT";
            t.InitialAppearDelay = 1f;
            t.IsPlayerTouchRequried = true;
            t.EndChatTriggerName = "TAP_CHAT_END";
        });
        // This trigger sets neither a touch requirement nor an appear delay, so its line advances
        // after ChatDuration without any tap.
        World.Make<EthanChatGamePlayTrigger>("TimedChat", t =>
        {
            t.Text_KEYS_ToShow = new[] { "ETHAN_CHAT_3" };
            t.ExpressionType = new[] { EthanConversationGamePlay.ChatExpressionType.SCARED };
            t.ChatBoxPlacement = EthanConversationGamePlay.ChatBoxPlacementTypes.TOP;
            t.ChatDuration = 2f;
            t.EventNameToStartChat = "TIMED_CHAT";
        });
        bool ended = false;
        EventManager.StartListening("TAP_CHAT_END", () => ended = true);
        Host.Step();

        EventManager.TriggerEvent("TAP_CHAT");
        // 1.1 s is just past InitialAppearDelay, so the bottom popup is up with the first line.
        World.Run(1.1f);
        Assert.True(bubble.GameplayConversationPopUpObj.activeSelf);
        Assert.True(manager.isPlayerInputRestricted);
        Text bottom = bubble.ChatTextBox_BOTTOM;
        Assert.Equal("Woah! Is that a portal? \n Let's find out way to reach there.", bottom.text);
        // The test expects HAPPY to show sprite Face1 and, further on, THINKING to show Face3.
        Assert.Equal("Face1", bubble.EthanImageObj_BOTTOM.GetComponent<Image>().sprite.name);
        World.Run(1f);
        // 2.1 s after the event the text alpha is strictly between transparent and opaque, so the
        // line is still fading in.
        Assert.InRange(bottom.color.a, 0.001f, 0.9f);
        // After 4 more seconds, well past ChatDuration of 2 s, the first line is still shown
        // because this chat requires a touch.
        World.Run(4f);
        Assert.Equal("Woah! Is that a portal? \n Let's find out way to reach there.", bottom.text);
        Story.Tap();
        Assert.Contains("BottomSide_ComingOut", bubble.BottomPopupObj.GetComponent<Animator>().Triggers);
        // 2.1 s after the tap, the second line and its THINKING face are in place.
        World.Run(2.1f);
        Assert.Equal("Wow, what a beautiful waterfall!", bottom.text);
        Assert.Equal("Face3", bubble.EthanImageObj_BOTTOM.GetComponent<Image>().sprite.name);
        World.Run(2.1f);
        Story.Tap();
        // Once the last line is tapped away, the popup closes and the end event fires within 3.1
        // s. Input is released only about 2 s later.
        World.Run(3.1f);
        Assert.False(bubble.GameplayConversationPopUpObj.activeSelf);
        Assert.True(ended);
        Assert.True(manager.isPlayerInputRestricted);
        World.Run(2.1f);
        Assert.False(manager.isPlayerInputRestricted);

        EventManager.TriggerEvent("TIMED_CHAT");
        // With no appear delay, the top line is already shown 0.1 s after the event.
        World.Run(0.1f);
        Assert.Equal("I guess, tiny dragons gaurding the path. Its better to keep distance from them", bubble.ChatTextBox_TOP.text);
        // 2.1 s is past ChatDuration, so the top popup leaves without any tap.
        World.Run(2.1f);
        Assert.Contains("TopSide_ComingOut", bubble.TopPopupObj.GetComponent<Animator>().Triggers);
        World.Run(3.1f);
        Assert.False(bubble.GameplayConversationPopUpObj.activeSelf);

        // A tap chat after a timed one: its first line ignores taps until its duration has passed.
        var bottomTriggers = bubble.BottomPopupObj.GetComponent<Animator>().Triggers;
        EventManager.TriggerEvent("TAP_CHAT");
        // The tap at 1.5 s comes before the 1 s appear delay plus the 2 s duration, so the last
        // bottom trigger is still ComingIn.
        World.Run(1.5f);
        Story.Tap();
        Assert.Equal("BottomSide_ComingIn", bottomTriggers[bottomTriggers.Count - 1]);
        // The second tap, 3.1 s after the event, comes after that 3 s mark and produces ComingOut.
        World.Run(1.6f);
        Story.Tap();
        Assert.Equal("BottomSide_ComingOut", bottomTriggers[bottomTriggers.Count - 1]);
    }

    /// <summary>
    /// Checks the TextController fade on one text, then TextAppearController and
    /// TextDisappearController acting on separate labels after their delays.
    /// </summary>
    [Fact]
    public void TextFadesInAndOutThroughItsControllers()
    {
        World.Fresh();
        Text text = Story.FadingText("Faded");
        Host.Step();
        // A FadingText starts fully transparent after its first frame.
        Assert.Equal(0f, text.color.a);
        text.GetComponent<TextController>().ShowText();
        // ShowText fades in gradually: the alpha is between 0.3 and 0.9 at 2 s and exactly 1 by 6
        // s.
        World.Run(2f);
        Assert.InRange(text.color.a, 0.3f, 0.9f);
        World.Run(4f);
        Assert.Equal(1f, text.color.a);
        // HideText(2f) reaches zero alpha within those 2 seconds.
        text.GetComponent<TextController>().HideText(2f);
        World.Run(2f);
        Assert.Equal(0f, text.color.a);

        Text appearing = Store.Label("Appearing");
        Text leaving = Store.Label("Leaving");
        // Both controllers wait DelayToText of 1 s, so the 0.9 s check below sees neither change
        // yet. Speed 5 lets the appearing label reach full alpha by the 2.1 s mark.
        World.Make<TextAppearController>("Appear", a => { a.UITextObjects = new[] { appearing }; a.DelayToText = 1f; a.Speed = 5; });
        World.Make<TextDisappearController>("Disappear", d => { d.UITextObjects = new[] { leaving }; d.DelayToText = 1f; });
        Host.Step();
        Assert.Equal(0f, appearing.color.a);
        World.Run(0.9f);
        Assert.Equal(1f, leaving.color.a);
        World.Run(1.2f);
        Assert.Equal(1f, appearing.color.a);
        Assert.Equal(0f, leaving.color.a);
    }
}
