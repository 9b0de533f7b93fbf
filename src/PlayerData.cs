/*
 * Keeps one player's progress, currency, counters, flags and timers, reached through a singleton
 * that the instance getter creates lazily and fills by calling Load. Scalar values live in Unity
 * PlayerPrefs: each property reads its key on every get, falls back to a fixed default when the
 * key is absent, and writes the key at once on set. The gold, diamond and curLevel setters also
 * raise change callbacks. The lists of unlocked level groups, special marks, bought vehicles and
 * bought gloves live in memory and go to a binary save.dat under Application.persistentDataPath
 * through Save and Load, which must read and write the sections in the same order. UnlockLevel,
 * UnlockSpecilMark and the two Refresh methods call Save themselves, while Buy and BuyGlove only
 * change the in-memory lists.
 */
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using CodeStage.AntiCheat.ObscuredTypes;

public class PlayerData {

	/// <summary>
	/// Save writes this value into PlayerPrefs as saveBuildCode. Load compares that stored value
	/// with 3 to decide whether save.dat has a special-mark section.
	/// </summary>
	public const int BUILD_CODE = 4;
	/// <summary>
	/// Backing field for the lazily created singleton returned by instance.
	/// </summary>
	private static PlayerData _instance;
	/// <summary>
	/// Owned gloves, kept unique by id through BuyGlove. Save writes only their ids, and Load
	/// resolves each id back to a config through GloveManager.
	/// </summary>
	private List<GloveCfgInfo> _boughtGloves = new List<GloveCfgInfo>();
	/// <summary>
	/// Owned vehicles. Each entry serializes itself in Save and is rebuilt by VehicleInfo.Load, and
	/// the Refresh methods remove expired timed bikes from this list.
	/// </summary>
	private List<VehicleInfo> _boughtVehicles = new List<VehicleInfo>();
	/// <summary>
	/// Each *_KEY string names a PlayerPrefs entry. Renaming a value makes any existing stored
	/// entry unreachable, so that property reads its default again.
	/// </summary>
	public static string FIRST_START_TIME_KEY = "firstStartTime";
	public static string DEBUG_APK_KEY        = "DebugApkKey";
	private bool _debugapk = true;

	public static string SPECAIL_PACKAGE_TIME_KEY = "SpecailPackageTimeKey";
	public static string LUCKY_TASK_TIME_KEY = "LuckyTaskTimeKey";
	public static string FREE_COIN_TIME_KEY            = "FreeCoinTimeKey";
	public static string FREE_COIN_INTERVAL_TIME_KEY 	= "FreeCoinIntervalTimeKey";

	public static string TOTAL_FREE_COIN_KEY           = "TotalFreeCoin";
	/// <summary>
	/// The Obscured* backing fields are overwritten from PlayerPrefs on every get, so they hold
	/// only the last value read or written. PlayerPrefs remains the stored copy.
	/// </summary>
	private ObscuredInt _totalFreeCoin;
	public static string CONTINUE_START_DAY            = "continueStartDay";
	public static string LAST_TAKE_DAILY_TIME_KEY      = "lastTakeDailyTime";
	public static string BUY_DAILY_BIKE_KEY        = "BuyDailyBikeKey";
	private bool _buyDailyBike;

	public static string TAKE_DAILY_BIKE_TIME_KEY      = "TakeDailyBikeTimekey";

	public static string USE_SPECIALPACKAGE_BIKE_KEY   = "UseSpecialPackageBikeKey";
	public static string USE_SPECIALPACKAGE_BIKE_TIME_KEY = "UseSpecialPackageBikeTimeKey";
	private bool _useSpecialPackageBikeKey;

	public static string USE_VEHICLE_KEY = "UseVehicle";
	private int _curUseVehicle;

	public static string USE_GLOVE_KEY = "UseGlove";

	public static string LAST_SPECAIL_LEVEL = "LastSpecailLevel";
	public static string LAST_MUILTPLAYER_LEVEL = "LastMuiltPlayerLevel";

	public static string GOLD_KEY = "GoldKey";
	private ObscuredInt _gold;
	/// <summary>
	/// Called by the gold setter with the new value on every assignment, even when the value is
	/// unchanged. The setter null-checks it first, so having no subscriber is allowed.
	/// </summary>
	public System.Action<int> onChangeGold;

	public static string DIAMOND_KEY = "DiamondKey";
	private ObscuredInt _diamond;
	public System.Action<int> onChangeDiamond;

	public static string LAST_LEVEL_TYPE_KEY = "LastLevelTypeKey";
	private ObscuredInt _lastLevelType;

	public static string SAVE_BUILD_CODE_KEY = "SaveBuildCodeKey";
	private ObscuredInt _saveBuildCode;

	public static string LUCKY_MOTORID_KEY = "LuckyMotorIdKey";
	private ObscuredInt _luckyMotorId;

	public static string LUCKY_LEVELID_KEY = "LuckyLevelIdKey";
	private ObscuredInt _luckyLevelId;

	public static string LUCKY_MULTIPLE_KEY = "LuckyMultipleKey";
	private ObscuredInt _luckyMultiple;

	public static string ADD_MOTOR_LIFE_KEY = "AddMotorLifeKey";
	private ObscuredInt _addMotorLife;

	public static string UNLOCK_MOTOR_KEY_KEY = "UnlockMotorKeyKey";
	private ObscuredInt _unlockMotorKey;

	public static string TOTAL_GOLD_KEY = "TotalGoldKey";
	private ObscuredInt _totalGold;

	public static string TOTAL_DIAMOND_KEY = "TotalDiamondKey";
	private ObscuredInt _totalDiamond;

	public static string TOTAL_GAME_PLAYED_KEY = "TotalGamePlayedKey";
	private ObscuredInt _totalGamePlayed;

	public static string TOTAL_CANCEL_PAY_KEY = "TotalCancelPayKey";
	private ObscuredInt _totalCancelPayKey;

	public static string TOTAL_OPEN_PAY_KEY = "TotalOpenPayKey";
	private ObscuredInt _totalOpenPayKey;

	public static string HAVE_SPECAIL_PACKAGE_KEY = "HaveSpecailPackageKey";
	private bool _haveSpecailPackage;

	public static string FIRST_LUCKY_TASK_KEY = "FirstLuckyTaskKey";
	private bool _firstLuckyTask = true;

	public static string SHOW_SPECAIL_PACKAGE_KEY = "ShowSpecailPackageKey";
	private bool _showSpecailPackage;

	public static string SHOW_RECOMMEND_PACKAGE_KEY = "ShowRecommendPackageKey";
	private bool _showRecommendPackage;

	public static string TOTAL_CONSUME_KEY = "TotalConsumeKey";
	private ObscuredFloat _totalConsume;

	public static string TOTAL_DISTANCE_KEY = "TotalDistanceKey";
	private ObscuredFloat _totalDistance;

	public static string TOTAL_TIME_KEY = "TotalTimeKey";
	private ObscuredInt _totalTime;

	public static string MAX_SPEED_KEY = "MaxSpeedKey";
	private ObscuredInt _maxSpeed;

	public static string TOTAL_OVERTAKE_KEY = "TotalOvertakeKey";
	private ObscuredInt _totalOvertake;

	public static string TOTAL_CRASH_KEY = "TotalCrashKey";
	private ObscuredInt _totalCrash;

	public static string TOTAL_CONTINUES_KEY = "TotalContinuesKey";
	private ObscuredInt _totalContinues;

	public static string PLAYER_EXP_KEY = "PlayerExpKey";
	private ObscuredInt _playerExp;

	public static string CLICK_INTERSTITIAL_KEY = "ClickInterstitialKey";
	private ObscuredInt _clickInterstitial;

	public static string PLAYER_NAME_KEY = "PlayerNameKey";
	private ObscuredString _playerName;

	public static string CUR_LEVEL_KEY = "CurLevelKey";
	private ObscuredInt _curLevel;
	/// <summary>
	/// Unlocked special marks, kept without duplicates by UnlockSpecilMark. Load seeds the list
	/// with 11 when there is no save file or the stored build code is below 3.
	/// </summary>
	private List<int> _unlockSpecilMark = new List<int>();
	/// <summary>
	/// Unlocked level groups, kept without duplicates by UnlockLevel. Load seeds the list with
	/// group 1 when no save file exists.
	/// </summary>
	private List<int> _unlockLevel = new List<int>();
	public System.Action<int> onChangeCurLevel;
	/// <summary>
	/// Save and Load overwrite these two with the last element of their list, so after either call
	/// they hold the final level group and final special mark in list order. The initializers apply
	/// only until then.
	/// </summary>
	public int curUnlockLevelGroup = 1;
	public int curUnlockSpecilMark = 11;

	public static string SHOW_UIDIFF = "ShowUIDiff";
	private ObscuredBool _showUIdiff;

	public static string BEST_DISTANCE_KEY = "BetDistanceKey";
	private ObscuredFloat _bestDistance;

	public static string TIMETRIAL_BEST_DISTANCE_KEY = "TimetrialBetDistanceKey";
	private ObscuredFloat _timetrialBestDistance;

