using UnityEngine.UI;

/// <summary>
/// The promotion pack offered after repeated failures ("RecommenIapPanel").
/// </summary>
public class IapRecommend : WWindow
{
    public Text txtCoin;
    public Text txtDiamond;
    public Text txtPrice;
    public Text txtoldPrice;

    private IapInfo _info;

    void Start()
    {
        _info = IapManager.instance.GetPromotionIapInfo();
        IapPackageTexts.Show(_info, txtCoin, txtDiamond, txtPrice, txtoldPrice);
    }

    public void Buy()
    {
        SoundManger.instance.PlayClickSound();
        PlayerData.instance.isRecommontBuy = true;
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

/// <summary>
/// What the pack windows share: the texts of a pack, and the close that reports it and may show an
/// interstitial.
/// </summary>
public static class IapPackageTexts
{
    public static void Show(IapInfo info, Text txtCoin, Text txtDiamond, Text txtPrice, Text txtoldPrice)
    {
        txtCoin.text = info.gold + string.Empty;
        txtDiamond.text = info.diamond + string.Empty;
        txtPrice.text = "￥ " + info.price;
        txtoldPrice.text = "￥ " + info.oldPrice;
    }

    public static void Close(IapInfo info)
    {
        SoundManger.instance.PlayClickSound();
        IapManager.instance.GAPackage(info.id, "Close", "Player");
        AdManager.instance.ShowInterstitial(PlayerData.instance.noAds, AlneNorAd.PAGE_MAIN, 0, 6, null, null);
    }
}
