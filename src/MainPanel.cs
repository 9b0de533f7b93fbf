/*
 * Runs the main menu screen: it reads player state from PlayerData and other manager singletons,
 * mirrors coin and diamond balances into text, and slides panels in and out as
 * UIController.controlState moves between the main, game-mode, level, special-level, multiplayer
 * and garage states. Start wires the balance callbacks and initial icon state. RefreshIcon decides
 * which purchase or daily-prize window pops up by itself, and FixedUpdate runs the per-tick
 * countdowns for timed packages and the lucky and event icons. OpenIapWnd, SpecialPackageCountDown
 * and ResetSpecialIapInfo share PlayerData flags and counters that together control when the
 * special package appears, and its local notification is rescheduled whenever that deadline moves.
 */
using ClientCore;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xophiix;
using SA.Common.Pattern;

public class MainPanel : MonoBehaviour
{
    /// <summary>
    /// FixedUpdate flips isInside on these movers each tick: the back button is shown in the
    /// sub-menu states and the purchase, free-coin and daily buttons are shown everywhere else.
    /// </summary>
    public UIMover backBtn;
    public UIMover iapBtnInfoObj;
    public UIMover freeInfoObj;
    public UIMover christmasMover;
    public UIMover dailyBounsMover;

    /// <summary>
    /// Panels driven with MoveIn/MoveOut; every transition below moves one panel out with no delay
    /// and the next in after 0.1 seconds.
    /// </summary>
    public UITweener levelPanel;
    public UITweener specailLevelPanel;
    public UITweener multiplayerPanel;
    public UITweener bottomPanel;
    public UITweener topPanel;
    public UITweener gameModelPanel;

    /// <summary>
    /// Set only by OpenDailyPanel; TakeDailyHaveBikeItem and PlayGoldEffectEnd dereference it, so
    /// the daily window must have been opened through OpenDailyPanel before either is called.
    /// </summary>
    private WPanelInterface dailyPanel;

    public Text txtCoin;
    public Text txtDiamond;

    public Text txtNoviceTime;
    public Text txtSpecialTime;
    public Text txtLuckyTime;
    public Text txtLiyiTime;
    public Text txtChristmasTime;
    public Text txtGoldPackageTime;
    public Text goldPackagetemptxt;

    private Animator _curAnimator;

    public AnimationTools animtionTools;
    public Slider expSlider;
    public GameObject newbieEffectObj;
    public GameObject guideLuckyObj;
    public GameObject newBieArrow;
    public GameObject newBieArrow1;
    public GameObject newBieArrow2;
    public GameObject tipLevelUp;
    public GameObject giftBtn;
    public GameObject noviceIapObj;
    public GameObject spacialIapObj;
    public GameObject christmasIapObj;
    public GameObject goldPackageObj;
    public GameObject goldPackagetempOjb;
    public GameObject luckyObj;
    public GameObject liuyiObj;
    public GameObject selectGO;
    public GameObject careeGO;
    public GameObject challengeGo;
    public GameObject multiplayerGo;
    public GameObject timeTrialGo;
    public GameObject newBieBtn;
    public GameObject iconImg;
    public GameObject fbInviteObj;
    public GameObject goldicon;

    public UIImageFade commonBackground;

    public Text moodCLevel;
    public Text moodTBest;
    public Text moodEBest;

    public Text txtPlayerLevel;
    public Text txtPlayerName;

    public static MainPanel instance
    {
        get
        {
            return TSingletonn<MainPanel>.Instance;
        }
    }

    public MultiImageButton BtnBack;
    public MultiImageButton BtnSetting;
    public MultiImageButton BtnGarage;
    public MultiImageButton BtnAdd;
    public Button BtnFreeCoins;
    public UIBackground backGround;

    /// <summary>
    /// Icon animators start disabled in Start and are switched on by the countdown methods for a
    /// pulse every ten seconds, then switched off once their clip has played through.
    /// </summary>
    private Animator noviceAnimator;
    private Animator spacialAnimator;
    private Animator goldAnimator;
    private Animator luckyAnimator;
    private Animator christmasAnimator;
    private Animator liuyiAnimator;

    private DeformVignette _deform;
    /// <summary>
    /// These flags live only as long as this panel, so each automatic popup opens at most once per
    /// instance, while the matching PlayerData flags gate the popups across the rest of the game.
    /// </summary>
    private bool _shownDailyPanel;
    private bool _showNovicepackagePanel = false;
    private bool _showSpecialpackagePanel = false;
    private bool _showRecommenpackagePanel = false;
    private bool _showgoldPakcagePanel = false;
    /// <summary>
    /// Amounts handed from PlayGoldEffectEnd to the count-up coroutines, which read them while they
    /// run.
    /// </summary>
    private int _addGold;
    private int _addDiamond;
    /// <summary>
    /// Consumed and cleared by OpenGameCareer, which then re-initialises the current level node.
    /// </summary>
    public bool changebike;
    private bool isLiuyi = false;
    /// <summary>
    /// Read once in Start from the "pay_estimate" switch; when false it disables the add button and
    /// blocks the novice, special and event package icons and popups.
    /// </summary>
    private bool canBuy = true;