	public static string NEW_BIE_KEY = "NewBieKey";
	private bool _newBie = true;
	public static string NEW_BIE_BUY_MOTOR_KEY = "NewBieBuyMotorKey";
	private bool _newBieBuyMotor;

	public static string NO_ADS_KEY = "NoAdsKey";
	private bool _noAds;

	public static string FIRST_SHOW_SPECIALIAP_KEY = "FirstShowSpecialIapKey";
	private bool _firstShowSpecialIapKey = true;

	public static string SHOW_SPECIALIAP_ICON_KEY = "ShowSpecialIapIconKey";
	private bool _showSpecialIapIcon;

	public static string CAN_BUY_GOLD_KEY = "CanBuyGoldKey";
	private bool _canBuyGold = true;

	public static string CAN_BUY_GOLD_11_KEY = "CanBuyGold11Key";
	private bool _canBuyGold11 = true;

	public static string CAN_BUY_GOLD_12_KEY = "CanBuyGold12Key";
	private bool _canBuyGold12 = true;

	public static string CAN_BUY_DIAMOND_KEY = "CanBuyDiamondKey";
	private bool _canBuyDiamond = true;

	public static string CAN_BUY_DIAMOND_14_KEY = "CanBuyDiamond14Key";
	private bool _canBuyDiamond14 = true;

	public static string CAN_BUY_DIAMOND_15_KEY = "CanBuyDiamond15Key";
	private bool _canBuyDiamond15 = true;

	public static string NOVICE_IAP_KEY = "NoviceIapKey";
	private bool _noviceIap = true;

	public static string GOLD_PACKAGE_Iap_KEY = "GoldPackageIapKey";

	public bool guideToUpAttribute;

	public static string Gold_PACKAGE_TIME_KEY = "GoldPackageTimeKey";

	public static string LIUYI_PACKAGE_TIME_KEY = "LiuyiPackageTimeKey";

	private bool _goldPackageIap;

	public static string FIRSTONLEVELFAILEDKEY = "FirstOnLevelFailedKey";
	private bool _firstOnLevelFailed;

	public static string HAVEBUYDOUBLECOINKEY = "HaveBuyDoubleCoinKey";
	private bool _haveBuyDoubleCoin;

	public static string HAVEUPBIKEATTRIBUTE = "HaveUpBikeAttribute";
	private bool _haveUpBikeAttribute;

	public static string GUIDEOVERTAKE = "GuideOverTake";
	private bool _guideOverTake;

	public static string CONTINUOUS_PASS_LEVEL_KEY = "ContinuousPassLevelKey";

	public bool guideLuckyToMain;

	public static string CAN_RATE_KEY              = "CanRateKey";
	private bool _canRate =true;

	public static string COMBO_WIN_COUNT_KEY       = "ComboWinCount";

	/// <summary>
	/// These public fields and the auto-properties below them hold session state in memory only.
	/// Nothing in this class writes them to PlayerPrefs or to save.dat.
	/// </summary>
	public int totalLevelFailedCount;
	public int curFailedLevelGroup;

	public static string FIRST_INTERSTITIAL_KEY = "FirstInterstitial";

	public static string TRACK_LEVEL_FIRST_KEY = "TRACK_LEVEL_KEY";

	public static string TRACK_LEVEL_TWICE_KEY = "TRACK_LEVEL_ONCE_KEY";

	public static string DIAMOND_REVIVE_COUNT_KEY = "DiamondReviveCount";

	public static string REVIVE_COUNT_KEY = "ReviveCount";

	public bool onLuckyTask;

	public bool UseFreeBike;
	public bool BuyFreeBike;

	public bool enterGame;

	public bool startLevel;

	public int diamodReviveCount{get;set;}
	public int reviveCount{get;set;}

	public bool isRecommontBuy;
	public bool isGoldPackageBuy;

	public bool showNovicePacke;
	public bool showgoldPackage;

	public bool garageIapGetKey;
	public bool lvModelIapGetkey;
	public bool muiltplayerGetkey;


	public bool garageBuyGloveKey;
	public int garageBuyGloveId;


	public bool hudIsBuyingDiamond;
	public bool skipBuyingDiamond;
	public bool skipBuyingGold;

	public bool enterGarage;
	public bool buyBike;

	public bool garageBuyNovicePacage;

	public GameObject curPreviewMotor;

	public bool isUseRedemptionCodeCallbackSucc;
	public bool hasADReward;

	/// <summary>
	/// Prefixes for the per-id counter keys built by the ADD...CountWithID methods. For example,
	/// PAYSUCCESS with id 7 gives the key "Succ_IapID_7".
	/// </summary>
	public const string PAYSUCCESS = "Succ_IapID_";

	public const string PAYFAIL = "Fail_IapID_";

	public const string SYSTEMOPENPACKAGE = "System_Open_PackageID_";
	public const string PLAYEROPENPACKAGE = "Player_Open_PackageID_";
	public const string PLAYERCLOSEPACKAGE = "Player_Close_PackageID_";

	public PlayerData(){
	}

	/// <summary>
	/// First access builds the object, adds glove 1 from GloveManager, and then runs Load. If
	/// save.dat exists, Load clears the glove list and refills it from the file, so the glove added
	/// here survives only when no save file exists yet. Buy calls this getter, which returns the
	/// same object once it has been created.
	/// </summary>
	public static PlayerData instance{
		get{ 
			if(_instance == null){
				_instance = new PlayerData();
				_instance.BuyGlove(GloveManager.instance.GetGloveInfo(1));
				_instance.Load ();
			}
			return _instance; 
		}
	}

	/// <summary>
	/// Adds the glove and returns it only when no owned glove has the same id; a duplicate returns
	/// null and leaves the list unchanged. gloveCfg must be non-null because its id is read first.
	/// Nothing is saved here, so the purchase persists only when a later Save runs.
	/// </summary>
	public GloveCfgInfo BuyGlove(GloveCfgInfo gloveCfg){
		if(this.GetBoughtGlove(gloveCfg.id) == null){
			this._boughtGloves.Add (gloveCfg);
			return gloveCfg;
		}
		return null;
	}


	/// <summary>
	/// Linear search that returns the first owned glove with the given id, or null when none
	/// matches.
	/// </summary>
	public GloveCfgInfo GetBoughtGlove(int id){
		for(int i = 0; i < this._boughtGloves.Count; i++){
			if(this._boughtGloves[i].id == id){
				return this._boughtGloves [i];
			}
		}
		return null;
	}




	/// <summary>
	/// Builds a VehicleInfo from the config only when no owned vehicle has that id; otherwise it
	/// returns null and changes nothing. Any vehicle other than id 1 sets haveUpBikeAttribute. A
	/// BuyMotor event with MotorId and CurLevel, the highest unlocked group from
	/// GetLastUnlockLevel, goes to AdManager before the vehicle is added. Save is not called.
	/// </summary>
	public VehicleInfo Buy(VehicleCfgInfo vehicleCfg){
		if(this.GetBoughtVehicle(vehicleCfg.id) == null){
			VehicleInfo vehicleInfo = vehicleCfg.CreateVehicle();
			if(vehicleInfo.id != 1){
				instance.haveUpBikeAttribute = true;
			}
			// Both values are sent as strings, so each int is joined to "" to convert it.
			Dictionary<string,string> dic=new Dictionary<string, string>();
			dic["MotorId"]=vehicleInfo.id+"";
			dic["CurLevel"]=this.GetLastUnlockLevel()+"";
			AdManager.instance.curAd.OnEvent("BuyMotor",dic);
			_boughtVehicles.Add (vehicleInfo);
			return vehicleInfo;
		}
		return null;

	}

	/// <summary>
	/// Linear search that returns the first owned vehicle with the given id, or null.
	/// </summary>
	public VehicleInfo GetBoughtVehicle(int id){
		for(int i = 0; i < this._boughtVehicles.Count; i++){
			if(this._boughtVehicles[i].id == id){
				return this._boughtVehicles [i];
			}
		}
		return null;
	}

	/// <summary>
	/// Returns null when the id stored in curUseVehicle (default 1) is not among the bought
	/// vehicles. This happens, for example, when no save file exists and the list starts empty.
	/// </summary>
	public VehicleInfo curVehicle{
		get{
			return GetBoughtVehicle (curUseVehicle);
		}
	}

