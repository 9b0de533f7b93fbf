using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Wheel panel: a rewarded video must succeed before a spin starts, and the reward is paid only
/// once the pointer has settled.
/// </summary>
public class LuckyTurnPanel : MonoBehaviour {


	public GameObject _luckyPanel;
	public void OpenDrawPanel(){
		_luckyPanel.SetActive (true);
	}
	public void CloseDrawPanel(){
		_luckyPanel.SetActive (false);
	}

	public int velocity = 200;        //转动速度
	public Transform node;             //指针
	public Button btnStart;             //开始转动按钮

	private State _state;              //转盘状态机
	private float _endAngle = 0;       //自动转几圈 + 还要多加的角度
	private float _tmpAngle = 0;       //用于记录从保存点转动的角度
	private float _time = 0;           //通用计时器
	private readonly float AccelerateTime = 1; //达到当前速度所消耗的时间
	private float _factor = 0;         //当前速度系数
	private float _minTime = 5;    //最少转动时间，到时候随机停在某个点
	private RewardType _rewardType;
	private int Coins;
	private int USCoins;
	//动作完成后的回调
	private event OnFinishCallback OnFinish;
	public delegate void OnFinishCallback();
	//设置完成后的时候要执行的函数
	public void SetOnFinishCallback(OnFinishCallback onFinish) {
		// Handlers accumulate with +=. Update clears OnFinish after invoking it, so each spin pays
		// out only once.
		OnFinish += onFinish;
	}
	//自动旋转的状态机
	public State CurState {
		get {
			return _state;
		}
		// Every state except None disables the start button, so it cannot be pressed again while a
		// spin is running.
		private set {
			_state = value;
			switch (value) {
			case State.None:
				btnStart.enabled = true;
				break;
			case State.Start:
				btnStart.enabled = false;
				break;
			case State.End:
			case State.Prepared:
				btnStart.enabled = false;
				break;
			default:
				break;
			}
		}
	}

	//设定需要自动旋转的角度
	public float EndAngle {
		get {
			return _endAngle;
		}
		set {
			_endAngle = Mathf.Abs (value);
			print ("End Angle: " + value);
			_endAngle %= 360;
			// Folds the angle into 0..360 and then subtracts two turns, so easing toward it adds
			// extra clockwise spin. For example, 126 becomes -594.
			_endAngle -= 360 * 2;
		}
	}
	public enum State : int {
		None,
		Start,  //正常加速条件
		Prepared,  //准备阶段
		End,       //完成动作
	}
	/// <summary>
	/// 角度到奖励类型
	/// </summary>
	public enum RewardType : int{
		coins,
		UScoins,

	}

	// Use this for initialization
	void Start () {
		CurState = State.None;
	}
	
	// Update is called once per frame
	void Update () {
		//空状态直接退出
		if (CurState == State.None)
			return;
		//通用计时器开启
		_time += Time.deltaTime;
		//最后结束状态
		if (CurState == State.End) {
			//速度系数 - 影响转速
			float factor = 2;
			//随时间缓和的转到 _endAngle （但不是匀速）
			_tmpAngle = Mathf.Lerp (_tmpAngle, EndAngle, Time.deltaTime * factor);
			//设定转盘模型的旋转
			node.rotation = Quaternion.Euler(new Vector3 (0, 0, _tmpAngle));

			//差距小于1，认为完成动作
			if (1 >= Mathf.Abs (_tmpAngle - EndAngle)) {
				//置空
				CurState = State.None;
				//回调事件
				if (OnFinish != null) {
					//回调
					OnFinish ();
					//回调后事件废弃
					OnFinish = null;
				}
			}
		} else {
			//速度曲线算法为 转速 = _time / heatDuration， 表面意思 转速（转动的速度）会随着运行时间（_time）的延长而增大，
			//同时因为 _time > heatDuration 会被重置为 heatDuration，最后呈现的效果是 变速的转动 => 静止 ，注意 这是速度曲线，不是转速
			_factor = _time / AccelerateTime;
			// Capping the factor makes the speed ramp from 0 to velocity over AccelerateTime (1 s)
			// and then hold. Both Start and Prepared keep spinning here; after _minTime in
			// Prepared, Update moves to End and eases to EndAngle.
			_factor = _factor > 1 ? 1 : _factor;
			//自动旋转，指针处于 z 轴， 1.1 让指针 沿着负z轴 旋转， velocity * Time.deltaTime 用来改变转动的速度
			node.Rotate (Vector3.back, _factor * velocity * Time.deltaTime, Space.World);
		}

		//检测是否转到 最低用时 和 中奖结果 角度。若果符合，演出结束相关逻辑。
		if (CurState == State.Prepared && _time > _minTime) {
			//执行最后结束指针的逻辑
			CurState = State.End;
			//对 _tmpAngle 进行初始化，到达正确的角度结束。
			_tmpAngle = GetCurClockwiseAngle ();
		}

	}

	/// <summary>
	/// 求出指针当前顺时针角度
	/// </summary>
	/// <returns></returns>
	private float GetCurClockwiseAngle() {
		// The result lies in (-360, 0], a clockwise angle on the same scale as EndAngle. For
		// example, z = 90 gives -270.
		return -1 * (360 - node.eulerAngles.z) % 360;
	}

	public void OnStartClick() {
		if (LorroFenAdManager.Instance.HasVideo ("free")) {
			AdManager.instance.PlayLorroFenVideo (1, "free", new System.Action<int> ((int succ) => {
				// The success callback starts the spin, registers the payout and picks the target
				// immediately, so the wheel is already in Prepared while it accelerates.
				CurState = State.Start;
				_time = 0;
				SetOnFinishCallback(GetReward);
				btnStart.gameObject.SetActive(false);
				//开始进入动作
				OnStopClick();
			}),new System.Action<int>((int fail)=>{}));
		}
	}
	private void GetReward(){
		switch (_rewardType) {
		case RewardType.coins:
			PlayerData.instance.gold += Coins;
			break;
		case RewardType.UScoins:
			PlayerData.instance.diamond += USCoins;
			break;
		}
		GameDataManager.RefreshDrawCount ();
		LevelManager.instance.CheckForDraw ();
		_luckyPanel.SetActive (false);
		MainPanel.instance.CloseLuckyPanel ();
		ClientCore.TSingleton<ClientCore.UIManagerT>.Singleton.DestroyWindow ("UILucky");
		
	}
	private void GetEndAngle(){
		// The upper bound is exclusive, so roll is 1..100. The bands are 1%, 19%, 21%, 29% and 30%.
		int roll = Random.Range (1, 101);
		if(0< roll &&roll <=1){
			EndAngle = 126;
		}else if(1< roll &&roll <=20){
			EndAngle = 90;
			Coins = 800;
			_rewardType = RewardType.coins;
		}else if(20< roll &&roll <=41){
			EndAngle = 235;
			USCoins = 2;
			_rewardType = RewardType.UScoins;
		}else if(41< roll &&roll <=70){
			EndAngle = 163;
			Coins = 400;
			_rewardType = RewardType.coins;
		}else if(70< roll &&roll <=100){
			EndAngle = 18;
			USCoins = 1;
			_rewardType = RewardType.UScoins;
		}
		
	}
	private void OnStopClick() {
		try{
			Debug.Log("走几次");
			GetEndAngle();
		}catch{

			// If picking the target throws, the wheel settles at 0, which becomes -720 after the
			// setter.
			EndAngle = 0;
		}
		CurState = State.Prepared;
	}
}
