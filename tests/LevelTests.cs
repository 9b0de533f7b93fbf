/*
 * Plays levels and checks the results screen. Show receives a round's outcome and figures, and the
 * tests read the texts, PlayerData and the SDK's recorded Events that it produces. Play boots a
 * player past the tutorial and loads a career group. Load loads any level and runs 0.2 seconds so
 * that HUD.instance.settlement belongs to the new level, which is why the tests fetch it again
 * after each load. Payouts, offers and windows that come later appear only after EngineLoop.Run,
 * so checks before and after a run tell immediate effects from delayed ones. Random.InitState
 * fixes the rolls behind chance-based offers and ads.
 */
using System;
using System.Reflection;
using ClientCore;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

public class LevelTests : GameTest
{
    static PlayerData Data { get { return PlayerData.instance; } }

    // A player past the tutorial plays a career level; the results panel of the level screen.
    UISettlement Play(int group)
    {
        // Here newBie is cleared after the boot and before the level loads.
        Boot();
        Data.newBie = false;
        return Load(LevelManager.instance.GetLevelFromGroup(group));
    }

    static UISettlement Load(LevelInfo info)
    {
        // The 0.2 seconds let the level's HUD and its settlement panel come into being.
        LevelManager.instance.LoadLevel(info);
        EngineLoop.Run(0.2f);
        return HUD.instance.settlement;
    }

    static SpecialLevelModelInfo Special(int group)
    {
        // Finds the special mode in the Cfg/SpecialLevelModel table by its group number.
        return Utils.LoadXML<SpecialLevelModelInfo>("Cfg/SpecialLevelModel").Find(m => m.group == group);
    }

    static bool Shown(string window)
    {
        return TSingleton<UIManagerT>.Singleton.GetWindowActive(window);
    }

    static UITryBikeFreeWnd TryBike(TryFreeBkeState state)
    {
        // Opens the free-bike window and fills it with fixed texts, 2 and the given state, so one
        // helper covers both the give-up and the buy flow.
        UITryBikeFreeWnd w = TSingleton<UIManagerT>.Singleton.ShowWindow("TryBikeFreeWindowPanel").GetGameObject().GetComponent<UITryBikeFreeWnd>();
        w.ShowCar("t", "m", "b", 2, state);
        return w;
    }

    [Fact]
    public void CareerWinPaysFirstClearExperienceAndLevelUp()
    {
        // curLevel 5 makes group 5 the frontier, so winning it advances the level and pays the
        // first-clear prize.
        Data.curLevel = 5;
        UISettlement s = Play(5);
        s.Show(true, 0, 3.456f, 60, 12, 4, 2, 2000);
        // stats from the coefficients 20/15/10/12 on 3.46 km; group 5's first clear 2000 gold and 1 diamond
        Assert.Equal("69", s.txtDisGold.text);
        // 3.456 km × 20 = 69.12, which shows as 69.
        Assert.Equal("2313", s.txtTotalGold.text);
        // Starting gold is 1000, so 1000 + 2313 = 3313. The 800 experience brings a level-up.
        Assert.Equal(3313, Data.gold);
        Assert.Equal(1, Data.diamond);
        Assert.Equal(800, Data.playerExp);
        Assert.Equal(6, Data.curLevel);
        Assert.Contains("OnEvent:PlayerInfo", Sdk.Events);
        // After 2.5 seconds the level-up payout has not arrived. One more second shows it: 2000
        // gold (3313 → 5313) and 2 diamonds (1 → 3).
        EngineLoop.Run(2.5f);
        Assert.Equal(3313, Data.gold);
        EngineLoop.Run(1f);
        Assert.Equal("2000", s.txtLevelupGold.text);
        Assert.Equal(5313, Data.gold);
        Assert.Equal(3, Data.diamond);
        // Closing the level-up panel shows the bike that matches the new experience.
        s.HideLevelUPPanel();
        Assert.Equal(VehicleManager.instance.GetVehicleInfoWithPlayerExp().name, Window<UIShowBikeWnd>("ShowBike").txtBikeName.text);
    }

