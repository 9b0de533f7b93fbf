using UnityEngine.UI;

/// <summary>
/// The promotion pack offered after repeated failures ("RecommenIapPanel"). The other pack windows
/// of this kind derive from it with their own pack and purchase flag.
/// </summary>
public class IapRecommend : WWindow
{
    public Text txtCoin;
    public Text txtDiamond;
    public Text txtPrice;
    public Text txtoldPrice;

    protected IapInfo _info;

    protected virtual IapInfo GetIapInfo()
    {
        return IapManager.instance.GetPromotionIapInfo();
    }

    /// <summary>
    /// Tells IapManager.InPurchasCallBack which window the purchase came from.
    /// </summary>
    protected virtual void SetBuyFlag()
    {
        PlayerData.instance.isRecommontBuy = true;
    }

    void Start()
    {
        _info = GetIapInfo();
        txtCoin.text = _info.gold + string.Empty;
        txtDiamond.text = _info.diamond + string.Empty;
        txtPrice.text = "￥ " + _info.price;
        txtoldPrice.text = "￥ " + _info.oldPrice;
    }

    public void Buy()
    {
        SoundManger.instance.PlayClickSound();
        SetBuyFlag();
        IapManager.instance.InPurchasing(_info);
    }

    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        IapManager.instance.GAPackage(_info.id, "Close", "Player");
        AdManager.instance.ShowInterstitial(PlayerData.instance.noAds, AlneNorAd.PAGE_MAIN, 0, 6, null, null);
        OnDestroy();
    }

    public void OnSetActiveFalse()
    {
        OnDestroy();
    }
}
