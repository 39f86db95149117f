/*
 * Helpers for the story scene tests: a fading UI text, numbered face sprites, a screen tap, and an
 * object that carries an Animator.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>Builds the story scenes' texts and popups.</summary>
static class Story
{
    /// <summary>A UI text that fades through its TextController.</summary>
    public static Text FadingText(string name)
    {
        var go = new GameObject(name);
        // The object stays inactive while TextController is added after the Text, so both start
        // together on activation.
        go.SetActive(false);
        Text text = go.AddComponent<Text>();
        go.AddComponent<TextController>();
        go.SetActive(true);
        return text;
    }

    public static Sprite[] Faces(int count)
    {
        var faces = new Sprite[count];
        for (int i = 0; i < count; i++) faces[i] = new Sprite { name = "Face" + i };
        return faces;
    }

    public static void Tap()
    {
        // A press and a release at the same screen point, each followed by a step, so the pressed
        // and released frames are seen separately.
        Host.Mouse(new Vector3(500f, 500f, 0f), true);
        Host.Step();
        Host.Mouse(new Vector3(500f, 500f, 0f), false);
        Host.Step();
    }

    public static GameObject WithAnimator(string name)
    {
        var go = new GameObject(name);
        go.AddComponent<Animator>();
        return go;
    }
}
