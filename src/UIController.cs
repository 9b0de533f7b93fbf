using UnityEngine;

/// <summary>
/// The menu's state machine: which screen the player is on, and the moves between them.
/// </summary>
public class UIController : MonoBehaviour
{
    public static UIController instance;
    public static UIControlState controlState = UIControlState.Main;

    public UIControlState lastContorlState;

    /// <summary>
    /// The scene's garage, handed on by Entry when it fills a menu scene.
    /// </summary>
    public GameObject garage;

    void Awake()
    {
        instance = this;
    }

    /// <summary>
    /// Plays the player's current career level.
    /// </summary>
    public void OnClickPlay()
    {
        LevelManager.instance.LoadLevel(LevelManager.instance.GetLevelFromGroup(PlayerData.instance.curLevel));
    }

    /// <summary>
    /// Switches the menu to the garage: the open menu panels slide out and the garage shows the bike
    /// in use (its Start does that the first time).
    /// </summary>
    public void OpenGaragePanelT()
    {
        MainPanel main = MainPanel.instance;
        UITweener[] panels = { main.bottomPanel, main.gameModelPanel, main.levelPanel, main.specailLevelPanel, main.multiplayerPanel };
        foreach (UITweener panel in panels)
        {
            if (panel.gameObject.activeSelf)
            {
                panel.MoveOut(0, true);
            }
        }
        if (main.commonBackground.gameObject.activeSelf)
        {
            main.commonBackground.Hide();
        }
        controlState = UIControlState.Garage;
        if (garage.activeSelf && GaragePanel.instance != null)
        {
            GaragePanel.instance.Refresh(PlayerData.instance.curUseVehicle);
        }
        garage.SetActive(true);
    }
}
