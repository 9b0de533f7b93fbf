using System.Collections.Generic;
using ClientCore;

/// <summary>
/// The ad, analytics and payment channel AdManager.curAd of this version: each call goes through
/// LorroFenAdManager, or straight to its SDK where the facade has no such member.
/// </summary>
public class LorroFenAd
{
    private LorroFenSdk Sdk
    {
        get { return LorroFenSdkManager.Instance.CurLorroFenSdk; }
    }

    public bool HasVideo(string pageType)
    {
        return LorroFenAdManager.Instance.HasVideo(pageType);
    }

    public void ShowInterstitial(string pageType, int delay, int customType)
    {
        LorroFenAdManager.Instance.ShowInterstitial(pageType);
    }

    public void HideBanner()
    {
        LorroFenAdManager.Instance.HideBanner();
    }

    public void HideNative()
    {
        Sdk.HideNative();
    }

    public bool SwichState(string swichType)
    {
        return LorroFenAdManager.Instance.CanShowSwich(swichType);
    }

    public bool CanShowMarket()
    {
        return LorroFenAdManager.Instance.CanShowSwich("market");
    }

    public bool IsTestEvn()
    {
        return Sdk.IsTestEvn();
    }

    public void StartLevel(string id)
    {
        LorroFenAdManager.Instance.StartLevel(id);
    }

    public void OnEvent(string eventId)
    {
        LorroFenAdManager.Instance.OnEvent(eventId);
    }

    public void OnEvent(string eventId, Dictionary<string, string> parameters)
    {
        Sdk.OnEvent(eventId, parameters);
    }

    public void TrackEvent(string token)
    {
        Sdk.TrackEvent(token);
    }

    public void TrackEventOne(string token, bool once)
    {
        Sdk.TrackEventOne(token, once);
    }

    public void Buy(string item, int count, double price)
    {
        Sdk.Buy(item, count, price);
    }

    public void SetNotificationText(string title, string text, string ticker)
    {
        Sdk.SetNotificationText(title, text, ticker);
    }

    /// <summary>
    /// The SDK's answer goes to IapManager.InPurchasCallBack; an answer below 0 is a failed payment.
    /// </summary>
    public void Pay(string productid, string productname, string productdesc, int price)
    {
        LorroFenAdManager.Instance.Pay(productid, productname, productdesc, price, delegate (string answer)
        {
            bool failed = int.Parse(answer) < 0;
            IapManager.instance.InPurchasCallBack(int.Parse(productid), failed, !failed);
        });
    }

    /// <summary>
    /// Grants a purchase the SDK still holds unfinished (an answer of 0 or more is its product id).
    /// </summary>
    public void CheckPay()
    {
        LorroFenAdManager.Instance.CheckPay(delegate (string answer)
        {
            int id = int.Parse(answer);
            if (id >= 0)
            {
                IapManager.instance.InPurchasCallBack(id, false, true);
            }
        });
    }

    /// <summary>
    /// An answer of 0 or more is the product the code grants: it is granted without the pay-back
    /// window. Either way the answer is shown in UseRedemptionCodeBack.
    /// </summary>
    public void UseRedemptionCode(string code)
    {
        LorroFenAdManager.Instance.Redeem(code, delegate (string answer)
        {
            int id = int.Parse(answer);
            if (id >= 0)
            {
                PlayerData.instance.isUseRedemptionCodeCallbackSucc = true;
                IapManager.instance.InPurchasCallBack(id);
            }
            WPanelInterface window = TSingleton<UIManagerT>.Singleton.ShowWindow("UseRedemptionCodeBack");
            window.GetGameObject().GetComponent<UseRedemptionCodeBack>().ShowWithMes(id >= 0 ? "兑换成功!" : "兑换码无效!");
        });
    }
}
