using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The level screen: the results panel, the tilt-control hint, the rate prompt and the revive with
/// diamonds.
/// </summary>
public class HUD : MonoBehaviour
{
    public static HUD instance;

    public UISettlement settlement;
    public GameObject tiltMode;
    public GameObject ratePanel;
    public UIBackground backGround;

    public int reviveDiamond = 1;

    void Awake()
    {
        instance = this;
    }

    public void ControlBGisActive(bool isAct)
    {
        backGround.GetComponent<Image>().raycastTarget = isAct;
        backGround.isActive = isAct;
    }

    public void ShowRate(bool show)
    {
        ratePanel.SetActive(show);
    }

    /// <summary>
    /// The rate prompt's button: opens the store page; the prompt does not come back.
    /// </summary>
    public void OnRate()
    {
        PlayerData.instance.canRate = false;
        LorroFenAdManager.Instance.GoToMarket(delegate (string answer) { });
        ShowRate(false);
    }

    /// <summary>
    /// Revives the crashed bike for diamonds, each revive of a level costing one more; short of
    /// diamonds, the diamond pack is bought first and the purchase comes back here.
    /// </summary>
    public void BuyDiamond()
    {
        int cost = reviveDiamond * (PlayerData.instance.diamodReviveCount + 1);
        if (PlayerData.instance.diamond >= cost)
        {
            PlayerData.instance.hudIsBuyingDiamond = false;
            PlayerData.instance.diamond -= cost;
            PlayerData.instance.diamodReviveCount++;
            PlayerData.instance.totalContinues++;
            GameStateManager.state = GameState.Running;
        }
        else
        {
            PlayerData.instance.hudIsBuyingDiamond = true;
            IapManager.instance.InPurchasing(IapManager.instance.GetIapInfoWithNeedDiamond(cost));
        }
    }
}
