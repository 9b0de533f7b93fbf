/*
 * RefreshGloveInfos fills labels in config order and runs on every enable and after each handled
 * click. OnClickGlove changes PlayerData. When gold is short, it sets the garage glove flag and id
 * so the purchase callback knows which glove to buy, and it leaves the labels as they are.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The garage's glove panel: one line per glove; a click uses an owned glove, buys one the gold
/// covers, else buys the gold first (IapManager.InPurchasCallBack then buys the glove).
/// </summary>
public class GloveInfos : MonoBehaviour
{
    public Text[] txtGloves;

    public static GloveInfos instance
    {
        get { return TSingletonn<GloveInfos>.Instance; }
    }

    void OnEnable()
    {
        RefreshGloveInfos();
    }

    public void RefreshGloveInfos()
    {
        List<GloveCfgInfo> gloves = GloveManager.instance._gloveInfos;
        // Stops at the shorter of the label array and the glove list: extra labels keep their
        // text, and extra gloves are not shown.
        for (int i = 0; i < txtGloves.Length && i < gloves.Count; i++)
        {
            GloveCfgInfo glove = gloves[i];
            // The glove in use is tested before ownership, so it shows the in-use text rather than
            // the owned one.
            string state = glove.id == PlayerData.instance.curUseGlove ? "使用中"
                : PlayerData.instance.GetBoughtGlove(glove.id) != null ? "已拥有" : glove.price + " 金币";
            txtGloves[i].text = glove.name + "  " + state;
        }
    }

    public void OnClickGlove(int id)
    {
        GloveCfgInfo glove = GloveManager.instance.GetGloveInfo(id);
        if (PlayerData.instance.GetBoughtGlove(id) != null)
        {
            PlayerData.instance.curUseGlove = id;
        }
        else if (PlayerData.instance.gold >= glove.price)
        {
            GaragePanel.instance.PlayUnLockSound();
            AdManager.instance.curAd.Buy(glove.name, 1, glove.price);
            PlayerData.instance.BuyGlove(glove);
            PlayerData.instance.curUseGlove = id;
            // Gold is checked above before it is taken, so with 800 gold and a 500 price the
            // player is left with 300.
            PlayerData.instance.gold -= glove.price;
            PlayerData.instance.Save();
        }
        else
        {
            PlayerData.instance.garageBuyGloveKey = true;
            PlayerData.instance.garageBuyGloveId = id;
            // Asks for a pack that covers the shortfall: a 500 price with 300 gold asks for 200.
            IapManager.instance.InPurchasing(IapManager.instance.GetIapInfoWithNeedGold(glove.price - PlayerData.instance.gold));
            return;
        }
        RefreshGloveInfos();
        GarageInfos.instance.RefreshGarageInfos();
    }
}
