// Stand-in for the native vibration plugin: the device is not here, so each vibration is recorded and logged.
using System.Collections.Generic;

public static class Vibration
{
    /// <summary>The durations asked for so far, in milliseconds, oldest first.</summary>
    public static readonly List<long> Vibrations = new List<long>();

    public static void Vibrate(long milliseconds)
    {
        Vibrations.Add(milliseconds);
        UnityEngine.Debug.Log("Vibrate: " + milliseconds + " ms");
    }
}
