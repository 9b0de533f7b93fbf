using System;
using UnityEngine.UI;

/// <summary>
/// The gold package sized to what the next bike needs ("GoldPackageIapPanel"), on offer until
/// PlayerData.goldPackageTime.
/// </summary>
public class IapGoldPackage : WWindow
{
    public Text txtCoin;
    public Text txtDiamond;
    public Text txtPrice;
    public Text txtoldPrice;
    public Text txtTime;

    private IapInfo _info;

    void Start()
    {
        _info = IapManager.instance.GetGoldPackageIapInfo();
        IapPackageTexts.Show(_info, txtCoin, txtDiamond, txtPrice, txtoldPrice);
    }

    void FixedUpdate()
    {
        TimeSpan ts = PlayerData.instance.goldPackageTime - DateTime.Now;
        if (ts.TotalSeconds > 0)
        {
            txtTime.text = ((int)ts.TotalHours).ToString().PadLeft(2, '0') + " : " + ts.Minutes.ToString().PadLeft(2, '0') + " : " + ts.Seconds.ToString().PadLeft(2, '0');
        }
        else
        {
            txtTime.text = "00 : 00 : 00";
        }
    }

    public void Buy()
    {
        SoundManger.instance.PlayClickSound();
        PlayerData.instance.isGoldPackageBuy = true;
        IapManager.instance.InPurchasing(_info);
    }

    public void OnClose()
    {
        IapPackageTexts.Close(_info);
        OnDestroy();
    }

    public void OnSetActiveFalse()
    {
        OnDestroy();
    }
}
