/*
 * Shows a seasonal purchase offer. Start fills the texts from the offer's IapInfo, and each
 * FixedUpdate either refreshes a countdown to the offer's end or closes the panel once it may no
 * longer be shown. Buy passes the offer to IapManager, and closing reports a "Close" event for it.
 */
using UnityEngine;
using UnityEngine.UI;
using ClientCore;
using System;

public class UIChristmasPanel : WWindow {

    private IapInfo christmasIapInfo;
    public Text txtCoin;
    public Text txtDiamond;
    public Text txtPrice;
    public Text txtoldPrice;
    public Text txtAddPersent;
    public Text txtTime;

    // Use this for initialization  
    void Start()
    {
        christmasIapInfo = IapManager.instance.GetChristmasIapInfo();
        txtCoin.text = christmasIapInfo.gold + string.Empty;
        txtDiamond.text = christmasIapInfo.diamond + string.Empty;
        txtPrice.text = "￥ " + christmasIapInfo.price;
        txtoldPrice.text = "￥ " + christmasIapInfo.oldPrice;
        txtAddPersent.text = "+" + christmasIapInfo.addpercent + "%";

    }

    /// <summary>
    /// True only from December 19 to 25 inclusive, for a player who is past the newbie stage and
    /// has not bought the newbie motor. It is also false if a PlayerPrefs key for the current year
    /// exists.
    /// </summary>
    private bool CanShowChristmasPanel() 
    {
        string key = "MarryChristmasYear" + System.DateTime.Now.Year;
        if (PlayerPrefs.HasKey(key))
        {
            return false;
        }
        int month = System.DateTime.Now.Month;
        int day = System.DateTime.Now.Day;
        if (month == 12 && day >= 19 && day <=25 && !PlayerData.instance.newBie && !PlayerData.instance.newBieBuyMotor)
        {
            return true;
        }
        return false;
    }


    void FixedUpdate() 
    {
        if (CanShowChristmasPanel())
        {
            // The offer ends at midnight starting December 26. At noon on December 19 the
            // countdown reads 156 : 00 : 00, because hours are total hours and are not capped at
            // 24.
            string endDateText = System.DateTime.Now.Year + "1226";
            System.DateTime offerEnd = System.DateTime.ParseExact(endDateText, "yyyyMMdd",
                                       System.Globalization.CultureInfo.CurrentCulture);
            TimeSpan timeLeft = offerEnd - System.DateTime.Now;
            txtTime.text = ((int)timeLeft.TotalHours).ToString().PadLeft(2,'0') 
                + " : " + timeLeft.Minutes.ToString().PadLeft(2, '0') 
                + " : " + timeLeft.Seconds.ToString().PadLeft(2, '0');
        }
        else 
        {
            OnClose();
        }
    }


    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        IapManager.instance.GAPackage(christmasIapInfo.id, "Close", "Player");
        OnDestroy();
    }


    public void Buy()
    {
        SoundManger.instance.PlayClickSound();
        IapManager.instance.InPurchasing(christmasIapInfo);
    }

    public void OnSetActiveFalse()
    {
        OnDestroy();
    }


}
