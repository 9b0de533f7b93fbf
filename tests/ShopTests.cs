/*
 * Drives the shop and offer windows through the running game and checks what each purchase path
 * leaves behind. Each test boots, opens a window through MainPanel, UIController or the UI
 * manager, taps buttons found by hierarchy path, and advances the engine with Step. It then checks
 * PlayerData fields, on-screen texts, PlayerPrefs counters and the events recorded on Sdk. Setting
 * Sdk.PayAnswer or Sdk.RedeemAnswer before a purchase picks its outcome, and tests that leave
 * PayAnswer unset see the purchase fail. The helpers keep no state of their own, so all state
 * lives in the game singletons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ShopTests : GameTest
{
    /// <summary>
    /// Advances EngineLoop a fixed number of frames so that windows opened or closed by a call have
    /// time to appear or disappear; five frames by default, while the special-level test waits
    /// thirty.
    /// </summary>
    static void Step(int frames = 5)
    {
        for (int i = 0; i < frames; i++)
        {
            EngineLoop.Step();
        }
    }

    /// <summary>
    /// Fails the test when the Button reports the click as not handled, then steps so the click's
    /// effects are visible. A path that matches nothing makes Find return null and throws instead
    /// of passing.
    /// </summary>
    static void Tap(string path)
    {
        Assert.True(GameObject.Find(path).GetComponent<Button>().Click());
        Step();
    }

    static string Txt(string path)
    {
        return GameObject.Find(path).GetComponent<Text>().text;
    }

    /// <summary>
    /// Sdk.Events and Sdk.EventData are read as parallel lists, so the match found from the end
    /// gives the data of the latest such event. It returns null when the event never fired, and
    /// indexing that result then fails the test.
    /// </summary>
    static Dictionary<string, string> Event(string id)
    {
        int i = Sdk.Events.LastIndexOf("OnEvent:" + id);
        return i < 0 ? null : Sdk.EventData[i];
    }

    /// <summary>
    /// Opens the IAP window from the main panel and returns its IapInfos component, or null when
    /// another panel opened instead, as on the third open.
    /// </summary>
    static IapInfos Shop()
    {
        MainPanel.instance.OpenIapWnd();
        Step();
        return Window<IapInfos>("IapWindowPanel");
    }

    /// <summary>
    /// Starts a purchase by IAP id without any button, so packs with no shop slot can be bought
    /// directly.
    /// </summary>
    static void Buy(int id)
    {
        IapManager.instance.InPurchasing(IapManager.instance.GetIapInfoFromID(id));
        Step();
    }

    static float X(string path)
    {
        // World-space x of the object, used to check how the shop row is laid out after slots are
        // removed.
        return GameObject.Find(path).transform.position.x;
    }

    [Fact]
    public void ShopShowsItsPacksFollowsTheBalanceAndCloseRestoresTheState()
    {
        Boot();
        Shop();
        Assert.Equal(UIControlState.Iap, UIController.controlState);
        string row = "IapWindowPanel/IapContent/";
        // The pack rows show amounts as plain numbers, while price labels put a currency sign and
        // a space before the number.
        Assert.Equal("1400000", Txt(row + "MId_IapInfos/Pack1/txtGold"));
        Assert.Equal("20000", Txt(row + "MId_IapInfos/Pack5/txtGold"));
        Assert.Equal("1400", Txt(row + "MId_IapInfos/Pack6/txtDiamond"));
        Assert.Equal("20", Txt(row + "MId_IapInfos/Pack10/txtDiamond"));
        Assert.Equal("￥ 2", Txt(row + "motorkey_Iap/txtPrice"));
        Assert.Equal("￥ 10", Txt(row + "motorlife_Iap/txtPrice"));
        Assert.Equal("30000", Txt(row + "Left_Iap/txtGold"));
        Assert.Equal("￥ 5", Txt(row + "Right_Iap/txtPrice"));
        // Starting gold is 1000, so adding 250 must show 1250. This proves the header follows
        // PlayerData while the window stays open, not only when it opens.
        PlayerData.instance.gold += 250;
        Step();
        Assert.Equal("1250", Txt("IapWindowPanel/txtGold"));
        Tap("IapWindowPanel/btnClose");
        Assert.Null(Window<IapInfos>("IapWindowPanel"));
        Assert.Equal(UIControlState.Main, UIController.controlState);
    }

    [Fact]
    public void ThirdShopOpenShowsTheSpecialOfferInstead()
    {
        Boot();
        // Two full open and close cycles come first; the third open must skip the shop, raise
        // haveSpecailPackage and show the special panel.
        for (int i = 0; i < 2; i++)
        {
            Shop().OnClose();
            Step();
        }
        MainPanel.instance.OpenIapWnd();
        Step();
        Assert.Null(Window<IapInfos>("IapWindowPanel"));
        Assert.True(PlayerData.instance.haveSpecailPackage);
        Assert.NotNull(Window<UISpeciaIapPanel>("SpecialIapPanel"));
    }

    [Fact]
    public void StoreFreeDollarsAndCoinsPlayAVideoAndEndWithTheirDailyCounts()
    {
        Boot();
        Shop();
        // Five free-dollar taps give one diamond each and no gold, after which the button is gone.
        // The five coin taps then add 500 each: 1000 + 2500 = 3500.
        for (int i = 0; i < 5; i++)
        {
            Tap("IapWindowPanel/FreeDollarsForStore");
        }
        Assert.Equal(5, PlayerData.instance.diamond);
        Assert.Equal(1000, PlayerData.instance.gold);
        Assert.Null(GameObject.Find("IapWindowPanel/FreeDollarsForStore"));
        for (int i = 0; i < 5; i++)
        {
            Tap("IapWindowPanel/FreeCoinsForStore");
        }
        Assert.Equal(1000 + 5 * 500, PlayerData.instance.gold);
        // One free video per tap on either button gives ten, and the daily store count drops to
        // zero.
        Assert.Equal(10, Sdk.Events.FindAll(e => e == "ShowVideo:free").Count);
        Assert.Equal(0, GameDataManager.IsHaveFreeRewardCountForStore());
        Assert.Null(GameObject.Find("IapWindowPanel/FreeCoinsForStore"));
    }

    [Fact]
    public void UnpaidBuyShowsFailureClosesTheWindowsAndCountsIt()
    {
        Boot();
        Shop();
        // The Pay and ClickPay events carry 5 for Pack1. A failed payment closes the shop and
        // shows the payback window with only its failure text.
        Tap("IapWindowPanel/IapContent/MId_IapInfos/Pack1");
        Assert.Contains("Pay:5", Sdk.Events);
        Assert.Equal("5", Event("ClickPay")["IapID"]);
        Assert.Null(Window<IapInfos>("IapWindowPanel"));
        Assert.Equal("购买失败", Txt("PayBackWindowPanel/txtPayFail"));
        Assert.Null(GameObject.Find("PayBackWindowPanel/txtPaySucss"));
        Assert.Equal("Failed", Event("PayState")["Result"]);
        // PayState's Count goes from 1 here to 2 on the next failure, so the failure counter lasts
        // past closing and reopening the shop.
        Assert.Equal("1", Event("PayState")["Count"]);
        Tap("PayBackWindowPanel/btnSure");
        // Confirming the failure adds one to totalCancelPayKey and grants nothing, so gold stays
        // at its starting 1000.
        Assert.Equal(1, PlayerData.instance.totalCancelPayKey);
        Assert.Equal(1000, PlayerData.instance.gold);

        Shop();
        Tap("IapWindowPanel/IapContent/MId_IapInfos/Pack1");
        Assert.Equal("2", Event("PayState")["Count"]);
        MainPanel.instance.OpenNoviceIapPanel();
        Step();
        // A failed buy from the novice panel closes that panel as well.
        Tap("NoviceIapPanel/btnBuy");
        Assert.Null(Window<UINoviceIapPanel>("NoviceIapPanel"));

        Tap("PayBackWindowPanel/btnSure");
        // With the pay_estimate switch off, the payback window puts its message in the success
        // text field. The number of Pay events taken before and after Buy(1) must match, so no
        // payment was started.
        Sdk.Switches["pay_estimate"] = false;
        int pays = Sdk.Events.FindAll(e => e.StartsWith("Pay:")).Count;
        Buy(1);
        Assert.Equal("计费暂不可用", Txt("PayBackWindowPanel/txtPaySucss"));
        Assert.Null(GameObject.Find("PayBackWindowPanel/txtPayFail"));
        Assert.Equal(pays, Sdk.Events.FindAll(e => e.StartsWith("Pay:")).Count);
    }

    [Fact]
    public void PaidPacksAddBalancesAndTotals()
    {
        Boot();
        // PayAnswer "1" makes the following payments succeed.
        Sdk.PayAnswer = "1";
        PlayerData data = PlayerData.instance;
        int totalGold = data.totalGold;
        Shop();
        Tap("IapWindowPanel/IapContent/MId_IapInfos/Pack1");
        Tap("IapWindowPanel/IapContent/MId_IapInfos/Pack6");
        // 1000 starting gold plus Pack1's 1400000 gives 1401000, and Pack6 alone accounts for the
        // 1400 diamonds. totalConsume is 200 for both packs together.
        Assert.Equal(1401000, data.gold);
        Assert.Equal(1400, data.diamond);
        Assert.Equal(totalGold + 1400000, data.totalGold);
        Assert.Equal(1400, data.totalDiamond);
        Assert.Equal(200f, data.totalConsume);
        Assert.Equal("Success", Event("PayState")["Result"]);
        Assert.Equal("购买成功", Txt("PayBackWindowPanel/txtPaySucss"));
        Assert.Equal("1401000", Txt("IapWindowPanel/txtGold"));
        // Neither pack turns off ads.
        Assert.False(data.noAds);
    }

    [Fact]
    public void PaidDoubleCoinKeyAndLifeAndTheRowClosesUp()
    {
        Boot();
        Sdk.PayAnswer = "1";
        Shop();
        string row = "IapWindowPanel/IapContent/";
        // Buying the double-coin slot removes it from the row. IapContent then shrinks to 2200
        // wide and the remaining slots sit at x -200, 400 and 600.
        Tap(row + "Right_Iap");
        Tap(row + "motorkey_Iap");
        Tap(row + "motorlife_Iap");
        PlayerData data = PlayerData.instance;
        Assert.True(data.haveBuyDoubleCoin);
        Assert.Equal(1, data.unlockMotorKey);
        Assert.Equal(1, data.addMotorLife);
        Assert.Null(GameObject.Find(row + "Right_Iap"));
        Assert.Equal(2200f, GameObject.Find("IapContent").GetComponent<RectTransform>().sizeDelta.x);
        Assert.Equal(new[] { -200f, 400f, 600f }, new[] { X(row + "MId_IapInfos"), X(row + "motorkey_Iap"), X(row + "motorlife_Iap") });

        Window<IapInfos>("IapWindowPanel").OnClose();
        Step();
        // After reopening, the removed slot stays gone and the layout is the same, so both come
        // from saved purchase state and not from the last window.
        Shop();
        Assert.Null(GameObject.Find(row + "Right_Iap"));
        Assert.Equal(new[] { -200f, 400f, 600f }, new[] { X(row + "MId_IapInfos"), X(row + "motorkey_Iap"), X(row + "motorlife_Iap") });
    }

    [Fact]
    public void PaidOneTimeSalesRetireInOrderUntilThePromotionSlotCloses()
    {
        Boot();
        Sdk.PayAnswer = "1";
        Shop();
        string left = "IapWindowPanel/IapContent/Left_Iap";
        // The promotion slot must offer the one-time packs in this order: 11, 14, 12, 13, 15, 16.
        // Each pass checks that the slot shows the gold and diamond of the expected id before
        // buying it.
        foreach (int id in new[] { 11, 14, 12, 13, 15, 16 })
        {
            IapInfo info = IapManager.instance.GetIapInfoFromID(id);
            Assert.Equal(info.gold + "|" + info.diamond, Txt(left + "/txtGold") + "|" + Txt(left + "/txtDiamond"));
            Tap(left);
        }
        // Once all six are bought, both buy flags are off, no promotion is left, the slot is
        // removed and the middle packs move to x -600.
        Assert.False(PlayerData.instance.canBuyGold || PlayerData.instance.canBuyDiamond);
        Assert.Null(IapManager.instance.GetPromotionIapInfo());
        Assert.Null(GameObject.Find(left));
        Assert.Equal(-600f, X("IapWindowPanel/IapContent/MId_IapInfos"));
    }

    [Fact]
    public void PaidBikePacksAddTheBikeSaveItAndShowIt()
    {
        Boot();
        Sdk.PayAnswer = "1";
        // Pack 37 grants bike 7. Confirming the payback window then opens ShowBike with that
        // bike's name.
        Buy(37);
        Assert.NotNull(PlayerData.instance.GetBoughtVehicle(7));
        Tap("PayBackWindowPanel/btnSure");
        Assert.Equal("飓风", Txt("ShowBike/txtBikeName"));

        MainPanel.instance.OpenNoviceIapPanel();
        Step();
        Tap("NoviceIapPanel/btnBuy");
        Assert.Null(Window<UINoviceIapPanel>("NoviceIapPanel"));
        // A successful novice buy clears the novice offer and turns on noAds.
        Assert.False(PlayerData.instance.noviceIap);
        Assert.True(PlayerData.instance.noAds);

        Buy(29);
        // Packs 29 and 28 each set a PlayerPrefs flag keyed by the current year, and pack 29 also
        // adds one motor life.
        Assert.Equal(1, PlayerPrefs.GetInt("LiuyiYear" + DateTime.Now.Year));
        Assert.Equal(1, PlayerData.instance.addMotorLife);
        Buy(28);
        Assert.Equal(1, PlayerPrefs.GetInt("MarryChristmasYear" + DateTime.Now.Year));

        // After Restart, bikes 5, 6 and 7 from these purchases must still be owned.
        Restart();
        foreach (int bike in new[] { 5, 6, 7 })
        {
            Assert.NotNull(PlayerData.instance.GetBoughtVehicle(bike));
        }
    }

    [Fact]
    public void PaidSpecialPacksFollowTotalConsumeAndLendBike10ADayMore()
    {
        Boot();
        Sdk.PayAnswer = "1";
        PlayerData data = PlayerData.instance;
        // The special offer moves along ids 25, 26 and 27 as each is bought. Pack 25 grants bike
        // 10, starts its lend timer and clears the pending offer.
        Assert.Equal(25, IapManager.instance.GetSpecailIapInfo().id);
        Buy(25);
        Assert.NotNull(data.GetBoughtVehicle(10));
        Assert.True(data.useSpecialPackageBikeKey);
        Assert.False(data.haveSpecailPackage);
        Assert.Equal("苍狼", Txt("ShowBike/txtBikeName"));
        DateTime lent = data.useSpecialPackageBikeTimeKey;
        Assert.Equal(26, IapManager.instance.GetSpecailIapInfo().id);
        Buy(26);
        // Pack 26 pushes the lend end time forward by exactly one day.
        Assert.Equal(lent.AddDays(1), data.useSpecialPackageBikeTimeKey);
        Assert.Equal(27, IapManager.instance.GetSpecailIapInfo().id);
    }

    [Fact]
    public void PaidRecommendAndGoldPackagesCloseTheirWindows()
    {
        Boot();
        Sdk.PayAnswer = "1";
        ClientCore.TSingleton<ClientCore.UIManagerT>.Singleton.ShowWindow("RecommenIapPanel");
        Step();
        Assert.Equal("30000", Txt("RecommenIapPanel/txtCoin"));
        Tap("RecommenIapPanel/btnBuy");
        Assert.Null(Window<IapRecommend>("RecommenIapPanel"));
        // A successful recommend buy closes its panel and clears both recommend flags.
        Assert.False(PlayerData.instance.canBuyGold11 || PlayerData.instance.isRecommontBuy);

        // goldPackageIap is set first so that the gold package panel can be opened.
        PlayerData.instance.goldPackageIap = true;
        MainPanel.instance.OpenGoldPakcageIapPanel();
        Step();
        Tap("GoldPackageIapPanel/btnBuy");
        Assert.Null(Window<IapGoldPackage>("GoldPackageIapPanel"));
        Assert.False(PlayerData.instance.goldPackageIap || PlayerData.instance.isGoldPackageBuy);
        // Buying the gold package sets goldPackageTime about a day ahead; the 23 to 25 hour range
        // covers the clock moving during the test.
        Assert.InRange((PlayerData.instance.goldPackageTime - DateTime.Now).TotalHours, 23, 25);

        // Clearing PayAnswer brings back the failure path, so Buy(1) shows the failure text.
        Sdk.PayAnswer = null;
        Buy(1);
        Assert.Equal("购买失败", Txt("PayBackWindowPanel/txtPayFail"));
    }

    [Fact]
    public void PaidGarageBuysFinishTheGloveTheLockedBikeAndTheLockedMode()
    {
        Boot();
        Sdk.PayAnswer = "1";
        UIController.instance.OpenGaragePanelT();
        Step();
        GaragePanel.instance.OnClickBtnGlove();
        // The glove is paid through the pay path, so gold stays at 1000 while glove 2 becomes
        // owned and equipped.
        GloveInfos.instance.OnClickGlove(2);
        Step();
        Assert.NotNull(PlayerData.instance.GetBoughtGlove(2));
        Assert.Equal(2, PlayerData.instance.curUseGlove);
        Assert.Equal(1000, PlayerData.instance.gold);

        PlayerData.instance.gold = 20000;
        GaragePanel.instance.Refresh(2);
        GaragePanel.instance.OnBuy();
        Step();
        Assert.NotNull(PlayerData.instance.GetBoughtVehicle(2));
        // Buying bike 2 with 20000 gold leaves 5000 and uses no motor key.
        Assert.Equal(5000, PlayerData.instance.gold);
        Assert.Equal(0, PlayerData.instance.unlockMotorKey);

        GaragePanel.instance.BackToMain();
        Step();
        MainPanel.instance.OpenSpecailLevelModel();
        Step(30);
        ShowSpecailLevelModel.instance.OnUnLock(2);
        Step();
        Assert.True(PlayerData.instance.IsUnlockSpecilMark(13));
        // Gold is still 5000 after unlocking special level 2, which marks special mark 13.
        Assert.Equal(5000 + 20000 - 20000, PlayerData.instance.gold);
    }

    [Fact]
    public void RedeemedCodeGrantsWithoutThePayBackWindow()
    {
        Boot();
        // A redeem answer of "37" grants bike 7 through the code path. No payback window opens,
        // the callback flag is false and the result shows in UseRedemptionCodeBack.
        Sdk.RedeemAnswer = "37";
        AdManager.instance.curAd.UseRedemptionCode("gift");
        Step();
        Assert.NotNull(PlayerData.instance.GetBoughtVehicle(7));
        Assert.Null(Window<UICommonWnd>("PayBackWindowPanel"));
        Assert.False(PlayerData.instance.isUseRedemptionCodeCallbackSucc);
        Assert.Equal("兑换成功!", Window<UseRedemptionCodeBack>("UseRedemptionCodeBack").txt_mes.text);
    }

    [Fact]
    public void NoviceOfferCountsDownAndClosingReportsAndShowsAnInterstitialUnlessNoAds()
    {
        Boot();
        MainPanel.instance.OpenNoviceIapPanel();
        Step();
        Assert.Equal("￥ 7|￥ 20", Txt("NoviceIapPanel/txtPrice") + "|" + Txt("NoviceIapPanel/txtoldPrice"));
        // The timer's leading field is hours left, between 47 and 48 on a fresh offer.
        Assert.InRange(int.Parse(Txt("NoviceIapPanel/textTime").Split(':')[0]), 47, 48);
        Tap("NoviceIapPanel/btnClose");
        // Closing logs a Package Close event and shows the main interstitial.
        Assert.Equal("Close", Event("Package")["OpenORClose"]);
        Assert.Contains("ShowInterstitial:main", Sdk.Events);

        PlayerData.instance.noAds = true;
        // Events are cleared so that the earlier interstitial cannot satisfy the check below.
        Sdk.Events.Clear();
        MainPanel.instance.OpenNoviceIapPanel();
        Step();
        Tap("NoviceIapPanel/btnClose");
        Assert.DoesNotContain("ShowInterstitial:main", Sdk.Events);
    }

    [Fact]
    public void SpecialOfferOpensWhenDueGetsADayWhenOpenedExpiredAndClosesAtTheEnd()
    {
        Boot();
        PlayerData data = PlayerData.instance;
        // A special-offer time one hour in the past makes the offer open by itself within ten
        // frames, with about a day shown on the main panel timer.
        data.specailPackageTime = DateTime.Now.AddHours(-1);
        Step(10);
        Assert.True(data.haveSpecailPackage);
        Assert.Equal("50000", Txt("SpecialIapPanel/txtCoin"));
        Assert.InRange(int.Parse(Txt("MainPanel/txtSpecialTime").Split(':')[0]), 23, 24);
        Tap("SpecialIapPanel/btnClose");
        Assert.Equal(UIControlState.Main, UIController.controlState);

        data.showSpecialIapIcon = false;
        // Opening manually while the offer is a day expired and its icon is hidden resets the end
        // time to about 24 hours ahead.
        data.specailPackageTime = DateTime.Now.AddDays(-1);
        MainPanel.instance.OpenSpecialIapPanel();
        Step();
        Assert.InRange((data.specailPackageTime - DateTime.Now).TotalHours, 23, 25);
        Assert.NotNull(Window<UISpeciaIapPanel>("SpecialIapPanel"));

        // Expiry while the panel is open closes it, clears the offer and moves the end time 23 to
        // 61 hours ahead.
        data.specailPackageTime = DateTime.Now.AddHours(-1);
        Step();
        Assert.Null(Window<UISpeciaIapPanel>("SpecialIapPanel"));
        Assert.False(data.haveSpecailPackage);
        Assert.Equal(UIControlState.Main, UIController.controlState);
        Assert.InRange((data.specailPackageTime - DateTime.Now).TotalHours, 23, 61);
    }

    [Fact]
    public void ChristmasAndLiuyiOffersFollowTodaysDate()
    {
        Boot();
        PlayerData.instance.newBie = false;
        PlayerData.instance.newBieBuyMotor = false;
        DateTime now = DateTime.Now;
        MainPanel.instance.OpenChristmasPanel();
        MainPanel.instance.OpenLiuYiPanel();
        Step();
        // The Christmas offer is live from December 19 to 25 and Liuyi from June 1 to 3. An offer
        // that cannot open stores 1 under its Player_Close key.
        bool christmas = now.Month == 12 && now.Day >= 19 && now.Day <= 25, liuyi = now.Month == 6 && now.Day <= 3;
        Assert.Equal(christmas, Window<UIChristmasPanel>("ChristmasPanellIapPanel") != null);
        Assert.Equal(liuyi, Window<UILiuYiIapPanel>("LiyiIapPanel") != null);
        Assert.Equal(new[] { christmas ? 0 : 1, liuyi ? 0 : 1 },
            new[] { PlayerPrefs.GetInt("Player_Close_PackageID_28"), PlayerPrefs.GetInt("Player_Close_PackageID_29") });
        if (christmas)
        {
            // The timer must count down to midnight of December 26, with one hour of slack for
            // rounding.
            double hours = (new DateTime(now.Year, 12, 26) - DateTime.Now).TotalHours;
            Assert.InRange(int.Parse(Txt("ChristmasPanellIapPanel/txtTime").Split(':')[0]), (int)hours - 1, (int)hours);
        }
    }

    [Fact]
    public void GoldPackageIsSizedByTheGoldTheNextBikeNeeds()
    {
        Boot();
        PlayerData data = PlayerData.instance;
        Assert.Equal(17, IapManager.instance.GetGoldPackageIapInfo().id);
        data.gold = 0;
        // expect is indexed by bike - 1 and 0 means the value is not checked. For example, after
        // buying bike 7 the package must be 18, after bike 9 it is 19, after bike 12 it is 20, and
        // after bike 13 it is 17 again.
        int[] expect = { 0, 0, 0, 0, 0, 0, 18, 0, 19, 0, 0, 20, 17 };
        for (int bike = 2; bike <= 13; bike++)
        {
            data.Buy(VehicleManager.instance.GetVehicleInfo(bike));
            if (expect[bike - 1] != 0)
            {
                Assert.Equal(expect[bike - 1], IapManager.instance.GetGoldPackageIapInfo().id);
            }
        }
        MainPanel.instance.OpenGoldPakcageIapPanel();
        Step();
        // With every bike through 13 bought, the package panel shows 112500 coins.
        Assert.Equal("112500", Txt("GoldPackageIapPanel/txtCoin"));
    }

    [Fact]
    public void PackageEventsCountSystemOpensPlayerOpensAndClosesApart()
    {
        Boot();
        // Calls from the system are counted as type System, so two calls give Count 2.
        IapManager.instance.GAPackage(21, "Open");
        IapManager.instance.GAPackage(21, "Open");
        Assert.Equal("2", Event("Package")["Count"]);
        Assert.Equal("System", Event("Package")["Type"]);
        MainPanel.instance.OpenNoviceIapPanel();
        Step();
        // Opening by the player starts its own count at 1, and closing keeps a separate count,
        // also 1.
        Assert.Equal("1", Event("Package")["Count"]);
        Tap("NoviceIapPanel/btnClose");
        Assert.Equal("1", Event("Package")["Count"]);
        // The four PlayerPrefs counters keep these counts apart per package id, and no failure was
        // recorded for 21.
        Assert.Equal(new[] { 2, 1, 1, 0 }, new[] { PlayerPrefs.GetInt("System_Open_PackageID_21"), PlayerPrefs.GetInt("Player_Open_PackageID_21"),
            PlayerPrefs.GetInt("Player_Close_PackageID_21"), PlayerPrefs.GetInt("Fail_IapID_21") });
    }
}
