/*
 * Runs the garage screen, where the player steps through vehicles by id, buys or unlocks them,
 * upgrades their three attributes and sees a 3D preview model. Refresh(id) is the central step: it
 * looks up the vehicle config, switches the layout between owned and locked, and ends in
 * ChangeGaragePanelType, which sets a scroll target that FixedUpdate eases toward. Navigation,
 * purchase and upgrade handlers change _curId through Refresh, and the handlers that switch
 * vehicles then call LoadMotor to swap the model. Gold, keys, owned vehicles and tutorial flags
 * live in the PlayerData singleton, and the handlers change them and call Save. Start picks the
 * first vehicle and may begin a tutorial step that dims the screen with a vignette, while
 * FixedUpdate keeps the indicator dots and the free-bike countdown current on every physics step.
 */
using UnityEngine;
using System.Collections;
using System;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using System.Collections.Generic;
using TMPro;
using CodeStage.AntiCheat.ObscuredTypes;
using ClientCore;
using UnityEngine.Analytics;
using Xophiix;

public class GaragePanel : MonoBehaviour
{

    public AudioSource leveupSound;
    public AudioSource unlockSound;
    public AudioSource clickSound;

    /// <summary>
    /// Id of the vehicle on show. Ids run from 1 to the number of vehicle configs, which is what
    /// the prev/next button rules and the scroll math assume.
    /// </summary>
    public int _curId = 1;
    public Text txtName;
    public Text txtPrice;
    public Text txtNeedLevel;
    public Text txtNoviceTip;
    public Text txtLife;
    public UIEnergyBar[] attrBars;
    public VehicleUpgradeItem[] upgradeItems;

    /// <summary>
    /// Config of the vehicle on show. Refresh assigns it before its null check, so an id with no
    /// config leaves it null.
    /// </summary>
    private VehicleCfgInfo _curVehicleCfg;
    /// <summary>
    /// Saved data for the vehicle on show. Refresh sets it only for owned vehicles, and
    /// GetLevelUpInfo and OnLevelUp read its attribute levels.
    /// </summary>
    private VehicleInfo _curVehicle;
    /// <summary>
    /// Flat gold cost of the tutorial attribute upgrade. A player with less gold is charged 80% of
    /// their gold instead, and the guide label shows that same amount.
    /// </summary>
    private int guidePrice = 1000;
    /// <summary>
    /// Ids of the two vehicles sold through in-app purchase rather than for gold.
    /// </summary>
    private int carfive = 5;
    private int carten = 10;
    public GameObject guideUpAttribute;
    public GameObject guideBuyMotor;
    public GameObject guideChangeGarageType;
    public Text txtGuidePrice;
    public GameObject noviceObj;
    public GameObject btnBuy;
    public GameObject lockPanel;
    public GameObject levelUpPanel;
    public GameObject bikePanel;
    public GameObject ignoreEventBg;
    public Button btnPlay;

    public GameObject upDot;
    public GameObject gloveDot;

    public MultiImageButton btnPrev;
    public MultiImageButton btnNext;

    public UITweener topPanel;
    public GameObject btnUp;
    public GameObject btnGlove;
    public GameObject GlovePanel;

    public Image btnUpImg;
    public Image btnGloveImg;

    public Text freeBikeTime;
    private GameObject _curMotor;

    private static GaragePanel _instance;

    private DeformVignette _deform;

    public static GaragePanel instance
    {
        get
        {
            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance == null)
        {
         
            _instance = this;
        }
    }

    /// <summary>
    /// Purchase entry for vehicle 5 or 10, chosen in Refresh and used by OnBuy when that vehicle is
    /// bought.
    /// </summary>
    IapInfo carIapInfo;

    /// <summary>
    /// True when the vehicle on show is owned. FixedUpdate uses it to gate the upgrade dot.
    /// </summary>
    private bool _haveCurBike = true;

    /// <summary>
    /// Set by OnLevelUp so that the ShowTopPanel reached through its closing Refresh reopens the
    /// upgrade tab. ShowTopPanel then clears it.
    /// </summary>
    private bool isOnAttrUP;

