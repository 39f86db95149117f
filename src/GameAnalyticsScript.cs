using FlurrySDK;
using UnityEngine;

/// <summary>
/// Holds the analytics service; scripts log their events through FlurryAgent.service.
/// </summary>
public class GameAnalyticsScript : MonoBehaviour
{
    public static GameAnalyticsScript FlurryAgent = null;

    public Flurry service;

    void Awake()
    {
        FlurryAgent = this;
        DontDestroyOnLoad(transform.gameObject);
        service = new Flurry();
    }
}
