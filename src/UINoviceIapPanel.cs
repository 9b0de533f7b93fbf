/*
 * Shows the novice purchase offer with its price, its old price and a countdown that ends two days
 * after the player's first start, while the Close and Buy buttons hand off to IapManager and
 * AdManager.
 */
using UnityEngine;
using System;
using UnityEngine.UI;
using GameAnalyticsSDK;

public class UINoviceIapPanel : WWindow
{

    IapInfo noviceIapInfo;
    public Text txtPrice;
    public Text txtoldPrice;
    public Text textTime;

    void Start()
    {
        // Placeholder until the first FixedUpdate fills in the countdown.
        textTime.text = "00 : 00 : 00";
        noviceIapInfo = IapManager.instance.GetIapInfoFromID(IapManager.noviceID);
        txtPrice.text = "￥ " + noviceIapInfo.price;
        txtoldPrice.text = "￥ " + noviceIapInfo.oldPrice;

    }

    private void FixedUpdate()
    {
        var ts = PlayerData.instance.firstStartTime.AddDays(2) - DateTime.UtcNow;
        if(ts.TotalSeconds > 0)
        {
            // Hours come from TotalHours, so they are not capped at 24: 30 h 5 min 9 s shows "30 :
            // 05 : 09".
            textTime.text = ((int)ts.TotalHours).ToString().PadLeft(2, '0') + " : " + ts.Minutes.ToString().PadLeft(2, '0') + " : " + ts.Seconds.ToString().PadLeft(2, '0');
        }
        else
        {
            textTime.text = "00 : 00 : 00";
        }
    } 

    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        IapManager.instance.GAPackage(IapManager.noviceID, "Close", "Player");
        AdManager.instance.ShowInterstitial(PlayerData.instance.noAds, AlneNorAd.PAGE_MAIN, 0, 6, null, null);
        OnDestroy();
    }

    public void Buy()
    {
        SoundManger.instance.PlayClickSound();
        IapManager.instance.InPurchasing(noviceIapInfo);
    }

    public void OnSetActiveFalse()
    {
        OnDestroy();
    }
}