    void Start()
    {
        IsTryUseCar = false;
        // The effect camera's vignette dims everything except the tutorial target while a guide
        // step is active.
        _deform = GameObject.FindGameObjectWithTag("EffectCamera").GetComponent<DeformVignette>();
            
        SetCarPositions ();

        // Only one guide step starts per visit: the attribute-upgrade guide takes precedence over
        // the newbie buy-motor guide.
        if (PlayerData.instance.guideToUpAttribute)
        {
            
            guideUpAttribute.SetActive(true);
            if (PlayerData.instance.gold >= guidePrice)
            {
                txtGuidePrice.text = string.Empty + guidePrice;
            
            }
            else
            {
               txtGuidePrice.text = string.Empty + (int)(PlayerData.instance.gold * 0.8);
            }

            ignoreEventBg.SetActive(true);
            _deform.enabled = true;
            _deform.vignetteCenterRadius = new Vector4(0.4f, 0.6f, 0.35f, 0.6f);
        } else if (PlayerData.instance.newBieBuyMotor)
        {
            guideBuyMotor.SetActive(true);
            ignoreEventBg.SetActive(true);
            _deform.enabled = true;
        }
        
        // Choosing the first vehicle: after a buy request the suggested vehicle for the player's
        // experience is shown and the request flag is consumed; during the newbie buy guide
        // vehicle 1 is shown; otherwise the vehicle in use is shown.
        var suggestedVehicle = VehicleManager.instance.GetVehicleInfoWithPlayerExp();


        if (suggestedVehicle != null && PlayerData.instance.buyBike)
        {
            PlayerData.instance.buyBike = false;
            Refresh(suggestedVehicle.id);
            _curVehicleCfg = VehicleManager.instance.GetVehicleInfo(suggestedVehicle.id);
            // The preview model already in the scene is taken over, so LoadMotor replaces it and
            // keeps its rotation.
            _curMotor = PlayerData.instance.curPreviewMotor;
            LoadMotor ( _curVehicleCfg);
        }else if (PlayerData.instance.newBieBuyMotor)
        {
         Refresh(1);
            _curVehicleCfg = VehicleManager.instance.GetVehicleInfo(1);
            _curMotor = PlayerData.instance.curPreviewMotor;
            LoadMotor(_curVehicleCfg);          
        }
        else
        {
            Refresh(PlayerData.instance.curUseVehicle);
            _curMotor = PlayerData.instance.curPreviewMotor;

        }

        // The special package offer is checked only when no buy request, guide step or novice
        // purchase window is active.
        if (PlayerData.instance.buyBike == false &&  PlayerData.instance.guideToUpAttribute == false && PlayerData.instance.newBieBuyMotor == false && UIManagerT.Singleton.GetWindowActive("NoviceIapPanel")==false)
        {
            HaveEnoughGoldToUpAttribute();
        } 
        
    }


    private void OnEnable()
    {
        
    }
  
    #region 试用车辆
    public MultiImageButton BtnTryUse;
   
    

    /// <summary>
    /// Shows or hides the try-use button from the stored try-use count and free-video availability.
    /// It is called after a try-use video finishes.
    /// </summary>
    private void CheckForUseCarButton()
    {
        if (PlayerPrefs.GetInt("TryUseCarCount", 0) == 0 && LorroFenAdManager.Instance.HasVideo("free"))
        {
            // 没有可用试玩车辆的时候，按钮就不显示
            BtnTryUse.gameObject.SetActive(false);
        }
        else
        {
            BtnTryUse.gameObject.SetActive(true);
        }
    }
    public int tryUseVehicleId;
    /// <summary>
    /// Refresh sets this true on every call and sets it false only when it offers the try-use
    /// button.
    /// </summary>
    public static bool IsLockShow = false;
    private int CarIndex;
    public static int TryUseCarId;
    /// <summary>
    /// Static, so the try-use choice outlives the scene change to gameplay. Start resets the flag
    /// on the next garage visit.
    /// </summary>
    public static bool IsTryUseCar = false;
    #endregion

   

    /// <summary>
    /// While true, FixedUpdate moves the vehicle scroll list toward _lerp_target, a normalized
    /// horizontal position from 0 to 1.
    /// </summary>
    private bool _lerp = false;
    private float _lerp_target;

    private GameObject levelUpeffect;

    public void HideTopPanel()
    {
        topPanel.MoveOut(0f, true);
    }

    /// <summary>
    /// Resets both tab buttons to white and closes both tab panels before sliding the top panel in.
    /// </summary>
    public void ShowTopPanel()
    {
        btnGloveImg.color = Color.white;
        btnUpImg.color = Color.white;
        levelUpPanel.SetActive(false);
        GlovePanel.SetActive(false);
        topPanel.MoveIn(0.1f, true, true);

        if (isOnAttrUP)
        {
            OnClickBtnUp();
            isOnAttrUP = false;
        }
    }

    public void RefreshMotorLife()
    {
        // Shows the same life value as Refresh, the config life plus the player's extra life
        // bonus.
        txtLife.text = "+ " + (_curVehicleCfg.life + PlayerData.instance.addMotorLife);
    }

    #region 车辆滚动部分

    List<float> carPositions;

    /// <summary>
    /// Builds the normalized scroll position for each vehicle index once. Index 3 maps to 0 and
    /// index count-3 maps to 1, so the first and last three vehicles stay at the ends of the list.
    /// </summary>
    private void SetCarPositions()
    {
        if  ( carPositions == null)
        {
            carPositions = new List<float>();
            int totalcount = VehicleManager.instance._vehicleInfos.Count;
        
            for (int i = 0; i < totalcount; i++)
            {

                // Example with 12 vehicles: the divisor is 7, so index 3 gives 0, index 4 gives
                // 1/7 and index 10 gives 7/7 = 1. Indices below 3 come out negative, but
                // ChangeGaragePanelType never reads them.
                carPositions.Add((i - 3) * 1.0f / (totalcount - 3 - 3 + 1));
            }
        }  
    }

    #endregion