	/// <summary>
	/// Until a first start time has been stored, the getter returns the current UTC time, so
	/// elapsed time since first start reads as zero. The stored value is a file-time tick count
	/// that was cast to float and is cast back to long here.
	/// </summary>
	public System.DateTime firstStartTime{
		get{ 
			if(PlayerPrefs.HasKey(PlayerData.FIRST_START_TIME_KEY)){
				float longTime = PlayerPrefs.GetFloat(PlayerData.FIRST_START_TIME_KEY);
				return System.DateTime.FromFileTimeUtc((long)longTime);
			}
			return System.DateTime.UtcNow;
		}
		set { 
			// The setter does its work only while the key is absent. Later assignments are
			// ignored, and so are the seeding steps below.
			if(PlayerPrefs.HasKey(PlayerData.FIRST_START_TIME_KEY) == false){
				// Random.Range with int arguments gives 0 to 3, so hours is (0..3 + 2) * 12, one
				// of 24, 36, 48 or 60. A roll of 1 gives (1 + 2) * 12 = 36 hours.
				int hours=(UnityEngine.Random.Range(0, 4) +2 ) * 12;
				instance.specailPackageTime =System.DateTime.Now.AddHours(hours);
				instance.goldPackageTime =System.DateTime.Now;
				// Setting freeCoinTime 24 hours back makes the 24-hour test in CanGetFReeCoin pass
				// straight away. freeCoinIntervalTime set to now passes its test as soon as any
				// time has gone by.
				instance.freeCoinTime = System.DateTime.Now.AddHours(-24);
				instance.freeCoinIntervalTime = System.DateTime.Now; 
				instance.luckyTaskTime = System.DateTime.UtcNow;
				// The key is written after the seeding steps, so every timer above is set exactly
				// once, on the first assignment.
				PlayerPrefs.SetFloat(PlayerData.FIRST_START_TIME_KEY, (float)value.ToFileTimeUtc());
			}

		}
	}

	/// <summary>
	/// Defaults to true when the key is absent. Any stored value other than 1 reads as false.
	/// </summary>
	public bool debugapkkey{
		get{ return (PlayerPrefs.HasKey(PlayerData.DEBUG_APK_KEY)? 
			             (PlayerPrefs.GetInt(PlayerData.DEBUG_APK_KEY) == 1? true : false) : true);}
		set{ PlayerPrefs.SetInt(PlayerData.DEBUG_APK_KEY, value? 1 : 0); }
	}

	/// <summary>
	/// Finds the highest id among the owned vehicles, then returns the first vehicle config in
	/// sorted order whose id is greater. For example, with owned ids {1, 3} and configs {1, 2, 3,
	/// 4, 5}, maxid is 3 and the method returns 4 with true. It returns -1 and false when no
	/// vehicle is owned or when no config id exceeds maxid.
	/// </summary>
	public bool TryGetTryUseVehicleId(out int vehicleId){
		List<VehicleCfgInfo> allVehicles = VehicleManager.instance._vehicleInfos;
		vehicleId = -1;
		bool found = false;
		if(_boughtVehicles.Count >0){
			int maxid = _boughtVehicles [0].id;
			for (int i = 0; i < _boughtVehicles.Count; i++) {
				maxid=Mathf.Max(maxid, _boughtVehicles [i].id);
			}
			// This sorts VehicleManager's own list in place, so every other reader of
			// _vehicleInfos sees the new order as well.
			allVehicles.Sort(new VehicleCfgInfo.SortById());
			for(int i = 0; i < allVehicles.Count; i++){
				if(maxid < allVehicles[i].id){
					found = true;
					vehicleId = allVehicles [i].id;
					break;
				}
			}
		}else{
			found=false;
		}
		return found;
	}

	/// <summary>
	/// The timestamp is stored as a ToFileTimeUtc tick count cast to float. A missing key reads as
	/// DateTime.Now. firstStartTime seeds this value 24 to 60 hours ahead.
	/// </summary>
	public System.DateTime specailPackageTime{
		get{ 
			if(PlayerPrefs.HasKey(PlayerData.SPECAIL_PACKAGE_TIME_KEY)){
				float longTime = PlayerPrefs.GetFloat(PlayerData.SPECAIL_PACKAGE_TIME_KEY);
				return System.DateTime.FromFileTime((long)longTime);
			}
			return System.DateTime.Now;
		}
		set { 
			PlayerPrefs.SetFloat(PlayerData.SPECAIL_PACKAGE_TIME_KEY, (float)value.ToFileTimeUtc());
		}
	}
	/// <summary>
	/// Stored the same way as the other float timestamps, and read back as UTC. A missing key reads
	/// as UtcNow.
	/// </summary>
	public System.DateTime luckyTaskTime{
		get{ 
			if(PlayerPrefs.HasKey(PlayerData.LUCKY_TASK_TIME_KEY)){
				float longTime = PlayerPrefs.GetFloat(PlayerData.LUCKY_TASK_TIME_KEY);
				return System.DateTime.FromFileTimeUtc((long)longTime);
			}
			return System.DateTime.UtcNow;
		}
		set { 
			PlayerPrefs.SetFloat(PlayerData.LUCKY_TASK_TIME_KEY, (float)value.ToFileTimeUtc());
		}
	}

	/// <summary>
	/// Returns true only when all three tests pass: fewer than 5 free coins have been taken in
	/// total, at least 24 hours have passed since freeCoinTime, and freeCoinIntervalTime lies in
	/// the past. For example, with totalFreeCoin 2, freeCoinTime 30 hours ago and the interval time
	/// one minute ago, it returns true. With the interval time ten minutes ahead, it returns false
	/// until then.
	/// </summary>
	public bool CanGetFReeCoin(){
		if (totalFreeCoin < 5) {
			System.DateTime curTime = System.DateTime.Now;
			System.TimeSpan ts = curTime - freeCoinTime;
			if(ts.TotalHours >= 24){
				ts = curTime - freeCoinIntervalTime;
				if(ts.TotalSeconds > 0){
					return true;
				}
			} 
		}
		return false;
	}
	public System.DateTime freeCoinTime{
		get{ 
			if(PlayerPrefs.HasKey(PlayerData.FREE_COIN_TIME_KEY)){
				float longTime = PlayerPrefs.GetFloat(PlayerData.FREE_COIN_TIME_KEY);
				return System.DateTime.FromFileTime((long)longTime);
			}
			return System.DateTime.Now;
		}
		set { 
			PlayerPrefs.SetFloat(PlayerData.FREE_COIN_TIME_KEY, (float)value.ToFileTimeUtc());
		}
	}
	public System.DateTime freeCoinIntervalTime{
		get{ 
			if(PlayerPrefs.HasKey(PlayerData.FREE_COIN_INTERVAL_TIME_KEY)){
				float longTime = PlayerPrefs.GetFloat(PlayerData.FREE_COIN_INTERVAL_TIME_KEY);
				return System.DateTime.FromFileTime((long)longTime);
			}
			return System.DateTime.Now;
		}
		set { 
			PlayerPrefs.SetFloat(PlayerData.FREE_COIN_INTERVAL_TIME_KEY, (float)value.ToFileTimeUtc());
		}
	}
	/// <summary>
	/// The running count that CanGetFReeCoin compares with 5. The default is 0.
	/// </summary>
	public int totalFreeCoin{
		get{
			_totalFreeCoin = (PlayerPrefs.HasKey (PlayerData.TOTAL_FREE_COIN_KEY) ? PlayerPrefs.GetInt (PlayerData.TOTAL_FREE_COIN_KEY) : 0);
			return _totalFreeCoin;
		}
		set{ 
			_totalFreeCoin = value;
			PlayerPrefs.SetInt (PlayerData.TOTAL_FREE_COIN_KEY, _totalFreeCoin);
		}
	}
	/// <summary>
	/// Plain PlayerPrefs int with a default of 0.
	/// </summary>
	public int continueStartDay{
		get{ return (PlayerPrefs.HasKey(PlayerData.CONTINUE_START_DAY)? (PlayerPrefs.GetInt(PlayerData.CONTINUE_START_DAY)) : 0);}
		set{ PlayerPrefs.SetInt(PlayerData.CONTINUE_START_DAY, value); }
	}
	/// <summary>
	/// A missing key reads as UtcNow, so the elapsed time since the last daily take starts at zero.
	/// </summary>
	public System.DateTime lastTakeDailyTime{
		get{ 
			if(PlayerPrefs.HasKey(PlayerData.LAST_TAKE_DAILY_TIME_KEY)){
				float longTime = PlayerPrefs.GetFloat(PlayerData.LAST_TAKE_DAILY_TIME_KEY);
				return System.DateTime.FromFileTimeUtc((long)longTime);
			}
			return System.DateTime.UtcNow;
		}
		set { 
			PlayerPrefs.SetFloat(PlayerData.LAST_TAKE_DAILY_TIME_KEY, (float)value.ToFileTimeUtc());
		}
	}

	/// <summary>
	/// Defaults to false. RefreshDailyBike removes the daily bike only while this flag is false.
	/// </summary>
	public bool buyDailyBike{
		get{ return (PlayerPrefs.HasKey(PlayerData.BUY_DAILY_BIKE_KEY)? (PlayerPrefs.GetInt(PlayerData.BUY_DAILY_BIKE_KEY) == 1? true : false ) : false);}
		set{ PlayerPrefs.SetInt(PlayerData.BUY_DAILY_BIKE_KEY, value? 1 : 0); }
	}

	/// <summary>
	/// RefreshDailyBike adds one day to this value to decide whether the daily bike has expired. A
	/// missing key reads as UtcNow, which leaves a full day to run.
	/// </summary>
	public System.DateTime takeDailyBikeTime{
		get{ 
			if(PlayerPrefs.HasKey(PlayerData.TAKE_DAILY_BIKE_TIME_KEY)){
				float longTime = PlayerPrefs.GetFloat(PlayerData.TAKE_DAILY_BIKE_TIME_KEY);
				return System.DateTime.FromFileTimeUtc((long)longTime);
			}
			return System.DateTime.UtcNow;
		}
		set { 
			PlayerPrefs.SetFloat(PlayerData.TAKE_DAILY_BIKE_TIME_KEY, (float)value.ToFileTimeUtc());
		}
	}

