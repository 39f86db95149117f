/*
 * Tests the background clock and the online timer against the machine clock and a daytime server
 * on the loopback address. The server is either the Daytime library's server or a TcpListener on
 * port 13 that writes one fixed reply to each connection. Clock points the manager's static server
 * list at loopback, adds a SaveManager and steps once, after which the manager holds a reply or an
 * empty one. GetNewTime returns year, month, day, hour, minute and second, which AsDate turns into
 * a DateTime for comparison.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Daytime;
using UnityEngine;
using Xunit;

public class ClockTests
{
    /// <summary>A daytime server on this machine that gives one fixed reply.</summary>
    static TcpListener FixedServer(string reply)
    {
        var listener = new TcpListener(IPAddress.Loopback, 13);
        listener.Start();
        // Each accepted client gets the ASCII reply, and the using block closes the client, so
        // every connection sees exactly one answer.
        new Thread(() =>
        {
            // Ends when the test stops the listener.
            try
            {
                while (true)
                    using (TcpClient client = listener.AcceptTcpClient())
                        client.GetStream().Write(Encoding.ASCII.GetBytes(reply));
            }
            catch (Exception) { }
        }) { IsBackground = true }.Start();
        return listener;
    }

    static BackgroundTimerManager Clock()
    {
        // servers is static, so this loopback list holds for every manager made later in the
        // process, including the next scene's clock.
        BackgroundTimerManager.servers = new[] { IPAddress.Loopback.ToString() };
        World.Make<SaveManager>("SaveManager");
        BackgroundTimerManager clock = World.Make<BackgroundTimerManager>("Clock");
        Host.Step();
        return clock;
    }

    /// <summary>
    /// Reads elements 0 to 5 as year, month, day, hour, minute and second; the array needs at least
    /// six values.
    /// </summary>
    static DateTime AsDate(int[] t) => new DateTime(t[0], t[1], t[2], t[3], t[4], t[5]);

    [Fact]
    public void ClockReadsTheDaytimeServerOrFallsBackToTheMachine()
    {
        World.Fresh();
        using (DaytimeServer.Start(IPAddress.Loopback))
        {
            BackgroundTimerManager clock = Clock();
            Assert.Contains("UTC(NIST)", clock.serverResponse);
            // The -2 to 5 s range lets the clock run up to 5 s behind or 2 s ahead of the test's
            // UtcNow.
            Assert.InRange((DateTime.UtcNow - AsDate(clock.GetNewTime())).TotalSeconds, -2, 5);

            // The next scene's clock reads the snapshot that the first one took.
            World.InScene(10);
            BackgroundTimerManager next = World.Make<BackgroundTimerManager>("Clock");
            Host.Step();
            Assert.InRange((DateTime.UtcNow - AsDate(next.GetNewTime())).TotalSeconds, -2, 5);
        }

        // Once the daytime server is disposed nothing listens on loopback, so the response stays
        // empty and the time falls back to the machine clock.
        World.Fresh();
        BackgroundTimerManager offline = Clock();
        Assert.True(string.IsNullOrEmpty(offline.serverResponse));
        Assert.InRange((DateTime.UtcNow - AsDate(offline.GetNewTime())).TotalSeconds, -2, 5);
    }

    [Fact]
    public void NewTimeCarriesElapsedSecondsIntoTheNextYear()
    {
        World.Fresh();
        // The reply's fields 23-12-31 and 23:59:30 are read as 2023-12-31 23:59:30.
        TcpListener server = FixedServer("\n60309 23-12-31 23:59:30 00 0 0   0.0 UTC(NIST) *\n");
        try
        {
            BackgroundTimerManager clock = Clock();
            Assert.Equal(new DateTime(2023, 12, 31, 23, 59, 30), AsDate(clock.GetNewTime()));
            // 45.5 s in 0.5 s steps adds 45 whole seconds: 23:59:30 plus 45 s is 00:00:15, which
            // rolls the day, month and year over to 2024-01-01.
            Host.Run(45.5f, 0.5f);
            Assert.Equal(new DateTime(2024, 1, 1, 0, 0, 15), AsDate(clock.GetNewTime()));
        }
        finally { server.Stop(); }
    }

    [Fact]
    public void TwoDigitYearsBeforeTwoThousandAreNineteenHundreds()
    {
        World.Fresh();
        // The two-digit year 99 becomes 1999, not 2099.
        TcpListener server = FixedServer("\n51178 99-01-01 12:00:00 00 0 0   0.0 UTC(NIST) *\n");
        try { Assert.Equal(1999, Clock().GetNewTime()[0]); }
        finally { server.Stop(); }
    }

    [Fact]
    public void OnlineTimerTakesTheMachineDateWhenItWakes()
    {
        World.Fresh();
        // No Host.Step is made: the timer's date is already set when it wakes.
        Onlinetimer timer = World.Make<Onlinetimer>("OnlineTimer");
        Assert.InRange((DateTime.UtcNow - AsDate(timer.GetCurrentTimeDateValue())).TotalSeconds, -2, 5);
    }
}
