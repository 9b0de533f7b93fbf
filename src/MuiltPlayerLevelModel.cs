/// <summary>
/// The multiplayer rooms; a room bought through a pack opens without taking the gold.
/// </summary>
public class MuiltPlayerLevelModel : LevelModelPanel
{
    public static MuiltPlayerLevelModel instance
    {
        get { return TSingletonn<MuiltPlayerLevelModel>.Instance; }
    }

    public SpecialLevelModelInfo _unLockModelInfo
    {
        get { return _selected; }
    }

    protected override GameMode mode
    {
        get { return GameMode.Multiplayer; }
    }

    protected override void SetIapGetKey()
    {
        PlayerData.instance.muiltplayerGetkey = true;
    }
}