    // Car Refresh
    public void Refresh(int id)
    {
        // Refresh rebuilds the whole panel for one vehicle id. An id with no config changes
        // nothing beyond the lock flag and the null _curVehicleCfg.
        IsLockShow = true;
        SetCarPositions();


        _curVehicleCfg = VehicleManager.instance.GetVehicleInfo(id);
        if (_curVehicleCfg != null)
        {
            _curId = id;
            RefreshPrevAndNextBtnState();
            txtName.text = _curVehicleCfg.name;
      
            txtPrice.text = _curVehicleCfg.gold + string.Empty;

            // Ownership decides the layout: owned vehicles get real attribute bars, selection and
            // the upgrade panel, while locked ones get a price, a level requirement and a lock
            // overlay.
            VehicleInfo boughtVehicle = PlayerData.instance.GetBoughtVehicle(_curId);
          
            txtLife.text = "+ " + (_curVehicleCfg.life + PlayerData.instance.addMotorLife);
            txtNeedLevel.text = Language.instance.GetText(68) + " " + _curVehicleCfg.level;
            if (boughtVehicle != null)
            {
                _haveCurBike = true;
                btnPlay.interactable = true;
                txtNeedLevel.gameObject.SetActive(false);
                _curVehicle = boughtVehicle;
                // Each vehicle has exactly three attributes, one bar per attribute. The last
                // argument false shows the bar without animation.
                for (int i = 0; i < 3; ++i)
                {
                    attrBars[i].Show(boughtVehicle.attrLevel[i], _curVehicleCfg.startAttr[i],
                        _curVehicleCfg.maxAttr[i], _curVehicleCfg.maxLevelAttr[i], i, false);
                }

                lockPanel.SetActive(false);
                // An owned vehicle becomes the vehicle in use as soon as it is shown.
                OnUse();
                RefreshUpgradePanel();

                // The top panel stays hidden while the free daily bike, or vehicle 10 under the
                // special package, is on show during its timed use. DisposeFreeBike counts down
                // that time.
                var freeBikeID = DailyPrizeManager.instance.GetItemWithID(3).gold;
                if (freeBikeID == boughtVehicle.id && !PlayerData.instance.buyDailyBike && DailyPrizeManager.instance.CanTakeDailyPrize(3) == 0 )
                {
                    HideTopPanel();
                }
                else if (boughtVehicle.id == 10 && PlayerData.instance.useSpecialPackageBikeKey)
                {
                    HideTopPanel ();
                }
                else
                {
                    ShowTopPanel ();
                }
            
            }
            else
            {

                #region 试用车辆
                BtnTryUse.gameObject.SetActive(false);
                // The try-use button appears only when this vehicle is the player's try-use
                // vehicle, a free video can play, the first-game flag is set and the stored
                // try-use count is exactly 1.
                if (PlayerData.instance.TryGetTryUseVehicleId(out tryUseVehicleId) && tryUseVehicleId == this._curId && LorroFenAdManager.Instance.HasVideo("free") && PlayerPrefs.GetInt("FirstInGame", 0) == 1 && PlayerPrefs.GetInt("TryUseCarCount", 0)==1)
                {
                    Debug.Log("可以试驾车辆ID" + this._curId);
                    // 如果1:玩家拥有可以试用的车辆Id 2：玩家有可用免费视频播放
                    BtnTryUse.gameObject.SetActive (true);
                    IsLockShow = false;
                }
  
                #endregion
                _haveCurBike = false;
                btnPlay.interactable = false;
                txtNoviceTip.gameObject.SetActive(false);
                // Vehicles 5 and 10 show a money price from their purchase entry. Vehicle 5 uses
                // the novice pack while the novice offer flag is set.
                if (_curId == carfive || _curId == carten)
                {
                    noviceObj.SetActive(false);

                    txtNoviceTip.gameObject.SetActive(true);
                    if (_curId == carfive)
                    {
                        if (PlayerData.instance.noviceIap)
                        {
    
                            carIapInfo = IapManager.instance.GetIapInfoFromID(IapManager.noviceID);
                        }
                        else
                        {
                            carIapInfo = IapManager.instance.GetIapInfoFromID(IapManager.carIDFive);
                        }
                    }else if (_curId == carten)
                    {
                        carIapInfo= IapManager.instance.GetIapInfoFromID(IapManager.carIDten);                   
                    }

                    txtNoviceTip.text = "￥" + carIapInfo.price;
                }else
                {
                    noviceObj.SetActive(true);
         
                }

                // The level requirement label shows only while the player's level is below the
                // vehicle's required level.
                txtNeedLevel.gameObject.SetActive(PlayerExpManager.instance.GetPlayerLever() < _curVehicleCfg.level);

                btnBuy.SetActive(true);
                lockPanel.SetActive(true);
                // Locked vehicles show their bars at level 0, which is the starting attribute
                // values.
                for (int i = 0; i < 3; ++i)
                {
                    attrBars[i].Show(0, _curVehicleCfg.startAttr[i],
                        _curVehicleCfg.maxAttr[i], _curVehicleCfg.maxLevelAttr[i], i, false);
                }

               
                HideTopPanel();
            }
            ChangeGaragePanelType();
        }
    }