    [Fact]
    public void FailureStreakBringsNoviceOfferUpgradeGuideAndFreeBike()
    {
        UISettlement s = Play(1);
        // A loss marks the mission failed and offers a skip for 1250 gold. After the delay, the
        // first failure brings the novice offer.
        s.Show(false, 0, 1.2f, 30, 3, 1, 0, 300);
        Assert.Equal("×", s.txtMission.text);
        Assert.Equal("1250", s.txtSkipGold.text);
        EngineLoop.Run(3.1f);
        Assert.True(Shown("NoviceIapPanel"));
        Assert.True(Data.firstOnLevelFailed);
        // Failing the same level again makes two failures and shows the upgrade guide.
        s = Load(LevelManager.instance.curLevel);
        s.Show(false, 0, 1.2f);
        EngineLoop.Run(3.1f);
        Assert.Equal(2, Data.totalLevelFailedCount);
        Assert.True(s.guideUpObj.activeSelf);
        // another group starts the count again; from group 10 the second failure offers a free bike at 15%
        Data.Buy(VehicleManager.instance.GetVehicleInfo(1));
        s = Load(LevelManager.instance.GetLevelFromGroup(12));
        s.Show(false, 0, 1f);
        Assert.Equal(1, Data.totalLevelFailedCount);
        // The seed makes the 15% roll come out as an offer; the window then offers bike 2 with its
        // exit showing.
        UnityEngine.Random.InitState(14);
        s.Show(false, 0, 1f);
        EngineLoop.Run(3.1f);
        UITryBikeFreeWnd w = Window<UITryBikeFreeWnd>("TryBikeFreeWindowPanel");
        Assert.Equal(VehicleManager.instance.GetVehicleInfo(2).name, w.txtname.text);
        Assert.True(w.objExit.activeSelf);
    }

    [Fact]
    public void PromotionIsOfferedAtHalfChanceOnceTheBikeWasUpgraded()
    {
        UISettlement s = Play(2);
        // Both flags are set before the first failure, and the seeded second and third failures
        // decide the offer.
        Data.firstOnLevelFailed = true;
        Data.haveUpBikeAttribute = true;
        s.Show(false, 0, 1f);
        UnityEngine.Random.InitState(0); // 72: no offer
        s.Show(false, 0, 1f);
        UnityEngine.Random.InitState(1); // 24: the offer
        s.Show(false, 0, 1f);
        EngineLoop.Run(3.1f);
        // The promotion takes the place of the upgrade guide.
        Assert.True(Shown("RecommenIapPanel"));
        Assert.False(s.guideUpObj.activeSelf);
    }

    [Fact]
    public void EndlessAndTimeTrialKeepRecordsPayDoubleAndAddNightOrDuskBonus()
    {
        Play(1);
        UISettlement s = Load(Special(113));
        s.Show(false, 0, 2.5f, 60, 10, 5, 3, 0);
        // (50 + 150 + 50 + 36) x 2 = 572, at night x1.2 rounded up
        Assert.Equal("300", s.txtOverGold.text);
        // 572 × 1.2 = 686.4, which rounds up to 687. The endless run pays at once (1000 → 1687)
        // and leaves curLevel where it was.
        Assert.Equal("687", s.txtTotalGold.text);
        Assert.Equal("×1.2", s.txt_reward.text);
        Assert.True(s.newRecord.gameObject.activeSelf);
        // 2.5 km becomes bestDistance, so the same distance on the next run is no record.
        Assert.Equal(2.5f, Data.bestDistance);
        Assert.Equal(1687, Data.gold);
        Assert.Equal(1, Data.curLevel);
        s = Load(Special(113));
        s.Show(false, 0, 2.5f);
        Assert.False(s.newRecord.gameObject.activeSelf);
        // time trial: an equal distance is a record; a bought double coin doubles the dusk multiplier
        Data.timetrialBestDistance = 2f;
        Data.haveBuyDoubleCoin = true;
        s = Load(Special(112));
        // Gold is taken before Show because the payout is checked only after four seconds.
        int gold = Data.gold;
        s.Show(false, 0, 2f);
        Assert.True(s.newRecord.gameObject.activeSelf);
        EngineLoop.Run(4f);
        // 176 = 80 × 2.2, the dusk 1.1 doubled.
        Assert.Equal("×2.2", s.txt_reward.text);
        Assert.Equal("176", s.txtTotalGold.text);
        Assert.Equal(gold + 176, Data.gold);
    }

