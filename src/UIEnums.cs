/// <summary>
/// Enums for the menu screens, bike-trial choices and alpha tween directions.
/// </summary>
public enum UIControlState
{
    Main,
    GameMode,
    Level,
    SpecailLevel,
    MuiltPlayer,
    Garage,
    Iap,
    SpecialIap,
    Game,
}

public enum TryFreeBkeState
{
    GiveUp,
    Try,
    Buy,
}

public enum AlphaTweenType
{
    None,
    ToOne,
    ToZero,
}