    private void RefreshUpgradePanel()
    {
        for (int i = 0; i < upgradeItems.Length; ++i)
        {
            // Upgrade item i shows the next level for attribute i, so the item order must match
            // the VehicleAttr order.
            upgradeItems[i].SetLevelUpInfo(GetLevelUpInfo((VehicleAttr) i), i);
        }
    }

    private void Update()
    {
        #region 试用车辆

        // Each frame, the list entry of the try-use vehicle shows its video icon and hides its
        // lock. Entries sit at child index id - 1 because ids start at 1.
        if (PlayerData.instance.TryGetTryUseVehicleId(out CarIndex)&&PlayerPrefs.GetInt("TryUseCarCount", 0) == 1)
        {
            GameObject.Find("Content").transform.GetChild(CarIndex-1).transform.Find("Video").gameObject.SetActive(true);
            GameObject.Find("Content").transform.GetChild(CarIndex-1).transform.Find("lock").gameObject.SetActive(false);
        }
        #endregion
    }

    void FixedUpdate()
    {
        if (_lerp)
        {
            // Each step closes a share of 5 × deltaTime of the remaining gap. With a 0.02 s fixed
            // step that is 10%, giving an ease-out that stops once within 0.0005 of the target.
            GameObject.Find("bike_Scroll").GetComponent<ScrollRect> ().horizontalNormalizedPosition = Mathf.Lerp(GameObject.Find("bike_Scroll").GetComponent<ScrollRect> ().horizontalNormalizedPosition, _lerp_target, 5.0f * Time.deltaTime);
            if (Mathf.Abs(GameObject.Find("bike_Scroll").GetComponent<ScrollRect>().horizontalNormalizedPosition - _lerp_target) < 0.0005f)
                _lerp = false;
        }

        // The upgrade dot shows only for an owned vehicle when some upgrade can be afforded.
        upDot.SetActive(_haveCurBike && VehicleManager.instance.CanUpGrade());
        gloveDot.SetActive(VehicleManager.instance.CanBuyGlove());

        DisposeFreeBike();
    }

    /// <summary>
    /// Shows a live countdown for a time-limited free vehicle. When the time runs out it resets
    /// that vehicle's state and calls Refresh so the panel drops the vehicle.
    /// </summary>
    private void DisposeFreeBike()
    {
        var freeBikeID = DailyPrizeManager.instance.GetItemWithID(3).gold;
        if (freeBikeID == _curVehicleCfg.id && !PlayerData.instance.buyDailyBike && DailyPrizeManager.instance.CanTakeDailyPrize(3) == 0)
        {
            VehicleInfo boughtVehicle = PlayerData.instance.GetBoughtVehicle(freeBikeID);
            if (boughtVehicle != null)
            {
                // The free use lasts one day from the time the bike was taken, measured in UTC.
                TimeSpan timeLeft =  PlayerData.instance.takeDailyBikeTime.AddDays(1) - DateTime.UtcNow;
                if (timeLeft.TotalSeconds > 0)
                {
                    freeBikeTime.gameObject.SetActive(true);
                    // The hours come from TotalHours, so they are total hours, not the hour part.
                    // For example, 5 h 3 min 9 s left shows as "05 : 03 : 09".
                    freeBikeTime.text = "剩余使用时间 " + ((int) (timeLeft.TotalHours)).ToString().PadLeft(2, '0') + " : "
                                        + timeLeft.Minutes.ToString().PadLeft(2,'0') + " : "
                                        + timeLeft.Seconds.ToString().PadLeft(2,'0');
                }
                else
                {
                    // The reset runs before Refresh so that Refresh sees the vehicle's new
                    // ownership state.
                    PlayerData.instance.RefreshDailyBike();
                    Refresh(_curVehicleCfg.id);
                    freeBikeTime.gameObject.SetActive(false);
                }
 
            }
        }else if (_curVehicleCfg.id == 10 && PlayerData.instance.useSpecialPackageBikeKey)
        {
            VehicleInfo boughtVehicle = PlayerData.instance.GetBoughtVehicle(_curVehicleCfg.id);
            if (boughtVehicle != null)
            {
                // Same one-day countdown, this time starting from when the special package bike
                // key was used.
                TimeSpan timeLeft =  PlayerData.instance.useSpecialPackageBikeTimeKey.AddDays(1) - DateTime.UtcNow;
                if (timeLeft.TotalSeconds > 0)
                {
                    freeBikeTime.gameObject.SetActive(true);
                    freeBikeTime.text = "剩余使用时间 " + ((int) (timeLeft.TotalHours)).ToString().PadLeft(2, '0') + " : "
                                        + timeLeft.Minutes.ToString().PadLeft(2,'0') + " : "
                                        + timeLeft.Seconds.ToString().PadLeft(2,'0');
                }
                else
                {
                    PlayerData.instance.RefreshSpecialPackageBike();
                    Refresh(_curVehicleCfg.id);
                    freeBikeTime.gameObject.SetActive(false);
                }
            
            }
            
        }
        else
        {
            freeBikeTime.gameObject.SetActive(false);
        }
       
    }
#region 大礼包
    /// <summary>
    /// Runs only when no upgrade is affordable. The first time, it sets up a one-day special
    /// package offer and opens it; later it reopens the offer only while it is still available and
    /// flagged to show.
    /// </summary>
    private void HaveEnoughGoldToUpAttribute()
    {
        if (VehicleManager.instance.CanUpGrade() == false)
        {
            if (PlayerData.instance.firstShowSpecialIapKey)
            { 
                PlayerData.instance.haveSpecailPackage = true;
                PlayerData.instance.showSpecialIapIcon = true;
            
                PlayerData.instance.totalCancelPayKey = 3;
                PlayerData.instance.totalCancelPayKey = 1;
                // The expiry uses local time, unlike the UTC countdowns in DisposeFreeBike.
                PlayerData.instance.specailPackageTime = DateTime.Now.AddDays(1);
                UIManagerT.Singleton.ShowWindow("SpecialIapPanel");
            } else if (PlayerData.instance.haveSpecailPackage && PlayerData.instance.showSpecailPackage)
            {
                UIManagerT.Singleton.ShowWindow("SpecialIapPanel");
                
            }
        }
    }
#endregion
    /// <summary>
    /// Offers the smallest gold pack that covers needGold in a confirm window. On confirm, lockCar
    /// is stored in garageIapGetKey before the purchase starts. Cancel does nothing.
    /// </summary>
    public void BuyGold(int needGold, bool lockCar)
    {
        var iapInfo = IapManager.instance.GetIapInfoWithNeedGold(needGold);
             
        WPanelInterface buyCarNeedGold = UIManagerT.Singleton.ShowWindow("BuyCarNeedGoldWindowPanel");
        buyCarNeedGold.GetGameObject().GetComponent<UICommonWnd>()
            .ShowBuyGold("￥ " + iapInfo.price, "购买  " + iapInfo.gold, delegate
            {
                PlayerData.instance.garageIapGetKey = lockCar;
                IapManager.instance.InPurchasing(iapInfo);
            }, delegate { });
    }