    [Fact]
    public void MultiplayerResultsGoToMultiSettlement()
    {
        Play(1);
        UISettlement s = Load(Special(101));
        // Group 101 is multiplayer. Its panel shows instead, 800 is added to gold (1000 → 1800),
        // no experience is given and the single-player total stays empty.
        s.Show(true, 800, 4f, 90, 7, 0, 0, 1500);
        MultiSettlement m = s.multiContent.GetComponent<MultiSettlement>();
        Assert.True(m.gameObject.activeSelf);
        Assert.Equal("胜利", m.txtResult.text);
        Assert.Equal("4 千米", m.txtDistance.text);
        Assert.Equal(1800, Data.gold);
        Assert.Equal(0, Data.playerExp);
        Assert.Equal("", s.txtTotalGold.text);
    }

    [Fact]
    public void LuckyTaskPaysItsPrizeMultipliesAndEnds()
    {
        UISettlement s = Play(2);
        Data.onLuckyTask = true;
        Data.luckyMultiple = 3;
        // A lucky task with multiple 3: the win first pays 720, including the 700 prize (1000 →
        // 1720), and Next stays disabled.
        s.Show(true, 0, 1f);
        Assert.Equal("700", s.txtMissionGold.text);
        Assert.Equal(1720, Data.gold);
        Assert.False(s.nextWin.GetComponent<MultiImageButton>().interactable);
        Assert.Equal(1, Data.curLevel);
        // After four seconds the total is 720 × 3 = 2160 and gold is 1000 + 2160 = 3160. Next is
        // enabled, and the task ends with its next time more than three hours away.
        EngineLoop.Run(4f);
        Assert.Equal("×3", s.txt_reward.text);
        Assert.Equal("2160", s.txtTotalGold.text);
        Assert.Equal(3160, Data.gold);
        Assert.True(s.nextWin.GetComponent<MultiImageButton>().interactable);
        Assert.False(Data.onLuckyTask);
        Assert.Equal(1, Data.luckyMultiple);
        Assert.True(Data.luckyTaskTime > DateTime.UtcNow.AddHours(3));
    }

    [Fact]
    public void InterstitialRatePromptAndDoubleAwardAfterThreePasses()
    {
        UISettlement s = Play(5);
        UnityEngine.Random.InitState(1); // 2: no ad on a win (20%), an ad on a loss (50%)
        s.Show(true, 0, 1f);
        Assert.DoesNotContain("ShowInterstitial:success", Sdk.Events);
        UnityEngine.Random.InitState(1);
        s.Show(false, 0, 1f);
        // With the same seed a loss shows an interstitial, which the SDK reports as failed. After
        // the delay the rate prompt appears; rating clears canRate and opens the market.
        Assert.Contains("ShowInterstitial:failed", Sdk.Events);
        EngineLoop.Run(3.1f);
        Assert.True(HUD.instance.ratePanel.activeSelf);
        HUD.instance.OnRate();
        Assert.False(Data.canRate);
        Assert.Contains("GotoMarket", Sdk.Events);
        // the third pass in a row beyond group 10 withholds the gold for the double-award window
        s = Load(LevelManager.instance.GetLevelFromGroup(12));
        // Two passes are already counted, so this win is the third in a row.
        Data.continuousPassLevelCount = 2;
        int gold = Data.gold;
        s.Show(true, 0, 1f);
        // No gold has been paid yet. Confirming the double-award window pays twice the total and
        // closes the window.
        Assert.Equal(gold, Data.gold);
        EngineLoop.Run(3.1f);
        Window<UICommonWnd>("DoubleAwardWindowPanel").OnDoSth();
        Assert.Equal(gold + 2 * s.totalGold, Data.gold);
        Assert.False(Shown("DoubleAwardWindowPanel"));
    }

    [Fact]
    public void ProgressStopsAtSixtyAndTrackingEventsGoOnce()
    {
        UISettlement s = Play(3);
        // Two losses at group 3 send this tracking event only once.
        s.Show(false, 0, 1f);
        s.Show(false, 0, 1f);
        Assert.Single(Sdk.Events.FindAll(e => e == "TrackEvent:c8ejdo"));
        // With the first start pushed two days back, two wins at group 60 leave curLevel at 60 and
        // send the other event once.
        PlayerPrefs.SetFloat(PlayerData.FIRST_START_TIME_KEY, DateTime.UtcNow.AddDays(-2).ToFileTimeUtc());
        Data.curLevel = 60;
        s = Load(LevelManager.instance.GetLevelFromGroup(60));
        s.Show(true, 0, 1f);
        s.Show(true, 0, 1f);
        Assert.Equal(60, Data.curLevel);
        Assert.Single(Sdk.Events.FindAll(e => e == "TrackEvent:dtrf9v"));
        // a replay of an older level neither advances nor pays the first-clear prize
        s = Load(LevelManager.instance.GetLevelFromGroup(3));
        s.Show(true, 0, 1f);
        Assert.Equal("0", s.txtMissionGold.text);
        Assert.Equal(60, Data.curLevel);
    }

