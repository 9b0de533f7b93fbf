/*
 * Same rewarded-video flow as the store version, but success adds 500 gold and 1 diamond, then
 * refreshes the free-reward count and the main panel. An unready video does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FreeCoins : MonoBehaviour {

	void Start () {
		GetComponent<Button>().onClick.AddListener(()=>
			{
				FreeCoinsClick();
			});
	}
	private void FreeCoinsClick(){
		if (LorroFenAdManager.Instance.HasVideo("free")) {
			AdManager.instance.PlayLorroFenVideo(1, "free", new System.Action<int> ((int succ) => {
				PlayerData.instance.gold += 500;
				PlayerData.instance.diamond += 1;
				GameDataManager.RefreshFreeRewardCount();
				MainPanel.instance.CheckForFreeCoins();
			}),new System.Action<int>((int fail)=>{}));
		}
		
	}

}
