using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Builds objects the way a scene holds them: fields set first, then the object wakes.</summary>
static class World
{
    /// <summary>A new run on a fresh data folder; returns the folder.</summary>
    public static string Fresh()
    {
        string folder = Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N"));
        Host.Reset(folder);
        return folder;
    }

    public static T Make<T>(string name, Action<T> set = null) where T : Component
    {
        var go = new GameObject(name);
        go.SetActive(false);
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        go.SetActive(true);
        return c;
    }

    public static void Run(float seconds) => Host.Run(seconds);

    /// <summary>Runs frames until the condition holds, for at most the given real seconds (for real network answers).</summary>
    public static bool Until(Func<bool> condition, double realSeconds = 10)
    {
        var watch = System.Diagnostics.Stopwatch.StartNew();
        while (!condition())
        {
            if (watch.Elapsed.TotalSeconds > realSeconds) return false;
            Host.Step();
            System.Threading.Thread.Sleep(5);
        }
        return true;
    }

    /// <summary>Makes the given build index the active scene before its objects are built.</summary>
    public static void InScene(int buildIndex)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(buildIndex);
        Host.Step();
    }

    /// <summary>A fresh start of the app's process: the store connection that Purchaser keeps in statics is gone.</summary>
    public static void NewProcess()
    {
        foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            typeof(Purchaser).GetField(field, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static).SetValue(null, null);
    }

    /// <summary>Asserts two points are the same within float drift.</summary>
    public static void Near(Vector3 expected, Vector3 actual) =>
        Assert.True((expected - actual).magnitude < 1e-3f, "expected " + expected + ", got " + actual);
}
