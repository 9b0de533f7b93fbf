using System;
using System.IO;
using System.Reflection;
using ClientCore;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test boots the game as the host does: a fresh data folder, the Entry object, the player loop.
/// </summary>
public abstract class GameTest : IDisposable
{
    protected string dataPath;

    protected GameTest()
    {
        dataPath = Path.Combine(Path.GetTempPath(), "motorace-tests", Guid.NewGuid().ToString("N"));
        Reset(dataPath);
    }

    /// <summary>
    /// Clears the engine and the game's static state, keeping the data folder's files.
    /// </summary>
    protected static void Reset(string path)
    {
        EngineLoop.Reset();
        Application.persistentDataPath = path;
        LorroFenSdkManager.Reset();
        typeof(PlayerData).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        typeof(LevelManager).GetField("_instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
        UIController.controlState = UIControlState.Main;
        GaragePanel.IsTryUseCar = false;
        UISelectGarage.showStartInterstitial = false;
    }

    /// <summary>
    /// Starts the game (Entry) on the data already stored and runs until the main menu is up.
    /// </summary>
    protected void Boot()
    {
        new GameObject("Entry").AddComponent<Entry>();
        EngineLoop.Run(0.5f);
    }

    /// <summary>
    /// Restarts the game on the same data folder, as a new run of the program.
    /// </summary>
    protected void Restart()
    {
        Reset(dataPath);
        Boot();
    }

    protected static T Window<T>(string name) where T : Component
    {
        WPanelInterface window = TSingleton<UIManagerT>.Singleton.GetWindow(name);
        return window == null ? null : window.GetGameObject().GetComponent<T>();
    }

    protected static LorroFenSdk Sdk
    {
        get { return LorroFenSdkManager.Instance.CurLorroFenSdk; }
    }

    public virtual void Dispose()
    {
        Assert.Empty(EngineLoop.Errors);
    }
}