	/// <summary>
	/// Defaults to false. While true, RefreshSpecialPackageBike checks whether the special-package
	/// bike has expired.
	/// </summary>
	public bool useSpecialPackageBikeKey{
		get{ return (PlayerPrefs.HasKey(PlayerData.USE_SPECIALPACKAGE_BIKE_KEY)? (PlayerPrefs.GetInt(PlayerData.USE_SPECIALPACKAGE_BIKE_KEY) == 1? true : false ) : false);}
		set{ PlayerPrefs.SetInt(PlayerData.USE_SPECIALPACKAGE_BIKE_KEY, value? 1 : 0); }
	}
	/// <summary>
	/// Unlike most timestamps here, this one is stored as a string from DateTime.ToString and read
	/// back with DateTime.Parse. A missing key reads as UtcNow, so the first check sees a full day
	/// remaining.
	/// </summary>
	public System.DateTime useSpecialPackageBikeTimeKey{
		get{ 
			if(PlayerPrefs.HasKey(PlayerData.USE_SPECIALPACKAGE_BIKE_TIME_KEY)){
				string longTime = PlayerPrefs.GetString(PlayerData.USE_SPECIALPACKAGE_BIKE_TIME_KEY);
				return System.DateTime.Parse(longTime);
			}
			return System.DateTime.UtcNow;
		}

		set { 
			PlayerPrefs.SetString(PlayerData.USE_SPECIALPACKAGE_BIKE_TIME_KEY, value.ToString());
		}
	}

