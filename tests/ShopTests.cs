/*
 * Drives the shop through its public handlers on a launched Main scene, then checks the coins,
 * labels, popups and saved values that result. Most tests begin with TestScene.Launch or OpenShop,
 * so they start from empty storage. Host.Step and Host.Run advance frames and time between a
 * handler call and its assertions. Stage missions and the OnPurchaseFailed event are static and
 * outlive a test, so tests that touch them replace the mission or remove their listener.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;
using Random = UnityEngine.Random;

public class ShopTests
{
    /// <summary>
    /// Evaluated on every access, so after a restart or reload it finds the CanvasUI of the scene
    /// that is loaded now, not one from before.
    /// </summary>
    static Transform Canvas => Object.FindObjectOfType<CanvasUI>().transform;
    /// <summary>
    /// The path is relative to the canvas, as in "ShopUI/Coins". Transform.Find returns null for an
    /// unknown path, which shows up here as a null reference rather than a failed assertion.
    /// </summary>
    static Text Label(string path) => Canvas.Find(path).GetComponent<Text>();
    /// <summary>
    /// Transform.Find also finds inactive children, so this works while the popup is hidden, and
    /// tests can assert that it is hidden.
    /// </summary>
    static NeedMoreStarsPopupInCustomizationController Popup => Canvas.Find("NeedMoreStarsPopup").GetComponent<NeedMoreStarsPopupInCustomizationController>();

    /// <summary>
    /// Steps one frame after pressing the shop button so the shop UI has run its setup before any
    /// label is read.
    /// </summary>
    static GameController OpenShop()
    {
        TestScene.Launch();
        Object.FindObjectOfType<CanvasUI>().OnShopButtonPressed();
        Host.Step();
        return GameController.instance;
    }

    /// <summary>
    /// activeSelf ignores the parents' state, so this counts lit segments: 1 at the starting level
    /// and 6 after five upgrades.
    /// </summary>
    static int ActiveSegments(string bar)
    {
        int n = 0;
        foreach (Transform s in Canvas.Find("ShopUI/boostersGroup/" + bar)) if (s.gameObject.activeSelf) n++;
        return n;
    }

    // Job 13: each level costs the table price, adds 5 s, saves; "Max" at 30 s; short coins open the popup.
    [Fact]
    public void Upgrades_BuyLevelsUpToMax_ElsePopupWithShortfall()
    {
        var gc = OpenShop();
        var up = Object.FindObjectOfType<ShopUpgradesController>();
        var price = Label("ShopUI/boostersGroup/MagnetPrice");
        // A fresh save starts the magnet at 5 s, whose next level costs 1000, shown abbreviated as
        // 1K.
        Assert.Equal("1K", price.text);
        Assert.Equal(1, ActiveSegments("MagnetLevel"));
        // This is exactly the sum of the five remaining level prices, 104000, so the balance must
        // be zero after the last upgrade.
        gc.UpdateCoins(1000 + 3000 + 10000 + 30000 + 60000, false);
        // Each upgrade pays the price shown and moves the label to the next price. After the
        // fifth, at 30 s, the label reads Max.
        foreach (var next in new[] { "3K", "10K", "30K", "60K", "Max" })
        {
            up.UpdgradeMagnet();
            Assert.Equal(next, price.text);
        }
        Assert.Equal(0, gc.coins.getValue);
        // The 5 s start plus five steps of 5 s each.
        Assert.Equal(30f, gc.t_magnet.maxTime);
        Assert.Equal(6, ActiveSegments("MagnetLevel"));
        Assert.Contains("30", Label("ShopUI/boostersGroup/MagnetDescription").text);
        up.UpdgradeMagnet(); // at the top: nothing taken, no popup
        Assert.False(Popup.gameObject.activeSelf);

        // Modifier at 25 s costs 60000; 10000 coins leave a 50000 shortfall -> the armful pack.
        gc.t_modifier.SetTime(25);
        // The magnet upgrades spent everything, so the balance is now exactly 10000.
        gc.UpdateCoins(10000, false);
        up.UpdgradeModifer();
        Assert.True(Popup.gameObject.activeSelf);
        Assert.Contains(Localization.LocalizationManager.GetText("ARMFUL_STARS"), Label("NeedMoreStarsPopup/Item").text);
        // A refused upgrade takes no coins and leaves the level at 25 s.
        Assert.Equal(10000, gc.coins.getValue);
        Assert.Equal(25f, gc.t_modifier.maxTime);

        // Restart keeps storage, so the 30 s can only come back if the upgrades themselves saved
        // it.
        TestScene.Restart();
        Assert.Equal(30f, GameController.instance.t_magnet.maxTime);
    }

    [Fact]
    public void NextCost_FollowsTheLevelTable()
    {
        // Index i is the level at i*5 s: 0 s costs 500, the default 5 s costs 1000, and the top
        // level at 30 s gives 0.
        var costs = new[] { 500, 1000, 3000, 10000, 30000, 60000, 0 };
        for (int i = 0; i < costs.Length; i++)
        {
            Assert.Equal(costs[i], GameController.GetNextCostByCurrentLevel(i * 5f));
        }
        Assert.Equal(10000, GameController.GetNextCostByCurrentLevel(17.9f)); // rounds to the nearer level
        // A negative time gives 0, the same value as the top level.
        Assert.Equal(0, GameController.GetNextCostByCurrentLevel(-5f));
    }

    [Fact]
    public void NeedMoreStars_OffersSmallestPackThatCovers_AndBuysIt()
    {
        TestScene.Launch();
        var popup = Popup;
        popup.gameObject.SetActive(true);
        int failed = 0;
        // Counts OnPurchaseFailed events. The listener is removed before the last assertions
        // because the event is static and would otherwise keep counting in later tests.
        UnityAction onFailed = () => failed++;
        GameController.OnPurchaseFailed.AddListener(onFailed);
        // Both ends of each band: a shortfall of 1 to 8000 gets the heap, 8001 to 50000 the
        // armful, and 50001 to 200000 the bag.
        var tiers = new (int need, string key)[] { (1, "HEAP_STARS"), (8000, "HEAP_STARS"), (8001, "ARMFUL_STARS"), (50000, "ARMFUL_STARS"), (50001, "BAG_STARS"), (200000, "BAG_STARS") };
        foreach (var (need, key) in tiers)
        {
            // Reactivated on every pass because buying closes the popup.
            popup.gameObject.SetActive(true);
            popup.Setup(need);
            Assert.Contains(Localization.LocalizationManager.GetText(key), Label("NeedMoreStarsPopup/Item").text);
            // Store prices are never loaded here, so the button keeps the Connecting placeholder.
            Assert.Equal("Connecting", Label("NeedMoreStarsPopup/Buy").text);
            // The store refuses each buy, which raises OnPurchaseFailed once and closes the popup.
            popup.BuybuttonHandler();
            Assert.False(popup.gameObject.activeSelf);
        }
        // One refusal per tier, six in all.
        Assert.Equal(tiers.Length, failed);
        // Above the biggest pack: default label, nothing bought.
        popup.gameObject.SetActive(true);
        // 200001 is more than the bag covers, so no pack is chosen and the button keeps its
        // default text.
        popup.Setup(200001);
        Assert.Equal("Buy", Label("NeedMoreStarsPopup/Buy").text);
        // With no pack chosen, pressing buy raises no failure, as the unchanged count shows.
        popup.BuybuttonHandler();
        GameController.OnPurchaseFailed.RemoveListener(onFailed);
        Assert.Equal(tiers.Length, failed);
        // Refused purchases added no coins.
        Assert.Equal(0, GameController.instance.coins.getValue);
    }

    // Job 14: 500 coins open a case; the prize is paid after the wait; too few coins -> popup.
    [Fact]
    public void OpenCase_TakesCostAndPaysPrize_ElsePopup()
    {
        var gc = OpenShop();
        // Stage missions are static across tests: start this one fresh.
        MissionSystem.Mission.missions[(int)MissionSystem.Types.OpenCase] = new MissionSystem.Mission(MissionSystem.Types.OpenCase);
        var open = Object.FindObjectOfType<ShopOpenCase>();
        var view = Object.FindObjectOfType<CaseViewController>();
        // 320 is below the 500 case price, so the handler only opens the popup and takes nothing.
        gc.UpdateCoins(320, false);
        open.HandleOpenCaseButton();
        Assert.True(Popup.gameObject.activeSelf);
        Assert.False(view.isActive);
        Assert.Equal(320, gc.coins.getValue);
        Popup.OnCloseButtonPressed();

        // The balance is topped up to exactly 500, so opening the case leaves 0.
        gc.UpdateCoins(180, false);
        // Seeded so the prize drawn is the same on every run.
        Random.InitState(1);
        open.HandleOpenCaseButton();
        Assert.Equal(0, gc.coins.getValue);
        Assert.True(view.isActive && view.getIsOpreningProcess);
        // Longer than the case view's opening wait, after which the prize is paid.
        Host.Run(1.2f);
        Assert.False(view.getIsOpreningProcess);
        // Any prize kind passes: keys above the starting 3, shields, coins, or a double-coins time
        // still in the future.
        Assert.True(gc.key.getValue > 3 || gc.shields.getValue > 0 || gc.coins.getValue > 0 || gc.nextDoubleCoinsTime > DateTime.Now);
        Assert.NotEqual(string.Empty, Label("CaseView/Prize").text);
        // The mission was replaced at the start of this test, so this single opening is its whole
        // progress.
        Assert.Equal(1, MissionSystem.Mission.GetMission(MissionSystem.Types.OpenCase).progress);
    }

    // Seeds found for each prize kind; the case opens at once with no wait.
    [Theory]
    [InlineData(1, 3, 0, 0, false)]     // HP
    [InlineData(9, 0, 2, 0, false)]     // SHIELD
    [InlineData(0, 0, 0, 5337, false)]  // first STARS
    [InlineData(4631, 0, 0, 0, true)]   // MODIFER: a day of double coins
    public void CaseView_PaysEachPrizeKind(int seed, int keys, int shields, int coins, bool doubleCoins)
    {
        TestScene.Launch();
        var gc = GameController.instance;
        var view = Object.FindObjectOfType<CaseViewController>();
        // Zeroing the private openTime makes OpenCase pay at once, without running frames.
        Host.SetField(view, "openTime", 0f);
        // Each seed in the data rows draws the prize kind named beside it.
        Random.InitState(seed);
        view.OpenCase();
        // A fresh save has 3 keys, so an HP prize shows up as keys above 3.
        Assert.Equal(3 + keys, gc.key.getValue);
        Assert.Equal(shields, gc.shields.getValue);
        Assert.Equal(coins, gc.coins.getValue);
        // The day-long prize is checked through its saved expiry: a stored time more than 23 hours
        // ahead.
        Assert.Equal(doubleCoins, SaveLoadData.hasSavedDailyModiferTime && SaveLoadData.LoadDoubleDailyModiferTime() > DateTime.Now.AddHours(23));
    }

    [Fact]
    public void Suitecase_PrizeBands()
    {
        TestScene.Launch();
        var suitecase = Object.FindObjectOfType<Suitecase>();
        // Each draw counts an OpenCase step: keep the static stage mission out of it.
        var missions = MissionSystem.Mission.missions;
        var kept = missions[(int)MissionSystem.Types.OpenCase];
        missions[(int)MissionSystem.Types.OpenCase] = new MissionSystem.Mission(MissionSystem.Types.OpenCase);
        Random.InitState(3);
        // Tallies per prize kind, indexed by PrizesID cast to int.
        var n = new int[6];
        for (int i = 0; i < 1000; i++)
        {
            var p = suitecase.OpenSuitecase();
            n[(int)p.id]++;
            if (p.id == PrizesID.HP || p.id == PrizesID.SHIELD) Assert.InRange(p.amount, 1, 3);
            if (p.id == PrizesID.STARS) Assert.InRange(p.amount, 150, 5999);
            if (p.id == PrizesID.STARS_BASIC) Assert.InRange(p.amount, 50, 549);
        }
        // Under 100 opened cases no jackpot; rolls 11..40 HP, 41..50 shield, 51..99 stars, else basic.
        Assert.Equal(0, n[(int)PrizesID.JACKPOT]);
        // Expected shares of 1000 draws: the HP band has 30 of 100 rolls, about 300; the shield
        // band 10, about 100; the stars band 49, about 490; the remaining 11 rolls, about 110, go
        // to basic stars and the modifier together.
        Assert.InRange(n[(int)PrizesID.HP], 260, 340);
        Assert.InRange(n[(int)PrizesID.SHIELD], 70, 130);
        Assert.InRange(n[(int)PrizesID.STARS], 440, 540);
        Assert.InRange(n[(int)PrizesID.STARS_BASIC] + n[(int)PrizesID.MODIFER], 80, 140);

        // After enough cases one jackpot comes, then none again within the same hour.
        SPlayerPrefs.SetInt("TOTAL_CASES_OPEND", 150);
        int jackpots = 0;
        for (int i = 0; i < 1000; i++)
        {
            var p = suitecase.OpenSuitecase();
            // Every jackpot pays 20000.
            if (p.id == PrizesID.JACKPOT) { jackpots++; Assert.Equal(20000, p.amount); }
        }
        // The kept mission goes back before the assertion, so a failed count cannot leave the
        // replacement in the static table.
        missions[(int)MissionSystem.Types.OpenCase] = kept;
        Assert.Equal(1, jackpots);
    }

    // Job 15: every purchase reaches the store and is refused; the ad pays; the money bar and tabs follow.
    [Fact]
    public void Purchases_RefusedAndGrantNothing_AdPays500()
    {
        var gc = OpenShop();
        var ui = Object.FindObjectOfType<CanvasUI>();
        // The frame step after switching tabs lets the stars tab fill its price labels.
        ui.OnSelectShopCategoryButtonPressed("stars");
        Host.Step();
        Assert.Equal("Connecting", Label("ShopUI/starsGroup/Price_SKU_HILL_STARS").text);
        int failed = 0;
        UnityAction onFailed = () => failed++;
        GameController.OnPurchaseFailed.AddListener(onFailed);
        var h = Object.FindObjectOfType<ShopParchaseButtonsHandler>();
        // Six star purchases, then three HP purchases; the store refuses each one.
        h.PurchaseStarterKitButtonHandler(); h.PurchaseHillStarsButtonHandler(); h.PurchaseArmfulOfStarsButtonHandler();
        h.PurchaseStarBagButtonHandler(); h.PurchaseBoxStarsButtonHandler(); h.PurchaseCarStarsButtonHandler();
        h.Purchase20hpButtonHandler(); h.Purchase120hpButtonHandler(); h.Purchase300hpButtonHandler();
        // The double-coins purchase is the tenth refusal.
        Object.FindObjectOfType<ShopTimerController>().GetDoubleCoinsButtonHandler();
        StoreBilling.nextAnswerPaid = true; // paid, but the receipt fails verification
        // The store answers paid this time, but the purchase still ends as the eleventh failure.
        h.PurchaseCarStarsButtonHandler();
        GameController.OnPurchaseFailed.RemoveListener(onFailed);
        Assert.Equal(11, failed);
        Assert.Equal(0, gc.coins.getValue);
        // Still the starting 3 keys: no refused pack granted anything.
        Assert.Equal(3, gc.key.getValue);
        Assert.False(gc.dailyModifer);
        var starterKit = Canvas.Find("ShopUI/starsGroup/StarterKitButton").gameObject;
        Assert.True(starterKit.activeSelf);

        Object.FindObjectOfType<ShopWatchAd>().WatchAdButtonHandler();
        // One more key makes the key label change from 3 to 4.
        gc.UpdateKeys(1);
        Assert.Equal(500, gc.coins.getValue);
        Assert.Equal("500", Label("ShopUI/Coins").text);
        Assert.Equal("4", Label("ShopUI/Keys").text);

        // Set through plain PlayerPrefs. Switching to another tab and back rebuilds the stars tab,
        // which then hides the starter kit.
        PlayerPrefs.SetInt("HAS_STARTER_PACK", 0);
        ui.OnSelectShopCategoryButtonPressed("boosters");
        ui.OnSelectShopCategoryButtonPressed("stars");
        Assert.False(starterKit.activeSelf);

        var tabs = Object.FindObjectOfType<ShopButtonSlibController>();
        // Selecting the second tab gives it the selected colour and turns the first tab to the
        // deselected colour.
        tabs.SetSlib(tabs.buttons[1].transform);
        Assert.Equal(tabs.selectedColor, tabs.buttons[1].color);
        Assert.Equal(tabs.deselectedColor, tabs.buttons[0].color);
    }

    [Fact]
    public void DoubleCoins_TimeRoundTrip_TimerOnThenOff()
    {
        TestScene.Launch();
        var day = new DateTime(2031, 1, 2, 7, 8, 9);
        // The extra 600 ms are dropped: the load returns the exact whole second.
        SaveLoadData.SaveDoubleDailyModiferTime(day.AddMilliseconds(600));
        Assert.Equal(day, SaveLoadData.LoadDoubleDailyModiferTime());

        // 1 h 5 min 30 s ahead. The timer prints hours and minutes unpadded, so its text starts
        // with 1:5:.
        SaveLoadData.SaveDoubleDailyModiferTime(DateTime.Now.AddHours(1).AddMinutes(5).AddSeconds(30));
        Object.FindObjectOfType<CanvasUI>().OnShopButtonPressed();
        Host.Step();
        var gc = GameController.instance;
        var text = Label("ShopUI/DoubleCoins/Text");
        Assert.True(gc.dailyModifer);
        Assert.True(SaveLoadData.LoadDailyModifer());
        Assert.StartsWith("1:5:", text.text);

        // With the expiry one second past, the next frame clears the modifier and its saved flag
        // and sets the label back to Connecting.
        gc.nextDoubleCoinsTime = DateTime.Now.AddSeconds(-1);
        Host.Step();
        Assert.False(gc.dailyModifer);
        Assert.False(SaveLoadData.LoadDailyModifer());
        Assert.Equal("Connecting", text.text);
    }

    [Fact]
    public void PriceText_DropsZeroFraction_ConnectingUntilKnown()
    {
        // The inventory is static and keeps prices across tests, so it is cleared before and
        // after.
        PurchaseInventoryData.Clear();
        Assert.Equal("Connecting", PurchaseInventoryData.GetItem(PurchaseInventoryItems.SKU_HILL_STARS));
        // A ",00" fraction is dropped; any other fraction, as in "0,99 $", is kept.
        PurchaseInventoryData.AddItem(PurchaseInventoryItems.SKU_HILL_STARS, "99,00 RUB");
        PurchaseInventoryData.AddItem(PurchaseInventoryItems.SKU_STAR_BAG, "0,99 $");
        Assert.Equal("99 RUB", PurchaseInventoryData.GetItem(PurchaseInventoryItems.SKU_HILL_STARS));
        Assert.Equal("0,99 $", PurchaseInventoryData.GetItem(PurchaseInventoryItems.SKU_STAR_BAG));
        PurchaseInventoryData.Clear();
    }
}
