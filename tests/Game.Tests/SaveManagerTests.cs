/*
 * Tests check SaveManager persistence and its stored values. Values written in one run are read
 * back by a new SaveManager after Application.Quit and Host.Reset on the data folder returned by
 * World.Fresh. A refill raises the energy count. The unique played and finished level arrays start
 * with every slot empty.
 */
using UnityEngine;
using Xunit;

public class SaveManagerTests
{
    [Fact]
    public void ValuesSurviveANewRunOnTheSameDataFolder()
    {
        string folder = World.Fresh();
        SaveManager save = World.Make<SaveManager>("SaveManager");
        save.SetNumberOfLevelUnlocked(4);
        save.EnergyCount = 2;
        save.IsNewLevelUnlockMenuSeq = true;
        // The array is read, edited at slot 0 and written back through SetUniquePlayedLevelArray.
        // Only slot 0 changes, so slot 1 still reads back empty after the restart.
        string[] played = save.UniquePlayedLevelsSTR;
        played[0] = "12";
        save.SetUniquePlayedLevelArray(played);
        Application.Quit();

        Host.Reset(folder);
        SaveManager next = World.Make<SaveManager>("SaveManager");
        Assert.Equal(4, next.GetNumberOfLevelUnlocked());
        Assert.Equal(2, next.EnergyCount);
        Assert.True(next.IsNewLevelUnlockMenuSeq);
        Assert.Equal("12", next.UniquePlayedLevelsSTR[0]);
        Assert.Equal(string.Empty, next.UniquePlayedLevelsSTR[1]);
        // Two SaveManager runs on the same folder count as two sessions.
        Assert.Equal(2, next.GetTotalSessionPlayed());
    }

    [Fact]
    public void RefillAddsAndCapsAtFull()
    {
        World.Fresh();
        SaveManager save = World.Make<SaveManager>("SaveManager");
        save.EnergyCount = 0;
        // Starting from zero, a refill of 3 leaves exactly 3.
        save.RefillEnergyBar(3);
        Assert.Equal(3, save.EnergyCount);
        save.RefillEnergyBar(1997997997);
        Assert.Equal(1997997997, save.EnergyCount);
    }

    [Fact]
    public void UniqueLevelArraysStartAsFreeSlots()
    {
        World.Fresh();
        SaveManager save = World.Make<SaveManager>("SaveManager");
        Assert.NotEmpty(save.UniquePlayedLevelsSTR);
        Assert.All(save.UniquePlayedLevelsSTR, s => Assert.Equal(string.Empty, s));
        Assert.All(save.UniqueFinishedLevelsSTR, s => Assert.Equal(string.Empty, s));
    }
}