	/// <summary>
	/// Once the flag is set and one day has passed since the stored time, vehicle 10 leaves the
	/// bought list and the file is saved. The flag is cleared only when vehicle 10 was actually
	/// owned; otherwise it stays set and the same check runs on every call.
	/// </summary>
	public void RefreshSpecialPackageBike(){
		if(useSpecialPackageBikeKey){
			// For example, with a stored time of 08:00 on day 1, the deadline is 08:00 on day 2.
			// At 09:00 on day 2, ts is minus one hour, so the bike has expired.
			System.TimeSpan ts = instance.useSpecialPackageBikeTimeKey.AddDays(1) - System.DateTime.UtcNow;
			if(ts.TotalSeconds <= 0){
				int id = 10;
				// Switching the active vehicle to 1 before the removal keeps curUseVehicle from
				// pointing at a vehicle that is no longer owned.
				if(curUseVehicle == id){
					curUseVehicle = 1;
				}
				VehicleInfo vi = instance.GetBoughtVehicle(id);
				if(vi != null){
					foreach (var item in _boughtVehicles) {
						if(item.id == vi.id){
							instance.useSpecialPackageBikeKey = false;
							// The return right after Remove is needed because continuing the
							// foreach over the changed list would throw InvalidOperationException
							// on the next step.
							_boughtVehicles.Remove(item);
							this.Save ();
							return;
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Runs only when the daily bike was not bought and DailyPrizeManager.CanTakeDailyPrize(3)
	/// returns 0. After one day past takeDailyBikeTime, it removes the daily bike from the bought
	/// list and saves. The vehicle id is read from the gold field of daily prize item 3.
	/// </summary>
	public void RefreshDailyBike(){
		if(!buyDailyBike && DailyPrizeManager.instance.CanTakeDailyPrize(3) == 0){
			System.TimeSpan ts = instance.takeDailyBikeTime.AddDays(1) - System.DateTime.UtcNow;
			if(ts.TotalSeconds <= 0){
				int id = DailyPrizeManager.instance.GetItemWithID(3).gold;
				// The active vehicle falls back to id 1 first, so curUseVehicle never refers to
				// the bike removed below.
				if(curUseVehicle == id){
					curUseVehicle = 1;
				}
				VehicleInfo vi = instance.GetBoughtVehicle(id);
				if(vi != null){
					foreach (var item in _boughtVehicles) {
						if(item.id == vi.id){
							// Returning right after Remove ends the enumeration before the changed
							// list is enumerated again, which would throw.
							_boughtVehicles.Remove(item);
							this.Save ();
							return;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Defaults to vehicle id 1. curVehicle and both Refresh methods read this value.
	/// </summary>
	public int curUseVehicle{ 
		get{ return (PlayerPrefs.HasKey(PlayerData.USE_VEHICLE_KEY)? (PlayerPrefs.GetInt(PlayerData.USE_VEHICLE_KEY)) : 1);}
		set{ PlayerPrefs.SetInt(PlayerData.USE_VEHICLE_KEY, value); }
	}

	/// <summary>
	/// Defaults to glove id 1, the glove the instance getter adds.
	/// </summary>
	public int curUseGlove{ 
		get{ return (PlayerPrefs.HasKey(PlayerData.USE_GLOVE_KEY)? (PlayerPrefs.GetInt(PlayerData.USE_GLOVE_KEY)) : 1);}
		set{ PlayerPrefs.SetInt(PlayerData.USE_GLOVE_KEY, value); }
	}

	/// <summary>
	/// Defaults to 111 when the key is absent.
	/// </summary>
	public int lastSpecilLevel{ 
		get{ return (PlayerPrefs.HasKey(PlayerData.LAST_SPECAIL_LEVEL)? (PlayerPrefs.GetInt(PlayerData.LAST_SPECAIL_LEVEL)) : 111);}
		set{ PlayerPrefs.SetInt(PlayerData.LAST_SPECAIL_LEVEL, value); }
	}

	/// <summary>
	/// Defaults to 101 when the key is absent.
	/// </summary>
	public int lastMuiltPlayerlevel{ 
		get{ return (PlayerPrefs.HasKey(PlayerData.LAST_MUILTPLAYER_LEVEL)? (PlayerPrefs.GetInt(PlayerData.LAST_MUILTPLAYER_LEVEL)) : 101);}
		set{ PlayerPrefs.SetInt(PlayerData.LAST_MUILTPLAYER_LEVEL, value); }
	}

	/// <summary>
	/// Reads 1000 until the first write. The setter persists the value and then calls onChangeGold
	/// with it.
	/// </summary>
	public int gold{
		get{
			_gold = (PlayerPrefs.HasKey (PlayerData.GOLD_KEY) ? (PlayerPrefs.GetInt (PlayerData.GOLD_KEY)) : 1000);
			return _gold; 
		}
		set{ 
			_gold = value; 
			PlayerPrefs.SetInt (PlayerData.GOLD_KEY, _gold); 
			if (this.onChangeGold != null) {
				this.onChangeGold.Invoke (_gold);
			}
		}
	}
	/// <summary>
	/// Reads 0 until the first write. The setter persists the value and then calls onChangeDiamond.
	/// </summary>
	public int diamond{
		get{ 
			_diamond = (PlayerPrefs.HasKey (PlayerData.DIAMOND_KEY) ? (PlayerPrefs.GetInt (PlayerData.DIAMOND_KEY)) : 0);
			return _diamond; 
		}
		set{ 
			_diamond = value; 
			PlayerPrefs.SetInt (PlayerData.DIAMOND_KEY, _diamond); 
			if (this.onChangeDiamond != null) {
				this.onChangeDiamond.Invoke (_diamond);
			}
		}
	}
	/// <summary>
	/// Plain PlayerPrefs int with a default of 0.
	/// </summary>
	public int lastLevelType{
		get{ 
			_lastLevelType = (PlayerPrefs.HasKey (PlayerData.LAST_LEVEL_TYPE_KEY) ? PlayerPrefs.GetInt (PlayerData.LAST_LEVEL_TYPE_KEY) : 0);
			return _lastLevelType; 
		}
		set{ 
			_lastLevelType = value; 
			PlayerPrefs.SetInt (PlayerData.LAST_LEVEL_TYPE_KEY, _lastLevelType); 
		}
	}
	/// <summary>
	/// Save sets this to BUILD_CODE before it writes the file. Load reads it to pick the file
	/// layout. The default of 0 means a save.dat with no stored code is read without the
	/// special-mark section.
	/// </summary>
	public int saveBuildCode{
		get{ 
			_saveBuildCode = (PlayerPrefs.HasKey (PlayerData.SAVE_BUILD_CODE_KEY) ? PlayerPrefs.GetInt (PlayerData.SAVE_BUILD_CODE_KEY) : 0);
			return _saveBuildCode; 
		}
		set{ 
			_saveBuildCode = value; 
			PlayerPrefs.SetInt (PlayerData.SAVE_BUILD_CODE_KEY, _saveBuildCode); 
		}
	}
	/// <summary>
	/// Plain PlayerPrefs int with a default of 0.
	/// </summary>
	public int luckyMotorId{
		get{ 
			_luckyMotorId = (PlayerPrefs.HasKey (PlayerData.LUCKY_MOTORID_KEY) ? PlayerPrefs.GetInt (PlayerData.LUCKY_MOTORID_KEY) : 0);
			return _luckyMotorId; 
		}
		set{ 
			_luckyMotorId = value; 
			PlayerPrefs.SetInt (PlayerData.LUCKY_MOTORID_KEY, _luckyMotorId); 
		}
	}
	/// <summary>
	/// Plain PlayerPrefs int with a default of 0.
	/// </summary>
	public int luckyLevelId{
		get{ 
			_luckyLevelId = (PlayerPrefs.HasKey (PlayerData.LUCKY_LEVELID_KEY) ? PlayerPrefs.GetInt (PlayerData.LUCKY_LEVELID_KEY) : 0);
			return _luckyLevelId; 
		}
		set{ 
			_luckyLevelId = value; 
			PlayerPrefs.SetInt (PlayerData.LUCKY_LEVELID_KEY, _luckyLevelId); 
		}
	}
	/// <summary>
	/// Defaults to 1 rather than 0 when the key is absent.
	/// </summary>
	public int luckyMultiple{
		get{ 
			_luckyMultiple = (PlayerPrefs.HasKey (PlayerData.LUCKY_MULTIPLE_KEY) ? PlayerPrefs.GetInt (PlayerData.LUCKY_MULTIPLE_KEY) : 1);
			return _luckyMultiple; 
		}
		set{ 
			_luckyMultiple = value; 
			PlayerPrefs.SetInt (PlayerData.LUCKY_MULTIPLE_KEY, _luckyMultiple); 
		}
	}
	/// <summary>
	/// Plain PlayerPrefs int with a default of 0.
	/// </summary>
	public int addMotorLife{
		get{ 
			_addMotorLife = (PlayerPrefs.HasKey (PlayerData.ADD_MOTOR_LIFE_KEY) ? PlayerPrefs.GetInt (PlayerData.ADD_MOTOR_LIFE_KEY) : 0);
			return _addMotorLife; 
		}
		set{ 
			_addMotorLife = value; 
			PlayerPrefs.SetInt (PlayerData.ADD_MOTOR_LIFE_KEY, _addMotorLife); 
		}
	}
	/// <summary>
	/// Plain PlayerPrefs int with a default of 0.
	/// </summary>
	public int unlockMotorKey{
		get{ 
			_unlockMotorKey = (PlayerPrefs.HasKey (PlayerData.UNLOCK_MOTOR_KEY_KEY) ? PlayerPrefs.GetInt (PlayerData.UNLOCK_MOTOR_KEY_KEY) : 0);
			return _unlockMotorKey; 
		}
		set{ 
			_unlockMotorKey = value; 
			PlayerPrefs.SetInt (PlayerData.UNLOCK_MOTOR_KEY_KEY, _unlockMotorKey); 
		}
	}
	/// <summary>
	/// Defaults to 10 when the key is absent.
	/// </summary>
	public int totalGold{
		get{ 
			_totalGold = (PlayerPrefs.HasKey (PlayerData.TOTAL_GOLD_KEY) ? PlayerPrefs.GetInt (PlayerData.TOTAL_GOLD_KEY) : 10);
			return _totalGold; 
		}
		set{ 
			_totalGold = value; 
			PlayerPrefs.SetInt (PlayerData.TOTAL_GOLD_KEY, _totalGold); 
		}
	}
	/// <summary>
	/// Plain PlayerPrefs int with a default of 0.
	/// </summary>
	public int totalDiamond{
		get{ 
			_totalDiamond = (PlayerPrefs.HasKey (PlayerData.TOTAL_DIAMOND_KEY) ? PlayerPrefs.GetInt (PlayerData.TOTAL_DIAMOND_KEY) : 0);
			return _totalDiamond; 
		}
		set{ 
			_totalDiamond = value; 
			PlayerPrefs.SetInt (PlayerData.TOTAL_DIAMOND_KEY, _totalDiamond); 
		}
	}
	/// <summary>
	/// Plain PlayerPrefs int with a default of 0.
	/// </summary>
	public int totalGamePlayed{
		get{ 
			_totalGamePlayed = (PlayerPrefs.HasKey (PlayerData.TOTAL_GAME_PLAYED_KEY) ? PlayerPrefs.GetInt (PlayerData.TOTAL_GAME_PLAYED_KEY) : 0);
			return _totalGamePlayed; 
		}
		set{ 
			_totalGamePlayed = value; 
			PlayerPrefs.SetInt (PlayerData.TOTAL_GAME_PLAYED_KEY, _totalGamePlayed); 
		}
	}
	/// <summary>
	/// Plain PlayerPrefs int with a default of 0.
	/// </summary>
	public int totalCancelPayKey{
		get{ 
			_totalCancelPayKey = (PlayerPrefs.HasKey (PlayerData.TOTAL_CANCEL_PAY_KEY) ? PlayerPrefs.GetInt (PlayerData.TOTAL_CANCEL_PAY_KEY) : 0);
			return _totalCancelPayKey; 
		}
		set{ 
			_totalCancelPayKey = value; 
			PlayerPrefs.SetInt (PlayerData.TOTAL_CANCEL_PAY_KEY, _totalCancelPayKey); 
		}
	}
	/// <summary>
	/// Plain PlayerPrefs int with a default of 0.
	/// </summary>
	public int totalOpenPayKey{
		get{ 
			_totalOpenPayKey = (PlayerPrefs.HasKey (PlayerData.TOTAL_OPEN_PAY_KEY) ? PlayerPrefs.GetInt (PlayerData.TOTAL_OPEN_PAY_KEY) : 0);
			return _totalOpenPayKey; 
		}
		set{ 
			_totalOpenPayKey = value; 
			PlayerPrefs.SetInt (PlayerData.TOTAL_OPEN_PAY_KEY, _totalOpenPayKey); 
		}
	}
	/// <summary>
	/// PlayerPrefs flag with a default of false. Any stored value other than 1 reads as false.
	/// </summary>
	public bool haveSpecailPackage{
		get{ return (PlayerPrefs.HasKey(PlayerData.HAVE_SPECAIL_PACKAGE_KEY)? (PlayerPrefs.GetInt(PlayerData.HAVE_SPECAIL_PACKAGE_KEY) == 1? true : false ) : false);}
		set{ PlayerPrefs.SetInt(PlayerData.HAVE_SPECAIL_PACKAGE_KEY, value? 1 : 0); }
	}

	/// <summary>
	/// Defaults to true until the flag is first written.
	/// </summary>
	public bool firstLuckyTask{
		get{ return (PlayerPrefs.HasKey(PlayerData.FIRST_LUCKY_TASK_KEY)? (PlayerPrefs.GetInt(PlayerData.FIRST_LUCKY_TASK_KEY) == 1? true : false ) : true);}
		set{ PlayerPrefs.SetInt(PlayerData.FIRST_LUCKY_TASK_KEY, value? 1 : 0); }
	}
	/// <summary>
	/// PlayerPrefs flag with a default of false.
	/// </summary>
	public bool showSpecailPackage{
		get{ return (PlayerPrefs.HasKey(PlayerData.SHOW_SPECAIL_PACKAGE_KEY)? (PlayerPrefs.GetInt(PlayerData.SHOW_SPECAIL_PACKAGE_KEY) == 1? true : false ) : false);}
		set{ PlayerPrefs.SetInt(PlayerData.SHOW_SPECAIL_PACKAGE_KEY, value? 1 : 0); }
	}
	/// <summary>
	/// PlayerPrefs flag with a default of false.
	/// </summary>
	public bool showRecommendPackage{
		get{ return (PlayerPrefs.HasKey(PlayerData.SHOW_RECOMMEND_PACKAGE_KEY)? (PlayerPrefs.GetInt(PlayerData.SHOW_RECOMMEND_PACKAGE_KEY) == 1? true : false ) : false);}
		set{ PlayerPrefs.SetInt(PlayerData.SHOW_RECOMMEND_PACKAGE_KEY, value? 1 : 0); }
	}

	/// <summary>
	/// Stored with SetFloat and GetFloat, unlike the int counters. The default is 0.
	/// </summary>
	public float totalConsume{
		get{ 
			_totalConsume = (PlayerPrefs.HasKey (PlayerData.TOTAL_CONSUME_KEY) ? PlayerPrefs.GetFloat (PlayerData.TOTAL_CONSUME_KEY) : 0);
			return _totalConsume; 
		}
		set{ 
			_totalConsume = value; 
			PlayerPrefs.SetFloat (PlayerData.TOTAL_CONSUME_KEY, _totalConsume); 
		}
	}
	/// <summary>
	/// Float counter with a default of 0.
	/// </summary>
	public float totalDistance{
		get{ 
			_totalDistance = (PlayerPrefs.HasKey (PlayerData.TOTAL_DISTANCE_KEY) ? PlayerPrefs.GetFloat (PlayerData.TOTAL_DISTANCE_KEY) : 0);
			return _totalDistance; 
		}
		set{ 
			_totalDistance = value; 
			PlayerPrefs.SetFloat (PlayerData.TOTAL_DISTANCE_KEY, _totalDistance); 
		}
	}
	/// <summary>
	/// Int counter with a default of 0.
	/// </summary>
	public int totalTime{
		get{ 
			_totalTime = (PlayerPrefs.HasKey (PlayerData.TOTAL_TIME_KEY) ? PlayerPrefs.GetInt (PlayerData.TOTAL_TIME_KEY) : 0);
			return _totalTime; 
		}
		set{ 
			_totalTime = value; 
			PlayerPrefs.SetInt (PlayerData.TOTAL_TIME_KEY, _totalTime); 
		}
	}
	/// <summary>
	/// Int value with a default of 0.
	/// </summary>
	public int maxSpeed{
		get{ 
			_maxSpeed = (PlayerPrefs.HasKey (PlayerData.MAX_SPEED_KEY) ? PlayerPrefs.GetInt (PlayerData.MAX_SPEED_KEY) : 0);
			return _maxSpeed; 
		}
		set{ 
			_maxSpeed = value; 
			PlayerPrefs.SetInt (PlayerData.MAX_SPEED_KEY, _maxSpeed); 
		}
	}
	/// <summary>
	/// Int counter with a default of 0.
	/// </summary>
	public int totalOvertake{
		get{ 
			_totalOvertake = (PlayerPrefs.HasKey (PlayerData.TOTAL_OVERTAKE_KEY) ? PlayerPrefs.GetInt (PlayerData.TOTAL_OVERTAKE_KEY) : 0);
			return _totalOvertake; 
		}
		set{ 
			_totalOvertake = value; 
			PlayerPrefs.SetInt (PlayerData.TOTAL_OVERTAKE_KEY, _totalOvertake); 
		}
	}
	/// <summary>
	/// Int counter with a default of 0.
	/// </summary>
	public int totalCrash{
		get{ 
			_totalCrash = (PlayerPrefs.HasKey (PlayerData.TOTAL_CRASH_KEY) ? PlayerPrefs.GetInt (PlayerData.TOTAL_CRASH_KEY) : 0);
			return _totalCrash; 
		}
		set{ 
			_totalCrash = value; 
			PlayerPrefs.SetInt (PlayerData.TOTAL_CRASH_KEY, _totalCrash); 
		}
	}
	/// <summary>
	/// Int counter with a default of 0.
	/// </summary>
	public int totalContinues{
		get{ 
			_totalContinues = (PlayerPrefs.HasKey (PlayerData.TOTAL_CONTINUES_KEY) ? PlayerPrefs.GetInt (PlayerData.TOTAL_CONTINUES_KEY) : 0);
			return _totalContinues; 
		}
		set{ 
			_totalContinues = value; 
			PlayerPrefs.SetInt (PlayerData.TOTAL_CONTINUES_KEY, _totalContinues); 
		}
	}
	/// <summary>
	/// Int value with a default of 0.
	/// </summary>
	public int playerExp{
		get{ 
			_playerExp = (PlayerPrefs.HasKey (PlayerData.PLAYER_EXP_KEY) ? PlayerPrefs.GetInt (PlayerData.PLAYER_EXP_KEY) : 0);
			return _playerExp; 
		}
		set{ 
			_playerExp = value; 
			PlayerPrefs.SetInt (PlayerData.PLAYER_EXP_KEY, _playerExp); 
		}
	}
	/// <summary>
	/// Int counter with a default of 0.
	/// </summary>
	public int clickInterstitial{
		get{ 
			_clickInterstitial = (PlayerPrefs.HasKey (PlayerData.CLICK_INTERSTITIAL_KEY) ? PlayerPrefs.GetInt (PlayerData.CLICK_INTERSTITIAL_KEY) : 0);
			return _clickInterstitial; 
		}
		set{ 
			_clickInterstitial = value; 
			PlayerPrefs.SetInt (PlayerData.CLICK_INTERSTITIAL_KEY, _clickInterstitial); 
		}
	}
	/// <summary>
	/// Defaults to string.Empty when no name has been stored.
	/// </summary>
	public string playerName{
		get{ 
			_playerName = (PlayerPrefs.HasKey (PlayerData.PLAYER_NAME_KEY) ?PlayerPrefs.GetString (PlayerData.PLAYER_NAME_KEY) : string.Empty);
			return _playerName; 
		}
		set{ 
			_playerName = value; 
			PlayerPrefs.SetString (PlayerData.PLAYER_NAME_KEY, _playerName); 
		}
	}
	/// <summary>
	/// Reads 1 until the first write. The setter persists the value and then calls
	/// onChangeCurLevel, even when the level is unchanged.
	/// </summary>
	public int curLevel{
		get{ 
			_curLevel = (PlayerPrefs.HasKey (PlayerData.CUR_LEVEL_KEY) ? PlayerPrefs.GetInt (PlayerData.CUR_LEVEL_KEY) : 1);
			return _curLevel; 
		}
		set{ 
			_curLevel = value; 
			PlayerPrefs.SetInt (PlayerData.CUR_LEVEL_KEY, _curLevel); 
			if (this.onChangeCurLevel != null) {
				this.onChangeCurLevel.Invoke (_curLevel);
			}
		}
	}
	/// <summary>
	/// Stored as 1 or 0. When the key is absent it reads as true.
	/// </summary>
	public bool showUIdiff{
		get{ 
			_showUIdiff = (PlayerPrefs.HasKey (PlayerData.SHOW_UIDIFF) ? (PlayerPrefs.GetInt (PlayerData.SHOW_UIDIFF)) == 1 : true);
			return _showUIdiff; 
		}
		set{ 
			_showUIdiff = value; 
			PlayerPrefs.SetInt (PlayerData.SHOW_UIDIFF, _showUIdiff ? 1 : 0); 
		}
	}
	/// <summary>
	/// Float value with a default of 0.
	/// </summary>
	public float bestDistance{
		get{ 
			_bestDistance = (PlayerPrefs.HasKey (PlayerData.BEST_DISTANCE_KEY) ? PlayerPrefs.GetFloat (PlayerData.BEST_DISTANCE_KEY) : 0);
			return _bestDistance; 
		}
		set{ 
			_bestDistance = value; 
			PlayerPrefs.SetFloat (PlayerData.BEST_DISTANCE_KEY, _bestDistance); 
		}
	}
	/// <summary>
	/// Float value with a default of 0.
	/// </summary>
	public float timetrialBestDistance{
		get{ 
			_timetrialBestDistance = (PlayerPrefs.HasKey (PlayerData.TIMETRIAL_BEST_DISTANCE_KEY) ? PlayerPrefs.GetFloat (PlayerData.TIMETRIAL_BEST_DISTANCE_KEY) : 0);
			return _timetrialBestDistance; 
		}
		set{ 
			_timetrialBestDistance = value; 
			PlayerPrefs.SetFloat (PlayerData.TIMETRIAL_BEST_DISTANCE_KEY, _timetrialBestDistance); 
		}
	}
	/// <summary>
	/// Defaults to true until the flag is first written.
	/// </summary>
	public bool newBie{
		get{ return (PlayerPrefs.HasKey(PlayerData.NEW_BIE_KEY)? (PlayerPrefs.GetInt(PlayerData.NEW_BIE_KEY) == 1? true : false ) : true);}
		set{ PlayerPrefs.SetInt(PlayerData.NEW_BIE_KEY, value? 1 : 0); }
	}

	/// <summary>
	/// PlayerPrefs flag with a default of false.
	/// </summary>
	public bool newBieBuyMotor{
		get{ return (PlayerPrefs.HasKey(PlayerData.NEW_BIE_BUY_MOTOR_KEY)? (PlayerPrefs.GetInt(PlayerData.NEW_BIE_BUY_MOTOR_KEY) == 1? true : false ) : false);}
		set{ PlayerPrefs.SetInt(PlayerData.NEW_BIE_BUY_MOTOR_KEY, value? 1 : 0); }
	}



	/// <summary>
	/// PlayerPrefs flag with a default of false.
	/// </summary>
	public bool noAds{
		get{ return (PlayerPrefs.HasKey(PlayerData.NO_ADS_KEY)? (PlayerPrefs.GetInt(PlayerData.NO_ADS_KEY) == 1? true : false ) : false);}
		set{ PlayerPrefs.SetInt(PlayerData.NO_ADS_KEY, value? 1 : 0); }
	}

	/// <summary>
	/// Defaults to true until the flag is first written.
	/// </summary>
	public bool firstShowSpecialIapKey{
		get{ return (PlayerPrefs.HasKey(PlayerData.FIRST_SHOW_SPECIALIAP_KEY)? (PlayerPrefs.GetInt(PlayerData.FIRST_SHOW_SPECIALIAP_KEY) == 1? true : false ) : true);}
		set{ PlayerPrefs.SetInt(PlayerData.FIRST_SHOW_SPECIALIAP_KEY, value? 1 : 0); }
	}

	/// <summary>
	/// PlayerPrefs flag with a default of false.
	/// </summary>
	public bool showSpecialIapIcon{
		get{ return (PlayerPrefs.HasKey(PlayerData.SHOW_SPECIALIAP_ICON_KEY)? (PlayerPrefs.GetInt(PlayerData.SHOW_SPECIALIAP_ICON_KEY) == 1? true : false) : false);}
		set{ PlayerPrefs.SetInt(PlayerData.SHOW_SPECIALIAP_ICON_KEY, value? 1 : 0); }
	}

	/// <summary>
	/// This flag and the canBuy flags below all read as true until first written. Storing false is
	/// the only way to make them read false.
	/// </summary>
	public bool canBuyGold{
		get{ return (PlayerPrefs.HasKey(PlayerData.CAN_BUY_GOLD_KEY)? (PlayerPrefs.GetInt(PlayerData.CAN_BUY_GOLD_KEY) == 1? true : false ) : true);}
		set{ PlayerPrefs.SetInt(PlayerData.CAN_BUY_GOLD_KEY, value? 1 : 0); }
	}

	public bool canBuyGold11{
		get{ return (PlayerPrefs.HasKey(PlayerData.CAN_BUY_GOLD_11_KEY)? (PlayerPrefs.GetInt(PlayerData.CAN_BUY_GOLD_11_KEY) == 1? true : false ) : true);}
		set{ PlayerPrefs.SetInt(PlayerData.CAN_BUY_GOLD_11_KEY, value? 1 : 0); }
	}

	public bool canBuyGold12{
		get{ return (PlayerPrefs.HasKey(PlayerData.CAN_BUY_GOLD_12_KEY)? (PlayerPrefs.GetInt(PlayerData.CAN_BUY_GOLD_12_KEY) == 1? true : false ) : true);}
		set{ PlayerPrefs.SetInt(PlayerData.CAN_BUY_GOLD_12_KEY, value? 1 : 0); }
	}

	public bool canBuyDiamond{
		get{ return (PlayerPrefs.HasKey(PlayerData.CAN_BUY_DIAMOND_KEY)? (PlayerPrefs.GetInt(PlayerData.CAN_BUY_DIAMOND_KEY) == 1? true : false ) : true);}
		set{ PlayerPrefs.SetInt(PlayerData.CAN_BUY_DIAMOND_KEY, value? 1 : 0); }
	}

	public bool canBuyDiamond14{
		get{ return (PlayerPrefs.HasKey(PlayerData.CAN_BUY_DIAMOND_14_KEY)? (PlayerPrefs.GetInt(PlayerData.CAN_BUY_DIAMOND_14_KEY) == 1? true : false ) : true);}
		set{ PlayerPrefs.SetInt(PlayerData.CAN_BUY_DIAMOND_14_KEY, value? 1 : 0); }
	}

	public bool canBuyDiamond15{
		get{ return (PlayerPrefs.HasKey(PlayerData.CAN_BUY_DIAMOND_15_KEY)? (PlayerPrefs.GetInt(PlayerData.CAN_BUY_DIAMOND_15_KEY) == 1? true : false ) : true);}
		set{ PlayerPrefs.SetInt(PlayerData.CAN_BUY_DIAMOND_15_KEY, value? 1 : 0); }
	}

	/// <summary>
	/// Defaults to true until the flag is first written.
	/// </summary>
	public bool noviceIap{
		get{ return (PlayerPrefs.HasKey(PlayerData.NOVICE_IAP_KEY)? (PlayerPrefs.GetInt(PlayerData.NOVICE_IAP_KEY) == 1? true : false ) : true);}
		set{ PlayerPrefs.SetInt(PlayerData.NOVICE_IAP_KEY, value? 1 : 0); }
	}

	/// <summary>
	/// PlayerPrefs flag with a default of false.
	/// </summary>
	public bool goldPackageIap{
		get{ return (PlayerPrefs.HasKey(PlayerData.GOLD_PACKAGE_Iap_KEY)? (PlayerPrefs.GetInt(PlayerData.GOLD_PACKAGE_Iap_KEY) == 1? true : false ) : false);}
		set{ PlayerPrefs.SetInt(PlayerData.GOLD_PACKAGE_Iap_KEY, value? 1 : 0); }
	}

	/// <summary>
	/// Stored as a float tick count. A missing key reads as DateTime.Now, and firstStartTime seeds
	/// it to the moment of first start.
	/// </summary>
	public System.DateTime goldPackageTime{
		get{ 
			if(PlayerPrefs.HasKey(PlayerData.Gold_PACKAGE_TIME_KEY)){
				float longTime = PlayerPrefs.GetFloat(PlayerData.Gold_PACKAGE_TIME_KEY);
				return System.DateTime.FromFileTime((long)longTime);
			}
			return System.DateTime.Now;
		}
		set { 
			PlayerPrefs.SetFloat(PlayerData.Gold_PACKAGE_TIME_KEY, (float)value.ToFileTimeUtc());
		}
	}
	/// <summary>
	/// Stored as a DateTime.ToString string and read back with DateTime.Parse. A missing key reads
	/// as DateTime.Now.
	/// </summary>
	public System.DateTime liuyiPackageTime{
		get{ 
			if(PlayerPrefs.HasKey(PlayerData.LIUYI_PACKAGE_TIME_KEY)){
				string longTime = PlayerPrefs.GetString(PlayerData.LIUYI_PACKAGE_TIME_KEY);
				return System.DateTime.Parse(longTime);
			}
			return System.DateTime.Now;
		}
		set { 
			PlayerPrefs.SetString(PlayerData.LIUYI_PACKAGE_TIME_KEY, value.ToString());
		}
	}

	/// <summary>
	/// PlayerPrefs flag with a default of false.
	/// </summary>
	public bool firstOnLevelFailed{
		get{ return (PlayerPrefs.HasKey(PlayerData.FIRSTONLEVELFAILEDKEY)? (PlayerPrefs.GetInt(PlayerData.FIRSTONLEVELFAILEDKEY) == 1? true : false ) : false);}
		set{ PlayerPrefs.SetInt(PlayerData.FIRSTONLEVELFAILEDKEY, value? 1 : 0); }
	}

	/// <summary>
	/// PlayerPrefs flag with a default of false.
	/// </summary>
	public bool haveBuyDoubleCoin{
		get{ return (PlayerPrefs.HasKey(PlayerData.HAVEBUYDOUBLECOINKEY)? (PlayerPrefs.GetInt(PlayerData.HAVEBUYDOUBLECOINKEY) == 1? true : false ) : false);}
		set{ PlayerPrefs.SetInt(PlayerData.HAVEBUYDOUBLECOINKEY, value? 1 : 0); }
	}

	/// <summary>
	/// PlayerPrefs flag with a default of false. Buy sets it when the purchased vehicle's id is not
	/// 1.
	/// </summary>
	public bool haveUpBikeAttribute{
		get{ return (PlayerPrefs.HasKey(PlayerData.HAVEUPBIKEATTRIBUTE)? (PlayerPrefs.GetInt(PlayerData.HAVEUPBIKEATTRIBUTE) == 1? true : false ) : false);}
		set{ PlayerPrefs.SetInt(PlayerData.HAVEUPBIKEATTRIBUTE, value? 1 : 0); }
	}

	/// <summary>
	/// PlayerPrefs flag with a default of false.
	/// </summary>
	public bool guideOverTake{
		get{ return (PlayerPrefs.HasKey(PlayerData.GUIDEOVERTAKE)? (PlayerPrefs.GetInt(PlayerData.GUIDEOVERTAKE) == 1? true : false ) : false);}
		set{ PlayerPrefs.SetInt(PlayerData.GUIDEOVERTAKE, value? 1 : 0); }
	}

	/// <summary>
	/// Plain PlayerPrefs int with a default of 0.
	/// </summary>
	public int continuousPassLevelCount{ 
		get{ return (PlayerPrefs.HasKey(PlayerData.CONTINUOUS_PASS_LEVEL_KEY)? (PlayerPrefs.GetInt(PlayerData.CONTINUOUS_PASS_LEVEL_KEY)) : 0);}
		set{ PlayerPrefs.SetInt(PlayerData.CONTINUOUS_PASS_LEVEL_KEY, value); }
	}

	/// <summary>
	/// Defaults to true until the flag is first written.
	/// </summary>
	public bool canRate{
		get{ return (PlayerPrefs.HasKey(PlayerData.CAN_RATE_KEY)? (PlayerPrefs.GetInt(PlayerData.CAN_RATE_KEY) == 1? true : false ) : true);}
		set{ PlayerPrefs.SetInt(PlayerData.CAN_RATE_KEY, value? 1 : 0);}
	}

	/// <summary>
	/// Plain PlayerPrefs int with a default of 0.
	/// </summary>
	public int comboWinCount{ 
		get{ return (PlayerPrefs.HasKey(PlayerData.COMBO_WIN_COUNT_KEY)? (PlayerPrefs.GetInt(PlayerData.COMBO_WIN_COUNT_KEY)) : 0);}
		set{ PlayerPrefs.SetInt(PlayerData.COMBO_WIN_COUNT_KEY, value); }
	}

	/// <summary>
	/// This marker and the two below it are true once the key exists at all. The setter always
	/// stores 1 whatever value is assigned, so assigning false also turns the marker on, and
	/// nothing here clears it.
	/// </summary>
	public bool firstInterst{
		get{ return PlayerPrefs.HasKey (PlayerData.FIRST_INTERSTITIAL_KEY)? true : false; }
		set{ PlayerPrefs.SetInt (PlayerData.FIRST_INTERSTITIAL_KEY, 1); }
	}

	public bool trackLevelFirst{
		get{ return PlayerPrefs.HasKey (PlayerData.TRACK_LEVEL_FIRST_KEY)? true : false; }
		set{ PlayerPrefs.SetInt (PlayerData.TRACK_LEVEL_FIRST_KEY, 1); }
	}

	public bool trackLevelTwice{
		get{ return PlayerPrefs.HasKey (PlayerData.TRACK_LEVEL_TWICE_KEY)? true : false; }
		set{ PlayerPrefs.SetInt (PlayerData.TRACK_LEVEL_TWICE_KEY, 1); }
	}

	/// <summary>
	/// A per-id counter. The first call stores 1, each later call adds 1, and the method returns
	/// the new count. For example, iapID 7 uses key "Succ_IapID_7": calls return 1, then 2, then 3.
	/// </summary>
	public int ADDPaySuccessCountWithIapID(int iapID){
		string key = PAYSUCCESS + iapID;
		if(PlayerPrefs.HasKey(key)){
			PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + 1);
		}
		else{
			PlayerPrefs.SetInt(key, 1);
		}
		return PlayerPrefs.GetInt(key);
	}

	/// <summary>
	/// Same counting as the success counter, under the "Fail_IapID_" prefix.
	/// </summary>
	public int ADDPayFailedCountWithIapID(int iapID){
		string key = PAYFAIL + iapID;
		if(PlayerPrefs.HasKey(key)){
			PlayerPrefs.SetInt(key, PlayerPrefs.GetInt(key) + 1);
		}
		else{
			PlayerPrefs.SetInt(key, 1);
		}
		return PlayerPrefs.GetInt(key);
	}

	/// <summary>
	/// Same counting scheme, under the SYSTEMOPENPACKAGE prefix.
	/// </summary>
	public int ADDSystemOpenPackageCountWithID(int iapID){
		string key=SYSTEMOPENPACKAGE +iapID;
		if (PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetInt(key,PlayerPrefs.GetInt(key)+1);
		}else {
			PlayerPrefs.SetInt(key,1);
		}
		return PlayerPrefs.GetInt (key);
	}

	/// <summary>
	/// Same counting scheme, under the PLAYEROPENPACKAGE prefix.
	/// </summary>
	public int ADDPlayerOpenPackageCountWithID(int iapID){
		string key=PLAYEROPENPACKAGE  +iapID;
		if (PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetInt(key,PlayerPrefs.GetInt(key)+1);
		}else {
			PlayerPrefs.SetInt(key,1);
		}
		return PlayerPrefs.GetInt (key);
	}

	/// <summary>
	/// Same counting scheme, under the PLAYERCLOSEPACKAGE prefix.
	/// </summary>
	public int  ADDPlayerClosePackageCountWithID(int iapID){
		string key=PLAYERCLOSEPACKAGE  +iapID;
		if (PlayerPrefs.HasKey(key)) {
			PlayerPrefs.SetInt(key,PlayerPrefs.GetInt(key)+1);
		}else {
			PlayerPrefs.SetInt(key,1);
		}
		return PlayerPrefs.GetInt (key);
	}


	/// <summary>
	/// A mark already present returns at once without saving. A new mark is added, and the whole
	/// save.dat is rewritten through Save.
	/// </summary>
	public void UnlockSpecilMark(int mark){
		if(_unlockSpecilMark.Contains(mark)){
			return;
		}
		_unlockSpecilMark.Add (mark);
		Save ();
	}

	/// <summary>
	/// Membership test on the in-memory list. It reflects disk only after Load has run.
	/// </summary>
	public bool IsUnlockSpecilMark(int mark){
		return _unlockSpecilMark.Contains(mark);
	}

	/// <summary>
	/// Same pattern as UnlockSpecilMark: a duplicate group returns early, and a new group triggers
	/// a full Save.
	/// </summary>
	public void UnlockLevel(int groupId){
		if(_unlockLevel.Contains(groupId)){
			return;
		}
		_unlockLevel.Add (groupId);
		Save ();
	}

	public bool IsUnlock(int groupId){
		return _unlockLevel.Contains (groupId);
	}

	/// <summary>
	/// Returns the largest unlocked group id, with a floor of 1. For example, {1, 4, 2} gives 4,
	/// and an empty list gives 1. Buy reports this value as CurLevel.
	/// </summary>
	public int GetLastUnlockLevel(){
		int unlockLevel = 1;
		foreach (var item in this._unlockLevel) {
			if(item > unlockLevel){
				unlockLevel = item;
			}
		}
		return unlockLevel;
	}

	/// <summary>
	/// Writes four sections in a fixed order: level groups, vehicles, glove ids, then special
	/// marks. Each section is a count followed by its entries. Load reads them back in exactly this
	/// order, so adding or reordering a section means changing both methods and the saveBuildCode
	/// check.
	/// </summary>
	public void Save(){
		// The build code goes to PlayerPrefs before the file is written. On the next Load it marks
		// the file as one that includes the special-mark section.
		this.saveBuildCode = BUILD_CODE;
		string path = Application.persistentDataPath + "/save.dat";
		FileStream fs = new FileStream(path, FileMode.OpenOrCreate);
		BinaryWriter bw = new BinaryWriter(fs);
		bw.Write(_unlockLevel.Count);
		for(int i = 0; i < _unlockLevel.Count; i++){
			// Besides writing, this loop leaves curUnlockLevelGroup equal to the last group in the
			// list.
			this.curUnlockLevelGroup = _unlockLevel[i];
			bw.Write(_unlockLevel[i]);
		}
		
		bw.Write(_boughtVehicles.Count);
		for(int i = 0; i < _boughtVehicles.Count; i++){
			// Each vehicle writes its own record. VehicleInfo.Load must consume exactly the bytes
			// that VehicleInfo.Save produces, or every later section is read out of step.
			_boughtVehicles[i].Save(bw);
		}
		bw.Write (_boughtGloves.Count);
		for(int i = 0; i < _boughtGloves.Count; i++){
			// Only glove ids are stored. Load turns them back into configs through GloveManager.
			bw.Write(_boughtGloves[i].id);
		}

		// The final section. Load reads it only when saveBuildCode is 3 or more.
		bw.Write(_unlockSpecilMark.Count);
		for(int i = 0; i < _unlockSpecilMark.Count; i++){
			this.curUnlockSpecilMark = this._unlockSpecilMark[i];
			bw.Write(_unlockSpecilMark[i]);
		}
		fs.Flush();
		fs.Close();
	}

	/// <summary>
	/// When save.dat exists, clears the four lists and refills them in the same order Save wrote
	/// them. When it does not exist, the lists keep what they already hold, plus level group 1 and
	/// special mark 11.
	/// </summary>
	public void Load(){
		string path = Application.persistentDataPath + "/save.dat";
		if(File.Exists(path)){
			// Clearing first lets Load run more than once without duplicating entries. It also
			// drops the glove the instance getter added, unless the file lists that glove.
			_unlockLevel.Clear();
			_unlockSpecilMark.Clear();
			_boughtVehicles.Clear();
			_boughtGloves.Clear();
			FileStream fs = new FileStream(path, FileMode.OpenOrCreate);
			BinaryReader br = new BinaryReader(fs);
			int unlockLevelCount = br.ReadInt32();
			for(int i = 0; i < unlockLevelCount; i++){
				this.curUnlockLevelGroup = br.ReadInt32();
				_unlockLevel.Add(this.curUnlockLevelGroup);
			}

			int vehicleCount = br.ReadInt32();
			for(int i = 0; i < vehicleCount; i++){
				_boughtVehicles.Add(VehicleInfo.Load(br));
			}

			int gloveCount = br.ReadInt32();
			for(int i = 0; i < gloveCount; i++){
				int id = br.ReadInt32();
				// Each stored id is looked up in GloveManager, and whatever that returns is added
				// to the list.
				_boughtGloves.Add(GloveManager.instance.GetGloveInfo(id));
			}
			// The choice depends on saveBuildCode from PlayerPrefs, not on anything inside the
			// file. A stored code of 0 or 2 skips the section and seeds mark 11; Save stores 4, so
			// later loads read the section.
			if(saveBuildCode >= 3){

				int unlockSpecilMarkCount = br.ReadInt32();
				for(int i = 0; i < unlockSpecilMarkCount; i++){
					this.curUnlockSpecilMark = br.ReadInt32();
					_unlockSpecilMark.Add(this.curUnlockSpecilMark);
				}

			}else{
				_unlockSpecilMark.Add (11);
			}
			fs.Close();
		}
		else{
			// A fresh player starts with level group 1 and special mark 11 unlocked, and no
			// vehicles.
			_unlockLevel.Add (1);
			_unlockSpecilMark.Add (11);
		}
	}
}