    [ComBind]
    public void BackToEntryScene()
    {
        AdManager.instance.curAd.HideBanner();
        SceneManager.LoadScene("Entry");
    }

    /// <summary>
    /// Plays a free video; on completion, records the vehicle for a trial run, updates the try-use
    /// count and button, and starts the game. A failed video changes nothing.
    /// </summary>
    public void TryUseCar()
    {
        if (LorroFenAdManager.Instance.HasVideo("free"))
        {
            AdManager.instance.PlayLorroFenVideo(1, "free", delegate(int onfinish)
            {
                // 试玩一台车，播放完视频，这里设置一个全局变量
                Debug.Log("车辆ID" + this._curId);
                IsTryUseCar = true;
                TryUseCarId = this._curId;
                GameDataManager.RefreshTryUseCarCount();
        CheckForUseCarButton();
                UIController.instance.OnClickPlay();
            },
                delegate(int failed)
                {
                });
        }
    }

    /// <summary>
    /// Buys the vehicle on show. Vehicles 5 and 10 go through in-app purchase; all others need
    /// enough level or an unlock key, plus enough gold.
    /// </summary>
    [ComBind]
    public void OnBuy()
    {
        Debug.Log("商品ID" + this._curId);
        if (_curId == carfive)
        {

            PlayerData.instance.garageBuyNovicePacage = true;
            if (PlayerData.instance.noviceIap)
            {
                UIManagerT.Singleton.ShowWindow("NoviceIapPanel");
            }
            else
            {
                IapManager.instance.InPurchasing(carIapInfo);
            }

        }else if (_curId == carten)
        {
            PlayerData.instance.garageBuyNovicePacage = true;
            IapManager.instance.InPurchasing(carIapInfo);
        }
        else
        {
            // Gold still missing. For example, a 3000-gold vehicle with 1200 gold gives 1800. It
            // is used only in the branch where the gold is short.
            int needGold = _curVehicleCfg.gold - PlayerData.instance.gold;
            if (PlayerExpManager.instance.GetPlayerLever() >= _curVehicleCfg.level)
            {
                // 金币足够

                if (PlayerData.instance.gold >= _curVehicleCfg.gold)
                {
                
                    PlayUnLockSound();

                    AdManager.instance.curAd.Buy(_curVehicleCfg.name, 1, _curVehicleCfg.gold);
                    // The vehicle is recorded as bought before Refresh, so Refresh shows the owned
                    // layout. Gold is deducted after Refresh and the result is saved.
                    PlayerData.instance.Buy(_curVehicleCfg);
                
                    var freeBikeID = DailyPrizeManager.instance.GetItemWithID(3).gold;
                    if (freeBikeID == _curVehicleCfg.id)
                    {
                        PlayerData.instance.buyDailyBike = true;
                    } 
                    Refresh(_curId);
                    PlayerData.instance.gold -= _curVehicleCfg.gold;
                    PlayerData.instance.Save();
                }
                else
                {
                    Debug.Log("等级够金币不够");
                    UIManagerT.Singleton.ShowWindow("IapWindowPanel");
                }
            }
            else
            {
                Debug.Log("等级不够的情况下，如果钥匙够");
            
                // Below the required level, an unlock key stands in for the level. One key is used
                // per purchase, together with the full gold price.
                if (PlayerData.instance.unlockMotorKey > 0 )
                {
                    if (PlayerData.instance.gold >= _curVehicleCfg.gold)
                    {
                        PlayUnLockSound();
                        Debug.Log("金币够");
                        AdManager.instance.curAd.Buy(_curVehicleCfg.name, 1, _curVehicleCfg.gold);
                        PlayerData.instance.Buy(_curVehicleCfg);
                
                
                        var freeBikeID = DailyPrizeManager.instance.GetItemWithID(3).gold;
                        if (freeBikeID == _curVehicleCfg.id)
                        {
                            PlayerData.instance.buyDailyBike = true;
                        } 
                        Refresh(_curId);
                        PlayerData.instance.gold -= _curVehicleCfg.gold; 
                        PlayerData.instance.unlockMotorKey -=1;
                        PlayerData.instance.Save();}
                    else
                    {
                        Debug.Log("金币不够，调用内购窗口");
                        UIManagerT.Singleton.ShowWindow("IapWindowPanel");
                    }
                }else if (PlayerData.instance.gold >= _curVehicleCfg.gold)
                {
                    // Enough gold but no key: a key pack purchase starts, with garageIapGetKey
                    // set.
                    PlayerData.instance.garageIapGetKey = true;
                    IapManager.instance.InPurchasing(IapManager.instance.GetIapInfoFromID(IapManager.addKeyID));

                }
                else
                {
            
                    Debug.Log("等级钥匙金钱都不够");
                    // Neither key nor enough gold: the player is offered a gold pack covering the
                    // shortfall.
                    var iapInfo = IapManager.instance.GetIapInfoWithNeedGold(needGold);

                    WPanelInterface buyCarNeedGold = UIManagerT.Singleton.ShowWindow("BuyCarNeedGoldWindowPanel");
                    buyCarNeedGold.GetGameObject().GetComponent<UICommonWnd>()
                        .ShowBuyCarNeedGold(needGold + " 金币", delegate
                        {
                            PlayerData.instance.garageIapGetKey = true;
                            IapManager.instance.InPurchasing(iapInfo);
                        }, delegate { });
                }   
            }
        }
        
    }
    
    
    /// <summary>
    /// Tutorial purchase. It skips the level and gold checks, then moves the guide on to the
    /// garage-type step.
    /// </summary>
    public void OnGuideBuy()
    {
        PlayUnLockSound();
        AdManager.instance.curAd.TrackEventOne("0unlock", true);
        PlayerData.instance.Buy(_curVehicleCfg);
        var freeBikeID = DailyPrizeManager.instance.GetItemWithID(3).gold;
        if (freeBikeID == _curVehicleCfg.id)
        {
            PlayerData.instance.buyDailyBike = true;
        }
        Refresh(_curId);

        PlayerData.instance.gold -= _curVehicleCfg.gold;
        PlayerData.instance.Save();

        Dictionary<string, string> props = new Dictionary<string, string>();
        props.Add("Temp", "Fourth");
        AdManager.instance.curAd.OnEvent("NewBie",props);
        AdManager.instance.curAd.Buy(_curVehicleCfg.name,1,_curVehicleCfg.gold);
        
        guideBuyMotor.SetActive(false);
        _deform.vignetteCenterRadius = new Vector4(0.4f, 0.6f, 0.35f, 0.6f);
        guideChangeGarageType.SetActive(true);
        // Setting FirstInGame to 1 is one of the conditions Refresh checks before offering the
        // try-use button.
        PlayerPrefs.SetInt("FirstInGame", 1);
        PlayerPrefs.Save();
    }

