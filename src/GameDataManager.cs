/*
 * Each counter is a PlayerPrefs int that is refilled when the stored date string is not today's
 * local date. Every read goes through Count, which runs that check first. Each Refresh method
 * takes one use off the counter and never lets it go below zero.
 */
using System;
using UnityEngine;

/// <summary>
/// Daily counts kept in PlayerPrefs, all set back to their daily amounts when the local calendar
/// day changes.
/// </summary>
public static class GameDataManager {
	private const string DAY_KEY = "GameDataDay";
	private const string FREE_REWARD_KEY = "FreeRewardCount";
	private const string FREE_REWARD_STORE_KEY = "FreeRewardCountForStore";
	private const string FREE_DOLLARS_STORE_KEY = "FreeDollarsCountForStore";
	private const string DRAW_KEY = "DrawCount";
	// GaragePanel reads this key directly.
	private const string TRY_USE_CAR_KEY = "TryUseCarCount";

	public static void CheckNewDay(){
		string today = DateTime.Now.ToString("yyyyMMdd");
		// The day is compared as a local yyyyMMdd string, so any change of the date, even
		// backwards, refills every counter at once.
		if(PlayerPrefs.GetString(DAY_KEY, string.Empty) != today){
			PlayerPrefs.SetString(DAY_KEY, today);
			PlayerPrefs.SetInt(FREE_REWARD_KEY, 5);
			PlayerPrefs.SetInt(FREE_REWARD_STORE_KEY, 5);
			PlayerPrefs.SetInt(FREE_DOLLARS_STORE_KEY, 5);
			PlayerPrefs.SetInt(DRAW_KEY, 3);
			PlayerPrefs.SetInt(TRY_USE_CAR_KEY, 1);
		}
	}

	private static int Count(string key){
		CheckNewDay();
		return PlayerPrefs.GetInt(key, 0);
	}

	private static void Use(string key){
		// Count checks the day first, so the first use on a new day spends from the fresh amount:
		// a draw count left at 0 yesterday becomes 3, then 2.
		PlayerPrefs.SetInt(key, Mathf.Max(0, Count(key) - 1));
	}

	public static int IsHaveFreeRewardCount(){ return Count(FREE_REWARD_KEY); }
	public static void RefreshFreeRewardCount(){ Use(FREE_REWARD_KEY); }

	public static int IsHaveFreeRewardCountForStore(){ return Count(FREE_REWARD_STORE_KEY); }
	public static void RefreshFreeRewardCountForStore(){ Use(FREE_REWARD_STORE_KEY); }

	public static int IsHaveFreeDollarsCountForStore(){ return Count(FREE_DOLLARS_STORE_KEY); }
	public static void RefreshFreeDollarsCountForStore(){ Use(FREE_DOLLARS_STORE_KEY); }

	public static int IsHaveDrawCount(){ return Count(DRAW_KEY); }
	public static void RefreshDrawCount(){ Use(DRAW_KEY); }

	public static void RefreshTryUseCarCount(){ Use(TRY_USE_CAR_KEY); }
}
