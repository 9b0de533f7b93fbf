/// <summary>
/// The special (endless and time-trial) modes.
/// </summary>
public class ShowSpecailLevelModel : LevelModelPanel
{
    /// <summary>
    /// Found in the loaded scenes on first use, then cached.
    /// </summary>
    public static ShowSpecailLevelModel instance
    {
        get { return TSingletonn<ShowSpecailLevelModel>.Instance; }
    }

    /// <summary>
    /// The mode OnUnLock last picked; null until then.
    /// </summary>
    public SpecialLevelModelInfo _unLockInfo
    {
        get { return _selected; }
    }

    protected override void SetIapGetKey()
    {
        PlayerData.instance.lvModelIapGetkey = true;
    }
}
