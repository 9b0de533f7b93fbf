using System;
using UnityEngine.UI;

/// <summary>
/// The gold package sized to what the next bike needs ("GoldPackageIapPanel"), on offer until
/// PlayerData.goldPackageTime.
/// </summary>
public class IapGoldPackage : IapRecommend
{
    public Text txtTime;

    protected override IapInfo GetIapInfo()
    {
        return IapManager.instance.GetGoldPackageIapInfo();
    }

    protected override void SetBuyFlag()
    {
        PlayerData.instance.isGoldPackageBuy = true;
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
}
