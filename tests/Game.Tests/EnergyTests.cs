/*
 * Checks how energy is counted from elapsed time, granted by purchases and rewarded ads, filled
 * after a long absence, recounted on regaining focus, taken by a death, and shown with the
 * infinite offer. Each test seeds a save with Store.Services, given a count and a time span,
 * builds an EnergyManager with Store.Energy, steps frames and reads the count text, the timer text
 * and the save.
 */
using System;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

public class EnergyTests
{
    /// <summary>
    /// The count the save is expected to hold once the bar is full; two days away produces it.
    /// </summary>
    const int Full = 1997997997;

    [Fact]
    public void ElapsedTimeBecomesEnergyAndTheCountdownGrantsMore()
    {
        World.Fresh();
        World.InScene(10);
        SaveManager save = Store.Services(1, new TimeSpan(1, 10, 5));
        EnergyManager energy = Store.Energy();
        Host.Step();
        // From 1 energy after 1 h 10 min 5 s (4205 s), two 30-minute intervals add 2, giving 3,
        // and the 605 s left over leave 1195 s, shown as 19:55.
        Assert.Equal("3", energy.EnergyCountText.text);
        Assert.Equal(3, save.EnergyCount);
        Host.Step();
        Assert.StartsWith("19:5", energy.TimerText.text);

        // 1197 s more passes the 1195 s left, so a fourth energy arrives and the timer restarts at
        // the full 30 minutes.
        Host.Run(1197f, 1f);
        Assert.Equal("4", energy.EnergyCountText.text);
        Assert.Equal(4, save.EnergyCount);
        Host.Run(2f, 1f);
        Assert.StartsWith("29:5", energy.TimerText.text);
    }

    [Fact]
    public void GrantedEnergyShowsAtOnceAndTheCountdownCountsOnFromIt()
    {
        World.Fresh();
        World.InScene(10);
        StandInStore.Forget();
        SaveManager save = Store.Services(1, TimeSpan.FromMinutes(10));
        World.Make<GameManager>("GameManager");
        Purchaser purchaser = World.Make<Purchaser>("Purchaser");
        Advertisment ads = Store.Ads();
        EnergyManager energy = Store.Energy();
        World.Run(1f);
        Assert.Equal("1", energy.EnergyCountText.text);

        StandInStore.PayNextPurchase();
        // Each refill pack adds 3 (1 + 3 + 3 = 7) and the rewarded ad adds 1, shown without
        // waiting for the timer.
        purchaser.BuyRefillEnergyPack();
        StandInStore.PayNextPurchase();
        purchaser.BuyRefillEnergyPack();
        Assert.Equal("7", energy.EnergyCountText.text);
        ads.ShowRewardedAds();
        Host.Step();
        Assert.Equal("8", energy.EnergyCountText.text);

        // Ten minutes had passed at the start, so about 1200 s remain; 1202 s later one more
        // arrives, showing the grants did not reset the countdown.
        Host.Run(1202f, 1f);
        Assert.Equal(9, save.EnergyCount);
        Assert.Equal("9", energy.EnergyCountText.text);
        StandInStore.Forget();
    }

    [Fact]
    public void ADayFillsTheBarAndFocusRecountsFromTheSave()
    {
        World.Fresh();
        World.InScene(10);
        SaveManager save = Store.Services(1, TimeSpan.FromDays(2));
        EnergyManager energy = Store.Energy();
        Host.Step();
        Assert.Equal(Full, save.EnergyCount);
        Assert.Equal("Full", energy.TimerText.text);

        World.Fresh();
        World.InScene(10);
        save = Store.Services(2, TimeSpan.FromMinutes(10));
        energy = Store.Energy();
        Host.Run(1f, 0.5f);
        Assert.Equal("2", energy.EnergyCountText.text);
        // Moving the stored time 40 minutes back and regaining focus recounts: one 30-minute
        // interval adds 1 to give 3, and the 10 spare minutes leave about 1200 s on the countdown.
        DateTime start = DateTime.UtcNow.AddMinutes(-40);
        save.Date_Day = start.Day;
        save.Time_Hour = start.Hour;
        save.Time_Minutes = start.Minute;
        save.Time_Seconds = start.Second;
        Host.Focus(true);
        Host.Step();
        Assert.Equal("3", energy.EnergyCountText.text);
        Assert.True(energy.countdownTime > 1150f && energy.countdownTime <= 1200f);
    }

    [Fact]
    public void DeathPenaltyTakesOneEnergyAndStopsAtZero()
    {
        World.Fresh();
        World.InScene(10);
        SaveManager save = Store.Services(1, TimeSpan.Zero);
        save.isDieEnergyPenality = 1;
        EnergyManager energy = Store.Energy();
        World.Run(0.5f);
        // A pending penalty takes the single energy, clears the flag, logs the zero-energy event,
        // fires the EnergyReduce trigger and shows the rewarded video icon.
        Assert.Equal(0, save.EnergyCount);
        Assert.Equal(0, save.isDieEnergyPenality);
        Assert.Contains("TIMES_ENERGYCOUNT_ZEROLEVEL", GameAnalyticsScript.FlurryAgent.service.LoggedEvents);
        Assert.Contains("EnergyReduce", energy.EnergyReduceOBj.GetComponent<Animator>().Triggers);
        Assert.True(energy.EnergyRewardeVideoIcon.activeSelf);

        World.Fresh();
        World.InScene(10);
        save = Store.Services(0, TimeSpan.Zero);
        save.isDieEnergyPenality = 1;
        Store.Energy();
        Host.Step();
        // Starting from 0, the penalty leaves the count at 0 rather than going below.
        Assert.Equal(0, save.EnergyCount);
    }

    [Fact]
    public void InfiniteOfferShowsItsStorePriceAndPlusOpensTheStore()
    {
        World.Fresh();
        World.InScene(10);
        StandInStore.Forget();
        StandInStore.SetPrice(Purchaser.PRODUCT_ID_INFINITEPACK_PACK, "2,29 €");
        SaveManager save = Store.Services(Full, TimeSpan.Zero);
        save.SetNumberOfLevelUnlocked(2);
        World.Make<GameManager>("GameManager");
        World.Make<Purchaser>("Purchaser");
        EnergyManager energy = Store.Energy();
        EnergyIAP popup = Store.Popup();
        Host.Step();
        Assert.True(energy.EnergyBarHudObj.activeSelf);
        Assert.True(energy.OfferwallObj.activeSelf);
        // The offer text is the store's price string as given, and a full count is shown as its
        // number.
        Assert.Equal("2,29 €", energy.OfferWallCurrencyText.text);
        Assert.Equal(Full.ToString(), energy.EnergyCountText.text);

        // The plus button hides the offer and opens the purchase popup.
        energy.PlusButtonPressed();
        Assert.False(energy.OfferwallObj.activeSelf);
        Assert.True(popup.Popupobj.activeSelf);
        StandInStore.Forget();
    }
}
