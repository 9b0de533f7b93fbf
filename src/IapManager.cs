/*
 * Runs in-app purchasing: it loads the item table from configuration, drives the Android billing
 * client through connect, purchase, consume and recovery, and picks which offer to show from the
 * player's level, currency and spending. On the billing path, OnBuyItem starts a purchase, a
 * successful purchase is consumed, and the consume callback calls InPurchasCallBack.
 * InPurchasCallBack credits currency, bikes, keys or lives, completes or cancels the action that
 * opened the store, and updates PlayerData and the UI. InPurchasing is a separate path that pays
 * through the ad wrapper. The pending item id and name live in fields across the asynchronous
 * billing callbacks, so a later OnBuyItem call overwrites them.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using AppAdvisory.Ads;
using ClientCore;

public class IapManager : MonoBehaviour
{
    /// <summary>
    /// Ids of specific entries in the Iap table; the same numbers are keys in GetProductNameWithID
    /// and are compared against infoID in InPurchasCallBack.
    /// </summary>
    public const int liuyiId = 29;
    public const int noviceID = 21;
    public const int doubleCoinID = 22;
    public const int addKeyID = 23;
    public const int addLifeId = 24;
    public const int carIDFive = 35;
    public const int carIDten = 40;
    /// <summary>
    /// Currency floors used by GetPromotionIapInfo; Lowdiamond (10) is also compared against the
    /// player level in NeedGold and NeedDiamond.
    /// </summary>
    public const int LowGold = 10000;
    public const int Lowdiamond = 10;
    /// <summary>
    /// Set by the first Awake only; a later instance neither replaces it nor loads the table.
    /// </summary>
    private static IapManager _instance;
    /// <summary>
    /// Loaded from Cfg/Iap; GetIapInfoWithNeedGold and GetIapInfoWithNeedDiamond read it by
    /// position, so the file's order matters: entries 0-4 are compared by gold and 5-9 by diamond.
    /// </summary>
    public List<IapInfo> _iapInfoList = new List<IapInfo>();
    /// <summary>
    /// Guards RecoverPurchase against re-entry; cleared when product retrieval finishes, on a
    /// successful purchase, or on a failure other than ItemAlreadyOwned.
    /// </summary>
    private bool _recovering;
    /// <summary>
    /// SKU waiting to be consumed once product details are retrieved.
    /// </summary>
    private string _curRecoverSKU = string.Empty;
    /// <summary>
    /// Id reported to InPurchasCallBack on consume success or purchase failure; reset to 0 on
    /// success.
    /// </summary>
    private int _buyItemId;
    /// <summary>
    /// Purchase queued while the client connects; OnBillingConnected buys it once the connection
    /// succeeds.
    /// </summary>
    private string _buyItemName = string.Empty;
    public static IapManager instance { get { return _instance; } }
    public List<IapInfo> iapInfoList { get { return _iapInfoList; } set { _iapInfoList = value; } }

    private void Awake()
    {
        // Guarding on null keeps the first instance; a second one keeps an empty list.
        if (_instance == null)
        {
            _instance = this;
            _iapInfoList = Utils.LoadXML<IapInfo>("Cfg/Iap");
        }
    }
    private void Start()
    {
        // Handlers are attached to static events, so every callback below arrives asynchronously
        // after the client calls.
        AndroidInAppPurchaseManager.ActionProductPurchased += AndroidInAppPurchaseManager_ActionProductPurchased;
        AndroidInAppPurchaseManager.ActionBillingSetupFinished += OnBillingConnected;
        AndroidInAppPurchaseManager.ActionProductConsumed += AndroidInAppPurchaseManager_ActionProductConsumed;
        AndroidInAppPurchaseManager.ActionRetrieveProducsFinished += AndroidInAppPurchaseManager_ActionRetrieveProducsFinished;
    }

    private void AndroidInAppPurchaseManager_ActionRetrieveProducsFinished(BillingResult result)
    {
        // Retrieval ends recovery whatever its result, so a later ItemAlreadyOwned can start a new
        // one.
        _recovering = false;
        Debug.Log("Retrieve!");
        if (!String.IsNullOrEmpty(_curRecoverSKU))
        {
            Debug.Log("Retrieve SKU:" + _curRecoverSKU);
            // Consuming the owned SKU makes it purchasable again; the consume callback then grants
            // _buyItemId.
            AndroidInAppPurchaseManager.Client.Consume(_curRecoverSKU);
        }
    }

    private void AndroidInAppPurchaseManager_ActionProductPurchased(BillingResult result)
    {
        if (result.IsSuccess)
        {
            // Success is not granted here; granting waits for the consume callback started in
            // OnProcessingPurchasedProduct.
            _recovering = false;
            OnProcessingPurchasedProduct(result.Purchase);
        }
        else
        {
            // An earlier purchase of this SKU was never consumed; recovery retrieves product
            // details, then consumes it, which grants through the consume callback.
            if (result.Response == BillingResponse.ItemAlreadyOwned)
            {
                RecoverPurchase(result.Purchase.SKU);
                Debug.Log("couseme sku:" + result.Purchase.SKU);
            }
            else
            {
                _recovering = false;
                // Any other failure runs the failure branch for the pending item id.
                instance.InPurchasCallBack(_buyItemId, true);
            }
        }
        Debug.Log("Purchased Response: " + result.Response.ToString() + " " + result.Message);
    }
    private void RecoverPurchase(string sku)
    {
        // A recovery is already running, so further ItemAlreadyOwned responses are dropped.
        if (_recovering)
            return;
        _recovering = true;
        _curRecoverSKU = sku;
        AndroidInAppPurchaseManager.Client.RetrieveProducDetails();
    }
    private void OnProcessingPurchasedProduct(GooglePurchaseTemplate purchase)
    {
        // Consuming lets the same product be bought again; the reward is applied in
        // ActionProductConsumed.
        AndroidInAppPurchaseManager.Client.Consume(purchase.SKU);
    }
    private void OnBillingConnected(BillingResult result)
    {
        if (result.IsSuccess)
        {
            Debug.Log("Connected");
            // Sends the purchase OnBuyItem queued while the client was disconnected.
            if (!String.IsNullOrEmpty(_buyItemName))
            {
                AndroidInAppPurchaseManager.Client.Purchase(_buyItemName);
            }
        }
        else
        {
            Debug.Log("Connection failed");
        }
    }

    private void AndroidInAppPurchaseManager_ActionProductConsumed(BillingResult result)
    {
        // The reward uses _buyItemId rather than the consumed SKU. A failed consume only logs, so
        // InPurchasCallBack's failure branch does not run.
        if (result.IsSuccess)
        {
            InPurchasCallBack(_buyItemId);

        }
        else
        {
            Debug.Log("Product Purchase Failed" + result.Response.ToString() + " " + result.Message);
        }
    }
    

    /// <summary>
    /// Linear scan by id; returns null when no entry matches.
    /// </summary>
    public IapInfo GetIapInfoFromID(int iapID)
    {
        foreach(IapInfo info in _iapInfoList)
        {
            if (info.id == iapID)
                return info;
        }
        return null;
    }

    /// <summary>
    /// Returns the first of list entries 0-4 whose gold covers needgold, so those entries must be
    /// in ascending gold order to get the smallest sufficient pack; with none large enough, entry 4
    /// is returned. The list needs at least five entries.
    /// </summary>
    public IapInfo GetIapInfoWithNeedGold(int needgold)
    {
        for (int i = 0; i <= 4; ++i)
        {
            IapInfo info = _iapInfoList[i];
            if (needgold <= info.gold)
            {
                return info;
            }
        }
        return _iapInfoList[4];
    }
    /// <summary>
    /// Same search over entries 5-9 by diamond, falling back to entry 9; the list needs at least
    /// ten entries.
    /// </summary>
    public IapInfo GetIapInfoWithNeedDiamond(int needdiamond)
    {
        for (int i = 5; i <= 9; ++i)
        {
            IapInfo info = _iapInfoList[i];
            if (needdiamond <= info.diamond)
            {
                return info;
            }
        }
        return _iapInfoList[9];
    }
    
    /// <summary>
    /// Chooses among gold sale items 11, 12 and 13. Level 25 gives 13; level 12 with canBuyGold12
    /// set gives 12; level 5 with canBuyGold11 gives 11; level 5 with 11 bought and 12 available
    /// gives 12; otherwise 13. InPurchasCallBack clears these flags cumulatively, so buying 12 also
    /// hides 11.
    /// </summary>
    private IapInfo NeedGold(int level)
    {
        if (level >=20)
        {
            return GetIapInfoFromID(13);
        }
        else
        {
            if (level >= Lowdiamond && PlayerData.instance.canBuyGold12)
            {
                return GetIapInfoFromID(12);
            }
            else
            {
                if (PlayerData.instance.canBuyGold11)
                {
                    return GetIapInfoFromID(11);
                }
                else
                {
                    if (PlayerData.instance.canBuyGold12)
                    {
                        return GetIapInfoFromID(12);
                    }
                    else
                    {
                        return GetIapInfoFromID(13);
                    }
                }
            }
        }
    }
    /// <summary>
    /// Mirror of NeedGold for diamond sale items 14, 15 and 16 and their canBuyDiamond flags.
    /// </summary>
    private IapInfo NeedDiamond(int level)
    {
        if (level >= 20)
        {
            return GetIapInfoFromID(16);
        }
        else
        {
            if (level >= Lowdiamond && PlayerData.instance.canBuyDiamond15)
            {
                return GetIapInfoFromID(15);
            }
            else
            {
                if (PlayerData.instance.canBuyDiamond14)
                {
                    return GetIapInfoFromID(14);
                }
                else
                {
                    if (PlayerData.instance.canBuyDiamond15)
                    {
                        return GetIapInfoFromID(15);
                    }
                    else
                    {
                        return GetIapInfoFromID(16);
                    }
                }
            }
        }
    }

    /// <summary>
    /// Estimates how much gold the player lacks for the next goal, then maps it to a coin pack. The
    /// best owned bike is treated as the top bike when its id equals the vehicle count; the goal is
    /// then its next level of attribute 0. Otherwise the goal is the bike with the next id. A
    /// player who already has enough keeps needMore at 0, which maps to id 17.
    /// </summary>
    public IapInfo GetGoldPackageIapInfo()
    {
        int bestVehicleID = VehicleManager.instance.GetBestBikeOfBoughtID();
        VehicleInfo  bikeBaseInfo = PlayerData.instance.GetBoughtVehicle(bestVehicleID);
        int needMore = 0;
        
        if(bestVehicleID== VehicleManager.instance._vehicleInfos.Count)
        {
            int curLevel = bikeBaseInfo.attrLevel[0];
            // A null result, with no next level, leaves needMore at 0.
            VehicleLevelUpInfo info = VehicleManager.instance.GetLevelUpInfo(bestVehicleID,(curLevel+1));
            if(info!=null)
            {
                if (PlayerData.instance.gold < info.consumeGold[0])
                {
                    needMore = info.consumeGold[0] - PlayerData.instance.gold;
                }

            }
        }
        else
        {
            VehicleCfgInfo nextBikeInfo =VehicleManager.instance.GetVehicleInfo(bestVehicleID+1);
            if (PlayerData.instance.gold < nextBikeInfo.gold)
            {
                needMore = nextBikeInfo.gold - PlayerData.instance.gold;
            }

        }
        return GoldPackageNeedGold(needMore);

    }
    /// <summary>
    /// Returns the smallest pack whose bracket covers the shortfall. For example, 200000 is above
    /// 112500 and at most 250000, so it returns id 18; anything above 600000 returns id 20.
    /// </summary>
    private IapInfo GoldPackageNeedGold(int needGold)
    {
        if(needGold<=112500)
        {
            return GetIapInfoFromID(17);
        }
        if(needGold<=250000)
        {
            return GetIapInfoFromID(18);
        }
        if(needGold<=600000)
        {
            return GetIapInfoFromID(19);
        }
        return GetIapInfoFromID(20);
    }

    /// <summary>
    /// With diamond offers open and fewer than 10 diamonds, a gold offer wins only if gold offers
    /// are open and gold is under 10000; otherwise a diamond offer is shown. Failing the diamond
    /// check, gold offers take priority, then diamond, else null.
    /// </summary>
    public IapInfo GetPromotionIapInfo()
    {
        int playerLevel = PlayerExpManager.instance.GetPlayerLever();

        if (PlayerData.instance.canBuyDiamond && PlayerData.instance.diamond < Lowdiamond)
        {
            if (PlayerData.instance.canBuyGold&&PlayerData.instance.gold<LowGold)
            {
                return NeedGold(playerLevel);
            }
            else
            {
                return NeedDiamond(playerLevel);
            }
        }

        if(PlayerData.instance.canBuyGold)
        {
            return NeedGold(playerLevel);
        }
        if(PlayerData.instance.canBuyDiamond)
        {
            return NeedDiamond(playerLevel);
        }
        return null;
    }

    /// <summary>
    /// totalConsume grows by the item price on each successful purchase; up to 4.99 gives 25, up to
    /// 9.99 gives 26, above that 27. For example, 7.50 gives 26.
    /// </summary>
    public IapInfo GetSpecailIapInfo()
    {
        if (PlayerData.instance.totalConsume <= 4.99)
        {
            return GetIapInfoFromID(25);
        }
        else
        {
            if (PlayerData.instance.totalConsume <= 9.99)
            {
                return GetIapInfoFromID(26);
            }
            return GetIapInfoFromID(27);
        }
    }

    public IapInfo GetChristmasIapInfo()
    {
        return GetIapInfoFromID(28);
    }
    /// <summary>
    /// Sends a Package analytics event. Count comes from PlayerData's per-package counters: any
    /// close uses the close counter whatever the type, an open with type Player uses the player
    /// counter, and every other open uses the system counter.
    /// </summary>
    public void GAPackage(int packageId, string openOrclose,string type = "System")
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters["PackageID"] = packageId + string.Empty;
        parameters["OpenORClose"] = openOrclose;
        parameters["Type"] = type;
        parameters["Count"] = (openOrclose != "Open" ? PlayerData.instance.ADDPlayerClosePackageCountWithID(packageId)
            : type == "Player" ? PlayerData.instance.ADDPlayerOpenPackageCountWithID(packageId) : PlayerData.instance.ADDSystemOpenPackageCountWithID(packageId)) + string.Empty;
        AdManager.instance.curAd.OnEvent("Package", parameters);
    }

    /// <summary>
    /// Pays through the ad wrapper rather than the billing client, and only when its pay_estimate
    /// switch is on; otherwise a fixed message is shown in PayBackWindowPanel with a callback that
    /// does nothing.
    /// </summary>
    public void InPurchasing(IapInfo info)
    {
        if (AdManager.instance.curAd.SwichState("pay_estimate"))
        {
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters["IapID"] = info.id + string.Empty;
            AdManager.instance.curAd.OnEvent("ClickPay", parameters);
            AdManager.instance.curAd.Pay(info.id.ToString(), info.productname, info.productdesc, info.price);
               
        }
        else
        {
            WPanelInterface window = UIManagerT.Singleton.ShowWindow("PayBackWindowPanel");

            window.GetGameObject().GetComponent<UICommonWnd>().Show("计费暂不可用", delegate {
                return;
            });
        }
    }

    /// <summary>
    /// When disconnected, the name is queued and Connect is called, so the purchase starts in
    /// OnBillingConnected. When connected, the queue is cleared before buying so a later reconnect
    /// does not repeat it. Both paths set _buyItemId for the callbacks.
    /// </summary>
    public void OnBuyItem(string itemName, int itemId)
    {
        Debug.Log("buy:" + itemName);
        if (!AndroidInAppPurchaseManager.Client.IsConnected)
        {
            AndroidInAppPurchaseManager.Client.Connect();
            _buyItemName = itemName;
            _buyItemId = itemId;
        }
        else
        {
            _buyItemName = string.Empty;
            AndroidInAppPurchaseManager.Client.Purchase(itemName);
            _buyItemId = itemId;
        }

    }
    /// <summary>
    /// Maps table ids to store product ids. Id 30 and any id outside 1-41 return an empty string.
    /// </summary>
    public string GetProductNameWithID(int id)
    {
        string name = string.Empty;
        switch (id)
        {
            case 1:
                name = "com.racing.motorcycle.rider.coin199";
                break;
            case 2:
                name = "com.racing.motorcycle.rider.coin499";
                break;
            case 3:
                name = "com.racing.motorcycle.rider.coin1999";
                break;
            case 4:
                name = "com.racing.motorcycle.rider.coin4999";
                break;
            case 5:
                name = "com.racing.motorcycle.rider.coin9999";
                break;
            case 6:
                name = "com.racing.motorcycle.rider.cash199";
                break;
            case 7:
                name = "com.racing.motorcycle.rider.cash499";
                break;
            case 8:
                name = "com.racing.motorcycle.rider.cash1999";
                break;
            case 9:
                name = "com.racing.motorcycle.rider.cash4999";
                break;
            case 10:
                name = "com.racing.motorcycle.rider.cash9999";
                break;
            case 11:
                name = "com.racing.motorcycle.rider.salecoin099";
                break;
            case 12:
                name = "com.racing.motorcycle.rider.salecoin299";
                break;
            case 13:
                name = "com.racing.motorcycle.rider.salecoin799";
                break;
            case 14:
                name = "com.racing.motorcycle.rider.salecash099";
                break;
            case 15:
                name = "com.racing.motorcycle.rider.salecash299";
                break;
            case 16:
                name = "com.racing.motorcycle.rider.salecash799";
                break;
            case 17:
                name = "com.racing.motorcycle.rider.coinpack1";
                break;
            case 18:
                name = "com.racing.motorcycle.rider.coinpack2";
                break;
            case 19:
                name = "com.racing.motorcycle.rider.coinpack3";
                break;
            case 20:
                name = "com.racing.motorcycle.rider.coinpack4";
                break;
            case 21:
                name = "com.racing.motorcycle.rider.starter699";
                break;
            case 22:
                name = "com.racing.motorcycle.rider.double499";
                break;
            case 23:
                name = "com.racing.motorcycle.rider.feature199";
                break;
            case 24:
                name = "com.racing.motorcycle.rider.life999";
                break;
            case 25:
                name = "com.racing.motorcycle.rider.package499";
                break;
            case 26:
                name = "com.racing.motorcycle.rider.package999";
                break;
            case 27:
                name = "com.racing.motorcycle.rider.package1499";
                break;
            case 28:
                name = "g7_spba1701077.christmas.099";
                break;
            case 29:
                name = "com.racing.motorcycle.rider.liuyipackage";
                break;
            case 31:
                 name = "com.racing.motorcycle.rider.moto1";
                break;
            case 32:
                name = "com.racing.motorcycle.rider.moto2";
                break;
            case 33:
                 name = "com.racing.motorcycle.rider.moto3";
                break;
            case 34:
                 name = "com.racing.motorcycle.rider.moto4";
                break;
            case 35:
                 name = "com.racing.motorcycle.rider.moto5";
                break;
            case 36:
                 name = "com.racing.motorcycle.rider.moto6";
                break;
            case 37:
                 name = "com.racing.motorcycle.rider.moto7";
                break;
            case 38:
                 name = "com.racing.motorcycle.rider.moto8";
                break;
            case 39:
                 name = "com.racing.motorcycle.rider.moto9";
                break;
            case 40:
                name = "com.racing.motorcycle.rider.moto10";
                break;
            case 41:
                 name = "com.racing.motorcycle.rider.moto11";
                break;
        }
        return name;
    }

	/// <summary>
	/// Applies the outcome of a purchase for infoID. On failure it closes the panel that started
	/// the purchase, clears every pending-intent flag, shows the failure dialog and logs. On
	/// success it logs, credits the item, finishes any pending garage, level or multiplayer action,
	/// applies item-specific rewards and shows the success dialog.
	/// </summary>
	public void InPurchasCallBack(int infoID, bool payFailed = false, bool noAD = false)
	{
		if (payFailed)
		{
            // The recommend and gold package panels each close only when their purchase flag is
            // set, and the flag is reset.
            if (PlayerData.instance.isRecommontBuy)
            {
                WPanelInterface win = UIManagerT.Singleton.GetWindow("RecommenIapPanel");
                win.GetGameObject().GetComponent<IapRecommend>().OnSetActiveFalse();
                PlayerData.instance.isRecommontBuy = false;
            }
            if (PlayerData.instance.isGoldPackageBuy)
            {
                WPanelInterface win = UIManagerT.Singleton.GetWindow("GoldPackageIapPanel");
                win.GetGameObject().GetComponent<IapGoldPackage>().OnSetActiveFalse();
                PlayerData.instance.isGoldPackageBuy = false;
            }
            // Clearing these intents keeps a later successful purchase from performing an action
            // the player abandoned.
            PlayerData.instance.garageBuyGloveKey = false;
            PlayerData.instance.garageIapGetKey = false;
            PlayerData.instance.lvModelIapGetkey = false;
            PlayerData.instance.muiltplayerGetkey = false;
            PlayerData.instance.hudIsBuyingDiamond = false;
            PlayerData.instance.skipBuyingDiamond = false;
            PlayerData.instance.skipBuyingGold = false;

            // Closes the panel that belongs to the failed item; the general store closes only if
            // it is currently active.
            if (infoID == 25 || infoID == 26 || infoID == 27)
            {
                WPanelInterface win = UIManagerT.Singleton.GetWindow("SpecialIapPanel");
                win.GetGameObject().GetComponent<UISpeciaIapPanel>().OnSetActiveFalse();
            }
            else
            {
                if (infoID == noviceID)
                {
                    WPanelInterface win = UIManagerT.Singleton.GetWindow("NoviceIapPanel");
                    win.GetGameObject().GetComponent<UINoviceIapPanel>().OnSetActiveFalse();
                }
                else
                {
                    if (infoID == 28)
                    {
                        WPanelInterface win = UIManagerT.Singleton.GetWindow("ChristmasPanellIapPanel");
                        win.GetGameObject().GetComponent<UIChristmasPanel>().OnSetActiveFalse();
                    }
                    else
                    {
                        if (UIManagerT.Singleton.GetWindowActive("IapWindowPanel"))
                        {
                            WPanelInterface win = UIManagerT.Singleton.GetWindow("IapWindowPanel");
                            win.GetGameObject().GetComponent<IapInfos>().OnSetActiveFalse();
                        }
                    }
                }

            }
            if (PlayerData.instance.BuyFreeBike)
            {
                WPanelInterface win = UIManagerT.Singleton.GetWindow("TryBikeFreeWindowPanel");
                win.GetGameObject().GetComponent<UITryBikeFreeWnd>().OnActiveFalse();
            }

			WPanelInterface winPB = UIManagerT.Singleton.ShowWindow("PayBackWindowPanel");
			// Closing the failure dialog reopens the free-bike offer in its Buy state if that flow
			// was running; otherwise it counts one more cancelled payment.
			winPB.GetGameObject().GetComponent<UICommonWnd>().ShowPayBack(false, delegate {
                if( PlayerData.instance.BuyFreeBike)
                {
                    VehicleCfgInfo info = VehicleManager.instance.GetFreeVehicleInfo();
                    WPanelInterface TryWin = UIManagerT.Singleton.ShowWindow("TryBikeFreeWindowPanel");
                    TryWin.GetGameObject().GetComponent<UITryBikeFreeWnd>().ShowCar(Language.instance.GetText(96), Language.instance.GetText(99), Language.instance.GetText(101),info.id,TryFreeBkeState.Buy);
                }
                else
                {
                    PlayerData.instance.totalCancelPayKey++;
                }
				
			});
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters["Result"] = "Failed";
            parameters["IapID"] = infoID + string.Empty;
            // Count comes from a per-item failure counter in PlayerData.
            parameters["Count"] = PlayerData.instance.ADDPayFailedCountWithIapID(infoID) + string.Empty;
            AdManager.instance.curAd.OnEvent("PayState", parameters);
        }
        else
        {
            // infoID must exist in the table, since info's fields are read unconditionally below.
            _buyItemId = 0;
            IapInfo info = GetIapInfoFromID(infoID);
            Dictionary<string, string> parameters = new Dictionary<string, string>();
            parameters["Result"] = "Success";
            parameters["IapID"] = infoID + string.Empty;
            parameters["Count"] = PlayerData.instance.ADDPaySuccessCountWithIapID(infoID) + string.Empty;
            AdManager.instance.curAd.OnEvent("PayState", parameters);
            // Credits both the spendable balance and lifetime totals; totalConsume feeds
            // GetSpecailIapInfo.
            PlayerData.instance.gold += info.gold;
            PlayerData.instance.diamond += info.diamond;

            PlayerData.instance.totalGold += info.gold;
            PlayerData.instance.totalDiamond += info.diamond;
            PlayerData.instance.totalConsume += info.price;

            // A glove purchase waited on this top-up. An owned glove is simply equipped; otherwise
            // it is bought only if the newly credited gold covers its price. The flag is cleared
            // either way.
            if(PlayerData.instance.garageBuyGloveKey)
            {
                GloveCfgInfo glove = GloveManager.instance.GetGloveInfo(PlayerData.instance.garageBuyGloveId);
               
                if (glove != null)
                {
                    GloveCfgInfo   bought = PlayerData.instance.GetBoughtGlove(PlayerData.instance.garageBuyGloveId);
                    if (bought != null)
                    {
                        PlayerData.instance.curUseGlove = PlayerData.instance.garageBuyGloveId;
                        GarageInfos.instance.RefreshGarageInfos();
                    }
                    else
                    {
                        if (PlayerData.instance.gold >= glove.price)
                        {
                            GaragePanel.instance.PlayUnLockSound();
                            AdManager.instance.curAd.Buy(glove.name, 1, glove.price);
                            PlayerData.instance.BuyGlove(glove);
                            PlayerData.instance.curUseGlove = glove.id;
                            GloveInfos.instance.RefreshGloveInfos();
                            PlayerData.instance.gold -= glove.price;
                            PlayerData.instance.Save();
                        }
                    }
                }
                PlayerData.instance.garageBuyGloveKey = false;
            }
            // A garage bike purchase waited on this top-up; the bike is the one shown in
            // GaragePanel. Gold is spent only when it covers the price.
            if (PlayerData.instance.garageIapGetKey)
            {
                VehicleCfgInfo bike = VehicleManager.instance.GetVehicleInfo(GaragePanel.instance._curId);
                if(PlayerData.instance.gold>=bike.gold)
                {
                    AdManager.instance.curAd.Buy(bike.name, 1, bike.gold);
                    PlayerData.instance.Buy(bike);
                    // The daily prize item 3 stores a bike id in its gold field, so buying that
                    // bike marks the daily bike as bought.
                    int dailyBikeId = DailyPrizeManager.instance.GetItemWithID(3).gold;
                    if (dailyBikeId == bike.id)
                    {
                        PlayerData.instance.buyDailyBike = true;

                    }
                    GaragePanel.instance.Refresh(GaragePanel.instance._curId);
                    PlayerData.instance.gold -= bike.gold;
                    // A key is spent when the player is below the bike's level and holds a key, or
                    // when this purchase was the key item. In the key-item case the addKeyID
                    // branch further down adds one back, so the bought key is the one spent.
                    if ((PlayerExpManager.instance.GetPlayerLever() < bike.level && PlayerData.instance.unlockMotorKey > 0) || infoID==addKeyID)
                    {
                        PlayerData.instance.unlockMotorKey -= 1;
                    }
                     
                    PlayerData.instance.Save();

                }
                else
                {
                    // Without enough gold, the key item's key is added to unlockMotorKey here.
                    if(infoID==addKeyID)
                    {
                         PlayerData.instance.unlockMotorKey += 1;
                    }
                }
                PlayerData.instance.garageIapGetKey = false;
            }
            // Same pattern for unlocking a special level mode: gold is deducted, a key may be
            // spent, the mark is unlocked and the view refreshed.
            if(PlayerData.instance.lvModelIapGetkey)
            {
                SpecialLevelModelInfo modelInfo = ShowSpecailLevelModel.instance._unLockInfo;
                if(PlayerData.instance.gold>=modelInfo.gold)
                {
                    PlayerData.instance.gold -= modelInfo.gold;
                    if ((PlayerExpManager.instance.GetPlayerLever() < modelInfo.level && PlayerData.instance.unlockMotorKey > 0) || infoID == addKeyID)
                    {
                        PlayerData.instance.unlockMotorKey -= 1;
                    }
                    PlayerData.instance.UnlockSpecilMark(modelInfo.mark);
                    ShowSpecailLevelModel.instance.IapCallRefresh();
                }
                else
                {
                    if(infoID==addKeyID)
                    {
                         PlayerData.instance.unlockMotorKey += 1;
                    }
                }
                PlayerData.instance.lvModelIapGetkey = false;
            }
            // The multiplayer unlock has no gold check; only the key rule applies before the mark
            // is unlocked.
            if (PlayerData.instance.muiltplayerGetkey)
            {
                SpecialLevelModelInfo modelInfo = MuiltPlayerLevelModel.instance._unLockModelInfo;
                if ((PlayerExpManager.instance.GetPlayerLever() < modelInfo.level && PlayerData.instance.unlockMotorKey > 0) || infoID == addKeyID)
                {
                    PlayerData.instance.unlockMotorKey -= 1;
                }
                PlayerData.instance.UnlockSpecilMark(modelInfo.mark);
                MuiltPlayerLevelModel.instance.IapCallRefresh();
                PlayerData.instance.muiltplayerGetkey = false;
            }
            // Ads are turned off only when the caller passes noAD and the item's noads field is 1.
            if(noAD)
            {
                if(info.noads==1)
                {
                    PlayerData.instance.noAds = true;
                }
                 
            }
            // Bike-granting items are novice 21, liuyi 29 and every id from 31 up; the bike comes
            // from info.bikeid.
            if ((infoID == noviceID || infoID >= 31 || infoID==liuyiId) )
            {
                PlayerData.instance.Buy(VehicleManager.instance.GetVehicleInfo(info.bikeid));
                int dailyBikeId = DailyPrizeManager.instance.GetItemWithID(3).gold;
                if (dailyBikeId == VehicleManager.instance.GetVehicleInfo(info.bikeid).id)
                {
                    PlayerData.instance.buyDailyBike = true;

                }

                if(infoID==liuyiId)
                {
                    if (PlayerData.instance.useSpecialPackageBikeKey)
                    {
                        PlayerData.instance.useSpecialPackageBikeKey = false;
                    }
                }
                PlayerData.instance.Save();
                if (infoID == noviceID)
                {
                     PlayerData.instance.noviceIap = false;
                
                    WPanelInterface win = UIManagerT.Singleton.ShowWindow("NoviceIapPanel");
                    win.GetGameObject().GetComponent<UINoviceIapPanel>().OnSetActiveFalse();
                }


                if (infoID == liuyiId)
                {
                    PlayerData.instance.addMotorLife++;
                    if (UIController.controlState == UIControlState.Garage)
                    {
                        GaragePanel.instance.RefreshMotorLife();
                    }
                    // A per-year PlayerPrefs flag, formed from the prefix and the current year,
                    // records that this item was bought this year.
                    string key = "LiuyiYear" + DateTime.Now.Year;


                    PlayerPrefs.SetInt(key, 1);


                    WPanelInterface win = UIManagerT.Singleton.ShowWindow("LiyiIapPanel");
                    win.GetGameObject().GetComponent<UILiuYiIapPanel>().OnSetActiveFalse();
                }
                // A novice pack bought from the garage equips the new bike and refreshes the
                // garage on it.
                if(PlayerData.instance.garageBuyNovicePacage)
                {
                    PlayerData.instance.curUseVehicle = info.bikeid;
                    GaragePanel.instance.Refresh(info.bikeid);
                    PlayerData.instance.garageBuyNovicePacage = false;
                }
                if(PlayerData.instance.BuyFreeBike)
                {
                    PlayerData.instance.curUseVehicle = info.bikeid;
                    PlayerData.instance.BuyFreeBike = false;
                    WPanelInterface win = UIManagerT.Singleton.ShowWindow("TryBikeFreeWindowPanel");
                    win.GetGameObject().GetComponent<UITryBikeFreeWnd>().OnActiveFalse();
                }
                // isUseRedemptionCodeCallbackSucc suppresses the success dialog for one call and
                // is then reset.
                if (!PlayerData.instance.isUseRedemptionCodeCallbackSucc)
                {
                    WPanelInterface winPC = UIManagerT.Singleton.ShowWindow("PayBackWindowPanel");
                    winPC.GetGameObject().GetComponent<UICommonWnd>().ShowPayBack(true, delegate
                    {
                        WPanelInterface window = UIManagerT.Singleton.ShowWindow("ShowBike");
                        window.GetGameObject().GetComponent<UIShowBikeWnd>().ShowCar(info.bikeid, false);
                    });
                }
                else
                {
                    PlayerData.instance.isUseRedemptionCodeCallbackSucc = false;
                }

            }
            else
            {
                if (!PlayerData.instance.isUseRedemptionCodeCallbackSucc)
                {
                    WPanelInterface winPC = UIManagerT.Singleton.ShowWindow("PayBackWindowPanel");
                    // Closing the success dialog resumes the action that sent the player to the
                    // store: a HUD diamond purchase, a diamond skip or a gold skip, checked in
                    // that order.
                    winPC.GetGameObject().GetComponent<UICommonWnd>().ShowPayBack(true, delegate
                    {
                        if (PlayerData.instance.hudIsBuyingDiamond)
                        {
                            HUD.instance.BuyDiamond();
                        }
                        else
                        {
                            if (PlayerData.instance.skipBuyingDiamond)
                            {
                                UIManager.instance.hud.settlement.SkipLevel();
                            }
                            else
                            {
                                if (PlayerData.instance.skipBuyingGold)
                                {
                                    UIManager.instance.hud.settlement.GoldSkipLevel();
                                }
                            }
                        }
                 
                       
                    });
                }
                else
                {
                    PlayerData.instance.isUseRedemptionCodeCallbackSucc = false;

                }
            }
            // Special packages are hidden and rescheduled: Random.Range(0, 4) gives 0-3, so the
            // next offer comes 24, 36, 48 or 60 hours later.
            if (infoID==25||infoID == 26 || infoID == 27)
            {
                PlayerData.instance.haveSpecailPackage = false;
                PlayerData.instance.showSpecailPackage = false;
                int hour = (UnityEngine.Random.Range(0, 4) + 2) * 12;
                PlayerData.instance.specailPackageTime = DateTime.Now.AddHours(hour);
                // Ownership is read before any grant below, so it reflects the state before this
                // purchase.
                VehicleInfo boughtVehicle = PlayerData.instance.GetBoughtVehicle(info.bikeid);

                // With a package bike already in use, its time is extended by one day. Otherwise
                // an unowned package bike is granted, with its timer starting from the current UTC
                // time. An owned bike with no package bike in use gets nothing further.
                if (PlayerData.instance.useSpecialPackageBikeKey)
                {
                    PlayerData.instance.useSpecialPackageBikeTimeKey = PlayerData.instance.useSpecialPackageBikeTimeKey.AddDays(1);
                    WPanelInterface window = UIManagerT.Singleton.ShowWindow("ShowBike");
                    window.GetGameObject().GetComponent<UIShowBikeWnd>().ShowCar(info.bikeid, false);
                }
                else
                {
                    if (boughtVehicle == null)
                    {
                        PlayerData.instance.useSpecialPackageBikeKey = true;
                        PlayerData.instance.useSpecialPackageBikeTimeKey = DateTime.UtcNow;
                        PlayerData.instance.Buy(VehicleManager.instance.GetVehicleInfo(info.bikeid));
                        PlayerData.instance.Save();
                        WPanelInterface window = UIManagerT.Singleton.ShowWindow("ShowBike");
                        window.GetGameObject().GetComponent<UIShowBikeWnd>().ShowCar(info.bikeid, false);
                    }
                }
                
               
            }
            else
            {
                if(infoID==28)
                {
                    // Yearly PlayerPrefs flag for item 28, built like the liuyi flag.
                    string key = "MarryChristmasYear" + DateTime.Now.Year;


                    PlayerPrefs.SetInt(key, 1);
                }
                else
                {
                    if (infoID == doubleCoinID )
                    {
                        // Double coin is permanent, and the store hides that offer.
                        PlayerData.instance.haveBuyDoubleCoin = true;
                        IapInfos.instance.NoDoubleCoinIap();
                    }
                    else
                    {
                        if(infoID==addKeyID )
                        {
                            PlayerData.instance.unlockMotorKey += 1;
                        }
                        else
                        {
                            if(infoID == addLifeId)
                            {
                                PlayerData.instance.addMotorLife++;
                                if (UIController.controlState == UIControlState.Garage)
                                {
                                    GaragePanel.instance.RefreshMotorLife();
                                }
                            }
                        }
                    
                    }
                }
                // Sale flags are cleared cumulatively: buying 13 turns off 11, 12 and all gold
                // promotions, and 16 does the same for diamonds. The gold package branch is
                // reached only for ids 17-20; it closes that panel and hides the offer for 24
                // hours.
                if (infoID >= 11 && infoID <= 20)
                {
                    if (infoID == 11)
                    {
                        PlayerData.instance.canBuyGold11 = false;
                    }
                    else if (infoID == 12)
                    {
                        PlayerData.instance.canBuyGold11 = false;
                        PlayerData.instance.canBuyGold12 = false;
                    }
                    else if (infoID == 13)
                    {
                        PlayerData.instance.canBuyGold11 = false;
                        PlayerData.instance.canBuyGold12 = false;
                        PlayerData.instance.canBuyGold = false;
                    }
                    else if (infoID == 14)
                    {
                        PlayerData.instance.canBuyDiamond14 = false;
                    }
                    else if (infoID == 15)
                    {
                        PlayerData.instance.canBuyDiamond14 = false;
                        PlayerData.instance.canBuyDiamond15 = false;
                    }
                    else if (infoID == 16)
                    {
                        PlayerData.instance.canBuyDiamond14 = false;
                        PlayerData.instance.canBuyDiamond15 = false;
                        PlayerData.instance.canBuyDiamond = false;
                    }
                    else if (PlayerData.instance.isGoldPackageBuy)
                    {
                        WPanelInterface goldPWin = UIManagerT.Singleton.ShowWindow("GoldPackageIapPanel");
                        goldPWin.GetGameObject().GetComponent<IapGoldPackage>().OnSetActiveFalse();
                        PlayerData.instance.isGoldPackageBuy = false;
                        PlayerData.instance.goldPackageIap = false;
                        PlayerData.instance.showgoldPackage = false;
                        PlayerData.instance.goldPackageTime = DateTime.Now.AddHours(24);
                    }
                    // An open recommend panel is closed; otherwise, for sale items 11-16, the
                    // store drops its promotion entry.
                    if (PlayerData.instance.isRecommontBuy)
                    {
                        WPanelInterface win = UIManagerT.Singleton.ShowWindow("RecommenIapPanel");
                        win.GetGameObject().GetComponent<IapRecommend>().OnSetActiveFalse();
                        PlayerData.instance.isRecommontBuy = false;
                    }
                    else if (infoID <= 16)
                    {
                        IapInfos.instance.NoPromotionIap();
                    }

                }
 
            }


		}
	}
}
