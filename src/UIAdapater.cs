using UnityEngine;

public class UIAdapater : MonoBehaviour {
    public UISettlement settlement;
    public HUD hud;
    // Use this for initialization
    void Start()
    {
    }

    /// <summary>
    /// Publishes this adapter's HUD to UIManager; until this runs UIManager.instance.hud is not set
    /// from here.
    /// </summary>
    public void Init()
    {
        UIManager.instance.hud = hud;
    }

    // Update is called once per frame
    void Update () {
	
	}
}
