using UnityEngine;
using System;
using System.IO;
using System.Net.Sockets;
// Internet
public class BackgroundTimerManager : MonoBehaviour
{

    /// <summary>
    /// Set in Awake. The energy code reads time through this reference.
    /// </summary>
    public static BackgroundTimerManager BackgroundRef;
    // The snapshot and its origin are shared, as the flag that guards them is: a clock of a later scene reads them too.
    private static float StartTime;
    // The time servers asked, first one only; a setting, so that a run can point it at another server.
    public static String[] servers = { "time.nist.gov", "time-b.nist.gov", "time-a.nist.gov" };
    [HideInInspector] public String serverResponse;
    private static int[] ServerTimeArray = new int[6];
    private int[] TempCurrentTime = new int[6];

    // Use this for initialization
    void Awake()
    {

        BackgroundRef = this;
    }
    

    void Start()
    {
        // The server fetch and snapshot happen only while the shared flag is false. The flag is
        // set afterwards so later Starts, of this or a later scene's clock, skip the network call.
        if (!SaveManager.SaveManagerRef.isServerTimeInitialized)
        {
            RefreshNISTDate();
            // StartTime is taken after the blocking fetch so the snapshot and the elapsed-time
            // origin line up.
            StartTime = Time.realtimeSinceStartup;

            // RefreshNISTDate writes into TempCurrentTime, which is reused as scratch, so the
            // result is kept in ServerTimeArray.
            Array.Copy(TempCurrentTime, ServerTimeArray, TempCurrentTime.Length);

            SaveManager.SaveManagerRef.isServerTimeInitialized = true;
        }

    }


    /// <summary>
    /// Returns the snapshot plus real time elapsed since it was taken, as year, month, day, hour,
    /// minute, second. The array is this object's scratch buffer and is overwritten on the next
    /// call, so callers copy it.
    /// </summary>
    public int[] GetNewTime()
    {

        Array.Copy(ServerTimeArray, TempCurrentTime, TempCurrentTime.Length);

        float timeElapsed = Time.realtimeSinceStartup - StartTime;
        // Fractions of a second are dropped: 125.7 s elapsed adds 2 min 5 s.
        int mins = Mathf.FloorToInt(timeElapsed / 60f);
        int secs = Mathf.FloorToInt(timeElapsed % 60f);

        Debug.Log("Timeelaspsed= " + mins + ":" + secs);

        DateTime orginalTime = new DateTime(TempCurrentTime[0], TempCurrentTime[1], TempCurrentTime[2], TempCurrentTime[3], TempCurrentTime[4], TempCurrentTime[5]);
        DateTime newTime = orginalTime.Add(new TimeSpan(0, mins, secs));

        TempCurrentTime[0] = newTime.Year;
        TempCurrentTime[1] = newTime.Month;
        TempCurrentTime[2] = newTime.Day;
        TempCurrentTime[3] = newTime.Hour;
        TempCurrentTime[4] = newTime.Minute;
        TempCurrentTime[5] = newTime.Second;
        return TempCurrentTime;
    }

    public int[] RefreshNISTDate()
    {
        int serverindex = 0;
        try
        {
            const int daytimePort = 13;
            // Port 13 is the daytime protocol. The constructor connects and ReadToEnd blocks until
            // the server closes, so this stalls the calling frame.
            TcpClient client = new TcpClient(servers[serverindex], daytimePort);

            StreamReader reader = new StreamReader(client.GetStream());
            // Any exception here or in parsing, and any reply failing the checks below, falls
            // through to device UTC time.
            serverResponse = reader.ReadToEnd();
            reader.Close();
            // The response from NIST looks like: 
            // 
            // 53505 07-08-07 13:24:03 00 0 0 640.8 UTC(NIST) *
            //
            // Parse the NIST daytime string.
            if (serverResponse.Length > 47 && serverResponse.Substring(38, 9).Equals("UTC(NIST)"))
            {
                // Offsets count from a leading newline in the reply. For the sample this gives MJD
                // 53505, year 07 and 13:24:03.
                int mjd = int.Parse(serverResponse.Substring(1, 5));
                int year = int.Parse(serverResponse.Substring(7, 2));
                int month = int.Parse(serverResponse.Substring(10, 2));
                int day = int.Parse(serverResponse.Substring(13, 2));
                int hour = int.Parse(serverResponse.Substring(16, 2));
                int minute = int.Parse(serverResponse.Substring(19, 2));
                int second = int.Parse(serverResponse.Substring(22, 2));

                // The reply has a two-digit year, and the MJD decides whether 2000 or 1900 is
                // added. The sample gives 2007.
                if (mjd > 51544)
                    year += 2000;
                else
                    year += 1900;

                TempCurrentTime[0] = year;
                TempCurrentTime[1] = month;
                TempCurrentTime[2] = day;
                TempCurrentTime[3] = hour;
                TempCurrentTime[4] = minute;
                TempCurrentTime[5] = second;
                Debug.Log(hour + "  : " + minute + "  : " + second);
                return TempCurrentTime;
            }
        }
        catch
        {
            // Catch exception from missing network connection
            // or from unavailable NIST time server.
        }
        // NIST access fail so fallback on time from device.
        // User can cheat this part by changing Device Date Time
        // One reading of the clock, so the six fields come from the same instant.
        DateTime UtcNow = DateTime.UtcNow;
        TempCurrentTime[0] = UtcNow.Year;
        TempCurrentTime[1] = UtcNow.Month;
        TempCurrentTime[2] = UtcNow.Day;
        TempCurrentTime[3] = UtcNow.Hour;
        TempCurrentTime[4] = UtcNow.Minute;
        TempCurrentTime[5] = UtcNow.Second;
        Debug.Log("System UTC min : " + System.DateTime.UtcNow.Minute);
        Debug.Log("System UTC Second : "+ System.DateTime.UtcNow.Second);
        return TempCurrentTime;
    }
}
