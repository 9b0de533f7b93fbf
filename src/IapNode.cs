/*
 * Init stores the pack and fills the labels. The click listener is added in Start and buys the
 * stored pack, so Init must run before any click.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One pack in the shop: its amounts and price, and its buy button.
/// </summary>
public class IapNode : MonoBehaviour
{
    public Text txtGold;
    public Text txtDiamond;
    public Text txtPrice;
    public Text txtOldPrice;
    public GameObject hotObj;

    private IapInfo _info;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnBuy);
    }

    public void Init(IapInfo info)
    {
        _info = info;
        txtGold.text = info.gold + string.Empty;
        txtDiamond.text = info.diamond + string.Empty;
        txtPrice.text = "￥ " + info.price;
        txtOldPrice.text = "￥ " + info.oldPrice;
        // The hot marker shows only when hot is exactly 1.
        hotObj.SetActive(info.hot == 1);
    }

    public void OnBuy()
    {
        SoundManger.instance.PlayClickSound();
        IapManager.instance.InPurchasing(_info);
    }
}
