/*
 * Shows the home-page interstitial once per run, tracked by a static flag that survives scene
 * loads, then sets the garage image from the selected vehicle.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UISelectGarage : MonoBehaviour
{
    public Sprite[] vehicleSprites;
    public static bool showStartInterstitial = false;

    public Image selectGarage;
    void Start()
    {
        if (!showStartInterstitial)
        {
            AdManager.instance.curAd.ShowInterstitial(AlneNorAd.PAGE_HOME, 0, 0);

            Debug.Log("Show Start Interstitial");
            showStartInterstitial = true;
        }

        // curUseVehicle counts from 1, so vehicle 1 uses vehicleSprites[0].
        selectGarage.sprite = vehicleSprites[PlayerData.instance.curUseVehicle - 1];
    }

    // Update is called once per frame
    void Update()
    {
    }
}
