using UnityEngine;

/// <summary>
/// Facade over LorroFenSdkManager; every member forwards to it. Some go through CurLorroFenSdk,
/// while interstitial, video, payment, market and redeem go through the manager itself.
/// </summary>
public class LorroFenAdManager : MonoBehaviour {
	private static readonly System.Object _lock = new System.Object();
	
	private static LorroFenAdManager _instance;
	/// <summary>
	/// Created lazily on first access and kept across scene loads by DontDestroyOnLoad, so later
	/// accesses reuse it.
	/// </summary>
	public static LorroFenAdManager Instance{
		get{
			if(null == _instance){
				lock(_lock){
					// Creating a GameObject must happen on Unity's main thread, so the first
					// access has to come from there.
					GameObject go = new GameObject("(SingleTon)LorroFenAdManager");
					_instance = go.AddComponent<LorroFenAdManager>();
					DontDestroyOnLoad(go);
				}
			}
			return _instance;
		}
	}


	public void ShowBanner(int TOP , string Scene)
	{
		LorroFenSdkManager.Instance.CurLorroFenSdk.ShowBanner (TOP , Scene);
	}
	
	public bool JudgeSwitch()
	{
		return LorroFenSdkManager.Instance.CurLorroFenSdk.JudgeSwitch ();
	}

	public bool HasInterstitial(string pageTypes)
	{
			return LorroFenSdkManager.Instance.CurLorroFenSdk.HasInterstitial (pageTypes);
	}

	private static bool Swithin = false;
	/// <summary>
	/// 显示插屏 - 以onFinish中传回的值为准，如果onFinish中返回值小于0则显示插屏失败;
	/// </summary>
	public void ShowInterstitial(string pageTypes ,bool state  = false, System.Action<int> onFinish = null)
	{
		LorroFenSdkManager.Instance.ShowInterstitial (pageTypes , state , onFinish);
	}
	/// <summary>
	/// 购买道具 - 以onFinish中传回的值为准，如果onFinish中返回值小于0则购买失败;
	/// </summary>
	public void Pay(string productid , string productname , string productdesc  , int price  ,System.Action<string> onFinish)
	{
		LorroFenSdkManager.Instance.Pay (productid , productname , productdesc , price ,  onFinish);
	}
	/// <summary>
	/// 检查购买信息
	/// </summary>
	/// <param name="onFinish">On finish.</param>
	public void CheckPay(System.Action<string> onFinish)
	{
		LorroFenSdkManager.Instance.CheckPay (onFinish);
	}

	/// <summary>
	/// 返回该pageType视频广告是否准备好
	/// </summary>
	/// <param name="pageType">Page type.</param>
	public bool HasVideo (string pageType)
	{
		// The reward buttons check this before playing a video, so the click is ignored when no ad
		// is ready.
		return LorroFenSdkManager.Instance.CurLorroFenSdk.HasVideo (pageType) ;
	}


	/// <summary>
	/// 显示视频 - 以onFinish中传回的值为准，如果onFinish中返回值小于0则显示失败;
	/// </summary>
	/// <param name="state">If set to <c>true</c> state.</param>
	/// <param name="onFinish">On finish.</param>
	public void ShowVideo(string pageType , bool state  = false, System.Action<int> onFinish = null)
	{
		LorroFenSdkManager.Instance.ShowVideo (pageType , state , onFinish);
	}
	
	/// <summary>
	/// 显示原生广告
	/// </summary>
	public void ShowNative (float width , float height , float x , float y , string pageType)
	{
		LorroFenSdkManager.Instance.CurLorroFenSdk.ShowNative (width , height , x ,  y ,  pageType);	
	}
	
	/// <summary>
	/// 显示退屏广告
	/// </summary>
	public void ShowExit()
	{
		LorroFenSdkManager.Instance.CurLorroFenSdk.ShowExit ();	
	}
	
