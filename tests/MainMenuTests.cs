/*
 * Drives the main menu through the running game and checks what it shows and saves. Each test sets
 * up the shared PlayerData singleton, boots the game, then clicks buttons, closes windows and
 * advances the engine loop. It then compares labels, open windows, player fields, scheduled
 * Android notifications and recorded SDK events with expected values. Player, Seconds, AheadOfUtc
 * and CareerNodesWithBikeOne set up and read that state, and clock-based values are compared
 * within the Coarse tolerance. Fields are set before Boot so the menu reads them at start-up, and
 * Restart checks that settings and offers survive a new run.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The main menu: its start, free coins, player details, settings, modes and the level difficulty window.
/// </summary>
public class MainMenuTests : GameTest
{
    // The game keeps its times as floats of file time, about a quarter hour coarse.
    const double Coarse = 900;

    /// <summary>
    /// A getter rather than a stored field, so each use reads MainPanel.instance again and points
    /// at the current panel after Restart.
    /// </summary>
    static MainPanel Main { get { return MainPanel.instance; } }

    // A player past the tutorial who has played the career up to this level.
    static PlayerData Player(int level)
    {
        // The tests change the singleton in place, so whatever they set here is what the booted
        // menu reads.
        PlayerData data = PlayerData.instance;
        data.newBie = false;
        // Starts at group 2 and unlocks every group up to level, so Player(1) unlocks nothing and
        // Player(8) unlocks groups 2 to 8.
        for (int group = 2; group <= level; group++)
        {
            data.UnlockLevel(group);
        }
        data.curLevel = level;
        return data;
    }

    static double Seconds(string hms)
    {
        // Trims each part, so both "01:02:03" and "25 : 01 : 01" parse. A malformed label throws
        // from int.Parse or fails on the index, which fails the test.
        int[] p = hms.Split(':').Select(s => int.Parse(s.Trim())).ToArray();
        // Example: "25 : 01 : 01" gives 25*3600 + 60 + 1 = 90061, the totalTime set in the player
        // details test.
        return p[0] * 3600 + p[1] * 60 + p[2];
    }

    // Runs the body with the local clock eight hours ahead of UTC.
    static void AheadOfUtc(Action body)
    {
        string zone = Environment.GetEnvironmentVariable("TZ");
        Environment.SetEnvironmentVariable("TZ", "Asia/Shanghai");
        // TimeZoneInfo caches the local zone, so the cache is cleared after each change for
        // DateTime.Now to use the new TZ.
        TimeZoneInfo.ClearCachedData();
        // The finally block restores TZ even when an assertion in body throws. If TZ was unset,
        // zone is null and setting null removes the variable again.
        try { body(); }
        finally { Environment.SetEnvironmentVariable("TZ", zone); TimeZoneInfo.ClearCachedData(); }
    }

    // The career panel's level nodes, opened with bike 1 in use.
    static LevelNode[] CareerNodesWithBikeOne(PlayerData data)
    {
        // Buys bike 1 before the career panel opens, so the nodes are built for that bike.
        data.Buy(VehicleManager.instance.GetVehicleInfo(1));
        Main.OpenGameMode();
        Main.OpenGameCareer();
        Steps(30);
        // The nodes come back in level order, so callers index them by level minus one: nodes[7]
        // is level 8 and nodes[25] is level 26.
        return Main.levelPanel.GetComponentsInChildren<LevelNode>();
    }

    static void Steps(int n = 5)
    {
        for (int i = 0; i < n; i++)
        {
            // One engine frame per pass. Several tests need a few frames after a click before a
            // window opens or closes.
            EngineLoop.Step();
        }
    }

    [Fact]
    public void MainMenuShowsThePlayerTheOffersAndOpensTheDailyPanelOnce()
    {
        PlayerData data = Player(5);
        data.gold = 1234;
        data.diamond = 7;
        data.playerName = "Rider";
        data.bestDistance = 321.5f;
        data.timetrialBestDistance = 45;
        data.firstStartTime = DateTime.UtcNow;
        data.luckyTaskTime = DateTime.UtcNow.AddHours(-1);
        data.haveSpecailPackage = true;
        data.showSpecialIapIcon = true;
        data.firstShowSpecialIapKey = false;
        data.totalCancelPayKey = 1;
        // Tomorrow at 15:00, a time from which both the remaining-time label and the reminder time
        // are checked.
        DateTime offer = DateTime.Today.AddDays(1).AddHours(15);
        data.specailPackageTime = offer;
        Boot();

        // Checks the coin, diamond, player level, name, career level, time-trial best and endless
        // best labels against the values set above. The bests are passed through as given, e.g.
        // 321.5f shows as "321.5".
        Assert.Equal(new[] { "1234", "7", "等级:1", "Rider", "5", "45", "321.5" }, new[] { Main.txtCoin.text, Main.txtDiamond.text,
            Main.txtPlayerLevel.text, Main.txtPlayerName.text, Main.moodCLevel.text, Main.moodTBest.text, Main.moodEBest.text });
        Assert.True(Main.noviceIapObj.activeSelf && Main.txtNoviceTime.gameObject.activeSelf);
        // firstStartTime is now, so the novice offer label should read about 48 hours, give or
        // take a quarter hour.
        Assert.InRange(Seconds(Main.txtNoviceTime.text), 48 * 3600 - Coarse, 48 * 3600 + Coarse);
        Assert.True(Main.luckyObj.activeSelf && Main.luckyObj.GetComponent<Button>().interactable);
        Assert.True(Main.spacialIapObj.activeSelf && Main.txtSpecialTime.gameObject.activeSelf);
        // The expected remaining time is measured against local DateTime.Now, because offer is a
        // local time.
        Assert.InRange(Seconds(Main.txtSpecialTime.text), (offer - DateTime.Now).TotalSeconds - Coarse, (offer - DateTime.Now).TotalSeconds + Coarse);
        // The reminder is due when the offer's evening window opens at 17:00.
        AndroidNotificationBuilder reminder = AndroidNotificationManager.Instance.Scheduled.Single(n => n.Id == 0);
        // Scheduled times are seconds from now, so the expected value is offer + 2 h minus now:
        // 17:00 tomorrow, within five seconds.
        Assert.InRange(reminder.Time, (offer.AddHours(2) - DateTime.Now).TotalSeconds - 5, (offer.AddHours(2) - DateTime.Now).TotalSeconds + 5);

        Assert.True(Main.giftBtn.activeSelf);
        UIDailyPanel daily = Window<UIDailyPanel>("DailyPanel");
        Assert.NotNull(daily);
        // Closes the daily panel that Boot opened. TouchToStart and a few frames later it must not
        // reappear, so it shows once per start.
        daily.OnClose();
        Main.TouchToStart();
        Steps();
        Assert.Null(Window<UIDailyPanel>("DailyPanel"));
    }

    [Fact]
    public void FreeCoinButtonPaysFiveTimesADayThenHides()
    {
        Boot();
        Button button = Main.BtnFreeCoins;
        for (int i = 1; i <= 5; i++)
        {
            Assert.True(button.gameObject.activeSelf);
            button.Click();
            Steps();
        }
        // A fresh player starts with 1000 gold, so five payouts of 500 give 3500, which is also
        // the coin label's text. Each payout also gives one diamond.
        Assert.Equal(1000 + 5 * 500, PlayerData.instance.gold);
        Assert.Equal(5, PlayerData.instance.diamond);
        Assert.Equal("3500", Main.txtCoin.text);
        Assert.False(button.gameObject.activeSelf);
    }

    [Fact]
    public void FreeCoinsWindowPlaysAVideoAndStartsTheHourCooldownFiveADay()
    {
        PlayerData data = Player(1);
        data.firstStartTime = DateTime.UtcNow;
        // The day mark is more than a day old and the hourly cooldown ended an hour ago, so the
        // first claim is open.
        data.freeCoinTime = DateTime.Now.AddHours(-25);
        data.freeCoinIntervalTime = DateTime.Now.AddHours(-1);
        Boot();
        Button open = Main.freeInfoObj.GetComponentInChildren<UIADButton>().button;
        for (int i = 1; i <= 5; i++)
        {
            Assert.True(open.Click());
            Steps();
            // OnDoSth plays the video. The 3.5 s run lets the reward land and the window close
            // before the checks.
            Window<UICommonWnd>("FreeCoinsWindowPanel").OnDoSth();
            EngineLoop.Run(3.5f);
            Assert.Null(Window<UICommonWnd>("FreeCoinsWindowPanel"));
            Assert.False(open.interactable);
            Assert.Equal(1000 + i * 500, data.gold);
            // TotalMinutes is used, so the quarter-hour tolerance becomes Coarse/60 = 15 minutes
            // around the one-hour cooldown.
            Assert.InRange((data.freeCoinIntervalTime - DateTime.Now).TotalMinutes, 60 - Coarse / 60, 60 + Coarse / 60);
            // The counter wraps: passes 1 to 4 expect 1 to 4, and the fifth expects 5 % 5 = 0.
            Assert.Equal(i % 5, data.totalFreeCoin);
            // The hour passes.
            data.freeCoinIntervalTime = DateTime.Now.AddHours(-1);
            EngineLoop.Run(3.5f);
        }
        // Five a day: the sixth waits a day from the fifth.
        Assert.InRange((DateTime.Now - data.freeCoinTime).TotalSeconds, -Coarse, Coarse);
        Assert.False(open.interactable);
        // One "ShowVideo:gift" SDK event is expected per claim, five in all.
        Assert.Equal(5, Sdk.Events.Count(e => e == "ShowVideo:gift"));
    }

    [Fact]
    public void PlayerDetailsShowTheTotalsAndClosingRestoresTheBackground()
    {
        PlayerData data = Player(1);
        data.totalGamePlayed = 12;
        data.totalTime = 90061;
        data.totalDistance = 36.03f;
        data.totalOvertake = 40;
        data.totalCrash = 3;
        data.totalContinues = 2;
        data.totalGold = 5000;
        data.totalDiamond = 9;
        Boot();
        Main.OpenPlayerDetailPanel();
        Steps();
        UIPlayerDetailPanel panel = Window<UIPlayerDetailPanel>("PlayerDetailPanel");
        // Total time 90061 s shows as "25 : 01 : 01". 36.03 km over about 25 hours shows an
        // average speed of 1.
        Assert.Equal(new[] { "12", "25 : 01 : 01", "36.03 千米", "1 千米/小时", "40", "3", "2", "5000", "9" }, new[] { panel.txtNumOfGamePlayed.text,
            panel.txtTotalTime.text, panel.txtTotalDis.text, panel.txtAveSpeed.text, panel.txtTotalOvertake.text, panel.txtNumOfCrashes.text,
            panel.txtNumOfContinue.text, panel.txtTotalGold.text, panel.txtTotalDiamond.text });
        Assert.True(Main.backGround.isActive);
        panel.OnClose();
        Steps();
        // Closing must both hide the background and stop it taking raycasts, so either one still
        // on fails the test.
        Assert.False(Main.backGround.isActive || Main.backGround.GetComponent<Image>().raycastTarget);
        Assert.Null(Window<UIPlayerDetailPanel>("PlayerDetailPanel"));
    }

    static UISetting OpenSettings()
    {
        // OpenSettings returns the options window found after a few frames, for the settings
        // tests.
        Main.OpenSettingWnd();
        Steps();
        return Window<UISetting>("OptionsWindowPanel");
    }

    [Fact]
    public void SettingsKeepSoundMusicAndControlAcrossRuns()
    {
        Boot();
        AudioSource music = MusicManager.instance.menuMusic;
        Assert.True(music.isPlaying);
        UISetting setting = OpenSettings();
        // Switches both sound and music off. Stopping the menu music is checked straight away,
        // before the settings are saved.
        setting.OnToggleSound();
        setting.OnToggleMusic();
        Assert.False(music.isPlaying);
        setting.OnClickOperation();
        Assert.True(setting.oprationPage.activeSelf && !setting.mainPage.activeSelf);
        // Picks the gravity (tilt) control. The label must show language text 55, and after
        // OnSelect the icon must be the second sprite.
        setting.gravity.Click();
        Assert.Equal(Language.instance.GetText(55), setting.operationTxt.text);
        setting.OnSelect();
        Assert.Same(setting.operationTypeSprites[1], setting.operationIcon.sprite);
        setting.OnExit();

        // After Restart, the music, the sound and music labels and the chosen control must all
        // come back from the saved settings.
        Restart();
        Assert.False(MusicManager.instance.menuMusic.isPlaying);
        setting = OpenSettings();
        Assert.Equal(new[] { "关", "关" }, new[] { setting.txtSound.text, setting.txtMusic.text });
        Assert.True(setting.gravity.isOn && !setting.touch.isOn);
        Assert.Equal(ControllerType.TiltType, GameStateManager.controllerType);
        // Toggling music back on must start the menu music again in the new run.
        setting.OnToggleMusic();
        Assert.True(MusicManager.instance.menuMusic.isPlaying);
    }

    [Fact]
    public void SettingsOkSendsTheCodeAndShowsTheAnswer()
    {
        Boot();
        UISetting setting = OpenSettings();
        // With no answer set on the SDK, the code is sent as a "UseRedemptionCode:" event and the
        // reply window shows the rejection text.
        setting.nameInput.text = "VIP2024";
        setting.OnClickOK();
        Steps();
        Assert.Contains("UseRedemptionCode:VIP2024", Sdk.Events);
        UseRedemptionCodeBack back = Window<UseRedemptionCodeBack>("UseRedemptionCodeBack");
        Assert.Equal("兑换码无效!", back.txt_mes.text);
        back.OnClick();
        Steps();
        Assert.Null(Window<UseRedemptionCodeBack>("UseRedemptionCodeBack"));

        // A code the SDK accepts grants its product (a gold pack) without the pay-back window.
        Sdk.RedeemAnswer = "1";
        setting.OnClickOK();
        Steps();
        Assert.Equal("兑换成功!", Window<UseRedemptionCodeBack>("UseRedemptionCodeBack").txt_mes.text);
        // From the fresh player's 1000 gold, 21000 means the redeemed pack adds 20000.
        Assert.Equal(21000, PlayerData.instance.gold);
        Assert.Null(Window<UICommonWnd>("PayBackWindowPanel"));
    }

    [Fact]
    public void SettingsTestCommandsInTheSdkTestEnvironment()
    {
        Boot();
        // In the SDK test environment, the text in the name box is read as a command instead of a
        // code.
        Sdk.TestEnv = true;
        UISetting setting = OpenSettings();
        foreach (string command in new[] { "gold 500", "pay 5", "open 3" })
        {
            setting.nameInput.text = command;
            setting.OnClickOK();
        }
        PlayerData data = PlayerData.instance;
        // "gold 500" takes gold from 1000 to 1500 and "pay 5" gives 5 diamonds. After "open 3"
        // both the current and the last unlocked level are expected to be 4.
        Assert.Equal(new[] { 1500, 5, 4, 4 }, new[] { data.gold, data.diamond, data.curLevel, data.GetLastUnlockLevel() });
        // A command missing its number, or with an unknown word, gets the format-error reply
        // window.
        foreach (string wrong in new[] { "gold", "coins 5" })
        {
            setting.nameInput.text = wrong;
            setting.OnClickOK();
            Steps();
            UseRedemptionCodeBack back = Window<UseRedemptionCodeBack>("UseRedemptionCodeBack");
            Assert.Equal("输入格式不正确!", back.txt_mes.text);
            back.OnClick();
            Steps();
        }
        // No command, valid or not, is sent to the SDK as a redemption code.
        Assert.DoesNotContain(Sdk.Events, e => e.StartsWith("UseRedemptionCode"));
    }

    [Fact]
    public void ModeNavigationMovesBetweenTheMenusAndBack()
    {
        PlayerData data = Player(8);
        // The saved last mode is Multiplayer, so the selector must start on the multiplayer
        // button's x position.
        data.lastLevelType = (int)GameMode.Multiplayer;
        Boot();
        data.Buy(VehicleManager.instance.GetVehicleInfo(1));
        Main.TouchToStart();
        Main.OpenGameMode();
        Steps();
        Assert.Equal(UIControlState.GameMode, UIController.controlState);
        Assert.Equal(Main.multiplayerGo.transform.position.x, Main.selectGO.transform.position.x);

        Main.OpenGameCareer();
        Steps(30);
        Assert.Equal(UIControlState.Level, UIController.controlState);
        // Opening the career panel saves Career as the last mode.
        Assert.Equal((int)GameMode.Career, data.lastLevelType);
        LevelNode node = Main.levelPanel.GetComponentsInChildren<LevelNode>()[7];
        // Node 7 is level 8, whose difficulty mark is on with bike 1 in use.
        Assert.True(node.diffMark.activeSelf);
        Main.BackToMain();
        Assert.Equal(UIControlState.GameMode, UIController.controlState);
        Main.OpenSpecailLevelModel();
        Assert.Equal(UIControlState.SpecailLevel, UIController.controlState);
        // Going back from the special levels returns to the mode menu. From the multiplayer menu,
        // BackToMain then BackFromGarage ends in the garage state.
        Main.BackFromGarage();
        Assert.Equal(UIControlState.GameMode, UIController.controlState);
        Main.OpenMuiltPlayerModel();
        Assert.Equal(UIControlState.MuiltPlayer, UIController.controlState);
        Main.BackToMain();
        Main.BackFromGarage();
        Assert.Equal(UIControlState.Garage, UIController.controlState);
        Main.BackToMain();
        // Thirty frames let the mode panel finish closing before it is checked as inactive.
        Steps(30);
        Assert.Equal(UIControlState.Main, UIController.controlState);
        Assert.False(Main.gameModelPanel.gameObject.activeSelf);

        // After a bike change the current level's node is initialised again.
        data.Buy(VehicleManager.instance.GetVehicleInfo(2));
        data.curUseVehicle = 2;
        // Changing the bike with this flag set makes the next career opening build the level nodes
        // again. Node 7 then loses its mark and the flag is cleared.
        Main.changebike = true;
        Main.OpenGameMode();
        Main.OpenGameCareer();
        Assert.False(node.diffMark.activeSelf);
        Assert.False(Main.changebike);

        node.GetComponent<Button>().Click();
        Steps();
        // Clicking the current level's node sets group 8 and loads the level scene.
        Assert.Equal(8, LevelManager.instance.curLevel.group);
        Assert.Equal(LevelManager.LEVEL_SCENE, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void LevelDifficultyWindowWarnsThenPlaysOrOpensTheGarage()
    {
        PlayerData data = Player(26);
        Boot();
        LevelNode[] nodes = CareerNodesWithBikeOne(data);
        // Level 26's node brings up the difficulty window on its impos page, and OnGarage goes
        // straight to the garage.
        nodes[25].GetComponent<Button>().Click();
        Steps();
        UILevelDifficlty window = Window<UILevelDifficlty>("UILevelDifficlty");
        Assert.True(window.impos.activeSelf && !window.diff.activeSelf);
        window.OnGarage();
        Assert.Equal(UIControlState.Garage, UIController.controlState);
        Assert.True(UIController.instance.garage.activeSelf);
        Steps();
        Assert.Null(Window<UILevelDifficlty>("UILevelDifficlty"));

        nodes[7].GetComponent<Button>().Click();
        Steps();
        window = Window<UILevelDifficlty>("UILevelDifficlty");
        Assert.True(window.diff.activeSelf && !window.impos.activeSelf);
        // The toggle starts off, and clicking it clears showUIdiff for this player.
        Assert.False(window.selectToggle.isOn);
        window.selectToggle.Click();
        Assert.False(data.showUIdiff);
        // Playing anyway from level 8's warning starts that level in the level scene.
        window.OnPlayAnyway();
        Steps();
        Assert.Equal(8, LevelManager.instance.curLevel.group);
        Assert.Equal(LevelManager.LEVEL_SCENE, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void NewPlayerSeesNoOffersAndTheNoviceOfferEndsAfterTwoDays()
    {
        // A player still in the tutorial sees no novice offer, gift or lucky button, and no daily
        // panel.
        Boot();
        Assert.False(Main.noviceIapObj.activeSelf || Main.giftBtn.activeSelf || Main.luckyObj.activeSelf);
        Assert.Null(Window<UIDailyPanel>("DailyPanel"));

        PlayerData data = Player(4);
        // A first start three days ago, saved as a float of file time, is past the two-day novice
        // offer.
        PlayerPrefs.SetFloat(PlayerData.FIRST_START_TIME_KEY, (float)DateTime.UtcNow.AddDays(-3).ToFileTimeUtc());
        data.luckyTaskTime = DateTime.UtcNow.AddHours(2);
        Restart();
        Assert.False(PlayerData.instance.noviceIap || Main.noviceIapObj.activeSelf);
        // The lucky button waits for its timer.
        Assert.True(Main.luckyObj.activeSelf && !Main.luckyObj.GetComponent<Button>().interactable);
        // luckyTaskTime two hours ahead makes the lucky label count about two hours while the
        // button stays off.
        Assert.InRange(Seconds(Main.txtLuckyTime.text), 2 * 3600 - Coarse, 2 * 3600 + Coarse);
        // When it runs out the button opens, and the next timer is shown again.
        PlayerData.instance.luckyTaskTime = DateTime.UtcNow.AddHours(-1);
        // One frame after the timer ends, the button must turn on and the countdown label hide. A
        // new timer must show the label again.
        Steps();
        Assert.True(Main.luckyObj.GetComponent<Button>().interactable && !Main.txtLuckyTime.gameObject.activeSelf);
        PlayerData.instance.luckyTaskTime = DateTime.UtcNow.AddHours(4);
        Steps();
        Assert.True(Main.txtLuckyTime.gameObject.activeSelf && !Main.luckyObj.GetComponent<Button>().interactable);
    }

    [Fact]
    public void SpecialOfferReminderAimsAtTheOfferWindows()
    {
        Boot();
        DateTime day = DateTime.Today.AddDays(1);
        // Each pair is an offer time and its expected reminder. An 08:30 offer is reminded at
        // 10:00, a 21:30 offer at hour 34 (10:00 the next day), and an 11:00 offer at 12:00.
        foreach (DateTime[] offerAndDue in new[] { new[] { day.AddHours(8.5), day.AddHours(10) },
            new[] { day.AddHours(21.5), day.AddHours(34) }, new[] { day.AddHours(11), day.AddHours(12) } })
        {
            PlayerData.instance.specailPackageTime = offerAndDue[0];
            Main.SetSpecialIapNotification();
            double due = (offerAndDue[1] - DateTime.Now).TotalSeconds;
            Assert.InRange(AndroidNotificationManager.Instance.Scheduled.Single(n => n.Id == 0).Time, due - Coarse, due + Coarse);
        }
    }

    [Fact]
    public void SpecialOfferStaysShutWhilePaymentIsSwitchedOff()
    {
        // With the pay_estimate switch off, the offer button is not interactable, the first-show
        // flag stays set and no "OnEvent:Package" event is recorded.
        Sdk.Switches["pay_estimate"] = false;
        Boot();
        Assert.False(Main.BtnAdd.interactable);
        Assert.True(PlayerData.instance.firstShowSpecialIapKey);
        Assert.DoesNotContain("OnEvent:Package", Sdk.Events);
    }

    [Fact]
    public void OfferAndFreeCoinTimesHoldInAZoneAheadOfUtc()
    {
        // With the local clock eight hours ahead of UTC, the offer countdown must still read five
        // hours and the free-coin checks must still hold.
        AheadOfUtc(delegate
        {
            PlayerData data = Player(1);
            data.firstStartTime = DateTime.UtcNow;
            data.haveSpecailPackage = true;
            data.showSpecialIapIcon = true;
            data.firstShowSpecialIapKey = false;
            data.totalCancelPayKey = 1;
            data.specailPackageTime = DateTime.Now.AddHours(5);
            data.freeCoinTime = DateTime.Now.AddHours(-25);
            data.freeCoinIntervalTime = DateTime.Now.AddHours(-1);
            Boot();
            Assert.InRange(Seconds(Main.txtSpecialTime.text), 5 * 3600 - Coarse, 5 * 3600 + Coarse);
            Assert.True(data.CanGetFReeCoin());
            Main.OpenFreeGolds();
            Steps();
            Window<UICommonWnd>("FreeCoinsWindowPanel").OnDoSth();
            // One claim in the window is enough for CanGetFReeCoin to turn false, because the hour
            // cooldown starts.
            Assert.False(data.CanGetFReeCoin());
        });
    }

    [Fact]
    public void FreeCoinsGiveNothingWithoutAWatchedVideo()
    {
        // With no video ready, the free-coin button is hidden after boot. A failed watch
        // (VideoResult -1) then grants nothing.
        Sdk.VideoReady = false;
        Boot();
        Assert.False(Main.BtnFreeCoins.gameObject.activeSelf);
        Sdk.VideoReady = true;
        Sdk.VideoResult = -1;
        Main.CheckForFreeCoins();
        Main.BtnFreeCoins.Click();
        Main.OpenFreeGolds();
        Steps();
        Window<UICommonWnd>("FreeCoinsWindowPanel").OnDoSth();
        PlayerData data = PlayerData.instance;
        // Gold stays at 1000, diamonds and the claim counter at 0, and five free rewards are still
        // left.
        Assert.Equal(new[] { 1000, 0, 0, 5 }, new[] { data.gold, data.diamond, data.totalFreeCoin, GameDataManager.IsHaveFreeRewardCount() });
    }

    [Fact]
    public void LockedLevelsStayShutAndTheWarningCanBeTurnedOff()
    {
        PlayerData data = Player(8);
        // The difficulty warning is already off for this player, so the valid click below starts
        // the level with no window.
        data.showUIdiff = false;
        Boot();
        LevelNode[] nodes = CareerNodesWithBikeOne(data);
        // Level 9 (node 8) is locked, while level 8 (node 7) is open and marked as current.
        Assert.True(nodes[8].lockObj.activeSelf && nodes[7].curMark.activeSelf && !nodes[7].lockObj.activeSelf);
        nodes[8].GetComponent<Button>().Click();
        Steps();
        // Clicking a locked node sets no current level.
        Assert.Null(LevelManager.instance.curLevel);
        nodes[7].GetComponent<Button>().Click();
        Steps();
        Assert.Null(Window<UILevelDifficlty>("UILevelDifficlty"));
        Assert.Equal(8, LevelManager.instance.curLevel.group);
    }
}
