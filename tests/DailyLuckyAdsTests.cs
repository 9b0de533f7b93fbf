/*
 * Drives the daily-prize panel, the lucky wheel and the ad calls through taps and engine frames,
 * against a scripted Sdk that logs events and decides whether a video is ready and how it ends.
 * Tests seed the player's daily progress, boot, tap buttons found by scene path, advance time with
 * EngineLoop and read back both the data and the panels. Wheel outcomes are fixed by reseeding
 * UnityEngine.Random before each spin.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class DailyLuckyAdsTests : GameTest
{
    // A returning player (tutorial done) who took `taken` days, the last one `daysAgo` calendar days ago.
    static void Player(int taken, int daysAgo)
    {
        PlayerPrefs.SetInt(PlayerData.NEW_BIE_KEY, 0);
        PlayerData.instance.continueStartDay = taken;
        // Noon of that local day is twelve hours from either midnight, so the stored instant falls
        // clearly inside that calendar day.
        PlayerData.instance.lastTakeDailyTime = DateTime.Today.AddDays(-daysAgo).AddHours(12).ToUniversalTime();
    }

    void BootAs(int taken, int daysAgo)
    {
        // Seeding comes after Reset and before Boot so that the boot reads these values.
        Reset(dataPath);
        Player(taken, daysAgo);
        Boot();
    }

    static void Tap(string path)
    {
        // Click returns false for a button that is not interactable, enabled and active, so the
        // assert also checks the button is offered; the frame step lets the tap's effects run.
        Assert.True(GameObject.Find(path).GetComponent<Button>().Click());
        EngineLoop.Step();
    }

    static UIDailyItem[] Items()
    {
        // Items come in hierarchy order, so index 0 is day 1 and items[3] is the day 4 item.
        return Window<UIDailyPanel>("DailyPanel").itemsPanel.GetComponentsInChildren<UIDailyItem>();
    }

    // 0 taken, 1 takeable, 2 a later day, as the player sees the item.
    static int[] States()
    {
        return Items().Select(i => i.takenFlag.activeSelf ? 0 : i.btnTake.GetComponent<Button>().interactable ? 1 : 2).ToArray();
    }

    [Fact]
    public void DailyPanelDoublesGoldWithVideoCountsUpAndOffersNextDayTomorrow()
    {
        BootAs(1, 1);
        // the A key keeps the player's saved progress
        Input.PressKey(KeyCode.A);
        EngineLoop.Step();
        Assert.Equal(1, PlayerData.instance.continueStartDay);
        UIDailyItem[] items = Items();
        Assert.Equal(new[] { 0, 1, 2, 2, 2, 2, 2 }, States());
        Assert.Equal("第4天", items[3].txtHeader.text);
        Assert.Equal("3000", items[3].txtGold.text);
        Assert.Equal("5", items[3].txtDiamond.text);
        Assert.Same(items[2].vehicleSprites[3], items[2].bikeimg.sprite);

        Tap("DailyPanel/itemsPanel/Day2/btnTake");
        Tap("DoubleAwardWindowPanel/btnSure");
        Assert.Contains("ShowVideo:signin", Sdk.Events);
        Assert.Equal("TAKEDAILY", Sdk.EventData[Sdk.Events.IndexOf("OnEvent:PlayVideo")]["Temp"]);
        // Steps at most 200 frames until the reward lands. Gold goes from 1000 to 5000, so the
        // doubled day 2 adds 4000.
        for (int i = 0; i < 200 && PlayerData.instance.gold == 1000; i++) EngineLoop.Step();
        Assert.Equal(5000, PlayerData.instance.gold);
        // The coin label counts up rather than jumping, so it lags the payment; half a second
        // later it matches.
        Assert.NotEqual("5000", MainPanel.instance.txtCoin.text);
        EngineLoop.Run(0.5f);
        Assert.Equal("5000", MainPanel.instance.txtCoin.text);
        Assert.Null(Window<UIDailyPanel>("DailyPanel"));
        Assert.Equal(2, PlayerData.instance.continueStartDay);
        // haveDailyPrize turns from 1 to 2 once today's day is taken, and the gift button goes
        // gray.
        Assert.Equal(2, DailyPrizeManager.instance.haveDailyPrize);
        Assert.Equal(Color.gray, MainPanel.instance.giftBtn.GetComponent<Image>().color);

        PlayerData.instance.lastTakeDailyTime = DateTime.Today.AddDays(-1).AddHours(12).ToUniversalTime();
        Restart();
        Assert.Equal(new[] { 0, 0, 1, 2, 2, 2, 2 }, States());
    }

    [Fact]
    public void GoldDayPaysSingleGoldOnCloseOrFailedVideoAndGoldWithDiamondsWithoutVideo()
    {
        // (video ready, video result, button, gold, diamonds) for day 4: 3000 gold, 5 diamonds
        foreach (var (ready, result, button, gold, diamond) in new[] {
            (true, 1, "btnClose", 3000, 0), (true, -1, "btnSure", 3000, 0), (false, 1, null, 3000, 5) })
        {
            BootAs(3, 1);
            int gold0 = PlayerData.instance.gold, diamond0 = PlayerData.instance.diamond;
            Sdk.VideoReady = ready;
            Sdk.VideoResult = result;
            Tap("DailyPanel/itemsPanel/Day4/btnTake");
            Assert.Equal(ready, Window<UICommonWnd>("DoubleAwardWindowPanel") != null);
            if (button != null) Tap("DoubleAwardWindowPanel/" + button);
            // 2.5 s lets the payment and the count-up of the labels finish before the amounts are
            // read.
            EngineLoop.Run(2.5f);
            Assert.Equal(gold0 + gold, PlayerData.instance.gold);
            Assert.Equal(diamond0 + diamond, PlayerData.instance.diamond);
            Assert.Equal((diamond0 + diamond).ToString(), MainPanel.instance.txtDiamond.text);
            Assert.Equal(4, PlayerData.instance.continueStartDay);
        }
    }

    [Fact]
    public void CycleRestartsAfterAMissedDayOrTheSeventhAndADayIsTakenOncePerDay()
    {
        // CanTakeDailyPrize answers 0 for taken, 1 for due now and 2 for not yet, the same codes
        // States reads from the panel.
        DailyPrizeManager daily = DailyPrizeManager.instance;
        Assert.Equal(1, daily.haveDailyPrize);
        Assert.Equal(1, daily.CanTakeDailyPrize(1));
        // Three days taken but the last one two days ago means a day was missed. Day 1 is due
        // again and days 2 and 3 are not yet.
        Player(3, 2);
        Assert.Equal(new[] { 1, 2, 2 }, new[] { daily.CanTakeDailyPrize(1), daily.CanTakeDailyPrize(2), daily.CanTakeDailyPrize(3) });
        Player(7, 1);
        Assert.Equal(1, daily.CanTakeDailyPrize(1));
        // Day 7 taken today reads as taken, and haveDailyPrize is then 2.
        Player(7, 0);
        Assert.Equal(0, daily.CanTakeDailyPrize(7));
        Assert.Equal(2, daily.haveDailyPrize);
        // With day 2 already taken today, asking for day 3 changes nothing: the count stays 2 and
        // day 3 stays not yet.
        Player(2, 0);
        daily.TakeDailyPrize(3);
        Assert.Equal(2, PlayerData.instance.continueStartDay);
        Assert.Equal(2, daily.CanTakeDailyPrize(3));
    }

    [Fact]
    public void DayThreeBikeIsSavedShownAndTakenBackADayLater()
    {
        BootAs(2, 1);
        Tap("DailyPanel/itemsPanel/Day3/btnTake");
        Assert.Equal(VehicleManager.instance.GetVehicleInfo(4).name, Window<UIShowBikeWnd>("ShowBike").txtBikeName.text);
        Assert.Null(Window<UIDailyPanel>("DailyPanel"));
        Assert.Equal(3, PlayerData.instance.continueStartDay);
        PlayerData saved = new PlayerData();
        saved.Load();
        Assert.NotNull(saved.GetBoughtVehicle(4));

        // The bike take is set over 24 hours old and the last daily take to yesterday. Tapping
        // btnGarage then sends the bike back and puts the player on bike 1.
        PlayerData.instance.takeDailyBikeTime = DateTime.UtcNow.AddHours(-25);
        PlayerData.instance.lastTakeDailyTime = DateTime.Today.AddDays(-1).AddHours(12).ToUniversalTime();
        Tap("ShowBike/btnGarage");
        EngineLoop.Run(0.5f);
        Assert.Null(PlayerData.instance.GetBoughtVehicle(4));
        Assert.Equal(1, PlayerData.instance.curUseVehicle);
    }

    [Fact]
    public void BoughtDayThreeBikeAndDaySevenBikeStay()
    {
        foreach (int day in new[] { 3, 7 })
        {
            BootAs(day - 1, 1);
            Tap("DailyPanel/itemsPanel/Day" + day + "/btnTake");
            int bike = DailyPrizeManager.instance.GetItemWithID(day).gold;
            PlayerData.instance.buyDailyBike = day == 3;
            PlayerData.instance.takeDailyBikeTime = DateTime.UtcNow.AddHours(-25);
            PlayerData.instance.lastTakeDailyTime = DateTime.Today.AddDays(-1).AddHours(12).ToUniversalTime();
            Tap("ShowBike/btnGarage");
            EngineLoop.Run(0.5f);
            Assert.NotNull(PlayerData.instance.GetBoughtVehicle(bike));
            Assert.Equal(bike, PlayerData.instance.curUseVehicle);
        }
    }

    // Seeds Random so the wheel's next draw (1..100) falls in the band.
    static void Draw(Func<int, bool> band)
    {
        // Tries seeds 0, 1, 2 and on until Range(1, 101), whose int upper bound is excluded, lands
        // in the band. It then seeds again with that hit so the wheel's next draw repeats the
        // value.
        int s = 0;
        for (; ; s++)
        {
            UnityEngine.Random.InitState(s);
            if (band(UnityEngine.Random.Range(1, 101))) break;
        }
        UnityEngine.Random.InitState(s);
    }

    [Fact]
    public void LuckyWheelSpinsForFiveSecondsEasesToTheDrawnAngleAndPays()
    {
        BootAs(1, 0);
        MainPanel.instance.OpenLuckyPanel();
        EngineLoop.Step();
        LuckyTurnPanel wheel = Window<LuckyTurnPanel>("UILucky");
        Draw(n => n > 1 && n <= 20);
        Tap("UILucky/btnStart");
        Assert.Contains("ShowVideo:free", Sdk.Events);
        Assert.False(wheel.btnStart.gameObject.activeSelf);
        EngineLoop.Run(1f);
        Assert.NotEqual(0f, wheel.node.eulerAngles.z);
        // At 4.8 s the wheel is Prepared. By 5.1 s the five-second spin is over and it is End.
        EngineLoop.Run(3.8f);
        Assert.Equal(LuckyTurnPanel.State.Prepared, wheel.CurState);
        EngineLoop.Run(0.3f);
        Assert.Equal(LuckyTurnPanel.State.End, wheel.CurState);
        for (int i = 0; i < 1000 && wheel.CurState != LuckyTurnPanel.State.None; i++) EngineLoop.Step();
        Assert.Equal(90f, wheel.node.eulerAngles.z, 1f);
        // Gold is 1000 plus the band's 800. One of the three draws is used, leaving 2.
        Assert.Equal(1800, PlayerData.instance.gold);
        Assert.Equal(2, GameDataManager.IsHaveDrawCount());
        Assert.Null(Window<LuckyTurnPanel>("UILucky"));
        Assert.False(MainPanel.instance.backGround.isActive);
    }

    [Fact]
    public void EachWheelBandPaysItsRewardTheLastDrawWaitsForTomorrowAndNoVideoNoSpin()
    {
        BootAs(1, 0);
        PlayerPrefs.SetInt("DrawCount", 9);
        // draw band -> (gold, diamonds); a failed video (band 0) spins nothing
        var bands = new (int lo, int hi, int gold, int diamond)[] { (1, 20, 800, 0), (20, 41, 0, 2), (41, 70, 400, 0), (70, 100, 0, 1), (0, 1, 0, 0), (0, 0, 0, 0) };
        foreach (var b in bands)
        {
            int gold0 = PlayerData.instance.gold, diamond0 = PlayerData.instance.diamond, draws0 = GameDataManager.IsHaveDrawCount();
            Sdk.VideoResult = b.hi == 0 ? -1 : 1;
            MainPanel.instance.OpenLuckyPanel();
            EngineLoop.Step();
            // && binds before ||, so the filter is (lo < n <= hi) or hi is 0.
            Draw(n => n > b.lo && n <= b.hi || b.hi == 0);
            Tap("UILucky/btnStart");
            EngineLoop.Run(10f);
            Assert.Equal(gold0 + b.gold, PlayerData.instance.gold);
            Assert.Equal(diamond0 + b.diamond, PlayerData.instance.diamond);
            Assert.Equal(draws0 - (b.hi == 0 ? 0 : 1), GameDataManager.IsHaveDrawCount());
            // After a failed video the window stays open, which is why the last spin below can tap
            // btnStart without reopening it.
            Assert.Equal(b.hi != 0, Window<LuckyTurnPanel>("UILucky") == null);
        }
        // With one draw left, the spin that uses it sets luckyTaskTime to the next local midnight,
        // in UTC, within ten minutes.
        PlayerPrefs.SetInt("DrawCount", 1);
        Sdk.VideoResult = 1;
        Tap("UILucky/btnStart");
        EngineLoop.Run(10f);
        Assert.Equal(DateTime.Today.AddDays(1).ToUniversalTime(), PlayerData.instance.luckyTaskTime, TimeSpan.FromMinutes(10));
    }

    [Fact]
    public void AdCallsReachTheSdkVideosAnswerBothWaysAndRemovedAdsShowNoInterstitial()
    {
        Boot();
        Assert.Contains("StartLevel:Main", Sdk.Events);
        AdManager.instance.curAd.OnEvent("PlayVideo", new Dictionary<string, string> { { "Temp", "X" } });
        Assert.Equal("X", Sdk.EventData.Last()["Temp"]);
        Sdk.VideoReady = false;
        Assert.False(AdManager.instance.curAd.HasVideo("free"));

        List<string> answers = new List<string>();
        // A result of 1 calls the success callback and -1 the failure one, each with the result as
        // argument; both calls show the gift video.
        foreach (int result in new[] { 1, -1 })
        {
            Sdk.VideoResult = result;
            AdManager.instance.PlayLorroFenVideo(AdManager.ADDMONEY_TYPE, QiXunAd.PAGE_GIFT, s => answers.Add("ok" + s), f => answers.Add("fail" + f));
        }
        Assert.Equal(new[] { "ok1", "fail-1" }, answers);
        Assert.Equal(1500, PlayerData.instance.gold);
        Assert.Equal(2, Sdk.Events.Count(e => e == "ShowVideo:gift"));

        // With the first argument true no interstitial is shown; with false the main-page one is
        // shown and calls back.
        AdManager.instance.ShowInterstitial(true, "main", 0, 0, s => answers.Add("shown"));
        Assert.DoesNotContain("ShowInterstitial:main", Sdk.Events);
        AdManager.instance.ShowInterstitial(false, "main", 0, 0, s => answers.Add("shown"));
        Assert.Contains("ShowInterstitial:main", Sdk.Events);
        Assert.Equal("shown", answers.Last());

        // At boot the level id is Level_1. A saved SelectedModeIndex of 1, 2 or 3 maps to Level_2
        // through Level_4, and -1 also gives Level_4.
        Assert.Equal(LorroFenUmengId.Level_1, LorroFenUmengId.CurLevelId);
        foreach (var (index, id) in new[] { (1, LorroFenUmengId.Level_2), (2, LorroFenUmengId.Level_3), (3, LorroFenUmengId.Level_4), (-1, LorroFenUmengId.Level_4) })
        {
            PlayerPrefs.SetInt("SelectedModeIndex", index);
            Assert.Equal(id, LorroFenUmengId.CurLevelId);
        }
    }

    [Fact]
    public void AdButtonNeedsVideoAdsAndFreeCoinRecheckedEveryThreeSeconds()
    {
        // A free coin is due: the last one was two days ago and its interval passed an hour ago.
        BootAs(1, 0);
        PlayerData.instance.freeCoinTime = DateTime.Now.AddDays(-2);
        PlayerData.instance.freeCoinIntervalTime = DateTime.Now.AddHours(-1);
        GameObject go = new GameObject("AdButton");
        UIADButton ad = go.AddComponent<UIADButton>();
        ad.button = go.AddComponent<MultiImageButton>();
        EngineLoop.Step();
        Assert.True(ad.button.interactable);
        // each case turns one condition off; the button follows at the next three-second check
        foreach (Action off in new Action[] { () => Sdk.VideoReady = false, () => PlayerData.instance.noAds = true, () => PlayerData.instance.totalFreeCoin = 5 })
        {
            // Each off() comes just after a three-second check, so 2.5 s later the button is
            // unchanged and another 0.6 s passes a check that turns it off. Once restored, it
            // comes back within the next 3.1 s.
            off();
            EngineLoop.Run(2.5f);
            Assert.True(ad.button.interactable);
            EngineLoop.Run(0.6f);
            Assert.False(ad.button.interactable);
            Sdk.VideoReady = true;
            PlayerData.instance.noAds = false;
            PlayerData.instance.totalFreeCoin = 0;
            EngineLoop.Run(3.1f);
            Assert.True(ad.button.interactable);
        }
        // A player still in the tutorial gets a disabled button from its first checks.
        PlayerData.instance.newBie = true;
        UIADButton fresh = new GameObject("AdButton2").AddComponent<UIADButton>();
        fresh.button = fresh.gameObject.AddComponent<MultiImageButton>();
        EngineLoop.Run(3.5f);
        Assert.False(fresh.button.interactable);
    }
}
