using UnityEngine;

/// <summary>
/// Holds the screens other code reaches: the main menu and the level screen's HUD.
/// </summary>
public class UIManager : MonoBehaviour
{
    public static UIManager instance;

    public MainPanel mainPanel;
    public HUD hud;

    void Awake()
    {
        instance = this;
    }
}
