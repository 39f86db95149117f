// Stand-in for the engine's application and log (UnityEngine.Application, Debug).
using System;

namespace UnityEngine
{
    public enum RuntimePlatform { OSXPlayer = 1, IPhonePlayer = 8, Android = 11 }

    public static class Application
    {
        public static int targetFrameRate { get; set; } = -1;
        public static RuntimePlatform platform => RuntimePlatform.Android;
        /// <summary>False while the host plays the editor's part (edit mode).</summary>
        public static bool isPlaying { get; set; } = true;

        public static void OpenURL(string url) => Debug.Log("OpenURL: " + url);

        /// <summary>Ends the run: OnApplicationQuit is sent and PlayerPrefs are written.</summary>
        public static void Quit() => Host.Quit();
    }

    public static class Debug
    {
        public static void Log(object message) => Console.WriteLine(message);
        public static void LogError(object message) => Console.Error.WriteLine(message);
        public static void LogException(Exception exception) => Console.Error.WriteLine(exception);
    }
}
