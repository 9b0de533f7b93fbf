/*
 * One entry in the daily-prize list. Init binds a DailyPrizeItem and sets the button state from
 * DailyPrizeManager. OnTake either hands a vehicle prize straight to MainPanel or grants gold,
 * which a rewarded video can double. Gold grants fly a pooled effect from the button to the daily
 * panel's goldFlyEndPos. The amounts reach MainPanel only when AnimationEnd runs after that tween.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIDailyItem : MonoBehaviour
{

    public Text txtHeader;
    public Text txtGold;
    public Text txtDiamond;
    public GameObject takenFlag;
    public GameObject btnTake;
    private DailyPrizeItem _prizeItem;
    public Sprite[] vehicleSprites;
    public UnityEngine.UI.Image bikeimg;
    private int _addGold;
    private int _addDiamond;
    private GameObject goldFlyeffect;

    // Use this for initialization
    private void Start() {
    }

    // Update is called once per frame
    private void Update() {
    }

    public void OnTake() {
        SoundManger.instance.PlayClickSound();
        if (_prizeItem == null) {
            Debug.LogError("Error");
            return;
        }

        // Prize ids 3 and 7 are vehicle prizes. They skip the gold animation and go straight to
        // MainPanel.
        if (_prizeItem.id == 3 || _prizeItem.id == 7) {
            OnDidTakeBike(_prizeItem);
            Debug.Log(444);
        } else {
            // With a sign-in video available, a dialog offers to double the gold. A successful
            // video turns 100 gold into 200, while a failed video or a decline gives the plain
            // 100. Diamonds are 0 on this path; only the no-video path grants both gold and
            // diamonds.
            if (AdManager.instance.curAd.HasVideo(LorroFenSdk.PAGE_SIGNIN))
            {
               ClientCore.WPanelInterface panel = ClientCore.TSingleton<ClientCore.UIManagerT>.Singleton.ShowWindow("DoubleAwardWindowPanel");
				panel.GetGameObject().GetComponent<UICommonWnd>().ShowDoubleRewards(() =>
                {
                    System.Collections.Generic.Dictionary<string, string> clickEvent = new System.Collections.Generic.Dictionary<string, string>();
                    clickEvent.Add("Temp", "TAKEDAILY");
                    AdManager.instance.curAd.OnEvent("PlayVideo", clickEvent);
                    AdManager.instance.PlayLorroFenVideo(1, QiXunAd.PAGE_SIGNIN,
                    (int succ) => {
                        OnDidTake(_prizeItem.gold * 2, 0);
                        Debug.Log("每日奖励双倍金币");
                    },
                    (int fail) => {
                        OnDidTake(_prizeItem.gold, 0);
                    });
                }
                , () => { OnDidTake(_prizeItem.gold, 0); });
            }
            else {
                Debug.Log(111);
                OnDidTake(_prizeItem.gold, _prizeItem.diamond);
            }                
        }
        
    }

    private void OnDidTake(int gold, int diamond) {
        takenFlag.SetActive(true);
        btnTake.SetActive(false);
        // These are stored because they are only applied in AnimationEnd, after the tween
        // finishes.
        _addGold = gold;
        _addDiamond = diamond;
        PlayGoldEffectAndAddGold(btnTake.transform.position, ClientCore.TSingleton<ClientCore.UIManagerT>.Singleton.GetWindow("DailyPanel").GetGameObject().GetComponent<UIDailyPanel>().goldFlyEndPos.position);
    }

    private void OnDidTakeBike(DailyPrizeItem item) {
        DailyPrizeManager.instance.TakeDailyPrize(_prizeItem.id);
        takenFlag.SetActive(true);
        btnTake.SetActive(false);
        MainPanel.instance.TakeDailyHaveBikeItem(item);
    }

    private void PlayGoldEffectAndAddGold(Vector3 startPoint, Vector3 endPoint) {
        goldFlyeffect = ClientCore.TSingleton<ClientCore.PrefabPoolManager>.Singleton.SpawnObject("EffectCanvas", ClientCore.PREFAB_TYPE.EFFECT);
        goldFlyeffect.transform.position = startPoint;
        goldFlyeffect.transform.SetParent(ClientCore.TSingleton<ClientCore.UIManagerT>.Singleton.GetWindow("DailyPanel").GetGameObject().transform);
        Vector3[] path = new Vector3[3];
        path[0] = startPoint;
        // The middle waypoint is a random point inside the rectangle spanned by start and end, so
        // each flight curves differently. z stays at the start's depth.
        path[1] = new Vector3(Random.Range(startPoint.x, endPoint.x), Random.Range(startPoint.y, endPoint.y), startPoint.z);
        path[2] = endPoint;
        // After 1.5 seconds iTween calls AnimationEnd on this object by name. Renaming that method
        // stops the reward from being reported.
        iTween.MoveTo(goldFlyeffect, iTween.Hash("path", path, "time", 1.5f, "easeType", iTween.EaseType.linear, "oncomplete", "AnimationEnd", "oncompletetarget", gameObject));
    }

    private void AnimationEnd() {
        Object.Destroy(goldFlyeffect);
        MainPanel.instance.PlayGoldEffectEnd(_addGold, _addDiamond, _prizeItem.id);
    }


    public void Init(DailyPrizeItem item) {
        _prizeItem = item;
        txtHeader.text = item.title;
		if(item.id == 3 || item.id == 7){
			// For vehicle prizes, gold holds a 1-based index into vehicleSprites, so gold 1
			// selects the first sprite.
			bikeimg.sprite = vehicleSprites[item.gold - 1];
		}else{
			txtGold.text = item.gold.ToString();
			txtDiamond.text = item.diamond.ToString();
		}

        // Status 0 shows the taken flag, 1 an enabled take button and 2 a disabled one. Any other
        // value leaves both objects as they were.
        int status = DailyPrizeManager.instance.CanTakeDailyPrize(item.id);
        if (status == 0) {
            btnTake.SetActive(false);
            takenFlag.SetActive(true);
        }
        else if (status == 1) {
            btnTake.SetActive(true);
            takenFlag.SetActive(false);
            btnTake.GetComponent<UnityEngine.UI.Button>().interactable = true;
        }
        else if (status == 2) {
            btnTake.SetActive(true);
            takenFlag.SetActive(false);
            btnTake.GetComponent<UnityEngine.UI.Button>().interactable = false;

        }
    }
}