    /// <summary>
    /// The same id is used both to cancel and to schedule, so each call to
    /// SetSpecialIapNotification replaces the earlier notification instead of adding one.
    /// </summary>
    private int SpecialPackageNotificationId; //特殊礼包推送ID
    /// <summary>
    /// The free-coin button shows only while a "free" video is available and the remaining
    /// free-reward count is above zero; otherwise it is hidden.
    /// </summary>
    public void CheckForFreeCoins()
    {
        if (LorroFenAdManager.Instance.HasVideo("free") && GameDataManager.IsHaveFreeRewardCount() > 0)
        {
            BtnFreeCoins.gameObject.SetActive(true);
        }
        else
        {
            BtnFreeCoins.gameObject.SetActive(false);
        }
    }
    /// <summary>
    /// Order matters: canBuy must be read before RefreshIcon runs at the end, because RefreshIcon
    /// and the countdowns use it to decide on purchase popups.
    /// </summary>
    void Start()
    {
        CheckForFreeCoins();
        AdManager.instance.curAd.CheckPay();
        VehicleManager.instance.IsShowGlodPackage();

        canBuy = AdManager.instance.curAd.SwichState("pay_estimate");
        BtnAdd.interactable = canBuy;
        // During the newbie flow, every navigation button except the start path is locked and the
        // guide effect is shown.
        if (PlayerData.instance.newBie)
        {
            BtnBack.interactable = false;
            BtnSetting.interactable = false;
            BtnAdd.interactable = false;
            BtnGarage.interactable = false;
            iconImg.GetComponent<Button>().interactable = false;
            fbInviteObj.GetComponent<Button>().interactable = false;
            newbieEffectObj.SetActive(true);
        }

        expSlider.value = PlayerExpManager.instance.GetPlayerSliderValue();
        txtPlayerLevel.text = "等级:" + PlayerExpManager.instance.GetPlayerLever();
        txtPlayerName.text = PlayerData.instance.playerName;

        moodCLevel.text = PlayerData.instance.curLevel + "";
        moodTBest.text = PlayerData.instance.timetrialBestDistance + "";
        moodEBest.text = PlayerData.instance.bestDistance + "";

        // The Animator components are cached here because the countdowns toggle them every
        // FixedUpdate tick.
        noviceAnimator = noviceIapObj.GetComponent<Animator>();
        noviceAnimator.enabled = false;
        spacialAnimator = spacialIapObj.GetComponent<Animator>();
        spacialAnimator.enabled = false;
        luckyAnimator = luckyObj.GetComponent<Animator>();
        luckyAnimator.enabled = false;
        liuyiAnimator = liuyiObj.GetComponent<Animator>();
        liuyiAnimator.enabled = false;
        goldAnimator = goldPackageObj.GetComponent<Animator>();
        christmasAnimator = christmasIapObj.GetComponent<Animator>();
        // The Christmas and gold-package icons start hidden; FixedUpdate only moves the
        // gold-package icon and never reactivates either one.
        christmasIapObj.SetActive(false);
        txtChristmasTime.gameObject.SetActive(false);
        goldPackageObj.SetActive(false);
        txtGoldPackageTime.gameObject.SetActive(false);

        this.backBtn.isInside = false;
        UIManager.instance.mainPanel = this;

        if (GameStateManager.enableMusic)
        {
            MusicManager.instance.StopLevelMusic();
            MusicManager.instance.PlayMusic();
        }

        txtCoin.text = PlayerData.instance.gold + "";
        // Assignment replaces any earlier handler. The null check guards against the callback
        // arriving after this panel's Text has been destroyed, since Unity objects compare equal
        // to null once destroyed.
        PlayerData.instance.onChangeGold = delegate (int gold)
        {
            if (this.txtCoin != null)
                this.txtCoin.text = PlayerData.instance.gold + "";
        };

        txtDiamond.text = PlayerData.instance.diamond + "";
        PlayerData.instance.onChangeDiamond = delegate (int diamond)
        {
            if (this.txtDiamond != null)
                this.txtDiamond.text = PlayerData.instance.diamond + "";
        };

        this._curAnimator = this.gameObject.GetComponent<Animator>();

        // After a daily prize is taken, the gift button is greyed, matching status 2 in
        // RefreshIcon.
        DailyPrizeManager.instance.onGetPrize = delegate ()
        {
            giftBtn.GetComponent<Image>().color = Color.gray;
        };

        // The novice package icon and timer show only for non-newbie players who still have the
        // offer and are not in the buy-motor step.
        noviceIapObj.SetActive(PlayerData.instance.noviceIap && !PlayerData.instance.newBie && !PlayerData.instance.newBieBuyMotor);
        txtNoviceTime.gameObject.SetActive(PlayerData.instance.noviceIap && !PlayerData.instance.newBie && !PlayerData.instance.newBieBuyMotor);
        liuyiObj.SetActive(false);
        txtLiyiTime.gameObject.SetActive(false);
        RefreshIcon();

        // 设置推送
        AdManager.instance.curAd.SetNotificationText(Language.instance.GetText(61), Language.instance.GetText(62), Language.instance.GetText(63));
        // Schedules the special-package notification from the deadline stored in PlayerData.
        SetSpecialIapNotification();
        AdManager.instance.curAd.StartLevel("Main");
    }

    /// <summary>
    /// Opens at most one automatic window per pass in priority order: the novice package, then the
    /// special package only if the novice one was not shown, then the daily prize only if neither
    /// package was shown. Every branch is also blocked while a guide flag is set.
    /// </summary>
    void RefreshIcon()
    {
        if (UIController.controlState == UIControlState.Game)
        {
            return;
        }

        tipLevelUp.SetActive(VehicleManager.instance.canLevelUpCurVehicle && !PlayerData.instance.newBie);

        // Example: at curLevel 6, with showNovicePacke and noviceIap both true and no guide
        // active, the novice window opens once and showNovicePacke is cleared so it does not open
        // again automatically.
        if (canBuy && PlayerData.instance.curLevel > 5 && PlayerData.instance.showNovicePacke && !_showNovicepackagePanel &&
            PlayerData.instance.noviceIap && UIController.controlState != UIControlState.Game && !PlayerData.instance.guideToUpAttribute &&
            !PlayerData.instance.newBieBuyMotor && !PlayerData.instance.guideLuckyToMain)
        {
            TSingleton<UIManagerT>.Singleton.ShowWindow("NoviceIapPanel");
            _showNovicepackagePanel = true;
            PlayerData.instance.showNovicePacke = false;
            IapManager.instance.GAPackage(IapManager.noviceID, "Open", "System");
        }

        if (canBuy && PlayerData.instance.showSpecailPackage && !_showSpecialpackagePanel && PlayerData.instance.haveSpecailPackage &&
            !_showNovicepackagePanel && UIController.controlState != UIControlState.Game && !PlayerData.instance.guideToUpAttribute &&
            !PlayerData.instance.newBieBuyMotor && !PlayerData.instance.guideLuckyToMain)
        {
            ResetSpecialIapInfo();
        }

        // Status 0 hides the gift button; 1 shows it white and may auto-open the daily window; 2
        // shows it grey. Any other non-zero value shows it and leaves its colour unchanged.
        int dailyStatus = DailyPrizeManager.instance.haveDailyPrize;
        if (dailyStatus != 0 && !PlayerData.instance.newBie)
        {
            giftBtn.SetActive(true);
            if (dailyStatus == 1)
            {
                giftBtn.GetComponent<Image>().color = Color.white;
                if (!_shownDailyPanel && !_showNovicepackagePanel && !_showSpecialpackagePanel && UIController.controlState != UIControlState.Game
                    && !PlayerData.instance.guideToUpAttribute && !PlayerData.instance.newBieBuyMotor && !PlayerData.instance.guideLuckyToMain)
                {
                    OpenDailyPanel();
                    _shownDailyPanel = true;
                }
            }
            else if (dailyStatus == 2)
            {
                giftBtn.GetComponent<Image>().color = Color.gray;
            }
        }
        else
        {
            giftBtn.SetActive(false);
        }
    }

