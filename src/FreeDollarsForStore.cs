using UnityEngine;
using UnityEngine.UI;
using System;

public class FreeDollarsForStore : MonoBehaviour {

	void Start () {
		GetComponent<Button>().onClick.AddListener(()=>
			{
				FreeDollarsClick();
			});
	}
	private void FreeDollarsClick(){
		if (LorroFenAdManager.Instance.HasVideo("free")) {
			// Same flow as FreeCoinsForStore, but pays one diamond and counts down its own store counter.
			AdManager.instance.PlayLorroFenVideo(1, "free", new System.Action<int> ((int succ) => {
				PlayerData.instance.diamond += 1;
				GameDataManager.RefreshFreeDollarsCountForStore();
				IapInfos.instance.CheckForButton();
			}),new System.Action<int>((int fail)=>{}));
		}
		
	}

}
