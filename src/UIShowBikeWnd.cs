/*
 * Shows one bike's picture and name in a window and, on confirmation, either loads the garage
 * scene or switches the already open garage to that bike. ShowCar must run first, since OpenGarage
 * reads the bike config and sale flag it stores.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class UIShowBikeWnd : WWindow {
    public Text txtBikeName;
    public Text txtSale;
    public Image vehicleSprie;

    public Sprite[] vehicleSprites;

    private static UIShowBikeWnd _instance;
    private VehicleCfgInfo _curVehicleCfg;

    bool buyBike;

    void Awake() {
        _instance = this;
    }

    // Use this for initialization
    void Start() {
    }

    public void ShowCar(int bikeID,bool showSale) {
        buyBike = showSale;
        _curVehicleCfg = VehicleManager.instance.GetVehicleInfo(bikeID);
        // Sprites are indexed from zero while bike IDs are used from 1, so bike ID 3 uses
        // vehicleSprites[2].
        vehicleSprie.sprite = vehicleSprites[bikeID - 1];
        txtBikeName.text = _curVehicleCfg.name;
        txtSale.text = showSale ? Language.instance.GetText(72) : Language.instance.GetText(94);
    }

    public void OpenGarage() {
        OnExit();

        if (UIController.controlState != UIControlState.Garage) {
            PlayerData.instance.buyBike = buyBike;
            // Only when not buying does the bike become the current vehicle before the scene
            // loads; the buy flag travels through PlayerData instead.
            if (!buyBike)
            {
                PlayerData.instance.curUseVehicle = _curVehicleCfg.id;
            }
            PlayerData.instance.enterGarage = true;
            SceneManager.LoadScene("StartGarage");

		} else {

            PlayerData.instance.curUseVehicle = _curVehicleCfg.id;
			GaragePanel.instance.Refresh (PlayerData.instance.curUseVehicle);
			GaragePanel.instance.LoadMotor (VehicleManager.instance.GetVehicleInfo (PlayerData.instance.curUseVehicle));
		}
	}

    public void OnExit() {
        SoundManger.instance.PlayClickSound();
        OnDestroy();
    }
}
