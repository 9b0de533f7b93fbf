using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// One day of the seven-day prize. Ids 3 and 7 give a bike: gold then holds the bike id.
/// </summary>
public class DailyPrizeItem {
	public int id;
	public string title;
	public int gold;
	public int diamond;
}

public class DailyPrizeManager {
	private static DailyPrizeManager _instance;
	public List<DailyPrizeItem> dailyPrizeList;
	public System.Action onGetPrize;

	public static DailyPrizeManager instance{
		get{
			if(_instance == null){
				_instance = new DailyPrizeManager();
				_instance.dailyPrizeList = Utils.LoadXML<DailyPrizeItem>("Cfg/DailyPrize");
			}
			return _instance;
		}
	}

	public DailyPrizeItem GetItemWithID(int id){
		for(int i = 0; i < dailyPrizeList.Count; i++){
			if(dailyPrizeList[i].id == id){
				return dailyPrizeList[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Local calendar days since the last take; -1 when nothing was ever taken.
	/// </summary>
	private int DaysSinceLastTake(){
		if(!PlayerPrefs.HasKey(PlayerData.LAST_TAKE_DAILY_TIME_KEY)){
			return -1;
		}
		return (int)(DateTime.Now.Date - PlayerData.instance.lastTakeDailyTime.ToLocalTime().Date).TotalDays;
	}

	/// <summary>
	/// Days taken in the current cycle: a finished cycle or a missed day starts it again.
	/// </summary>
	private int taken{
		get{
			int days = DaysSinceLastTake();
			int count = PlayerData.instance.continueStartDay;
			if(days == 0){
				return count;
			}
			if(days == 1 && count < 7){
				return count;
			}
			return 0;
		}
	}

	/// <summary>
	/// 0 taken, 1 takeable now, 2 a later day.
	/// </summary>
	public int CanTakeDailyPrize(int id){
		int t = taken;
		if(id <= t){
			return 0;
		}
		if(id == t + 1 && DaysSinceLastTake() != 0){
			return 1;
		}
		return 2;
	}

	/// <summary>
	/// 1 when a day can be taken, else 2 when one was taken today, else 0.
	/// </summary>
	public int haveDailyPrize{
		get{
			if(CanTakeDailyPrize(taken + 1) == 1){
				return 1;
			}
			return DaysSinceLastTake() == 0 ? 2 : 0;
		}
	}

	/// <summary>
	/// Records the day as taken; the callers pay the gold or the bike.
	/// </summary>
	public void TakeDailyPrize(int id){
		if(CanTakeDailyPrize(id) != 1){
			return;
		}
		PlayerData.instance.continueStartDay = id;
		PlayerData.instance.lastTakeDailyTime = DateTime.UtcNow;
		onGetPrize?.Invoke();
	}
}