    [ComBind]
    public void OnNext()
    {
        Refresh(_curId + 1);
        LoadMotor(_curVehicleCfg);
    }

    [ComBind]
    public void OnPlayNext()
    {
        OnUse();
    }
    [ComBind]
    public void OnPrev()
    {
        Refresh(_curId - 1);
        LoadMotor(_curVehicleCfg);
    }

    /// <summary>
    /// Prev is disabled on the first id and next on the last. When there is only one vehicle, only
    /// prev is disabled because the checks are if/else.
    /// </summary>
    void RefreshPrevAndNextBtnState()
    {
        btnPrev.interactable = true;
        btnNext.interactable = true;

        if (_curId == 1)
        {
            btnPrev.interactable = false;
        }
        else if (_curId == VehicleManager.instance._vehicleInfos.Count)
        {
            btnNext.interactable = false;
        }
    }

    public void LoadMotor(VehicleCfgInfo vehicleCfg)
    {
        // A new model starts at a 120° yaw. When a model already exists, its current rotation
        // carries over to the replacement.
        Vector3 initAngle = new Vector3(0, 120, 0);
        if (_curMotor != null)
        {
            initAngle = _curMotor.transform.localEulerAngles;
            Destroy(_curMotor);
            _curMotor = null;
        }
        // A null config only removes the current model.
        if (vehicleCfg != null)
        {
            _curMotor = VehicleManager.instance.LoadPreviewModel(vehicleCfg, initAngle);
        }
    }

