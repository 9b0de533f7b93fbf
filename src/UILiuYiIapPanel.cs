/*
 * A dated purchase offer. Start fills the price and reward texts from the IapInfo for
 * IapManager.liuyiId. FixedUpdate closes the panel as soon as it may no longer be shown, and Buy
 * starts the purchase.
 */
using UnityEngine;
using ClientCore;
using UnityEngine.UI;

public class UILiuYiIapPanel : WWindow {

    private IapInfo liuyiIapInfo;
    public Text txtPrice;
    public Text txtoldPrice;
    public Text textGold;
    public Text textCash;

    void Start()
    {
        liuyiIapInfo = IapManager.instance.GetIapInfoFromID(IapManager.liuyiId);
        txtPrice.text = "￥ " + liuyiIapInfo.price;
        txtoldPrice.text = "￥ " + liuyiIapInfo.oldPrice;
        textGold.text = liuyiIapInfo.gold.ToString();
        textCash.text = liuyiIapInfo.diamond.ToString();
    }
    void FixedUpdate()
    {
        if (!CanShowLiuyiPanel())
        {
            OnClose();
        }
    }

    private bool CanShowLiuyiPanel()
    {
        string key = "LiuyiYear" + System.DateTime.Now.Year;
        if (PlayerPrefs.HasKey(key))
        {
            return false;
        }
        int month = System.DateTime.Now.Month;
        int day = System.DateTime.Now.Day;
        // Shown only from June 1 to 3 (day < 4), for players past the newbie stage who have not
        // bought the newbie motor. It is also hidden if a PlayerPrefs key for the current year
        // exists.
        if (month == 6 && day >= 1 && day < 4 && !PlayerData.instance.newBie && !PlayerData.instance.newBieBuyMotor){
            return true;
        }
        return false;
    }

    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        // Reports a "Close" event for the offer id before the window is destroyed.
        IapManager.instance.GAPackage(IapManager.liuyiId, "Close", "Player");
        OnDestroy();
    }

    public void Buy()
    {
        SoundManger.instance.PlayClickSound();
        IapManager.instance.InPurchasing(liuyiIapInfo);
    }

    public void OnSetActiveFalse()
    {
        OnDestroy();
    }
}
