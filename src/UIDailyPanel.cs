using UnityEngine;
using System.Collections.Generic;

public class UIDailyPanel : WWindow
{
    public GameObject itemsPanel;
    public Transform goldFlyEndPos;
	// Use this for initialization
	void Start () {
        UIDailyItem[] items = itemsPanel.GetComponentsInChildren<UIDailyItem>();
        List<DailyPrizeItem> prizeItems = DailyPrizeManager.instance.dailyPrizeList;
        // Items pair with prizes by index, so the counts must match; otherwise no item is
        // initialised.
        if (prizeItems.Count != items.Length) {
            Debug.LogError("Cfg Error!");
            return;
        }
        //初始化几个描述
        for(int i=0; i<items.Length; i++){
            items[i].Init(prizeItems[i]);
        }

	}
	
	// Update is called once per frame
	void Update () {
#if UNITY_EDITOR
        if (Input.GetKeyDown(KeyCode.A)) {
            PlayerPrefs.DeleteAll();
        }
#endif
	}

    public void OnClose() 
    {
        SoundManger.instance.PlayClickSound();
        MainPanel.instance.CloseDailyPanel();
        OnDestroy();
    }
}