    [Fact]
    public void SkipWithDiamondsGoldOrThePackBought()
    {
        UISettlement s = Play(1);
        // After a loss, SkipLevel spends the one diamond, loads group 2 and advances curLevel.
        s.Show(false, 0, 1f);
        Data.diamond = 1;
        s.SkipLevel();
        EngineLoop.Run(0.2f);
        Assert.Equal(0, Data.diamond);
        Assert.Equal(2, LevelManager.instance.curLevel.group);
        Assert.Equal(2, Data.curLevel);
        s = HUD.instance.settlement;
        // GoldSkipLevel takes exactly the 1250 shown for a skip, leaving 0, and moves on to group
        // 3.
        Data.gold = 1250;
        s.GoldSkipLevel();
        EngineLoop.Run(0.2f);
        Assert.Equal(0, Data.gold);
        Assert.Equal(3, Data.curLevel);
        // short of gold, the gold pack is bought and the skip goes on from the pay-back window
        s = HUD.instance.settlement;
        s.GoldSkipLevel();
        Assert.False(Data.skipBuyingGold); // a failed payment ends the skip purchase
        // Under this answer the gold purchase stays pending as skipBuyingGold until the pay-back
        // window is confirmed. Confirming it finishes the skip to group 4 and clears the flag.
        Sdk.PayAnswer = "0";
        s.GoldSkipLevel();
        Assert.True(Data.skipBuyingGold);
        Window<UICommonWnd>("PayBackWindowPanel").OnDoSth();
        EngineLoop.Run(0.2f);
        Assert.Equal(4, LevelManager.instance.curLevel.group);
        Assert.False(Data.skipBuyingGold);
    }

