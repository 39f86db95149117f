/*
 * Keeps a static reference to itself and a six-element array holding year, month, day, hour,
 * minute and second. The array is filled from the device's UTC clock in Awake and on each refresh
 * call.
 */
using UnityEngine;
using System.Net.Sockets;
using System;

public class Onlinetimer : MonoBehaviour {
	[HideInInspector] public string serverResponse;
	public static Onlinetimer OnlineTimerRef;
	[HideInInspector] public int HourLive;
	[HideInInspector] public int MinLive;
	[HideInInspector] public int SecLive;
	[HideInInspector] public int DayLive;
	int[] CurrentTimeDateValue = new int[6];
	// List of public NIST time servers
	static string[] servers = new string[] {
		"time.nist.gov",
		"time-b.nist.gov",
		"time-a.nist.gov",
		"nist1-ny.ustiming.org",
		"nist1-chi.ustiming.org",
		"ntp-nist.ldsbc.edu",
		"nist1-la.ustiming.org"
	};

	public void Awake()
	{
		OnlineTimerRef = this;
		RefreshNISTDate ();
	}
	
	/// <summary>
	/// The same array instance is returned and overwritten each time, so a caller holding it sees
	/// later refreshes.
	/// </summary>
	public int[] RefreshNISTDate() {
		// One reading of the clock, so the six fields come from the same instant.
		System.DateTime UtcNow = System.DateTime.UtcNow;
		CurrentTimeDateValue [0] = UtcNow.Year;
		CurrentTimeDateValue [1] = UtcNow.Month;
		CurrentTimeDateValue [2] = UtcNow.Day;
		CurrentTimeDateValue [3] = UtcNow.Hour;
		CurrentTimeDateValue [4] = UtcNow.Minute;
		CurrentTimeDateValue [5] = UtcNow.Second;
		Debug.Log ("System UTC : " + System.DateTime.UtcNow.Hour);
		Debug.Log ("System UTC min : " + System.DateTime.UtcNow.Minute);
		Debug.Log ("System UTC Second : " + System.DateTime.UtcNow.Second);
		return CurrentTimeDateValue;
	}

	// Use this for initialization
	void Start () {

	}

	// Update is called once per frame
	void Update () {
		

	}

	public void UpdateToCurrentTime() {
		RefreshNISTDate ();
	}

	/// <summary>
	/// Returns the last refreshed values without reading the clock again.
	/// </summary>
	public int[] GetCurrentTimeDateValue() {
		return CurrentTimeDateValue;
	}

	/// <summary>
	/// Returns the HourLive field, which RefreshNISTDate does not write; the clock's hour is in
	/// element 3 of the array.
	/// </summary>
	public int GetCurrenthour() {
		return HourLive;
	}

	public int GetMinitue() {
		return MinLive;
	}
	public int GetSeconds() {
		return SecLive;
	}
}
