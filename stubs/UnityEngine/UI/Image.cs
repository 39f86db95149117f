// Stand-in for the engine's UI image (UnityEngine.UI.Image) and sprites: state only, nothing is drawn.
namespace UnityEngine.UI
{
    public class Image : Behaviour
    {
        public Sprite sprite;
        public Color color = Color.white;
    }
}

namespace UnityEngine
{
    public sealed class Sprite : Object { }
}
