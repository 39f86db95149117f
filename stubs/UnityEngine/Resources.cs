// Stand-in for the engine's bundled resources (UnityEngine.Resources, TextAsset): text files in the output's Resources folder.
using System;
using System.IO;
using System.Linq;

namespace UnityEngine
{
    public sealed class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        /// <summary>Loads Resources/path with any extension as a text asset; null when there is none.</summary>
        public static T Load<T>(string path) where T : Object
        {
            string folder = Path.Combine(AppContext.BaseDirectory, "Resources", Path.GetDirectoryName(path) ?? "");
            string file = Directory.Exists(folder)
                ? Directory.GetFiles(folder, Path.GetFileName(path) + ".*").FirstOrDefault()
                : null;
            if (file == null || typeof(T) != typeof(TextAsset)) return null;
            return (T)(Object)new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) };
        }
    }
}