    [ComBind]
    public void OnUse()
    {
        // MainPanel is told about a vehicle change only when the selection actually changes.
        if (PlayerData.instance.curUseVehicle != _curId)
        {
            MainPanel.instance.changebike = true;

            PlayerData.instance.curUseVehicle = _curId;
        }
    }

   

    /// <summary>
    /// Returns the level-up data for the attribute's next level, or null when no next level exists.
    /// </summary>
    private VehicleLevelUpInfo GetLevelUpInfo(VehicleAttr attr)
    {
        int curAttrLevel = _curVehicle.attrLevel[(int) attr];
        return VehicleManager.instance.GetLevelUpInfo(_curVehicleCfg.id, curAttrLevel + 1);
    }

    [ComBind]
    public void OnLevelUp(int attrIndex)
    {
        AdManager.instance.curAd.TrackEventOne("0upgrade1", true);
        VehicleLevelUpInfo cfgInfo = GetLevelUpInfo((VehicleAttr) attrIndex);
        // A null result means the attribute is already at its top level, so nothing is charged or
        // changed.
        if (cfgInfo == null)
        {
            //已请求到顶级
            return;
        }

        isOnAttrUP = true;
        
        // During a guide step the upgrade ignores the configured cost and charges the guide price,
        // then ends the guide and removes the vignette.
        if (PlayerData.instance.guideToUpAttribute || PlayerData.instance.newBieBuyMotor)
        {
            //新手引导
            PlayLevelUPSound();
            PlayLeveUpEffect();
            guideUpAttribute.SetActive(false);
            if (PlayerData.instance.gold >= guidePrice)
            {
                PlayerData.instance.gold -= guidePrice;
           
            }
            else
            {
                // Example: with 500 gold, 400 is deducted and 100 remains. This matches the amount
                // shown on the guide label.
                PlayerData.instance.gold -= (int)(PlayerData.instance.gold * 0.8);
            }
            
            PlayerData.instance.haveUpBikeAttribute = true;
            PlayerData.instance.guideToUpAttribute = false;
            _deform.enabled = false;
            ignoreEventBg.SetActive(false);
            
            if (PlayerData.instance.newBieBuyMotor)
            {

                PlayerData.instance.newBieBuyMotor = false;   
                Dictionary<string, string> props = new Dictionary<string, string>();
                props.Add("Temp", "Fifth");
                AdManager.instance.curAd.OnEvent("NewBie",props);
            }
            else
            {
            
                Dictionary<string, string> props = new Dictionary<string, string>();
                props["MotorId"] = _curVehicleCfg.id + string.Empty;
                props["UPType"] = "SystemGuide";
                props["CurLevel"] = PlayerData.instance.GetLastUnlockLevel() + "";
                AdManager.instance.curAd.OnEvent("UPMotorAttribute",props);
                
            }


        }
        else
        {
            // Short on gold: a gold pack for the shortfall is offered with lockCar false, and the
            // method returns before the level changes.
            if (cfgInfo.consumeGold[attrIndex] > PlayerData.instance.gold)
            {
                //金币不足
                int needGold = cfgInfo.consumeGold[attrIndex]  - PlayerData.instance.gold;
                BuyGold(needGold, false);
                return;
            }
            else
            {
                PlayLevelUPSound();

                PlayLeveUpEffect();
                PlayerData.instance.haveUpBikeAttribute = true;
                PlayerData.instance.gold -= cfgInfo.consumeGold[attrIndex];
                // Attribute 0 also marks the vehicle as changed for MainPanel.
                if (attrIndex == 0)
                {
                    MainPanel.instance.changebike = true;
                }
                Dictionary<string, string> props = new Dictionary<string, string>();
                props["MotorId"] = _curVehicleCfg.id + string.Empty;
                props["UPType"] = "Player";
                props["CurLevel"] = PlayerData.instance.GetLastUnlockLevel() + "";
                AdManager.instance.curAd.OnEvent("UPMotorAttribute",props);
            }
        }
        
        _curVehicle.attrLevel[attrIndex]++;
        // The value grows linearly with the level. For example, start 10, max 30, top level 10 and
        // new level 4 give 10 + 20 × 4 / 10 = 18.
        _curVehicle.attr[attrIndex] = (_curVehicleCfg.startAttr[attrIndex] +
                                       (_curVehicleCfg.maxAttr[attrIndex] - _curVehicleCfg.startAttr[attrIndex]) *
                                       _curVehicle.attrLevel[attrIndex] / _curVehicleCfg.maxLevelAttr[attrIndex]);
        PlayerData.instance.Save();
        VehicleInfo boughtVehicle = PlayerData.instance.GetBoughtVehicle(_curId);
        // The bar is redrawn with the animation flag true. Refresh then rebuilds the rest and,
        // through isOnAttrUP, reopens the upgrade tab.
        attrBars[attrIndex].Show(boughtVehicle.attrLevel[attrIndex], _curVehicleCfg.startAttr[attrIndex],
            _curVehicleCfg.maxAttr[attrIndex], _curVehicleCfg.maxLevelAttr[attrIndex], attrIndex, true);
        Refresh(_curId);
    }

