/*
 * Keeps the game's mode and race state in static fields, which start as Career and Ready at each
 * launch, and reads and writes the music, sound and control switches straight through PlayerPrefs
 * on every access.
 */
using UnityEngine;

public enum GameMode
{
    Career,
    TimeTrial,
    Recycle,
    Multiplayer,
}

public enum GameState
{
    Ready,
    Running,
}

/// <summary>
/// Values index UISetting's sprite arrays.
/// </summary>
public enum ControllerType
{
    TouchType,
    TiltType,
}

/// <summary>
/// The player's switches are kept in PlayerPrefs; music and sound are on until switched off.
/// </summary>
public static class GameStateManager
{
    public static string ENABLE_MUSIC_KEY = "EnableMusic";
    public static string ENABLE_SOUND_KEY = "EnableSound";
    public static string CONTROLLER_TYPE_KEY = "ControllerType";

    public static GameMode gameMode = GameMode.Career;
    /// <summary>
    /// LevelManager.LoadLevel sets Ready on each level load; LevelManager.PlayCar and a paid revive
    /// in HUD.BuyDiamond set Running.
    /// </summary>
    public static GameState state = GameState.Ready;

    public static bool enableMusic
    {
        // Any stored value other than 1 reads as off.
        get { return PlayerPrefs.GetInt(ENABLE_MUSIC_KEY, 1) == 1; }
        set { PlayerPrefs.SetInt(ENABLE_MUSIC_KEY, value ? 1 : 0); }
    }

    public static bool enableSound
    {
        get { return PlayerPrefs.GetInt(ENABLE_SOUND_KEY, 1) == 1; }
        set { PlayerPrefs.SetInt(ENABLE_SOUND_KEY, value ? 1 : 0); }
    }

    public static ControllerType controllerType
    {
        get { return (ControllerType)PlayerPrefs.GetInt(CONTROLLER_TYPE_KEY, (int)ControllerType.TouchType); }
        set { PlayerPrefs.SetInt(CONTROLLER_TYPE_KEY, (int)value); }
    }
}
