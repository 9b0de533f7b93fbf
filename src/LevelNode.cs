using ClientCore;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One career level on the level panel; the nodes stand in group order, so a node's group is its
/// place among them. A level is open up to the player's current level. A level whose needed speed
/// the bike in use lacks is marked difficult (impossible below 80% of it).
/// </summary>
public class LevelNode : MonoBehaviour
{
    public Text txtLevel;
    public GameObject lockObj;
    public GameObject curMark;
    public GameObject diffMark;
    public GameObject imposMark;

    private int _level;
    private LevelInfo _info;
    private bool _difficult;
    private bool _impossible;

    void Start()
    {
        GetComponent<Button>().onClick.AddListener(OnClick);
        int level = transform.GetSiblingIndex() + 1;
        Init(level, LevelManager.instance.GetLevelFromGroup(level));
    }

    public void Init(int level, LevelInfo info)
    {
        _level = level;
        _info = info;
        VehicleInfo bike = PlayerData.instance.curVehicle;
        int speed = bike != null ? bike.attr[(int)VehicleAttr.Speed] : 0;
        _difficult = speed < info.needSpeed;
        _impossible = speed < info.needSpeed * 0.8f;
        txtLevel.text = level + string.Empty;
        lockObj.SetActive(level > PlayerData.instance.curLevel);
        curMark.SetActive(level == PlayerData.instance.curLevel);
        diffMark.SetActive(_difficult && !_impossible);
        imposMark.SetActive(_impossible);
    }

    public void OnClick()
    {
        if (_level > PlayerData.instance.curLevel)
        {
            return;
        }
        if (_difficult && PlayerData.instance.showUIdiff)
        {
            WPanelInterface window = TSingleton<UIManagerT>.Singleton.ShowWindow("UILevelDifficlty");
            window.GetGameObject().GetComponent<UILevelDifficlty>().SetInfo(_info, _impossible);
            return;
        }
        LevelManager.instance.LoadLevel(_info);
    }
}
