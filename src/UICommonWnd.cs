/*
 * A reusable dialog whose Show variants choose the text or section to display and store the
 * callbacks for its two buttons. OnDoSth runs onSure and OnExit runs onClose, and each closes the
 * window only when its callback is set. OnCancle and OnClose close the window without calling
 * either callback. _instance holds the most recently awakened window.
 */
using ClientCore;

using System;
using UnityEngine;
using UnityEngine.UI;

public class UICommonWnd : WWindow
{
    public Text txtContent;
    public Text txtPaySucss;
    public Text txtPayFail;
    public Text txtBuyCar;
    public Text txtBtn;
    public Text txtGold;
    public Text txtCash;
    public GameObject objBuyCar;
    public GameObject objBuyGold;
    public GameObject objBuyCash;
    static UICommonWnd _instance;
    public System.Action onSure;
    public System.Action onClose;
    public AnimationTools animation;
    void Awake()
    {
        _instance = this;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }


    public void Show(string content, System.Action doSth)
    {
        gameObject.SetActive(true);
        this.onSure = doSth;
        // For one particular content string the success text is left as it was. Any other string
        // is shown in txtPaySucss.
        if (content != "免费金币")
        {
            txtPaySucss.gameObject.SetActive(true);
            txtPaySucss.text = content;
        }
    }

    public void ShowPayBack(bool paySuccess, System.Action doSth)
    {
        gameObject.SetActive(true);
        if (paySuccess)
        {
            txtPaySucss.gameObject.SetActive(true);
            txtPayFail.gameObject.SetActive(false);
        }
        else
        {
            txtPaySucss.gameObject.SetActive(false);
            txtPayFail.gameObject.SetActive(true);
        }
        this.onSure = doSth;
    }

    public void Show(int txtId, System.Action doSth)
    {
        Show(Language.instance.GetText(txtId), doSth);
    }

    /// <summary>
    /// Only stores the callbacks, as ShowDoubleRewards does. It neither activates the object nor
    /// changes any text.
    /// </summary>
    public void ShowExitWindow(System.Action doPlay, System.Action doExit)
    {
        onSure = doPlay;
        onClose = doExit;

    }
    public void ShowDoubleRewards(System.Action doPlay, System.Action doExit)
    {
        onSure = doPlay;
        onClose = doExit;
    }
    public void ShowBuyCarNeedGold(string mes, System.Action doPlay, System.Action doExit)
    {
        gameObject.SetActive(true);
        // Exactly one of the three sections is active at a time. Here the button gets a fixed
        // label, while the gold and cash variants show the price.
        objBuyCar.SetActive(true); objBuyGold.SetActive(false); objBuyCash.SetActive(false);
        txtBtn.text = "解锁";
        txtBuyCar.text = mes;
        onSure = doPlay;
        onClose = doExit;

    }
    public void ShowBuyGold(string price, string gold, System.Action doPlay, System.Action doExit)
    {
        gameObject.SetActive(true);
        objBuyCar.SetActive(false); objBuyGold.SetActive(true); objBuyCash.SetActive(false);
        txtBtn.text = price;
        txtGold.text = gold;
        onSure = doPlay;
        onClose = doExit;

    }
    public void ShowBuyCash(string price, string cash, System.Action doPlay, System.Action doExit)
    {
        gameObject.SetActive(true);
        objBuyCar.SetActive(false); objBuyGold.SetActive(false); objBuyCash.SetActive(true);
        txtBtn.text = price;
        txtBuyCar.text = cash;
        onSure = doPlay;
        onClose = doExit;
    }

    public void OnDoSth()
    {
        SoundManger.instance.PlayClickSound();
        // With no onSure set, a click only plays the sound and the window stays open.
        if (onSure != null)
        {
            onSure();
            OnDestroy();
            Debug.Log("走这里");
        }
    }
    public void OnExit() {
        SoundManger.instance.PlayClickSound();
        if (onClose != null)
        {
            onClose();
            OnDestroy();
        }
    }

    public void OnCancle()
    {
        SoundManger.instance.PlayClickSound();
        OnDestroy();
        // Also hides the ad provider's native ad after the window closes.
        AdManager.instance.curAd.HideNative();
    }
    public void OnClose()
    {
        SoundManger.instance.PlayClickSound();
        OnDestroy();
    }
}
