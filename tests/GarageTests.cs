/*
 * Drives the garage panel the way the menu does and checks what it shows, charges and saves. Each
 * test sets PlayerData fields, then calls Open, which boots, grants bikes, sets gold and
 * experience, saves and opens the garage. After that the test presses the panel's buttons and
 * steps the EngineLoop so that updates made on later frames take effect. Saved reloads a separate
 * PlayerData from the data folder, so its checks prove that a change reached storage and was not
 * only held in memory. Fields set before Open are already in place when Boot runs.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

public class GarageTests : GameTest
{
    /// <summary>
    /// Reads the singleton on every access, because Reset clears it between tests and Restart makes
    /// a new one.
    /// </summary>
    static PlayerData Data { get { return PlayerData.instance; } }

    /// <summary>
    /// Boots a player past the tutorial who owns the given bikes, then opens the garage as the menu does.
    /// </summary>
    GaragePanel Open(int gold, int exp, params int[] bikes)
    {
        // Set before Boot so that the start runs as a player who has finished the tutorial.
        Data.newBie = false;
        Boot();
        foreach (int id in bikes)
        {
            // Bikes are granted after the boot and before gold is set, so whatever Buy does to
            // gold, the garage opens with the gold argument.
            Data.Buy(VehicleManager.instance.GetVehicleInfo(id));
        }
        Data.gold = gold;
        Data.playerExp = exp;
        // Written to disk so that Saved and Restart see this state.
        Data.Save();
        UIController.instance.OpenGaragePanelT();
        // One simulated second lets the panel finish opening before the test reads it.
        EngineLoop.Run(1f);
        return GaragePanel.instance;
    }

    static bool Active(string window)
    {
        return ClientCore.TSingleton<ClientCore.UIManagerT>.Singleton.GetWindowActive(window);
    }

    /// <summary>
    /// Looks the bike up in a second PlayerData loaded from disk. A non-null result means the
    /// purchase was saved, and null means the bike is absent on disk.
    /// </summary>
    static VehicleInfo Saved(int id)
    {
        PlayerData loaded = new PlayerData();
        loaded.Load();
        return loaded.GetBoughtVehicle(id);
    }

    [Fact]
    public void BrowsingShowsEachBikeAndSelectsOwnedOnes()
    {
        // Preselects bike 2 as the bike in use, so the garage opens on it rather than on bike 1.
        Data.curUseVehicle = 2;
        GaragePanel g = Open(1000, 0, 1, 2);
        Assert.Equal(2, g._curId);
        Assert.Equal("闪电", g.txtName.text);
        Assert.Equal("15000", g.txtPrice.text);
        Assert.Equal("+ 1", g.txtLife.text);
        // Each bar is a value over 125: for bike 2's first attribute, the green part shows 26 and
        // the grey part shows 48.
        Assert.Equal(26f / 125, g.attrBars[0].greenSlider.value, 3);
        Assert.Equal(48f / 125, g.attrBars[0].graySlider.value, 3);
        Assert.Equal("500", g.upgradeItems[0].txtConsume.text);
        Assert.False(g.lockPanel.activeSelf);

        // Turned to 45 degrees so the checks below prove that the next preview model keeps the
        // rotation.
        Data.curPreviewMotor.transform.localEulerAngles = new Vector3(0, 45, 0);
        GameObject before = Data.curPreviewMotor;
        g.OnPrev();
        EngineLoop.Step();
        // Unity's bool conversion is false for a destroyed object, so one step after OnPrev the
        // old preview model is gone.
        Assert.False(before);
        Assert.Equal("Motor1", Data.curPreviewMotor.name);
        Assert.Equal(45f, Data.curPreviewMotor.transform.localEulerAngles.y, 3);
        // Bike 1 is the first bike, so Prev is disabled. Landing on an owned bike also makes it
        // the bike in use and sets the menu's changebike.
        Assert.False(g.btnPrev.interactable);
        Assert.Equal(1, Data.curUseVehicle);
        Assert.True(MainPanel.instance.changebike);

        for (int i = 0; i < 6; i++)
        {
            g.OnNext();
        }
        // Four seconds let the scroll settle; 0.5 fits bike 7 lying midway between bikes 1 and 13.
        EngineLoop.Run(4f);
        Assert.Equal(7, g._curId);
        Assert.Equal(0.5f, GameObject.Find("bike_Scroll").GetComponent<ScrollRect>().horizontalNormalizedPosition, 2);
        // Bike 7 is not owned, so the lock panel and its level requirement show and the top panel
        // hides. The bike in use stays 2, the last owned bike passed.
        Assert.True(g.lockPanel.activeSelf);
        Assert.True(g.txtNeedLevel.gameObject.activeSelf);
        Assert.Equal("需要等级 10", g.txtNeedLevel.text);
        Assert.False(g.topPanel.gameObject.activeSelf);
        Assert.Equal(2, Data.curUseVehicle);

        for (int i = 0; i < 6; i++)
        {
            g.OnNext();
        }
        // No Run is needed here: _curId and the Next button change at once, and 13 is the last
        // bike.
        Assert.Equal(13, g._curId);
        Assert.False(g.btnNext.interactable);
    }

    [Fact]
    public void OpensOnTheSuggestedBikeAfterAPurchaseElsewhere()
    {
        // buyBike makes the garage open on a suggested bike. With 1500 experience that is bike 3,
        // and the flag is consumed.
        Data.buyBike = true;
        GaragePanel g = Open(1000, 1500, 1);
        Assert.Equal(3, g._curId);
        Assert.Equal("Motor3", Data.curPreviewMotor.name);
        Assert.False(Data.buyBike);
    }

    [Fact]
    public void BuyingWithGoldOrWithAKeyUnderTheLevel()
    {
        // Bike 2 costs the 15000 shown above: 100000 − 15000 = 85000, and the new bike becomes the
        // bike in use.
        GaragePanel g = Open(100000, 500, 1);
        g.OnNext();
        g.OnBuy();
        Assert.Equal(85000, Data.gold);
        Assert.NotNull(Saved(2));
        Assert.Equal(2, Data.curUseVehicle);
        Assert.False(g.lockPanel.activeSelf);

        // Bike 3 is above this player's level. One key lets it be bought, still at its gold price
        // (85000 − 30000 = 55000), and the key is used up.
        Data.unlockMotorKey = 1;
        g.OnNext();
        g.OnBuy();
        Assert.NotNull(Saved(3));
        Assert.Equal(55000, Data.gold);
        Assert.Equal(0, Data.unlockMotorKey);
        Assert.False(Data.buyDailyBike);

        // With 5000 experience, buying bike 4 leaves buyDailyBike set.
        Data.gold = 100000;
        Data.playerExp = 5000;
        g.OnNext();
        g.OnBuy();
        Assert.NotNull(Saved(4));
        Assert.True(Data.buyDailyBike);
    }

    [Fact]
    public void UnderTheLevelWithoutAKeyTheKeyOrTheGoldIsBoughtFirst()
    {
        // With 40000 gold, no experience and no key, OnBuy on bike 3 starts payment 23. Under the
        // SDK's default answer nothing is bought.
        GaragePanel g = Open(40000, 0, 1);
        g.OnNext();
        g.OnNext();
        g.OnBuy();
        Assert.Contains("Pay:23", Sdk.Events);
        Assert.Null(Data.GetBoughtVehicle(3));

        // PayAnswer "1" makes later payments succeed. For bike 4 the need-gold window opens first;
        // confirming it runs payment 1, which adds 20000 gold, and then buys the 50000 bike.
        Sdk.PayAnswer = "1";
        g.OnNext();
        g.OnBuy();
        Assert.True(Active("BuyCarNeedGoldWindowPanel"));
        Window<UICommonWnd>("BuyCarNeedGoldWindowPanel").OnDoSth();
        Assert.Contains("Pay:1", Sdk.Events);
        Assert.NotNull(Saved(4));
        Assert.Equal(40000 + 20000 - 50000, Data.gold);
    }

    [Fact]
    public void Bikes5And10SellOnlyThroughTheirIap()
    {
        // Bike 10's tip shows its price while the novice object stays hidden. For bike 5, OnBuy
        // opens the NoviceIapPanel and spends no gold.
        GaragePanel g = Open(1000000, 20000, 1);
        g.Refresh(10);
        Assert.Equal("￥18", g.txtNoviceTip.text);
        Assert.False(g.noviceObj.activeSelf);
        g.Refresh(5);
        Assert.Equal("￥7", g.txtNoviceTip.text);
        g.OnBuy();
        Assert.True(Active("NoviceIapPanel"));
        Assert.Equal(1000000, Data.gold);

        // With noviceIap cleared, bike 5 shows another price and OnBuy pays through payment 35
        // directly. It then owns, saves and selects the bike.
        Data.noviceIap = false;
        Sdk.PayAnswer = "1";
        g.Refresh(5);
        Assert.Equal("￥6", g.txtNoviceTip.text);
        g.OnBuy();
        Assert.Contains("Pay:35", Sdk.Events);
        Assert.NotNull(Saved(5));
        Assert.Equal(5, Data.curUseVehicle);
        Assert.False(g.lockPanel.activeSelf);
    }

    [Fact]
    public void UpgradeRaisesTheAttributeAndChargesGold()
    {
        GaragePanel g = Open(1000, 0, 1);
        // Levels attribute 1 once: 18 + 21 * 1 / 5 = 18 + 4 = 22 by integer division. It costs 300
        // gold (1000 → 700), and the next level costs 600.
        g.OnClickBtnUp();
        g.OnLevelUp(1);
        VehicleInfo bike = Data.GetBoughtVehicle(1);
        Assert.Equal(1, bike.attrLevel[1]);
        Assert.Equal(18 + 21 * 1 / 5, bike.attr[1]);
        Assert.Equal(700, Data.gold);
        Assert.Equal(18 + 21 * 1 / 5, Saved(1).attr[1]);
        Assert.Equal("23", g.attrBars[1].txtCurVal.text);
        Assert.Equal("600", g.upgradeItems[1].txtConsume.text);
        Assert.True(g.levelUpPanel.activeSelf);

        // 500 gold is short of the 600 step, so nothing changes and the need-gold window opens
        // instead.
        Data.gold = 500;
        g.OnLevelUp(1);
        Assert.Equal(1, bike.attrLevel[1]);
        Assert.Equal(500, Data.gold);
        Assert.True(Active("BuyCarNeedGoldWindowPanel"));

        // Level 5 acts as the cap: after Refresh the row shows its max text with no button, and
        // OnLevelUp charges nothing.
        bike.attrLevel[2] = 5;
        Data.gold = 5000;
        g.Refresh(1);
        Assert.True(g.upgradeItems[2].textMax.activeSelf);
        Assert.False(g.upgradeItems[2].btnLevelUp.activeSelf);
        g.OnLevelUp(2);
        Assert.Equal(5, bike.attrLevel[2]);
        Assert.Equal(5000, Data.gold);
    }

    [Fact]
    public void NewbieGuideBuysBikeOneAndGuidesTheUpgrade()
    {
        // A player with no bike and the buy-bike guide pending opens on bike 1, locked, with the
        // guide showing.
        Data.newBieBuyMotor = true;
        GaragePanel g = Open(700, 0);
        Assert.Equal(1, g._curId);
        Assert.True(g.guideBuyMotor.activeSelf);
        Assert.True(g.lockPanel.activeSelf);

        // The guided purchase saves bike 1, moves the guide on to the garage-type switch and
        // writes FirstInGame.
        g.OnGuideBuy();
        Assert.NotNull(Saved(1));
        Assert.False(g.guideBuyMotor.activeSelf);
        Assert.True(g.guideChangeGarageType.activeSelf);
        Assert.Equal(1, PlayerPrefs.GetInt("FirstInGame", 0));

        g.GuideChangeGaragePanelType();
        Assert.True(g.guideUpAttribute.activeSelf);
        Assert.True(g.levelUpPanel.activeSelf);
        // The guided upgrade costs 560, so paying it leaves 700 − 560 = 140.
        Assert.Equal("560", g.txtGuidePrice.text);

        g.OnLevelUp(0);
        Assert.Equal(140, Data.gold);
        Assert.Equal(1, Data.GetBoughtVehicle(1).attrLevel[0]);
        // The finished upgrade clears the newbie flag and hides both the guide and its input
        // blocker.
        Assert.False(Data.newBieBuyMotor);
        Assert.False(g.guideUpAttribute.activeSelf);
        Assert.False(g.ignoreEventBg.activeSelf);
    }

    [Fact]
    public void TryingTheOfferedBikeWatchesAVideoAndPlaysTheLevel()
    {
        // Stored before Open. With it set, the try button shows on bike 3 but not on bike 4.
        PlayerPrefs.SetInt("FirstInGame", 1);
        GaragePanel g = Open(1000, 0, 1, 2);
        g.Refresh(4);
        Assert.False(g.BtnTryUse.gameObject.activeSelf);
        g.Refresh(3);
        Assert.True(g.BtnTryUse.gameObject.activeSelf);

        // TryUseCar marks bike 3 for a trial and leaves TryUseCarCount at 0. Half a second later
        // the level scene is active.
        g.TryUseCar();
        Assert.True(GaragePanel.IsTryUseCar);
        Assert.Equal(3, GaragePanel.TryUseCarId);
        Assert.Equal(0, PlayerPrefs.GetInt("TryUseCarCount", 0));
        EngineLoop.Run(0.5f);
        Assert.Equal(LevelManager.LEVEL_SCENE, SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void RentedBikesCountDownAndAreTakenBack()
    {
        // Bike 4 is the daily bike taken two hours ago, bike 10 is the special-package bike taken
        // 25 hours ago, and bike 4 is in use.
        Data.continueStartDay = 3;
        Data.lastTakeDailyTime = DateTime.UtcNow;
        Data.takeDailyBikeTime = DateTime.UtcNow.AddHours(-2);
        Data.useSpecialPackageBikeKey = true;
        Data.useSpecialPackageBikeTimeKey = DateTime.UtcNow.AddHours(-25);
        Data.curUseVehicle = 4;
        GaragePanel g = Open(1000, 0, 1, 4, 10);
        Assert.True(g.freeBikeTime.gameObject.activeSelf);
        // Two hours into the rental the countdown reads 21 or 22 hours, as the pattern allows. The
        // top panel hides for a rented bike.
        Assert.Matches("^剩余使用时间 2[12] : [0-5][0-9] : [0-5][0-9]$", g.freeBikeTime.text);
        Assert.False(g.topPanel.gameObject.activeSelf);

        // Moving the take time two days back expires the daily bike on a later frame. It is
        // removed in memory and on disk, and the bike in use falls back to bike 1.
        Data.takeDailyBikeTime = DateTime.UtcNow.AddDays(-2);
        EngineLoop.Run(0.1f);
        Assert.Null(Data.GetBoughtVehicle(4));
        Assert.Null(Saved(4));
        Assert.Equal(1, Data.curUseVehicle);
        Assert.True(g.lockPanel.activeSelf);
        Assert.False(g.freeBikeTime.gameObject.activeSelf);

        // The special-package bike is taken back once it is shown: Refresh(10) plus a frame
        // removes it from disk and clears useSpecialPackageBikeKey.
        g.Refresh(10);
        EngineLoop.Run(0.1f);
        Assert.Null(Saved(10));
        Assert.False(Data.useSpecialPackageBikeKey);
    }

    [Fact]
    public void GlovePanelUsesBuysOrBuysGoldFirst()
    {
        GaragePanel g = Open(30000, 0, 1);
        Assert.True(g.gloveDot.activeSelf);
        Assert.True(g.upDot.activeSelf);
        g.OnClickBtnGlove();
        GloveInfos gloves = GloveInfos.instance;
        Assert.Equal("皮革手套  20000 金币", gloves.txtGloves[1].text);

        // Glove 2 costs 20000 (30000 → 10000). Buying it equips the glove and updates both glove
        // texts. Switching back to the owned glove 1 is free.
        gloves.OnClickGlove(2);
        Assert.Equal(10000, Data.gold);
        Assert.Equal(2, Data.curUseGlove);
        Assert.Equal("皮革手套  使用中", gloves.txtGloves[1].text);
        Assert.Equal("皮革手套", GarageInfos.instance.txtGlove.text);
        gloves.OnClickGlove(1);
        Assert.Equal(1, Data.curUseGlove);
        Assert.Equal(10000, Data.gold);

        // Glove 3 costs 60000 but only 10000 is held. Payment 2 adds 55000, then the glove is
        // bought, leaving 5000.
        Sdk.PayAnswer = "1";
        gloves.OnClickGlove(3);
        Assert.Contains("Pay:2", Sdk.Events);
        Assert.Equal(3, Data.curUseGlove);
        Assert.Equal(10000 + 55000 - 60000, Data.gold);
        Assert.Equal("赛车手套  使用中", gloves.txtGloves[2].text);
        // The red dots refresh on the next frame. The glove dot clears once the glove is bought,
        // and the upgrade dot clears when gold drops to 100.
        EngineLoop.Step();
        Assert.False(g.gloveDot.activeSelf);
        Assert.True(g.upDot.activeSelf);
        Data.gold = 100;
        EngineLoop.Step();
        Assert.False(g.upDot.activeSelf);
    }

    [Fact]
    public void SpecialOfferShowsOnlyWhenNoUpgradeIsAffordable()
    {
        // 1000 gold affords an upgrade, so no special offer appears.
        Open(1000, 0, 1);
        Assert.False(Active("SpecialIapPanel"));
        // Restart boots a new run on the saved data. With 100 gold no upgrade is affordable, so
        // opening the garage shows the offer and sets haveSpecailPackage.
        Restart();
        Data.gold = 100;
        UIController.instance.OpenGaragePanelT();
        EngineLoop.Run(1f);
        Assert.True(Active("SpecialIapPanel"));
        Assert.True(Data.haveSpecailPackage);
    }

    [Fact]
    public void BackToMainAndToTheEntrySceneAndSoundsOnlyWhenOn()
    {
        // With sound off, buying bike 2 plays no unlock sound; with sound on, buying bike 3 does.
        // The test then browses on to bike 4.
        GameStateManager.enableSound = false;
        GaragePanel g = Open(100000, 1500, 1);
        g.OnNext();
        g.OnBuy();
        Assert.False(g.unlockSound.isPlaying);
        GameStateManager.enableSound = true;
        g.OnNext();
        g.OnBuy();
        Assert.True(g.unlockSound.isPlaying);
        g.OnNext();

        // the back button runs the menu's and the garage's BackToMain; the "Hide" clip ends with the garage off
        Assert.True(MainPanel.instance.BtnBack.Click());
        EngineLoop.Run(1.1f);
        Assert.Equal(UIControlState.Main, UIController.controlState);
        Assert.False(g.gameObject.activeSelf);
        Assert.False(g.topPanel.gameObject.activeSelf);
        // Leaving restores the preview of bike 3, the bike in use, even though bike 4 was being
        // browsed. Reopening from the menu shows bike 3 again.
        Assert.Equal("Motor3", Data.curPreviewMotor.name);
        Assert.True(MainPanel.instance.BtnGarage.Click());
        EngineLoop.Run(1f);
        g = GaragePanel.instance;
        Assert.True(g.gameObject.activeInHierarchy);
        Assert.Equal("猎鹰", g.txtName.text);

        // BackToEntryScene loads StartGarage, which destroys this panel. Opening the garage again
        // gives a new instance that is still on bike 3.
        g.BackToEntryScene();
        EngineLoop.Run(1f);
        Assert.Equal("StartGarage", SceneManager.GetActiveScene().name);
        Assert.False(g);
        UIController.instance.OpenGaragePanelT();
        EngineLoop.Run(1f);
        Assert.NotSame(g, GaragePanel.instance);
        Assert.Equal("猎鹰", GaragePanel.instance.txtName.text);
    }
}
