/*
 * Tests the game's start-up routing and its scene changes: a first start, saved progress choosing
 * the first scene, the audio page's timed load, and a faded level change that keeps only some
 * objects. Each test starts from World.Fresh, builds the objects it needs with World.Make, moves
 * time forward with World.Run or Host.Step, and then checks the active scene's build index. The
 * expected scenes are 39 for a first-time player, 10 or 38 for a returning player depending on the
 * rate-us flag, and 10 for the menu.
 */
using System;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class BootTests
{
    /// <summary>
    /// Sends console output into a buffer while Program.Start runs and returns what was printed.
    /// The old writer is put back in finally, so a Start that throws does not leave later tests
    /// writing into this buffer.
    /// </summary>
    static string RunStart(string folder)
    {
        var output = new StringWriter();
        TextWriter console = Console.Out;
        Console.SetOut(output);
        try { Program.Start(folder, 0f); }
        finally { Console.SetOut(console); }
        return output.ToString();
    }

    [Fact]
    public void FirstStartWaitsTwoSecondsThenLoadsScene39()
    {
        string folder = World.Fresh();
        string printed = RunStart(folder);
        Assert.Equal(39, SceneManager.GetActiveScene().buildIndex);
        // Any end time from 2 to 3 seconds passes, so the test does not depend on the exact frame
        // the load lands on.
        Assert.InRange(Time.time, 2f, 3f);
        Assert.Contains("Scene loaded: 39", printed);
    }

    [Theory]
    [InlineData(0, 10)]
    [InlineData(1, 38)]
    public void SavedProgressRoutesTheStart(int finalRateUsReached, int expectedScene)
    {
        string folder = World.Fresh();
        SaveManager save = World.Make<SaveManager>("SaveManager");
        save.SetFTUEStatus(1);
        save.FinalRateUsReached = finalRateUsReached;
        Application.Quit();
        RunStart(folder);
        Assert.Equal(expectedScene, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void AudioPageLoadsTheMenuAfterFourSeconds()
    {
        World.Fresh();
        World.Make<SaveManager>("SaveManager").SetFTUEStatus(1);
        World.Make<LevelSelectionManager>("LevelSelection", l => l.SSFPrefab = Level.FaderPrefab());
        World.Make<AudioPageController>("AudioPage");
        // After 3.9 seconds the scene is still 0. One more second, 4.9 in all, must reach 10, so
        // the load has to happen between those two times.
        World.Run(3.9f);
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        World.Run(1f);
        Assert.Equal(10, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void AudioPageSendsFirstTimePlayersToScene39()
    {
        World.Fresh();
        World.Make<SaveManager>("SaveManager");
        World.Make<LevelSelectionManager>("LevelSelection", l => l.SSFPrefab = Level.FaderPrefab());
        World.Make<AudioPageController>("AudioPage");
        // No SetFTUEStatus call is made here, so the save still looks like a first start, and
        // after 3 seconds the page must route to 39 rather than 10.
        World.Run(3f);
        Assert.Equal(39, SceneManager.GetActiveScene().buildIndex);
    }

    [Fact]
    public void SetLevelFadesThenLoadsKeepingOnlyPersistentObjects()
    {
        World.Fresh();
        SaveManager save = World.Make<SaveManager>("SaveManager");
        GameObject prefab = Level.FaderPrefab();
        LevelSelectionManager selection = World.Make<LevelSelectionManager>("LevelSelection", l => l.SSFPrefab = prefab);
        var other = new GameObject("SceneObject");
        Assert.Single(GameObject.FindGameObjectsWithTag("SceneFader"));

        selection.SetLevel(12);
        // One frame after SetLevel the scene is still 0. The fade has to run first, and the second
        // of World.Run that follows covers it.
        Host.Step();
        Assert.Equal(0, SceneManager.GetActiveScene().buildIndex);
        World.Run(1f);

        Assert.Equal(12, SceneManager.GetActiveScene().buildIndex);
        // Each of these checks reads == null as destroyed: the plain scene object and the
        // selection manager are gone after the load, while the save manager and the fader remain.
        Assert.True(other == null);
        Assert.True(selection == null);
        Assert.False(save == null);
        Assert.False(SimpleSceneFader.SceneFaderRef == null);

        // The next scene's manager finds the kept fader and makes no second one.
        World.Make<LevelSelectionManager>("LevelSelection", l => l.SSFPrefab = Level.FaderPrefab());
        Assert.Single(GameObject.FindGameObjectsWithTag("SceneFader"));
    }

    [Fact]
    public void FaderTakesMinusOneAsTheMainMenu()
    {
        World.Fresh();
        // A level of -1 must load scene 10 within the two seconds that follow.
        World.Make<LevelSelectionManager>("LevelSelection", l => l.SSFPrefab = Level.FaderPrefab()).SetLevel(-1);
        World.Run(2f);
        Assert.Equal(10, SceneManager.GetActiveScene().buildIndex);
    }
}
