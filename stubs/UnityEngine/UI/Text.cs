// Stand-in for the engine's UI and 3D text (UnityEngine.UI, TextMesh): state only, nothing is drawn.
namespace UnityEngine
{
    public sealed class TextMesh : Component
    {
        public string text = "";
    }
}

namespace UnityEngine.UI
{
    public sealed class CanvasScaler : Behaviour
    {
        public float matchWidthOrHeight;
    }

    public class Text : Behaviour
    {
        public string text = "";
        public Color color = Color.white;
    }
}
