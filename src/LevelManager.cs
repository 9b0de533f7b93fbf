using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The career levels (Cfg/CommonLevel) and the level being played. Loading a level loads the level
/// scene, which Entry fills with the level screen.
/// </summary>
public class LevelManager
{
    public const string LEVEL_SCENE = "Level";

    private static LevelManager _instance;

    public List<LevelInfo> levelInfos = Utils.LoadXML<LevelInfo>("Cfg/CommonLevel");
    public LevelInfo curLevel;
    public bool isMultiplay;

    /// <summary>
    /// The level scene's traffic, handed on by Entry; it waits until the ride lets it drive.
    /// </summary>
    public GameObject traffic;

    public static LevelManager instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new LevelManager();
            }
            return _instance;
        }
    }

    public LevelInfo GetLevelFromGroup(int group)
    {
        foreach (LevelInfo info in levelInfos)
        {
            if (info.group == group)
            {
                return info;
            }
        }
        return null;
    }

    /// <summary>
    /// A career level is unlocked when it is first played.
    /// </summary>
    public void LoadLevel(LevelInfo info)
    {
        curLevel = info;
        SpecialLevelModelInfo model = info as SpecialLevelModelInfo;
        isMultiplay = model != null && model.mode == GameMode.Multiplayer;
        if (model == null)
        {
            PlayerData.instance.UnlockLevel(info.group);
        }
        UIController.controlState = UIControlState.Game;
        GameStateManager.state = GameState.Ready;
        SceneManager.LoadScene(LEVEL_SCENE);
    }

    /// <summary>
    /// The career goes on with the next group (the last group replays); a special level replays.
    /// </summary>
    public void GoToNextLevel()
    {
        LevelInfo next = curLevel is SpecialLevelModelInfo ? null : GetLevelFromGroup(curLevel.group + 1);
        LoadLevel(next ?? curLevel);
    }

    public void ResetLevel()
    {
        LoadLevel(curLevel);
    }

    /// <summary>
    /// The first-ride tutorial's braking step: a car is placed ahead of the bike.
    /// </summary>
    public void ShowCarsNewBieStep()
    {
        traffic.transform.position = BikeControlEx.instance.transform.position + new Vector3(0, 0, 30);
        traffic.SetActive(true);
    }

    /// <summary>
    /// The ride starts for real: the traffic drives and the race runs.
    /// </summary>
    public void PlayCar()
    {
        traffic.SetActive(true);
        GameStateManager.state = GameState.Running;
    }

    /// <summary>
    /// With the day's lucky draws used up, the lucky button waits for the next day.
    /// </summary>
    public void CheckForDraw()
    {
        if (GameDataManager.IsHaveDrawCount() <= 0)
        {
            PlayerData.instance.luckyTaskTime = DateTime.Today.AddDays(1).ToUniversalTime();
        }
    }
}
