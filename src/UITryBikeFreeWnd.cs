/*
 * Runs a window with three states around a free bike. GiveUp offers a rewarded video: success
 * opens a new window in Try state with the free bike, and failure clears the failure counters and
 * closes. Try lets the player use the free bike and restarts the level, while Buy shows a purchase
 * offer with a one-minute countdown. ShowCar sets the state, and every button handler branches on
 * it.
 */
using UnityEngine;
using UnityEngine.UI;
using ClientCore;
using System.Collections.Generic;
using System;

public class UITryBikeFreeWnd : WWindow
{
	private static UITryBikeFreeWnd _instance;
	private VehicleCfgInfo _curVehicleCfg;
    private IapInfo _curVehicleIapInfo;

    private TryFreeBkeState _curState;

    public Text txtTitle;
    public Text txtMes;
    public Text txtBtn;

    public Text txtname;
    public Text txtprice;
    public Text txtoldprice;
    public Text txttime;

    public GameObject objExit;
    public GameObject objBuyCloseHit;

    public Image vehicleSprie;
    public Image priceOffSprie;

    public Sprite[] vehicleSprites;

    public AnimationTools animation;

    DateTime endTime;

    void Awake()
    {
        _instance = this;
    }

	// Use this for initialization
	void Start () {
    }

    public void ShowCar(string title, string mes, string btntxt, int bikeID, TryFreeBkeState state)
    {
        _curState = state;
        _curVehicleCfg = VehicleManager.instance.GetVehicleInfo(bikeID);
        // The purchase entry for a bike has an ID 30 above the bike ID, so bike 2 uses purchase
        // entry 32.
        _curVehicleIapInfo = IapManager.instance.GetIapInfoFromID(bikeID + 30);
        vehicleSprie.sprite = vehicleSprites[bikeID - 1];

        txtTitle.text = title;
        txtMes.text = mes;
        txtBtn.text = btntxt;
        // The close hint starts hidden; OnExit shows it only in Buy state.
        objBuyCloseHit.SetActive(false);

        // GiveUp and Try both show the bike's name and hide the prices; they differ only in
        // whether the exit button is visible.
        if (_curState == TryFreeBkeState.GiveUp)
        {
            objExit.SetActive(true);

            txtname.gameObject.SetActive(true);
            txtprice.gameObject.SetActive(false);
            txtoldprice.gameObject.SetActive(false);
            txttime.gameObject.SetActive(false);
            priceOffSprie.gameObject.SetActive(false);

            txtname.text = _curVehicleCfg.name;
        }
        else if (_curState == TryFreeBkeState.Try)
        {
            objExit.SetActive(false);

            txtname.gameObject.SetActive(true);
            txtprice.gameObject.SetActive(false);
            txtoldprice.gameObject.SetActive(false);
            txttime.gameObject.SetActive(false);
            priceOffSprie.gameObject.SetActive(false);

            txtname.text = _curVehicleCfg.name;
        }
        else if (_curState == TryFreeBkeState.Buy)
        {
            objExit.SetActive(true);

            txtname.gameObject.SetActive(false);
            txtprice.gameObject.SetActive(true);
            txtoldprice.gameObject.SetActive(true);
            txttime.gameObject.SetActive(true);
            priceOffSprie.gameObject.SetActive(true);

            txtprice.text = "￥ " + _curVehicleIapInfo.price;
            txtoldprice.text = "￥ " + _curVehicleIapInfo.oldPrice;
            // The deadline is one minute from now, and the initial text matches it until the first
            // FixedUpdate.
            endTime = DateTime.Now.AddSeconds(60);
            txttime.text = "倒计时 : 01:00";
        }
    }

    void FixedUpdate()
    {
        if (_curState == TryFreeBkeState.Buy)
        {
            var timeLeft = endTime - DateTime.Now;

            if (timeLeft.TotalSeconds > 0)
            {
                // Only the seconds part is shown because the countdown starts under one minute;
                // 42.7 seconds left shows 00:42.
                txttime.text = "倒计时 : 00:" + timeLeft.Seconds.ToString().PadLeft(2, '0');
            }
            else
            {
                txttime.text = "倒计时 : 00:00";
				// On timeout the failure counters and buy flag are cleared as on a declined offer,
				// and the window is hidden rather than destroyed.
				PlayerData.instance.totalLevelFailedCount = 0;
				PlayerData.instance.curFailedLevelGroup = 0;
				PlayerData.instance.BuyFreeBike = false;
				gameObject.SetActive(false);
            }
        }
    }

    public void OnSure()
    {
        SoundManger.instance.PlayClickSound();

        if (_curState == TryFreeBkeState.GiveUp)
        {
			Dictionary<string, string> props = new Dictionary<string, string>();
			props.Add("Temp" , "FREEBIKE");
			AdManager.instance.curAd.OnEvent("PlayVideo" , props);

			// On success a new window opens in Try state with the free bike, and this callback
			// leaves the current window open.
			AdManager.instance.PlayLorroFenVideo(AdManager.FREEBIKE_TYPE, AlneNorAd.PAGE_GIFT, (int succ) => {

				VehicleCfgInfo freeVehicleCfg = VehicleManager.instance.GetFreeVehicleInfo();

				WPanelInterface TryBikeWnd = UIManagerT.Singleton.ShowWindow("TryBikeFreeWindowPanel");

				TryBikeWnd.GetGameObject().GetComponent<UITryBikeFreeWnd>().ShowCar(Language.instance.GetText(70),
					Language.instance.GetText(100), Language.instance.GetText(97), freeVehicleCfg.id, TryFreeBkeState.Try);
			},
			(int fail) => {
				PlayerData.instance.totalLevelFailedCount = 0;
				PlayerData.instance.curFailedLevelGroup = 0;
				OnDestroy();
			});
			
        }
        else if (_curState == TryFreeBkeState.Try)
        {
            PlayerData.instance.UseFreeBike = true;
            LevelManager.instance.ResetLevel();
            OnExit();
        }
        else if (_curState == TryFreeBkeState.Buy)
        {
            // BuyFreeBike is set before the purchase starts; OnClose and the countdown timeout
            // clear it again.
            PlayerData.instance.BuyFreeBike = true;
            IapManager.instance.InPurchasing(_curVehicleIapInfo);
        }
    }

    public void OnExit()
    {
        SoundManger.instance.PlayClickSound();

        // In Buy state the exit button does not close the window; it only shows the close hint,
        // and OnClose does the closing.
        if (_curState == TryFreeBkeState.GiveUp)
        {
			PlayerData.instance.totalLevelFailedCount = 0;
			PlayerData.instance.curFailedLevelGroup = 0;
            OnDestroy();
        }
        else if (_curState == TryFreeBkeState.Try)
        {
            OnDestroy();
        }
        else if (_curState == TryFreeBkeState.Buy)
        {
            objBuyCloseHit.SetActive(true);
        }
    }

    /// <summary>
    /// Closes from any state after clearing the failure counters and the buy flag.
    /// </summary>
    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
		PlayerData.instance.totalLevelFailedCount = 0;
		PlayerData.instance.curFailedLevelGroup = 0;
		PlayerData.instance.BuyFreeBike = false;
		OnDestroy ();
	}

    public void OnActiveFalse()
    {
        OnDestroy();
    }
}
