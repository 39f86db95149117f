/*
 * Tests run the energy store and ads against StandInStore and StandInAdServer: the popup's texts
 * and unpaid purchases, paid purchases and their restore on a fresh save, the paywall's scene
 * changes, and rewarded and interstitial ads from both networks. Tests that buy reset the store
 * with StandInStore.Forget and build services through the Store helpers with a chosen energy. Time
 * advances with World.Run or Host.Step. Each buy made here without a preceding
 * StandInStore.PayNextPurchase leaves the save unchanged.
 */
using System;
using GoogleMobileAds.Common;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.Purchasing;
using UnityEngine.SceneManagement;
using Xunit;

public class StoreTests
{
    /// <summary>
    /// A shortcut to the analytics agent's logged event names.
    /// </summary>
    static System.Collections.Generic.List<string> Events => GameAnalyticsScript.FlurryAgent.service.LoggedEvents;

    [Fact]
    public void StorePopupFollowsEnergyAndTheUnpaidStoreGrantsNothing()
    {
        World.Fresh();
        World.InScene(10);
        StandInStore.Forget();
        // Zero energy puts the popup into its tired state.
        SaveManager save = Store.Services(0, TimeSpan.Zero);
        World.Make<GameManager>("GameManager");
        World.Make<Purchaser>("Purchaser");
        Store.Ads();
        EnergyManager energy = Store.Energy();
        EnergyIAP popup = Store.Popup();
        World.Run(0.5f);
        Assert.False(popup.Popupobj.activeSelf);
        // After half a second the popup's timer text matches the energy manager's.
        Assert.Equal(energy.TimerText.text, popup.TimerText.text);

        popup.ShowPopup();
        // Zero energy selects the tired text key and the Tired face.
        Assert.Equal("[ETHAN_TIRED]", popup.TopTextContent.GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("Tired", popup.EthanImage.sprite.name);
        popup.BuyInfinitepack();
        popup.BuyRefillpack();
        Assert.Equal(0, save.InfinitePackPurchased);
        Assert.Equal(0, save.EnergyCount);

        // A rewarded ad from the popup adds one energy after a single step, is shown once by
        // StandInAdServer and logs IAP_WATCHVIDEO_PRESSED.
        popup.ShowRewardedAD();
        Host.Step();
        Assert.Equal(1, save.EnergyCount);
        Assert.Single(StandInAdServer.Shown);
        Assert.Contains("IAP_WATCHVIDEO_PRESSED", Events);
        popup.HidePopup();

        // With 3 energy the popup shows the store text, the Happy face and the info section, with
        // the next-energy section hidden.
        save.EnergyCount = 3;
        popup.ShowPopup();
        Assert.Equal("[ENERGY_STORE]", popup.TopTextContent.GetComponent<UnityEngine.UI.Text>().text);
        Assert.Equal("Happy", popup.EthanImage.sprite.name);
        Assert.True(popup.InfoSectionObj.activeSelf);
        Assert.False(popup.NextEnergySectionObj.activeSelf);
        // The free-energy popup stays hidden while the store popup is open, and appears once the
        // store popup is hidden.
        popup.ShowEnergyFreePopup();
        Assert.False(popup.EnergyOfferPopupobj.activeSelf);
        popup.HidePopup();
        popup.ShowEnergyFreePopup();
        Assert.True(popup.EnergyOfferPopupobj.activeSelf);
    }

    [Fact]
    public void PaidPurchasesDeliverAndReceiptsRestoreOnANewInstall()
    {
        World.Fresh();
        World.InScene(10);
        StandInStore.Forget();
        // Prices are set per product id, and after one step the localized getters return them
        // unchanged.
        StandInStore.SetPrice(Purchaser.PRODUCT_ID_LOSTVALLEY_PACK, "4,99 €");
        StandInStore.SetPrice(Purchaser.PRODUCT_ID_ENERGYREFILL_PACK, "0,99 €");
        StandInStore.SetPrice(Purchaser.PRODUCT_ID_INFINITEPACK_PACK, "1,99 €");
        StandInStore.SetPrice(Purchaser.PRODUCT_ID_INFINITEPACK_ORIGINAL_PACK, "3,99 €");
        SaveManager save = Store.Services(2, TimeSpan.Zero);
        World.Make<GameManager>("GameManager");
        Purchaser purchaser = World.Make<Purchaser>("Purchaser");
        EnergyManager energy = Store.Energy();
        GameHUD hud = Store.Hud();
        Host.Step();
        Assert.Equal("4,99 €", purchaser.GetLocalizedPriceValue());
        Assert.Equal("0,99 €", purchaser.GetLocalizedRefillPrice());
        Assert.Equal("1,99 €", purchaser.GetLocalizedInfinitePrice());
        Assert.Equal("3,99 €", purchaser.GetLocalizedInfiniteOriginalPrice());

        // The unpaid refill leaves energy at 2 and the any-purchase flag at 0.
        purchaser.BuyRefillEnergyPack();
        Assert.Equal(2, save.EnergyCount);
        Assert.Equal(0, save.IsAnyPurchaseHappenedEver);

        StandInStore.PayNextPurchase();
        // The paid refill takes energy from 2 to 5 and sets the flag.
        purchaser.BuyRefillEnergyPack();
        Assert.Equal(5, save.EnergyCount);
        Assert.Equal(1, save.IsAnyPurchaseHappenedEver);
        Assert.Contains("IAP_REFILL_PURCHASED", Events);

        StandInStore.PayNextPurchase();
        // The infinite pack sets its flag and hides the energy bar.
        purchaser.BuyInfiniteEnergyPack();
        Assert.Equal(1, save.InfinitePackPurchased);
        Assert.False(energy.EnergyBarHudObj.activeSelf);
        Assert.Contains("IAP_COMPLETEPACK_PURCHASED", Events);

        StandInStore.PayNextPurchase();
        // The HUD buys pack one and hides its buy-full-version button.
        hud.PurchasePack();
        Assert.Equal(1, save.PackOnePurchased);
        Assert.False(hud.BuyFullVersion.activeSelf);

        // Reinstalled: the save is new, the store's receipts bring the packs back.
        World.Fresh();
        // A new save with 3 energy. The Purchaser's first step brings back both pack flags from
        // StandInStore's receipts.
        SaveManager fresh = Store.Services(3, TimeSpan.Zero);
        World.Make<Purchaser>("Purchaser");
        Host.Step();
        Assert.Equal(1, fresh.PackOnePurchased);
        Assert.Equal(1, fresh.InfinitePackPurchased);
        // Forgetting the receipts keeps them from reaching later tests.
        StandInStore.Forget();
    }

    [Fact]
    public void PaywallSendsUnpaidPlayersToTheOfferAndPaidOnesOn()
    {
        World.Fresh();
        StandInStore.Forget();
        // With energy 3 and no purchases, the chapter-end event leads to the paywall scene 36
        // within one second.
        SaveManager save = Store.Services(3, TimeSpan.Zero);
        World.Make<LevelSelectionManager>("LevelSelection", l => l.SSFPrefab = Level.FaderPrefab());
        World.Make<Purchaser>("Purchaser");
        World.Make<PaywallSceneChanger>("ChapterExit", p => { p.EventNameToListen = "CHAPTER_END"; p.PaywallSceneID = 36; p.NextSceneID = 22; });
        EventManager.TriggerEvent("CHAPTER_END");
        World.Run(1f);
        Assert.Equal(36, SceneManager.GetActiveScene().buildIndex);

        PaywallController paywall = World.Make<PaywallController>("Paywall", p => { p.EventNameOfferWall = "OFFER"; p.NextSceneID = 22; });
        EventManager.TriggerEvent("OFFER");
        // The offer event records that the pack offer was shown once.
        Assert.Equal(1, save.isPackPurchaseShownOnce);
        // The unpaid purchase keeps the player in scene 36 without the pack.
        paywall.PurchaseButtonClicked();
        World.Run(1f);
        Assert.Equal(36, SceneManager.GetActiveScene().buildIndex);
        Assert.Equal(0, save.PackOnePurchased);

        StandInStore.PayNextPurchase();
        // The paid purchase grants pack one and moves on to scene 22.
        paywall.PurchaseButtonClicked();
        World.Run(1f);
        Assert.Equal(1, save.PackOnePurchased);
        Assert.Equal(22, SceneManager.GetActiveScene().buildIndex);

        // With the pack owned, a new chapter exit skips the paywall and goes straight to its next
        // scene, 23.
        World.Make<PaywallSceneChanger>("ChapterExit", p => { p.EventNameToListen = "CHAPTER_END"; p.PaywallSceneID = 36; p.NextSceneID = 23; });
        EventManager.TriggerEvent("CHAPTER_END");
        World.Run(1f);
        Assert.Equal(23, SceneManager.GetActiveScene().buildIndex);
        StandInStore.Forget();
    }

    [Fact]
    public void RewardedVideoGivesEnergyFromEitherNetworkAndFailedLoadsRetry()
    {
        World.Fresh();
        SaveManager save = Store.Services(0, TimeSpan.Zero);
        // With no fill, the first load fails, and the ads log shows FailedCallback.
        StandInAdServer.Fill = false;
        Advertisment ads = Store.Ads();
        World.Run(1f);
        Assert.False(ads.isRewardedAdLoaded());
        Assert.Contains("FailedCallback", ads.TextString.text);

        // Unity Ads stands in while no Google ad is loaded.
        ads.ShowRewardedAds();
        // Unity Ads shows its "rewardedVideo" placement and grants one energy.
        World.Run(0.2f);
        Assert.Equal(1, save.EnergyCount);
        Assert.Equal(new[] { "rewardedVideo" }, Advertisement.Shown);

        StandInAdServer.Fill = true;
        // Once fill is back, a retry loads the rewarded video within 24 s.
        World.Run(24f);
        Assert.True(ads.isRewardedAdLoaded());
        ads.ShowRewardedAds();
        Host.Step();
        Assert.Equal(2, save.EnergyCount);
        Assert.Single(StandInAdServer.Shown);

        // The next Google video reloads 2 s after the close.
        World.Run(1.5f);
        Assert.False(ads.isRewardedAdLoaded());
        World.Run(1f);
        Assert.True(ads.isRewardedAdLoaded());
        ads.ShowRewardedAds();
        Host.Step();
        Assert.Equal(3, save.EnergyCount);
        Assert.Equal(2, StandInAdServer.Shown.Count);
        // Advertisement.Shown still holds a single entry, so both of the last two grants came from
        // the Google side.
        Assert.Single(Advertisement.Shown);

        // The interstitial is watched to its end; the next one loads after it closes.
        Assert.True(ads.isInterstitialsLoaded());
        ads.ShowInterstitialAd();
        Host.Step();
        // The first step shows the interstitial, and the second finds the next one loaded.
        Assert.Equal(3, StandInAdServer.Shown.Count);
        Host.Step();
        Assert.True(ads.isInterstitialsLoaded());

        // Unity Ads waits for its rewarded placement, not the default one.
        Advertisement.Loading.Add("rewardedVideo");
        // The call goes to UnityAds directly. While rewardedVideo is listed as loading no energy
        // is given; once the list is cleared, the waiting call grants it within 0.2 s.
        UnityAds.UnityAdsRef.ShowRewardedAds();
        World.Run(0.2f);
        Assert.Equal(3, save.EnergyCount);
        Advertisement.Loading.Clear();
        World.Run(0.2f);
        Assert.Equal(4, save.EnergyCount);

        // The boot scene loads again: its copy of the ads object goes, and one video grants one energy.
        World.InScene(0);
        // This makes a second Advertisment. After 3 s only one remains, and showing through the
        // static reference takes energy from 4 to exactly 5.
        Store.Ads();
        World.Run(3f);
        Assert.Single(UnityEngine.Object.FindObjectsOfType<Advertisment>());
        Advertisment.AdvertismentManagerRef.ShowRewardedAds();
        Host.Step();
        Assert.Equal(5, save.EnergyCount);
    }
}