    [Fact]
    public void NextRetryAndLeavingTheResults()
    {
        UISettlement s = Play(1);
        // Two wins, each followed by Next, reach group 3 with one successful interstitial.
        s.Show(true, 0, 1f);
        s.GoToNextLevel();
        EngineLoop.Run(0.2f);
        HUD.instance.settlement.Show(true, 0, 1f);
        HUD.instance.settlement.GoToNextLevel();
        EngineLoop.Run(0.2f);
        Assert.Equal(3, LevelManager.instance.curLevel.group);
        Assert.Single(Sdk.Events.FindAll(e => e == "ShowInterstitial:success"));
        // Of three losses in a row, only the third shows the restart-fail button, with FailedCount
        // at 3 or more. Reset replays the level each time, and the three bring one main
        // interstitial.
        for (int i = 0; i < 3; i++)
        {
            HUD.instance.settlement.Show(false, 0, 1f);
            Assert.Equal(i == 2, HUD.instance.settlement.restartFail.gameObject.activeSelf && PlayerPrefs.GetInt("FailedCount") >= 3);
            HUD.instance.settlement.Reset();
            EngineLoop.Run(0.2f);
        }
        Assert.Single(Sdk.Events.FindAll(e => e == "ShowInterstitial:main"));
        // GuideToGarage marks the upgrade guide and switches to the garage. After Play,
        // OnGuideLucky goes back to the StartGarage scene.
        HUD.instance.settlement.GuideToGarage();
        EngineLoop.Run(0.5f);
        Assert.True(Data.guideToUpAttribute);
        Assert.Equal(UIControlState.Garage, UIController.controlState);
        Assert.Contains("TrackEventOne:0garage", Sdk.Events);
        UIController.instance.OnClickPlay();
        EngineLoop.Run(0.2f);
        HUD.instance.settlement.OnGuideLucky();
        EngineLoop.Run(0.5f);
        Assert.True(Data.guideLuckyToMain);
        Assert.Equal("StartGarage", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TryFreeBikeWindowGiveUpTryAndBuy()
    {
        // Group 12, with bike 1 owned and two failures. VideoResult -1 makes the video fail, so
        // giving up resets the count and closes the window.
        Play(12);
        Data.Buy(VehicleManager.instance.GetVehicleInfo(1));
        Data.totalLevelFailedCount = 2;
        Sdk.VideoResult = -1;
        TryBike(TryFreeBkeState.GiveUp).OnSure();
        Assert.Equal(0, Data.totalLevelFailedCount);
        Assert.False(Shown("TryBikeFreeWindowPanel"));
        // With a successful video, the first OnSure hides the exit and the second rides the free
        // bike on a reload of group 12.
        Sdk.VideoResult = 1;
        UITryBikeFreeWnd w = TryBike(TryFreeBkeState.GiveUp);
        w.OnSure();
        Assert.False(w.objExit.activeSelf);
        w.OnSure();
        EngineLoop.Run(0.2f);
        Assert.True(Data.UseFreeBike);
        Assert.False(Shown("TryBikeFreeWindowPanel"));
        Assert.Equal(12, LevelManager.instance.curLevel.group);
        // In the buy state one frame starts a countdown from 00:59 and shows IAP 32's price. Exit
        // first shows a closing hint, and OnSure pays IAP 32.
        w = TryBike(TryFreeBkeState.Buy);
        EngineLoop.Step();
        Assert.Equal("倒计时 : 00:59", w.txttime.text);
        Assert.Equal("￥ " + IapManager.instance.GetIapInfoFromID(32).price, w.txtprice.text);
        w.OnExit();
        Assert.True(w.objBuyCloseHit.activeSelf);
        w.OnSure();
        Assert.Contains("Pay:32", Sdk.Events);
        // the failed payment reopens the offer; once it is closed a later failed payment has none to reopen
        Window<UICommonWnd>("PayBackWindowPanel").OnDoSth();
        // Closing the reopened offer resets the failure count. A later failed payment from
        // SkipLevel shows only the pay-back window.
        Data.totalLevelFailedCount = 2;
        Window<UITryBikeFreeWnd>("TryBikeFreeWindowPanel").OnClose();
        Assert.Equal(0, Data.totalLevelFailedCount);
        HUD.instance.settlement.SkipLevel();
        Assert.True(Shown("PayBackWindowPanel"));
        w = TryBike(TryFreeBkeState.Buy);
        Data.totalLevelFailedCount = 2;
        // Setting the private endTime to now lets the next frame see the countdown run out, which
        // hides the window and resets the count.
        typeof(UITryBikeFreeWnd).GetField("endTime", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(w, DateTime.Now);
        EngineLoop.Step();
        Assert.False(w.gameObject.activeSelf);
        Assert.Equal(0, Data.totalLevelFailedCount);
    }

    [Fact]
    public void ShowBikeOpensTheGarageOnTheBike()
    {
        Play(1);
        // From a level, OpenGarage takes half a second to select bike 3 and show the garage. With
        // the garage already open, one frame switches it to bike 4 and closes the window. The sale
        // text depends on ShowCar's second argument.
        UIShowBikeWnd w = TSingleton<UIManagerT>.Singleton.ShowWindow("ShowBike").GetGameObject().GetComponent<UIShowBikeWnd>();
        w.ShowCar(3, false);
        Assert.Equal(VehicleManager.instance.GetVehicleInfo(3).name, w.txtBikeName.text);
        Assert.Equal(Language.instance.GetText(94), w.txtSale.text);
        w.OpenGarage();
        EngineLoop.Run(0.5f);
        Assert.Equal(3, Data.curUseVehicle);
        Assert.True(UIController.instance.garage.activeSelf);
        w = TSingleton<UIManagerT>.Singleton.ShowWindow("ShowBike").GetGameObject().GetComponent<UIShowBikeWnd>();
        UIController.instance.OpenGaragePanelT();
        w.ShowCar(4, true);
        Assert.Equal(Language.instance.GetText(72), w.txtSale.text);
        w.OpenGarage();
        EngineLoop.Step();
        Assert.Equal(4, Data.curUseVehicle);
        Assert.Equal(4, GaragePanel.instance._curId);
        Assert.False(Shown("ShowBike"));
    }

    [Fact]
    public void CommonWindowVariantsAndRedemptionAnswer()
    {
        Boot();
        bool sure = false, closed = false;
        UICommonWnd w = TSingleton<UIManagerT>.Singleton.ShowWindow("CommonWindowPanel").GetGameObject().GetComponent<UICommonWnd>();
        // Shows text 57; confirming runs the callback and closes the window.
        w.Show(57, delegate { sure = true; });
        Assert.Equal(Language.instance.GetText(57), w.txtPaySucss.text);
        w.OnDoSth();
        Assert.True(sure);
        Assert.False(Shown("CommonWindowPanel"));
        w = TSingleton<UIManagerT>.Singleton.ShowWindow("BuyCarNeedGoldWindowPanel").GetGameObject().GetComponent<UICommonWnd>();
        // With no confirm callback, confirming the need-gold window leaves it open, and Exit runs
        // the close callback.
        w.ShowBuyCarNeedGold("500 金币", null, delegate { closed = true; });
        Assert.Equal("解锁", w.txtBtn.text);
        Assert.True(w.objBuyCar.activeSelf && !w.objBuyGold.activeSelf);
        w.OnDoSth();
        Assert.True(Shown("BuyCarNeedGoldWindowPanel"));
        w.OnExit();
        Assert.True(closed);
        w = TSingleton<UIManagerT>.Singleton.ShowWindow("PayBackWindowPanel").GetGameObject().GetComponent<UICommonWnd>();
        // ShowPayBack(false) shows the failure text and hides the success text.
        w.ShowPayBack(false, null);
        Assert.True(w.txtPayFail.gameObject.activeSelf && !w.txtPaySucss.gameObject.activeSelf);
        w.OnClose();
        // With no answer set the code is refused. With RedeemAnswer "1" it succeeds and adds IAP
        // 1's gold to the starting 1000, without a pay-back window.
        AdManager.instance.curAd.UseRedemptionCode("abc");
        Assert.Equal("兑换码无效!", Window<UseRedemptionCodeBack>("UseRedemptionCodeBack").txt_mes.text);
        Sdk.RedeemAnswer = "1";
        AdManager.instance.curAd.UseRedemptionCode("abc");
        Assert.Equal("兑换成功!", Window<UseRedemptionCodeBack>("UseRedemptionCodeBack").txt_mes.text);
        Assert.Equal(1000 + IapManager.instance.GetIapInfoFromID(1).gold, Data.gold);
        Assert.False(Shown("PayBackWindowPanel"));
        Window<UseRedemptionCodeBack>("UseRedemptionCodeBack").OnClick();
        Assert.False(Shown("UseRedemptionCodeBack"));
    }

    [Fact]
    public void FirstRideTutorialFollowsTheBike()
    {
        Boot();
        // A fresh player who presses Play gets the first-ride tutorial.
        UIController.instance.OnClickPlay();
        EngineLoop.Run(0.2f);
        UINewBie nb = Window<UINewBie>("UINewBie");
        BikeControlEx bike = BikeControlEx.instance;
        bool ended = false;
        nb.onEnd += delegate { ended = true; };
        // Pressing Z starts step 1 with the right-hand hint. 7.5 seconds later step 2 shows its
        // message, and 2.1 seconds after that the message hides and tilt mode shows.
        Input.PressKey(KeyCode.Z);
        EngineLoop.Step();
        Assert.Equal(1, nb._step);
        Assert.True(nb.rightGO.activeSelf);
        EngineLoop.Run(7.5f);
        Assert.Equal(2, nb._step);
        Assert.Equal("干的漂亮!", nb.nicejobGo.text);
        EngineLoop.Run(2.1f);
        Assert.False(nb.nicejobGo.gameObject.activeSelf);
        Assert.True(HUD.instance.tiltMode.activeSelf);
        // Two SpeedUp calls move the tutorial to step 3 on the next frame.
        bike.SpeedUp();
        bike.SpeedUp();
        EngineLoop.Step();
        Assert.Equal(3, nb._step);
        // the car stands 30 ahead once the message fades; riding into it retries the braking step
        EngineLoop.Run(4.5f);
        Assert.Equal(4, nb._step);
        Assert.Equal("别灰心，再试一次！", nb.nicejobGo.text);
        // 2.1 seconds after the retry message, the tutorial is back at step 3.
        EngineLoop.Run(2.1f);
        Assert.Equal(3, nb._step);
        // Three SlowDown calls brake in time. The tutorial ends, passes on to the buy-bike guide,
        // hides tilt mode and turns on traffic.
        bike.SlowDown();
        bike.SlowDown();
        bike.SlowDown();
        EngineLoop.Step();
        Assert.True(ended);
        Assert.False(Data.newBie);
        Assert.True(Data.newBieBuyMotor);
        Assert.False(HUD.instance.tiltMode.activeSelf);
        Assert.False(Shown("UINewBie"));
        Assert.True(LevelManager.instance.traffic.activeSelf);
    }
}