	/// <summary>
	/// 显示退屏广告根据开关
	/// </summary>
	public void ShowExit(bool state)
	{
		LorroFenSdkManager.Instance.CurLorroFenSdk.ShowExit (state);	
	}
	
	/// <summary>
	/// 隐藏横幅广告
	/// </summary>
	public void HideBanner ()
	{
		LorroFenSdkManager.Instance.CurLorroFenSdk.HideBanner ();
	}

	/// <summary>
	/// 当前情况是否显示广告提示
	/// </summary>
	public bool IsShowAdTip()
	{
		return LorroFenSdkManager.Instance.CurLorroFenSdk.ShowAdTip ();
	}
	
	/// <summary>
	/// 跳转到三星商店 - 以onFinish中传回的值为准，如果onFinish中返回值小于0则购买失败;
	/// </summary>
	public void GoToMarket(System.Action<string> onFinish)
	{
		LorroFenSdkManager.Instance.GotoMarket (onFinish);
	}
	
	/// <summary>
	/// 验证兑换码 - 以onFinish中传回的值为准，如果onFinish中返回值小于0则兑换失败;
	/// </summary>
	public void Redeem(string code , System.Action<string> onFinish)
	{
		LorroFenSdkManager.Instance.UseRedemptionCode (code , onFinish);
	}
	
	/// <summary>
	/// 拨打电话
	/// </summary>
	public void CallPhone(string number)
	{
		LorroFenSdkManager.Instance.CurLorroFenSdk.CallPhone (number);
	}
	
	
	/// <summary>
	/// 发送邮件
	/// </summary>
	public void OpenEmail()
	{
		LorroFenSdkManager.Instance.CurLorroFenSdk.OpenEmail ();
	}
	
	/// <summary>
	/// 获取判断开关接口能否使用
	/// </summary>
	public bool CanShowSwich(string swichType)
	{
		return LorroFenSdkManager.Instance.CurLorroFenSdk.CanShowSwich (swichType);
	}
	
	/// <summary>
	/// 跳转至第三方QQ群
	/// </summary>
	public bool SkipQQ(string number)
	{
		return LorroFenSdkManager.Instance.CurLorroFenSdk.SkipQQ (number);
	}
	
	/// <summary>
	/// 跳转官方微信公众号
	/// </summary>
	public void GotoOfficialAccount()
	{
		// Opens the link in the system browser through Unity, not through the SDK.
		Application.OpenURL("http://jump.example/WeChat/?k=YOUR_ACCOUNT_KEY&i=556");
	}

	/// <summary>
	/// 该渠道是否开启广告
	/// </summary>
	public bool IncludeAd()
	{
		return LorroFenSdkManager.Instance.CurLorroFenSdk.IncludeAd ();
	}

	/// <summary>
	/// 事件统计
	/// </summary>
	public void OnEvent(string eventId)
	{
		LorroFenSdkManager.Instance.CurLorroFenSdk.OnEvent (eventId);
	}
	/// <summary>
	/// 完成关卡时间统计
	/// </summary>
	public void FinishLevel(string id)
	{
		LorroFenSdkManager.Instance.CurLorroFenSdk.FinishLevel (id);
	}
	
	/// <summary>
	/// 关卡失败时间统计
	/// </summary>
	public void FailLevel(string id)
	{
		LorroFenSdkManager.Instance.CurLorroFenSdk.FailLevel (id);
	}

	/// <summary>
	/// 开始关卡时间统计
	/// </summary>
	public void StartLevel(string id)
	{
		LorroFenSdkManager.Instance.CurLorroFenSdk.StartLevel (id);
	}

	/// <summary>
	/// 显示Toast
	/// </summary>
	public void ShowToast(string toast)
	{
		LorroFenSdkManager.Instance.CurLorroFenSdk.ShowToast (toast);
	}

	/// <summary>
	/// 获取ppi
	/// </summary>
	/// <returns>The ppi.</returns>
	public int GetPpi()
	{
	
		return LorroFenSdkManager.Instance.CurLorroFenSdk.GetPpi ();
	}
}
