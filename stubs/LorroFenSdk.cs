// Stand-in for the LorroFen channel SDK (ads, payment, analytics). Not the SDK's code.
using System;
using System.Collections.Generic;

public class LorroFenSdkManager
{
    private static LorroFenSdkManager _instance;
    public static LorroFenSdkManager Instance { get { return _instance ?? (_instance = new LorroFenSdkManager()); } }

    public LorroFenSdk CurLorroFenSdk = new LorroFenSdk();

    // Restores the default answers and forgets recorded calls.
    public static void Reset() { _instance = new LorroFenSdkManager(); }

    public void ShowInterstitial(string page, bool state, Action<int> onFinish)
    {
        CurLorroFenSdk.Record("ShowInterstitial:" + page);
        if (onFinish != null) onFinish(CurLorroFenSdk.InterstitialReady ? 1 : -1);
    }

    public void ShowVideo(string page, bool state, Action<int> onFinish)
    {
        CurLorroFenSdk.Record("ShowVideo:" + page);
        if (onFinish != null) onFinish(CurLorroFenSdk.VideoResult);
    }

    public void Pay(string productid, string name, string desc, int price, Action<string> onFinish)
    {
        CurLorroFenSdk.Record("Pay:" + productid);
        if (onFinish != null) onFinish(CurLorroFenSdk.PayAnswer ?? "-1");
    }

    public void CheckPay(Action<string> onFinish) { if (onFinish != null) onFinish("-1"); }

    public void GotoMarket(Action<string> onFinish)
    {
        CurLorroFenSdk.Record("GotoMarket");
        if (onFinish != null) onFinish("-1");
    }

    public void UseRedemptionCode(string code, Action<string> onFinish)
    {
        CurLorroFenSdk.Record("UseRedemptionCode:" + code);
        if (onFinish != null) onFinish(CurLorroFenSdk.RedeemAnswer ?? "-1");
    }
}

public class LorroFenSdk
{
    public const string PAGE_SIGNIN = "signin";

    // Answers a test may change.
    public bool VideoReady = true, InterstitialReady = true, TestEnv = false;
    public int VideoResult = 1;
    public string PayAnswer, RedeemAnswer;
    public Dictionary<string, bool> Switches = new Dictionary<string, bool>();

    // What was asked of the SDK: event and tracking calls, with the event's data at the same index.
    public List<string> Events = new List<string>();
    public List<Dictionary<string, string>> EventData = new List<Dictionary<string, string>>();

    internal void Record(string e, Dictionary<string, string> data = null) { Events.Add(e); EventData.Add(data); }

    public void ShowBanner(int top, string scene) { }
    public void HideBanner() { }
    public void ShowNative(float width, float height, float x, float y, string page) { }
    public void HideNative() { }
    public bool JudgeSwitch() { return true; }
    public bool HasInterstitial(string page) { return InterstitialReady; }
    public bool HasVideo(string page) { return VideoReady; }
    public void ShowExit() { Record("ShowExit"); }
    public void ShowExit(bool state) { Record("ShowExit"); }
    public bool ShowAdTip() { return false; }
    public void CallPhone(string number) { Record("CallPhone:" + number); }
    public void OpenEmail() { Record("OpenEmail"); }
    public bool CanShowSwich(string name) { bool on; return !Switches.TryGetValue(name, out on) || on; }
    public bool SkipQQ(string number) { Record("SkipQQ:" + number); return true; }
    public bool IncludeAd() { return true; }
    public void OnEvent(string id) { Record("OnEvent:" + id); }
    public void OnEvent(string id, Dictionary<string, string> data) { Record("OnEvent:" + id, data); }
    public void TrackEvent(string id) { Record("TrackEvent:" + id); }
    public void TrackEventOne(string id, bool once) { Record("TrackEventOne:" + id); }
    public void Buy(string item, int count, double price) { Record("Buy:" + item + ":" + count + ":" + price); }
    public void SetNotificationText(string title, string text, string ticker) { }
    public bool IsTestEvn() { return TestEnv; }
    public void FinishLevel(string id) { Record("FinishLevel:" + id); }
    public void FailLevel(string id) { Record("FailLevel:" + id); }
    public void StartLevel(string id) { Record("StartLevel:" + id); }
    public void ShowToast(string toast) { Record("ShowToast:" + toast); }
    public int GetPpi() { return 320; }
}
