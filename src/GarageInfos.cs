using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The garage's header: balances, unlock keys and the glove in use.
/// </summary>
public class GarageInfos : MonoBehaviour
{
    public Text txtGold;
    public Text txtDiamond;
    public Text txtKey;
    public Text txtGlove;

    public static GarageInfos instance
    {
        get { return TSingletonn<GarageInfos>.Instance; }
    }

    public void RefreshGarageInfos()
    {
        txtGold.text = PlayerData.instance.gold + string.Empty;
        txtDiamond.text = PlayerData.instance.diamond + string.Empty;
        txtKey.text = PlayerData.instance.unlockMotorKey + string.Empty;
        txtGlove.text = GloveManager.instance.GetGloveInfo(PlayerData.instance.curUseGlove).name;
    }
}
