/*
 * Enables the free-reward ad button only while a "free" video is available, the player has not
 * turned ads off and can still claim a free coin. New players keep it disabled, and the object is
 * hidden when ads are globally off.
 */
using UnityEngine;

public class UIADButton : MonoBehaviour {
	public MultiImageButton button;
	private float _runtime;
	// Use this for initialization
	void Start () {
        if (PlayerData.instance.newBie) {
            button.interactable = false;
        }
        else {
            button.interactable = AdManager.instance.curAd.HasVideo("free") && !PlayerData.instance.noAds && PlayerData.instance.CanGetFReeCoin();
        }
        if (!AdManager.ENABLE) {
            gameObject.SetActive(false);
        }
	}
	
	// Update is called once per frame
	void Update () {
        if (!AdManager.ENABLE) {
            return;
        }
        if (!PlayerData.instance.newBie) {
            _runtime += Time.deltaTime;
            // Checks again every 3 seconds of accumulated time, not every frame.
            if (_runtime > 3) {
                button.interactable = AdManager.instance.curAd.HasVideo("free") && !PlayerData.instance.noAds && PlayerData.instance.CanGetFReeCoin();
                _runtime = 0;
            }
        }
        
	}
}
