/*
 * Shows a timed special offer. Start makes the panel the active UI state, clears the show flags,
 * renews an expired deadline to 24 hours ahead and fills in the offer's texts. FixedUpdate counts
 * down to that deadline, and once time runs out or the package is gone it clears the flags,
 * schedules the next offer and closes the panel.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class UISpeciaIapPanel : WWindow
{
    private IapInfo specialIapInfo;

    public Text txtCoin;
	public Text txtDiamond;
	public Text txtPrice;
	public Text txtoldPrice;
	public Text txtTime;

	// Use this for initialization
	void Start ()
	{
		UIController.controlState = UIControlState.SpecialIap;
		PlayerData.instance.showSpecailPackage = false;
		PlayerData.instance.firstShowSpecialIapKey = false;

		if((PlayerData.instance.specailPackageTime - DateTime.Now).TotalSeconds < 0)
		{
			PlayerData.instance.specailPackageTime = DateTime.Now.AddHours(24);
		}

        specialIapInfo = IapManager.instance.GetSpecailIapInfo();

        txtCoin.text = specialIapInfo.gold + string.Empty;
        txtDiamond.text = specialIapInfo.diamond + string.Empty;
        txtPrice.text = "￥ " + specialIapInfo.price;

        txtoldPrice.text = "￥ " + specialIapInfo.oldPrice;
	}

	void FixedUpdate()
	{
		var timeLeft = PlayerData.instance.specailPackageTime - DateTime.Now;

		if (timeLeft.TotalSeconds > 0 && PlayerData.instance.haveSpecailPackage)
		{
			// Hours come from TotalHours so that 25h 3m 7s left shows as 25 : 03 : 07 rather than
			// wrapping to 01.
			txtTime.text = ((int)timeLeft.TotalHours).ToString().PadLeft(2,'0') + " : " + timeLeft.Minutes.ToString().PadLeft(2,'0') + " : " + timeLeft.Seconds.ToString().PadLeft(2,'0');
		}
		else
		{
			PlayerData.instance.haveSpecailPackage = false;
			PlayerData.instance.showSpecailPackage = false;
			PlayerData.instance.showSpecialIapIcon = false;
            // Range(0,4) yields 0 to 3, so the next offer comes 24, 36, 48 or 60 hours later.
            int intervalHour = (UnityEngine.Random.Range(0,4)+2)*12;
			PlayerData.instance.specailPackageTime = DateTime.Now.AddHours(intervalHour);

            OnSetActiveFalse();
		}
	}

	public void OnClose()
	{
		SoundManger.instance.PlayClickSound();
        IapManager.instance.GAPackage(specialIapInfo.id, "Close", "Player");
        AdManager.instance.ShowInterstitial(PlayerData.instance.noAds, AlneNorAd.PAGE_MAIN, 0, 6, null, null);        
        OnSetActiveFalse();
	}

	public void Buy()
	{
		SoundManger.instance.PlayClickSound();        
        IapManager.instance.InPurchasing(specialIapInfo);
	}

    public void OnSetActiveFalse()
    {
        UIController.controlState = UIControlState.Main;
        OnDestroy();
    }
}