    void Update()
    {
    }

    /// <summary>
    /// Closes the daily window, then, for item id 3 or 7, buys the vehicle whose id is carried in
    /// item.gold and saves. Id 3 also stamps takeDailyBikeTime in UTC. The bike showcase window
    /// opens for any id.
    /// </summary>
    public void TakeDailyHaveBikeItem(DailyPrizeItem item)
    {
        dailyPanel.GetGameObject().GetComponent<UIDailyPanel>().OnClose();
        if (item.id == 3)
        {
            PlayerData.instance.takeDailyBikeTime = DateTime.UtcNow;
            PlayerData.instance.Buy(VehicleManager.instance.GetVehicleInfo(item.gold));
            PlayerData.instance.Save();
        }
        else if (item.id == 7)
        {
            PlayerData.instance.Buy(VehicleManager.instance.GetVehicleInfo(item.gold));
            PlayerData.instance.Save();
        }

        WPanelInterface ui = TSingleton<UIManagerT>.Singleton.ShowWindow("ShowBike");
        ui.GetGameObject().GetComponent<UIShowBikeWnd>().ShowCar(item.gold,false);
    }

    /// <summary>
    /// Closes the daily window, marks the prize taken, then runs the coin and diamond count-ups at
    /// the same time.
    /// </summary>
    public void PlayGoldEffectEnd(int addGold, int addDiamond, int itemID)
    {
        this._addGold = addGold;
        this._addDiamond = addDiamond;
        dailyPanel.GetGameObject().GetComponent<UIDailyPanel>().OnClose();
        DailyPrizeManager.instance.TakeDailyPrize(itemID);
        StartCoroutine(ShowCoinEffect());
        StartCoroutine(ShowDiamondEffect());
    }

    /// <summary>
    /// The real balance and running total are raised right away, and only the displayed number
    /// catches up. If the reward exceeds the frames per second (1 / deltaTime), each tick steps 5 ×
    /// reward × deltaTime, which finishes in about 0.2 seconds. Otherwise it steps one unit per
    /// tick. Example at deltaTime 0.02: 1000 gold is above 50, so it steps 100 per tick for 10
    /// ticks, while 30 gold steps 1 per tick for 30 ticks.
    /// </summary>
    IEnumerator ShowCoinEffect()
    {
        int shownGold = PlayerData.instance.gold;
        PlayerData.instance.gold = PlayerData.instance.gold + _addGold;
        PlayerData.instance.totalGold = PlayerData.instance.totalGold + _addGold;

        while (shownGold != PlayerData.instance.gold)
        {
            SoundManger.instance.PlayCoinCount(true);
            // In the fast branch the step is always above 5, so the int cast can never truncate it
            // to zero and stall the loop. A zero reward skips the loop, and a negative reward
            // falls into the one-unit branch, which still moves toward the target.
            if (_addGold > 1 / Time.deltaTime)
            {
                shownGold = (int)Mathf.MoveTowards(shownGold, PlayerData.instance.gold, 5 * _addGold * Time.deltaTime);
            }
            else
            {
                shownGold = (int)Mathf.MoveTowards(shownGold, PlayerData.instance.gold, 1);
            }
            this.txtCoin.text = shownGold + "";
            // Waiting deltaTime seconds paces the loop at roughly one step per frame; MoveTowards
            // never overshoots, so the exact-equality exit is reached.
            yield return new WaitForSeconds(Time.deltaTime);
        }
        SoundManger.instance.PlayCoinCount(false);
    }

    /// <summary>
    /// Same count-up as ShowCoinEffect, applied to diamonds and their running total.
    /// </summary>
    IEnumerator ShowDiamondEffect()
    {
        int shownDiamond = PlayerData.instance.diamond;
        PlayerData.instance.diamond = PlayerData.instance.diamond + _addDiamond;
        PlayerData.instance.totalDiamond = PlayerData.instance.totalDiamond + _addDiamond;

        while (shownDiamond != PlayerData.instance.diamond)
        {
            SoundManger.instance.PlayCoinCount(true);
            if (_addDiamond > 1 / Time.deltaTime)
            {
                shownDiamond = (int)Mathf.MoveTowards(shownDiamond, PlayerData.instance.diamond, 5 * _addDiamond * Time.deltaTime);
            }
            else
            {
                shownDiamond = (int)Mathf.MoveTowards(shownDiamond, PlayerData.instance.diamond, 1);
            }
            this.txtDiamond.text = shownDiamond + "";
            yield return new WaitForSeconds(Time.deltaTime);
        }
        SoundManger.instance.PlayCoinCount(false);
    }

    void CoinScaleComplete()
    {
        this.txtCoin.transform.localScale = new Vector3(1, 1, 1);
    }

    void DiamondScaleComplete()
    {
        this.txtDiamond.transform.localScale = new Vector3(1, 1, 1);
    }

    void OnDestroy()
    {
        PlayerData.instance.onChangeGold = null;
    }

    /// <summary>
    /// 打开车库
    /// </summary>
    [ComBind]
    public void OpenGarage()
    {
        // Leaves this scene entirely, so nothing on this panel survives the switch to the garage.
        SceneManager.LoadScene("Garage");
    }

