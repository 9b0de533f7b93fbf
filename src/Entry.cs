using System;
using ClientCore;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The Entry scene's script, the game's start: it creates the managers, keeps itself and them across
/// scenes, fills each scene the game loads with its views, then loads the main menu.
/// </summary>
public class Entry : MonoBehaviour
{
    public const string START_SCENE = "StartGarage";

    void Awake()
    {
        DontDestroyOnLoad(gameObject);
        gameObject.AddComponent<UIController>();
        gameObject.AddComponent<UIManager>();
        gameObject.AddComponent<AdManager>();
        gameObject.AddComponent<IapManager>();
        gameObject.AddComponent<MusicManager>();
        gameObject.AddComponent<SoundManger>();
        // Only the first start of an install stores the time and seeds the offer and free-coin timers.
        PlayerData.instance.firstStartTime = DateTime.UtcNow;
        GameDataManager.CheckNewDay();
        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    void Start()
    {
        SceneManager.LoadScene(START_SCENE);
    }

    void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;
    }

    void OnSceneLoaded(Scene scene, LoadSceneMode mode)
    {
        if (scene.name == "Entry")
        {
            SceneManager.LoadScene(START_SCENE);
        }
        else if (scene.name == START_SCENE || scene.name == "Garage")
        {
            FillMenu(scene.name == "Garage" || PlayerData.instance.enterGarage);
        }
        else if (scene.name == LevelManager.LEVEL_SCENE)
        {
            FillLevel();
        }
    }

    /// <summary>
    /// The main menu with its garage; the garage opens at once when the scene is the garage or the
    /// player was sent to it.
    /// </summary>
    void FillMenu(bool openGarage)
    {
        UIController.controlState = UIControlState.Main;
        Instantiate(Resources.Load<GameObject>("UI/EffectCamera"));
        Instantiate(Resources.Load<GameObject>("UI/MainPanel"));
        UIController.instance.garage = Instantiate(Resources.Load<GameObject>("UI/GaragePanel"));
        // the menu shows the bike in use; the garage replaces this model as the player browses
        VehicleManager.instance.LoadPreviewModel(VehicleManager.instance.GetVehicleInfo(PlayerData.instance.curUseVehicle), new Vector3(0, 120, 0));
        if (openGarage)
        {
            PlayerData.instance.enterGarage = false;
            UIController.instance.OpenGaragePanelT();
        }
    }

    /// <summary>
    /// The level screen and the bike; a new player rides the tutorial first, which lets the traffic
    /// go when it ends.
    /// </summary>
    void FillLevel()
    {
        GameObject traffic = new GameObject("Traffic");
        traffic.SetActive(false);
        LevelManager.instance.traffic = traffic;
        new GameObject("Bike").AddComponent<BikeControlEx>();
        WPanelInterface level = TSingleton<UIManagerT>.Singleton.ShowWindow("LevelCanvas");
        level.GetGameObject().GetComponent<UIAdapater>().Init();
        MusicManager.instance.StopMusic();
        MusicManager.instance.PlayLevelMusic();
        if (PlayerData.instance.newBie)
        {
            WPanelInterface newBie = TSingleton<UIManagerT>.Singleton.ShowWindow("UINewBie");
            newBie.GetGameObject().GetComponent<UINewBie>().onEnd = delegate
            {
                HUD.instance.tiltMode.SetActive(false);
            };
        }
        else
        {
            LevelManager.instance.PlayCar();
        }
    }
}
