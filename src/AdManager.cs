using System;
using UnityEngine;

/// <summary>
/// Ads, analytics and payment. curAd is this version's channel; videos and interstitials go through
/// LorroFenAdManager to the SDK.
/// </summary>
public class AdManager : MonoBehaviour
{
    public const bool ENABLE = true;
    public const int ADDMONEY_TYPE = 2;
    public const int FREEBIKE_TYPE = 3;
    public const int INTERSECT_CUSTOM_ENDLEVEL = 7;
    public const int ADDMONEY_GOLD = 500;

    public static AdManager instance;

    public LorroFenAd curAd = new LorroFenAd();

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Plays a rewarded video; a result below 0 is a failed video. A watched ADDMONEY_TYPE video pays
    /// the free gold before onSucc runs.
    /// </summary>
    public void PlayLorroFenVideo(int type, string page, Action<int> onSucc, Action<int> onFail)
    {
        LorroFenAdManager.Instance.ShowVideo(page, false, delegate (int result)
        {
            if (result < 0)
            {
                onFail(result);
                return;
            }
            if (type == ADDMONEY_TYPE)
            {
                PlayerData.instance.gold += ADDMONEY_GOLD;
                PlayerData.instance.totalGold += ADDMONEY_GOLD;
            }
            onSucc(result);
        });
    }

    /// <summary>
    /// No interstitial once the player removed ads.
    /// </summary>
    public void ShowInterstitial(bool noAds, string page, int delay = 0, int customType = 0, Action<int> onSucc = null, Action<int> onFail = null)
    {
        if (noAds)
        {
            return;
        }
        LorroFenAdManager.Instance.ShowInterstitial(page, false, delegate (int result)
        {
            Action<int> done = result < 0 ? onFail : onSucc;
            if (done != null)
            {
                done(result);
            }
        });
    }
}
