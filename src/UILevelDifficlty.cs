/*
 * A warning window shown before a level. SetInfo stores the level and shows either the difficult
 * section or the impossible one. The player can open the garage or play anyway, and the toggle
 * records whether this window should appear again.
 */
using ClientCore;
using UnityEngine;
using UnityEngine.UI;

public class UILevelDifficlty : WWindow
{
    private static UILevelDifficlty _instance;
    public GameObject diff;
    public GameObject impos;
    private LevelInfo _levelInfo;
    public static UILevelDifficlty instance
    {
        get { return _instance; }
    }

    public Toggle selectToggle;
    void Awake()
    {
        _instance = this;
    }

    void Start()
    {
        // The toggle is checked when showUIdiff is false, and OnToggleShow stores the inverse, so
        // checked means do not show.
        selectToggle.isOn = !PlayerData.instance.showUIdiff;
    }

    void Update()
    {
  
    }

    public void SetInfo(LevelInfo level, bool isimpossible)
    {
        _levelInfo = level;
        if (isimpossible)
        {
            impos.SetActive(true);
            diff.SetActive(false);
        }
        else
        {
            impos.SetActive(false);
            diff.SetActive(true);
        }

    }
    public void OnToggleShow() 
    {
        SoundManger.instance.PlayClickSound();
        PlayerData.instance.showUIdiff = selectToggle.isOn?false:true;
    }

    public void OnGarage()
    {
        OnClose();
        UIController.instance.OpenGaragePanelT();
    }

    public void OnPlayAnyway() {
        OnClose();
        MainPanel.instance.newbieEffectObj.SetActive(false);
        // Loads the level stored by SetInfo, so SetInfo must run before this button is pressed.
        LevelManager.instance.LoadLevel(_levelInfo);
    }

    public void OnClose() {
        SoundManger.instance.PlayClickSound();
        OnDestroy();
    }

}
