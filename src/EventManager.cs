using System.Collections.Generic;
using UnityEngine.Events;

/// <summary>
/// Named events: scripts listen by name and any script may trigger a name. Names come from the
/// inspector; an empty name is no event, and an event with no listener does nothing.
/// </summary>
public static class EventManager
{
    private static Dictionary<string, UnityAction> eventDictionary = new Dictionary<string, UnityAction>();

    public static void StartListening(string eventName, UnityAction listener)
    {
        if (string.IsNullOrEmpty(eventName))
        {
            return;
        }
        UnityAction thisEvent;
        eventDictionary.TryGetValue(eventName, out thisEvent);
        eventDictionary[eventName] = thisEvent + listener;
    }

    public static void StopListening(string eventName, UnityAction listener)
    {
        UnityAction thisEvent;
        if (!string.IsNullOrEmpty(eventName) && eventDictionary.TryGetValue(eventName, out thisEvent))
        {
            eventDictionary[eventName] = thisEvent - listener;
        }
    }

    public static void TriggerEvent(string eventName)
    {
        UnityAction thisEvent;
        if (!string.IsNullOrEmpty(eventName) && eventDictionary.TryGetValue(eventName, out thisEvent) && thisEvent != null)
        {
            thisEvent.Invoke();
        }
    }
}
