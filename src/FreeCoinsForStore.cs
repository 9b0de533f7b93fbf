/*
 * Makes this object's Button a rewarded-video offer. A click plays the "free" video only if one is
 * ready, and success adds 500 gold and refreshes the store's free-reward count and buttons.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class FreeCoinsForStore : MonoBehaviour {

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
				GameDataManager.RefreshFreeRewardCountForStore();
				IapInfos.instance.CheckForButton();
			}),new System.Action<int>((int fail)=>{}));
		}
		
	}

}
