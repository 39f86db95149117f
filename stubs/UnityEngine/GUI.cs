// Stand-in for the engine's immediate-mode GUI (UnityEngine.GUI, GUIStyle): nothing is drawn here.
namespace UnityEngine
{
    public sealed class GUIStyle { }

    public static class GUI
    {
        public static void Label(Rect position, string text, GUIStyle style) { }
    }
}
