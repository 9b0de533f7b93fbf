using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The garage's header: unlock keys and the glove in use (the menu's top bar shows the balances).
/// </summary>
public class GarageInfos : MonoBehaviour
{
    public Text txtKey;
    public Text txtGlove;

    public static GarageInfos instance
    {
        get { return TSingletonn<GarageInfos>.Instance; }
    }

    public void RefreshGarageInfos()
    {
        txtKey.text = PlayerData.instance.unlockMotorKey + string.Empty;
        txtGlove.text = GloveManager.instance.GetGloveInfo(PlayerData.instance.curUseGlove).name;
    }
}