    /// <summary>
    /// 免费金币窗口
    /// </summary>
    [ComBind]
    public void OpenFreeGolds()
    {
        // After a successful video, the next free coin is pushed back 60 minutes. Every fifth
        // success resets the counter and stamps freeCoinTime. Example: totalFreeCoin at 4 becomes
        // 5, which resets it to 0. A failed video changes nothing.
        WPanelInterface ui = TSingleton<UIManagerT>.Singleton.ShowWindow("FreeCoinsWindowPanel");
        ui.GetGameObject().GetComponent<UICommonWnd>().Show("免费金币", delegate ()
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters.Add("Temp", "ADDMONEY");
            AdManager.instance.curAd.OnEvent("PlayVideo", parameters);
            //看视频得的金币 调用视频1
            AdManager.instance.PlayLorroFenVideo(AdManager.ADDMONEY_TYPE, QiXunAd.PAGE_GIFT,
                delegate (int succ)
                {
                    PlayerData.instance.freeCoinIntervalTime = DateTime.Now.AddMinutes(60);
                    PlayerData.instance.totalFreeCoin++;
                    if(PlayerData.instance.totalFreeCoin>=5)
                    {
                        PlayerData.instance.totalFreeCoin = 0;
                        PlayerData.instance.freeCoinTime = DateTime.Now;
                    }

                   
                },
                delegate (int fail)
                {
                });
        });
    }

    /// <summary>
    /// 打开系统设置窗口
    /// </summary>
    [ComBind]
    public void OpenSettingWnd()
    {
        TSingleton<UIManagerT>.Singleton.ShowWindow("OptionsWindowPanel");
    }

    /// <summary>
    /// 打开购买钻石窗口
    /// </summary>
    [ComBind]
    public void OpenIapWnd()
    {
        // The previous control state is saved before switching to Iap so that the shop can restore
        // it when it closes.
        AdManager.instance.curAd.OnEvent("OpenShop");
        UIController.instance.lastContorlState = UIController.controlState;
        UIController.controlState = UIControlState.Iap;
        AdManager.instance.curAd.HideBanner();

        // While the special package exists or the first-show key is set, shop openings are
        // counted. On exactly the third one, the special package is marked for display. If the
        // first-show key is set, the package is also made available, and this call returns without
        // opening the shop window. A fourth opening does not match 3 and opens the shop normally.
        if(PlayerData.instance.haveSpecailPackage || PlayerData.instance.firstShowSpecialIapKey)
        {
            PlayerData.instance.totalOpenPayKey++;
            if(PlayerData.instance.totalOpenPayKey==3)
            {
                PlayerData.instance.showSpecailPackage = true;
                if (PlayerData.instance.firstShowSpecialIapKey)
                {
                    PlayerData.instance.haveSpecailPackage = true;
                    return;
                }
            }
        }


        TSingleton<UIManagerT>.Singleton.ShowWindow("IapWindowPanel");
    }

    [ComBind]
    public void BackToMain()
    {
        AdManager.instance.curAd.HideBanner();
        // Level, special-level and multiplayer states return to the game-mode chooser; game mode
        // and garage return to the main state with the bottom panel restored. Other states only
        // refresh icons.
        if (UIController.controlState == UIControlState.Level)
        {
            //产品要求全部统一从左侧滑动
            this.levelPanel.MoveOut(0, true);
            OpenGameMode();
        }
        else if (UIController.controlState == UIControlState.SpecailLevel)
        {
            //产品要求全部统一从左侧滑动
            this.specailLevelPanel.MoveOut(0, true);
            OpenGameMode();
        }
        else if (UIController.controlState == UIControlState.MuiltPlayer)
        {
            //产品要求全部统一从左侧滑动
            this.multiplayerPanel.MoveOut(0, true);
            OpenGameMode();
        }
        else if (UIController.controlState == UIControlState.GameMode)
        {
            UIController.controlState = UIControlState.Main;
            this.commonBackground.Hide();
            this.gameModelPanel.MoveOut(0, true);
            this.bottomPanel.MoveIn(0.1f, true);
        }
        else if (UIController.controlState == UIControlState.Garage)
        {
            UIController.controlState = UIControlState.Main;
            this.bottomPanel.MoveIn(0.1f, true);
        }

        RefreshIcon();
    }

    /// <summary>
    /// Unlike BackToMain, leaving game mode here switches to the Garage state and does not bring
    /// the bottom panel back.
    /// </summary>
    public void BackFromGarage()
    {
        if (UIController.controlState == UIControlState.GameMode)
        {
            UIController.controlState = UIControlState.Garage;
            commonBackground.Hide();
            gameModelPanel.MoveOut(0, true);
        }
        else if (UIController.controlState == UIControlState.Level)
        {
            //回到游戏模式时，从左侧划入
            this.levelPanel.MoveOut(0, true);
            OpenGameMode();
        }
        else if (UIController.controlState == UIControlState.SpecailLevel)
        {
            //回到游戏模式时，从左侧划入
            this.specailLevelPanel.MoveOut(0, true);
            OpenGameMode();
        }

        else if (UIController.controlState == UIControlState.MuiltPlayer)
        {
            //回到游戏模式时，从左侧划入
            this.multiplayerPanel.MoveOut(0,true);
            OpenGameMode();
        }
    }

    [ComBind]
    public void HideBottomPanel()
    {
        this.bottomPanel.MoveOut(0,true);
    }

    public void ShowBottomPanel()
    {
    }

    /// <summary>
    /// Refreshing after hiding the banner gives the automatic popups a chance to open.
    /// </summary>
    public void HideBanner()
    {
        AdManager.instance.curAd.HideBanner();
        RefreshIcon();
    }

    public void OpenNoviceIapPanel()
    {
        TSingleton<UIManagerT>.Singleton.ShowWindow("NoviceIapPanel");
        IapManager.instance.GAPackage(IapManager.noviceID, "Open", "Player");
    }
    public void OpenLiuYiPanel()
    {
        TSingleton<UIManagerT>.Singleton.ShowWindow("LiyiIapPanel");
        IapManager.instance.GAPackage(IapManager.liuyiId, "Open", "Player");
    }
    public void OpenRecommenIapPanel()
    {
    }
    /// <summary>
    /// Clears showgoldPackage so the gold package is not flagged for display again after the player
    /// has opened it.
    /// </summary>
    public void OpenGoldPakcageIapPanel()
    {
        IapInfo info = IapManager.instance.GetGoldPackageIapInfo();
        TSingleton<UIManagerT>.Singleton.ShowWindow("GoldPackageIapPanel");
        IapManager.instance.GAPackage(info.id, "Open", "Player");
        PlayerData.instance.showgoldPackage = false;
    }

    public void OpenSpecialIapPanel()
    {
        // The state is set before the window opens, which makes RefreshIcon and the countdown
        // popups treat the panel as outside the Game state.
        UIController.controlState = UIControlState.SpecialIap;
        TSingleton<UIManagerT>.Singleton.ShowWindow("SpecialIapPanel");
        IapInfo info = IapManager.instance.GetSpecailIapInfo();
        IapManager.instance.GAPackage(info.id, "Open", "Player");
    }
    public void OpenChristmasPanel()
    {
        TSingleton<UIManagerT>.Singleton.ShowWindow("ChristmasPanellIapPanel");

        IapInfo info = IapManager.instance.GetChristmasIapInfo();
        IapManager.instance.GAPackage(info.id, "Open", "Player");
    }

    public void OpenPlayerDetailPanel()
    {
        ControlBGisActive(true);
        TSingleton<UIManagerT>.Singleton.ShowWindow("PlayerDetailPanel");
    }
    public void ClosePlayerDetailPanel()
    {
        ControlBGisActive(false);
    }

    /// <summary>
    /// 背景是否可被点击
    /// </summary>
    /// <param name="isAct"></param>
    public void ControlBGisActive(bool isAct)
    {
        backGround.GetComponent<Image>().raycastTarget = isAct;
        backGround.isActive = isAct;
    }

    public void OpenDailyPanel()
    {
        ControlBGisActive(true);
        // Keeps the returned window so the daily reward handlers can close it later.
        dailyPanel = TSingleton<UIManagerT>.Singleton.ShowWindow("DailyPanel");
    }
    public void CloseDailyPanel()
    {
        ControlBGisActive(false);
    }
    public void OpenLuckyPanel()
    {
        ControlBGisActive(true);
        TSingleton<UIManagerT>.Singleton.ShowWindow("UILucky");
        PlayerData.instance.guideLuckyToMain = false;
        guideLuckyObj.SetActive(false);
        // Requires an active object tagged "EffectCamera" that carries a DeformVignette; the guide
        // vignette that TouchToStart switched on is turned off here.
        _deform = GameObject.FindGameObjectWithTag("EffectCamera").GetComponent<DeformVignette>();
        _deform.enabled = false;
    }
    public void CloseLuckyPanel()
    {
        ControlBGisActive(false);
    }

    /// <summary>
    /// The selection marker's x position is aligned with the button of the mode played last, and
    /// any other lastLevelType leaves the marker where it is. Newbies can reach only the career
    /// mode.
    /// </summary>
    public void OpenGameMode()
    {
        if (PlayerData.instance.newBie)
        {
            challengeGo.GetComponent<MultiImageButton>().interactable = false;
            timeTrialGo.GetComponent<MultiImageButton>().interactable = false;
            multiplayerGo.GetComponent<MultiImageButton>().interactable = false;
        }
        if (PlayerData.instance.lastLevelType == (int)GameMode.Career)
        {
            selectGO.transform.position = new Vector3(careeGO.transform.position.x, selectGO.transform.position.y, selectGO.transform.position.z);
        }
        else if (PlayerData.instance.lastLevelType == (int)GameMode.TimeTrial)
        {
            selectGO.transform.position = new Vector3(timeTrialGo.transform.position.x, selectGO.transform.position.y, selectGO.transform.position.z);
        }
        else if (PlayerData.instance.lastLevelType == (int)GameMode.Recycle)
        {
            selectGO.transform.position = new Vector3(challengeGo.transform.position.x, selectGO.transform.position.y, selectGO.transform.position.z);
        }
        else if (PlayerData.instance.lastLevelType == (int)GameMode.Multiplayer)
        {
            selectGO.transform.position = new Vector3(multiplayerGo.transform.position.x, selectGO.transform.position.y, selectGO.transform.position.z);
        }
        commonBackground.Show();
        UIController.controlState = UIControlState.GameMode;
        this.gameModelPanel.MoveIn(0.1f, true);
        this.bottomPanel.MoveOut(0, true);
    }

    public void OpenGameCareer()
    {
        PlayerData.instance.lastLevelType = (int)GameMode.Career;
        GameStateManager.gameMode = GameMode.Career;
        UIController.controlState = UIControlState.Level;

        //产品要求关卡全部从左侧划入
        this.gameModelPanel.MoveOut(0, true);
        this.levelPanel.MoveIn(0.1f, true);
        // The level node is picked by position among all LevelNode children, inactive ones
        // included: index curLevel − 1, so level 3 uses the third node found. If curLevel is
        // outside that range, no node is re-initialised.
        if (changebike)
        {
            changebike = false;
            LevelNode[] lineLevelNodeList = this.gameObject.GetComponentsInChildren<LevelNode>(true);
            LevelInfo info = LevelManager.instance.GetLevelFromGroup(PlayerData.instance.curLevel);
            for (int i = 0; i < lineLevelNodeList.Length; i++)
            {
                if ((i == PlayerData.instance.curLevel - 1))
                {
                    LevelNode node = lineLevelNodeList[i];
                    node.Init(PlayerData.instance.curLevel, info);
                   
                    break;
                }
            }
        }
    }

    public void OpenSpecailLevelModel()
    {
        UIController.controlState = UIControlState.SpecailLevel;
        //改成划入
        this.gameModelPanel.MoveOut(0, true);
        this.specailLevelPanel.MoveIn(0.1f, true);

    }

    public void OpenMuiltPlayerModel()
    {
        UIController.controlState = UIControlState.MuiltPlayer;
        //改成划入
        this.gameModelPanel.MoveOut(0,true);
        this.multiplayerPanel.MoveIn(0.1f, true);
    }

    /// <summary>
    /// Runs at the fixed timestep. Because the countdowns compare against the clock on every tick,
    /// their text and expiry update without any timer state of their own.
    /// </summary>
    void FixedUpdate()
    {
        if (UIController.controlState == UIControlState.GameMode
            || UIController.controlState == UIControlState.Garage
            || UIController.controlState == UIControlState.Level
            || UIController.controlState == UIControlState.SpecailLevel
            || UIController.controlState == UIControlState.MuiltPlayer)
        {
            this.iapBtnInfoObj.isInside = false;
            this.christmasMover.isInside = false;
            this.freeInfoObj.isInside = false;
            this.dailyBounsMover.isInside = false;
            this.backBtn.isInside = true;
        }
        else
        {
            this.backBtn.isInside = false;
            this.iapBtnInfoObj.isInside = true;
            this.christmasMover.isInside = true;
            this.freeInfoObj.isInside = true;
            this.dailyBounsMover.isInside = true;
        }

        if (UIController.controlState != UIControlState.Game)
        {
            SpecialPackageCountDown();
            NovicePackageCountDown();
            LuckyCountDown();
            LiuyiCountDown();
            // When the novice package is gone, its slot is reused. If the special icon is showing,
            // the special icon takes the novice slot and the gold package moves to its spare slot.
            // If neither is showing, the gold package takes the novice slot.
            if (!PlayerData.instance.noviceIap && PlayerData.instance.showSpecialIapIcon)
            {
                if (PlayerData.instance.goldPackageIap)
                {
                    goldPackageObj.transform.position = goldPackagetempOjb.transform.position;
                    txtGoldPackageTime.transform.position = goldPackagetemptxt.transform.position;
                }

                spacialIapObj.transform.position = noviceIapObj.transform.position;
                txtSpecialTime.transform.position = txtNoviceTime.transform.position;
            }
            else if (!PlayerData.instance.noviceIap && !PlayerData.instance.showSpecialIapIcon) //新手礼包没有了
            {
                goldPackageObj.transform.position = noviceIapObj.transform.position;
                txtGoldPackageTime.transform.position = txtNoviceTime.transform.position;
            }

        }
        
    }

    /// <summary>
    /// Acts as a small state machine. With no package and a passed deadline, the package becomes
    /// available and both counters reset. With a package available, the popup is triggered by the
    /// first-show key or, during local hours 10–14 or 17–20 inclusive, by fewer than three shop
    /// openings and no cancels. ResetSpecialIapInfo sets the cancel count to 1, so the hour-window
    /// popup cannot fire again until the counters reset.
    /// </summary>
    private void SpecialPackageCountDown()
    {
      
        TimeSpan timeLeft = PlayerData.instance.specailPackageTime - DateTime.Now;

        if (!PlayerData.instance.haveSpecailPackage && canBuy)
        {
            if (timeLeft.TotalSeconds <= 0)
            {
                PlayerData.instance.haveSpecailPackage = true;
                PlayerData.instance.totalOpenPayKey = 0;
                PlayerData.instance.totalCancelPayKey = 0;
            }
        }
        else if (canBuy && UIController.controlState != UIControlState.Game)
        {
            int curHour = DateTime.Now.Hour;
            if(PlayerData.instance.firstShowSpecialIapKey)
            {
                ResetSpecialIapInfo();
            }

            if (((curHour >= 10 && curHour <= 14) || (curHour >= 17 && curHour <= 20)))
            {
                if (!PlayerData.instance.showSpecailPackage)
                {
                    if (PlayerData.instance.totalOpenPayKey < 3 && PlayerData.instance.totalCancelPayKey < 1)
                    {
                        ResetSpecialIapInfo();
                    }
                }
            }
        }
        // Recomputed because ResetSpecialIapInfo may have just moved the deadline one day ahead.
        timeLeft = PlayerData.instance.specailPackageTime - DateTime.Now;

        if (PlayerData.instance.showSpecialIapIcon)
        {
            spacialIapObj.SetActive(true);
            txtSpecialTime.gameObject.SetActive(true);

            if (timeLeft.TotalSeconds > 0 && PlayerData.instance.haveSpecailPackage)
            {
                // Hours are truncated from TotalHours, so they can go past 24. Example: 1 day 2 h
                // 5 min 9 s left shows "26 : 05 : 09".
                txtSpecialTime.text = ((int)timeLeft.TotalHours).ToString("00") + " : " + timeLeft.Minutes.ToString("00") + " : " + timeLeft.Seconds.ToString("00");

                // The pulse starts on seconds ending in 5, offset from the novice, gold and lucky
                // icons that pulse on seconds ending in 0. The animator is switched off once its
                // clip finishes, and the icon's rotation is reset so it rests upright.
                if ((DateTime.UtcNow.Second + 5) % 10 == 0)
                {
                    spacialAnimator.enabled = true;
                }
                else if (spacialAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                {
                    spacialAnimator.enabled = false;
                    spacialIapObj.transform.rotation = Quaternion.Euler(Vector3.zero);
                }
            }
            else
            {
                PlayerData.instance.haveSpecailPackage = false;
                PlayerData.instance.showSpecailPackage = false;
                PlayerData.instance.showSpecialIapIcon = false;
                // Random.Range with int arguments excludes the upper bound, so the next package
                // comes after 24, 36, 48 or 60 hours.
                int addH = (UnityEngine.Random.Range(0, 4) + 2) * 12;
                PlayerData.instance.specailPackageTime = DateTime.Now.AddHours(addH);
                SetSpecialIapNotification();

            }
        }
        else
        {
            spacialIapObj.SetActive(false);
            txtSpecialTime.gameObject.SetActive(false);
        }
    }

    private void NovicePackageCountDown()
    {
        if (PlayerData.instance.noviceIap && !PlayerData.instance.newBie && canBuy)
        {
            noviceIapObj.SetActive(true);
            this.txtNoviceTime.gameObject.SetActive(true);
            // The novice offer lasts two days from firstStartTime, measured against UTC.
            TimeSpan timeLeft = PlayerData.instance.firstStartTime.AddDays(2) - DateTime.UtcNow;
            if (timeLeft.TotalSeconds > 0)
            {
                txtNoviceTime.text = ((int)timeLeft.TotalHours).ToString("00") + " : " + timeLeft.Minutes.ToString("00") + " : " + timeLeft.Seconds.ToString("00");

                if (DateTime.UtcNow.Second % 10 == 0)
                {
                    noviceAnimator.enabled = true;
                }
                else if (noviceAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                {
                    noviceAnimator.enabled = false;
                    noviceAnimator.transform.rotation = Quaternion.Euler(Vector3.zero);
                }
            }
            else
            {
                // Clearing the flag hides the icon on the next tick through the else branch.
                PlayerData.instance.noviceIap = false;
            }
        }
        else
        {
            noviceIapObj.SetActive(false);
            this.txtNoviceTime.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Two phases share goldPackageTime. While active, the package counts down a 2-hour window and
    /// then sets a 24-hour cooldown. While inactive, once the cooldown has passed and
    /// IsShowGlodPackage agrees, it reopens with a new 2-hour window.
    /// </summary>
    private void GoldPackageCountDown()
    {
        TimeSpan timeLeft = PlayerData.instance.goldPackageTime - DateTime.Now;
        if (PlayerData.instance.goldPackageIap)
        {
            goldPackageObj.SetActive(true);
            this.txtGoldPackageTime.gameObject.SetActive(true);
            if (timeLeft.TotalSeconds > 0)
            {
                txtGoldPackageTime.text = ((int)timeLeft.TotalHours).ToString("00") + " : " + timeLeft.Minutes.ToString("00") + " : " + timeLeft.Seconds.ToString("00");

                if (DateTime.UtcNow.Second % 10 == 0)
                {
                    goldAnimator.enabled = true;
                }
                else if (goldAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                {
                    goldAnimator.enabled = false;
                    goldAnimator.transform.rotation = Quaternion.Euler(Vector3.zero);
                }
            }
            else
            {
                PlayerData.instance.goldPackageIap = false;
                PlayerData.instance.goldPackageTime = DateTime.Now.AddHours(24);
            }
        }
        else
        {
            goldPackageObj.SetActive(false);
            this.txtGoldPackageTime.gameObject.SetActive(false);
            if (timeLeft.TotalSeconds < 0 && VehicleManager.instance.IsShowGlodPackage())
            {
                PlayerData.instance.goldPackageIap = true;
                PlayerData.instance.showgoldPackage = true;
                PlayerData.instance.goldPackageTime = DateTime.Now.AddHours(2);
            }
        }
    }

    /// <summary>
    /// The lucky icon appears only after more than three levels are unlocked. During its cooldown
    /// the button is disabled and shows the timer; afterwards it is enabled, activated and pulses.
    /// </summary>
    private void LuckyCountDown()
    {
        if (PlayerData.instance.GetLastUnlockLevel() > 3)
        {
            TimeSpan timeLeft = PlayerData.instance.luckyTaskTime - DateTime.UtcNow;
            if (timeLeft.TotalSeconds > 0)
            {
                txtLuckyTime.gameObject.SetActive(true);
                txtLuckyTime.text = ((int)timeLeft.TotalHours).ToString("00") + " : " + timeLeft.Minutes.ToString("00") + " : " + timeLeft.Seconds.ToString("00");
                luckyObj.GetComponent<Button>().interactable = false;
            }
            else
            {
                txtLuckyTime.gameObject.SetActive(false);
                luckyObj.SetActive(true);
                luckyObj.GetComponent<Button>().interactable = true;
                if (DateTime.UtcNow.Second % 10 == 0)
                {
                    luckyAnimator.enabled = true;
                }
                else if (luckyAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
                {
                    luckyAnimator.enabled = false;
                    luckyAnimator.transform.rotation = Quaternion.Euler(Vector3.zero);
                }
            }
        }
        else
        {
            luckyObj.SetActive(false);
            txtLuckyTime.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A PlayerPrefs key for the current year suppresses the offer. Otherwise it shows from 19 to
    /// 25 December inclusive, local time, to non-newbie players.
    /// </summary>
    private bool CanShowChristmasPanel()
    {
        string key = "MarryChristmasYear" + DateTime.Now.Year;
        if (PlayerPrefs.HasKey(key))
        {
            return false;
        }


        int CurrentMonth = DateTime.Now.Month;
        int CurrentDay = DateTime.Now.Day;

        if (CurrentMonth == 12 && (CurrentDay >= 19 && CurrentDay <= 25) && !PlayerData.instance.newBie && !PlayerData.instance.newBieBuyMotor)
        {
            return true;
        }
        return false;
    }

    private void ChristmasCountDown()
    {
        if (CanShowChristmasPanel())
        {
            // The deadline is midnight at the start of 26 December in the current year, built by
            // appending "1226" to the year and parsing it with "yyyyMMdd".
            string timestr = DateTime.Now.Year + "1226";
            DateTime dt = DateTime.ParseExact(timestr, "yyyyMMdd", CultureInfo.CurrentCulture);
            TimeSpan ts = dt - DateTime.Now;

            christmasIapObj.SetActive(true);
            txtChristmasTime.gameObject.SetActive(true);
            txtChristmasTime.text = ((int)ts.TotalHours).ToString("00") + " : " + ts.Minutes.ToString("00") + " : " + ts.Seconds.ToString("00");

            if (DateTime.UtcNow.Second % 10 == 0)
            {
                christmasAnimator.enabled = true;
            }
            else if (christmasAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
            {
                christmasAnimator.enabled = false;
                christmasAnimator.transform.rotation = Quaternion.Euler(Vector3.zero);
            }
        }
        else
        {
            christmasIapObj.SetActive(false);
            txtChristmasTime.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Same rule as the Christmas check: blocked by a per-year PlayerPrefs key, and otherwise shown
    /// from 1 to 3 June inclusive, local time, to non-newbie players.
    /// </summary>
    private bool CanShowLiuyiPanel()
    {
        string key = "LiuyiYear" + DateTime.Now.Year;
        if (PlayerPrefs.HasKey(key))
        {
            return false;
        }

        int CurrentMonth = DateTime.Now.Month;
        int CurrentDay = DateTime.Now.Day;

        if (CurrentMonth == 6 && (CurrentDay >= 1 && CurrentDay < 4) && !PlayerData.instance.newBie && !PlayerData.instance.newBieBuyMotor)
        {
            return true;
        }
        return false;
    }

    private void LiuyiCountDown()
    {
        if (CanShowLiuyiPanel() && canBuy)
        {
            // Counts down to midnight at the start of 4 June. Example: at 12:00 on 2 June it shows
            // "36 : 00 : 00".
            DateTime dt = new DateTime(DateTime.Now.Year, 6, 4);
            TimeSpan ts = dt - DateTime.Now;

            // When the lucky icon is inactive, this icon takes over the lucky icon's slot.
            if (!luckyObj.activeSelf)
            {
                liuyiObj.transform.position = luckyObj.transform.position;
            }

            liuyiObj.SetActive(true);
            txtLiyiTime.gameObject.SetActive(true);
            txtLiyiTime.text = ((int)ts.TotalHours).ToString("00") + " : " + ts.Minutes.ToString("00") + " : " + ts.Seconds.ToString("00");

            if ((DateTime.UtcNow.Second + 5) % 10 == 0)
            {
                liuyiAnimator.enabled = true;
            }
            else if (liuyiAnimator.GetCurrentAnimatorStateInfo(0).normalizedTime >= 1)
            {
                liuyiAnimator.enabled = false;
                liuyiAnimator.transform.rotation = Quaternion.Euler(Vector3.zero);
            }
        }
        else
        {
            liuyiObj.SetActive(false);
            txtLiyiTime.gameObject.SetActive(false);
        }
    }


    /// <summary>
    /// 设置特殊礼包推送时间
    /// </summary>
    public void SetSpecialIapNotification()
    {
        // Cancelling first keeps only one pending special-package notification.
        AndroidNotificationManager.Instance.CancelLocalNotification(SpecialPackageNotificationId, true);

        AndroidNotificationBuilder notification = new AndroidNotificationBuilder(SpecialPackageNotificationId, Language.instance.GetText(61), Language.instance.GetText(93),
            PushAddSeconds());
        AndroidNotificationManager.Instance.ScheduleLocalNotification(notification);
    }

    //获取下次窗口弹出延迟时间
    private int PushAddSeconds()
    {
        int seconds = 0;
        TimeSpan timeLeft = PlayerData.instance.specailPackageTime - DateTime.Now;
        if (timeLeft.TotalSeconds > 0)
        {
            int h = PlayerData.instance.specailPackageTime.Hour;
            seconds = (int)timeLeft.TotalSeconds;
            if (h > 19)
            {
                // Example: a deadline at 21:30:00 that is one hour away gives 3600 + (86400 −
                // 77400) + 36000 = 48600 seconds, which lands at 10:00 the next morning.
                seconds += (3600 * 24) - (PlayerData.instance.specailPackageTime.Hour * 60 * 60 + PlayerData.instance.specailPackageTime.Minute * 60 + PlayerData.instance.specailPackageTime.Second) + 3600 * 10;
            }
            else if (h > 16)
            {
                seconds += 3600;
            }
            else if (h > 12)
            {
                seconds += (3600 * 17) - (PlayerData.instance.specailPackageTime.Hour * 60 * 60 + PlayerData.instance.specailPackageTime.Minute * 60 + PlayerData.instance.specailPackageTime.Second);
            }
            else if (h > 9)
            {
                seconds += 3600;
            }
            else
            {
                seconds += (3600 * 10) - (PlayerData.instance.specailPackageTime.Hour * 60 * 60 + PlayerData.instance.specailPackageTime.Minute * 60 + PlayerData.instance.specailPackageTime.Second);
            }
        }
        else
        {
            int Hour = DateTime.Now.Hour;
            // This starting value is always overwritten by one of the branches below. Example: at
            // 14:00:00, 61200 − 50400 = 10800 seconds, which lands at 17:00.
            seconds = (int)timeLeft.TotalSeconds;
            if (Hour > 19)
            {
                seconds = (3600 * 24) - (DateTime.Now.Hour * 60 * 60 + DateTime.Now.Minute * 60 + DateTime.Now.Second) + 3600 * 10;
            }
            else if (Hour > 16)
            {
                seconds = 3600;
            }
            else if (Hour > 12)
            {
                seconds = (3600 * 17) - (DateTime.Now.Hour * 60 * 60 + DateTime.Now.Minute * 60 + DateTime.Now.Second);
            }

            else if (Hour > 9)
            {
                seconds = 3600;
            }
            else
            {
                seconds = (3600 * 10) - (DateTime.Now.Hour * 60 * 60 + DateTime.Now.Minute * 60 + DateTime.Now.Second);
            }
        }
       

        return seconds;
    }

    /// <summary>
    /// Shows the special icon, gives the package a 24-hour deadline, opens its window, reports the
    /// "Open" event and marks it shown for this panel, which holds back the daily popup in
    /// RefreshIcon.
    /// </summary>
    private void ResetSpecialIapInfo()
    {
        PlayerData.instance.showSpecialIapIcon = true;
        PlayerData.instance.totalCancelPayKey = 3;
        PlayerData.instance.totalCancelPayKey = 1;
        PlayerData.instance.specailPackageTime = DateTime.Now.AddDays(1);
        TSingleton<UIManagerT>.Singleton.ShowWindow("SpecialIapPanel");
        IapInfo info = IapManager.instance.GetSpecailIapInfo();
        IapManager.instance.GAPackage(info.id, "Open", "System");
        _showSpecialpackagePanel = true;
    }

    public void ClickNewBieStart()
    {
    }

    /// <summary>
    /// The bottom panel slides in only outside the garage and buy-motor steps. Newbies get the
    /// guide arrow, and a pending lucky guide switches on the camera vignette with its centre and
    /// radius. Only when neither guide applies does RefreshIcon run, so automatic popups wait until
    /// the guides are done.
    /// </summary>
    public void TouchToStart()
    {
        if (!PlayerData.instance.enterGarage && !PlayerData.instance.newBieBuyMotor)
        {
            this.bottomPanel.MoveIn(0.1f, true);
        }

        this.topPanel.MoveIn(0.1f, true);

        if (PlayerData.instance.newBie)
        {
            newBieArrow1.SetActive(true);
        }
        else if (PlayerData.instance.guideLuckyToMain)
        {
            guideLuckyObj.SetActive(true);
            _deform = GameObject.FindGameObjectWithTag("EffectCamera").GetComponent<DeformVignette>();
            _deform.enabled = true;
            _deform.vignetteCenterRadius = new Vector4(0.92f, 0.61f, 0.2f, 0.34f);
        }
        else
        {
            RefreshIcon();
        }
    }
}