    public void PlayLeveUpEffect()
    {


        // Any earlier effect is destroyed before a new one spawns, so rapid upgrades show only one
        // effect. The coroutine destroys its own effect 5 seconds later.
        Destroy(levelUpeffect);
        levelUpeffect = PrefabPoolManager.Singleton.SpawnObject("levelUPeffectParent", PREFAB_TYPE.EFFECT);
        levelUpeffect.transform.SetParent(null);
        StartCoroutine(DestroyLevelupeffect ());
    }

    IEnumerator DestroyLevelupeffect ()
    {
        // The reference is captured before the wait, so a newer effect stored in the field is not
        // the one destroyed.
        GameObject effect = levelUpeffect;
        yield return new WaitForSeconds(5f); 
        
        Destroy(effect);

    }


    #region 奖励
    /// <summary>
    /// Opens the free-coins window. On confirm it plays a reward video if one is available and ads
    /// are not disabled; otherwise it shows a message window.
    /// </summary>
    [ComBind]
    public void OpenFreeGolds()
    {
        WPanelInterface freeGolds = UIManagerT.Singleton.ShowWindow("FreeCoinsWindowPanel");
        freeGolds.GetGameObject().GetComponent<UICommonWnd>().Show(string.Empty, delegate
        {
            if (AdManager.instance.curAd.HasVideo("free") && !PlayerData.instance.noAds)
            {
                Dictionary<string, string> props = new Dictionary<string, string>();
                props.Add("Temp", "ADDMONEY");
                AdManager.instance.curAd.OnEvent("PlayVideo", props);
                AdManager.instance.PlayLorroFenVideo(AdManager.ADDMONEY_TYPE, QiXunAd.PAGE_GIFT, delegate(int succ)
                {
                }, delegate(int fail)
                {
                });
            }
            else
            {
                WPanelInterface commonWindow = UIManagerT.Singleton.ShowWindow("CommonWindowPanel");
                commonWindow.GetGameObject().GetComponent<UICommonWnd>()
                    .Show(57, delegate { });
            }
        });
    }

    #endregion
    
    [ComBind]
    public void GuideChangeGaragePanelType()
    {
        AdManager.instance.curAd.TrackEventOne("0upgrade", true);
        // In the newbie flow this moves the guide from the garage-type step to the upgrade step,
        // with the same price label rule as Start.
        if (PlayerData.instance.newBieBuyMotor)
        {
            guideChangeGarageType.SetActive(false);
            guideUpAttribute.SetActive(true);
            if (PlayerData.instance.gold >= guidePrice)
            {
                txtGuidePrice.text = string.Empty + guidePrice;
            
            }
            else
            {
                txtGuidePrice.text = string.Empty + (int)(PlayerData.instance.gold * 0.8);
            }
        }
        OnClickBtnUp();
    }

    /// <summary>
    /// Opens the upgrade tab and marks its button green. OnClickBtnGlove does the same for the
    /// glove tab.
    /// </summary>
    public void OnClickBtnUp()
    {
        btnUpImg.color = Color.green;
        btnGloveImg.color = Color.white;
        levelUpPanel.SetActive(true);    
        GlovePanel.SetActive(false);
    }

    public void OnClickBtnGlove()
    {
        btnGloveImg.color = Color.green;
        btnUpImg.color =  Color.white;
        levelUpPanel.SetActive(false);
        GlovePanel.SetActive(true);
       
    }
    /// <summary>
    /// Shows the vehicle list, refreshes its entries and starts scrolling toward the current
    /// vehicle.
    /// </summary>
    public void ChangeGaragePanelType()
    {
        bikePanel.SetActive(true);
        GarageInfos.instance.RefreshGarageInfos();


        // With 12 vehicles, ids 1–3 scroll to 0 and ids 10–12 to 1. Ids 4–9 use carPositions[id],
        // which is (id - 3) / 7.
        if (_curId < 4)
        {
            _lerp_target = 0.0f;
        }
        else if (_curId > VehicleManager.instance._vehicleInfos.Count - 3)
        {
            _lerp_target = 1.0f;
        }
        else
        {
      
            _lerp_target = carPositions[_curId];
        }

        _lerp = true;
    }
    /// <summary>
    /// Each sound plays only while sound is enabled in GameStateManager.
    /// </summary>
    public void PlayUnLockSound()
    {
        if (GameStateManager.enableSound)
        {
            unlockSound.Play();
        }
    }


    public void PlayClickSound()
    {
        if (GameStateManager.enableSound)
        {
            clickSound.Play();
        }
    }

    public void PlayLevelUPSound()
    {
        if (GameStateManager.enableSound)
        {
            leveupSound.Play();
        }
    }
    
    
    /// <summary>
    /// Starts the hide animation and restores the preview to the vehicle in use, so browsing does
    /// not change the shown model.
    /// </summary>
    public void BackToMain()
    {
        GetComponent<AnimationTools>().Trigger("Hide");
        
        HideTopPanel();
        LoadMotor(PlayerData.instance.curVehicle.cfg);
    }
        
}
