// Stand-in for the Flurry analytics service: records each event in order and logs it.
using System.Collections.Generic;

namespace FlurrySDK
{
    public sealed class Flurry
    {
        /// <summary>The events logged so far, oldest first.</summary>
        public readonly List<string> LoggedEvents = new List<string>();

        public void LogEvent(string eventName)
        {
            LoggedEvents.Add(eventName);
            UnityEngine.Debug.Log("Analytics event: " + eventName);
        }
    }
}
