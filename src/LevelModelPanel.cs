using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

/// <summary>
/// A panel of the special modes of one game mode (Cfg/SpecialLevelModel): a mode opens with its mark,
/// bought with gold at the mode's player level (below it, an unlock key is used too); short of
/// either, the gold or key pack is bought and IapManager.InPurchasCallBack finishes the unlock.
/// </summary>
public class LevelModelPanel : MonoBehaviour
{
    public Text[] txtModels;

    protected SpecialLevelModelInfo _selected;
    protected List<SpecialLevelModelInfo> _models;

    protected virtual GameMode mode
    {
        get { return GameMode.Recycle; }
    }

    protected virtual void SetIapGetKey()
    {
    }

    void Start()
    {
        _models = Utils.LoadXML<SpecialLevelModelInfo>("Cfg/SpecialLevelModel").FindAll(m => m.mode == mode);
        IapCallRefresh();
    }

    public void IapCallRefresh()
    {
        for (int i = 0; i < txtModels.Length && i < _models.Count; i++)
        {
            SpecialLevelModelInfo info = _models[i];
            txtModels[i].text = info.name + "  " + (PlayerData.instance.IsUnlockSpecilMark(info.mark) ? "已解锁"
                : info.gold + " 金币  等级 " + info.level);
        }
    }

    public void OnUnLock(int index)
    {
        SpecialLevelModelInfo info = _models[index];
        if (PlayerData.instance.IsUnlockSpecilMark(info.mark))
        {
            return;
        }
        _selected = info;
        bool underLevel = PlayerExpManager.instance.GetPlayerLever() < info.level;
        bool haveKey = PlayerData.instance.unlockMotorKey > 0;
        if (PlayerData.instance.gold >= info.gold && (!underLevel || haveKey))
        {
            PlayerData.instance.gold -= info.gold;
            if (underLevel)
            {
                PlayerData.instance.unlockMotorKey -= 1;
            }
            PlayerData.instance.UnlockSpecilMark(info.mark);
            IapCallRefresh();
        }
        else
        {
            SetIapGetKey();
            IapInfo pack = PlayerData.instance.gold >= info.gold ? IapManager.instance.GetIapInfoFromID(IapManager.addKeyID)
                : IapManager.instance.GetIapInfoWithNeedGold(info.gold - PlayerData.instance.gold);
            IapManager.instance.InPurchasing(pack);
        }
    }

    /// <summary>
    /// Plays an open mode; a locked one is offered for unlocking instead.
    /// </summary>
    public void OnPlay(int index)
    {
        SpecialLevelModelInfo info = _models[index];
        if (!PlayerData.instance.IsUnlockSpecilMark(info.mark))
        {
            OnUnLock(index);
            return;
        }
        GameStateManager.gameMode = info.levelType == LevelType.TimeTrial ? GameMode.TimeTrial : mode;
        PlayerData.instance.lastLevelType = (int)GameStateManager.gameMode;
        LevelManager.instance.LoadLevel(info);
    }
}
