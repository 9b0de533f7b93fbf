/*
 * Shows the message passed to ShowWithMes and, on click, plays a sound and closes the window.
 */
using UnityEngine;
using UnityEngine.UI;
using ClientCore;

public class UseRedemptionCodeBack : WWindow {

	public Text txt_mes;

	// Use this for initialization
	void Start () {

	}

	public void ShowWithMes(string mes)
	{
		txt_mes.text = mes;
	}

	public void OnClick()
	{
		SoundManger.instance.PlayClickSound();
		OnDestroy();
	}
}
