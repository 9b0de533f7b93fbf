using UnityEngine;
using System.Collections.Generic;

public class PlayerExpInfo {
	public int level;
	/// <summary>Total experience needed to reach this level.</summary>
	public int exp;
	public int gold;
	public int diamond;
}

public class PlayerExpManager {
	private static PlayerExpManager _instance;
	private List<PlayerExpInfo> _expInfos;

	public static PlayerExpManager instance{
		get{
			if(_instance == null){
				_instance = new PlayerExpManager();
				_instance._expInfos = Utils.LoadXML<PlayerExpInfo>("Cfg/PlayerExp");
			}
			return _instance;
		}
	}

	/// <summary>
	/// The highest level whose experience the player has reached, 1 at least.
	/// </summary>
	public int GetPlayerLever(){
		int exp = PlayerData.instance.playerExp;
		int level = 1;
		for(int i = 0; i < _expInfos.Count; i++){
			if(_expInfos[i].exp <= exp && _expInfos[i].level > level){
				level = _expInfos[i].level;
			}
		}
		return level;
	}

	/// <summary>
	/// Progress inside the current level, 0..1; 1 at the top level.
	/// </summary>
	public float GetPlayerSliderValue(){
		int level = GetPlayerLever();
		PlayerExpInfo cur = GetPlayerExpInfoWithLevel(level);
		PlayerExpInfo next = GetPlayerExpInfoWithLevel(level + 1);
		if(next == null){
			return 1f;
		}
		int start = cur == null ? 0 : cur.exp;
		return Mathf.Clamp01((float)(PlayerData.instance.playerExp - start) / (next.exp - start));
	}

	public PlayerExpInfo GetPlayerExpInfoWithLevel(int level){
		for(int i = 0; i < _expInfos.Count; i++){
			if(_expInfos[i].level == level){
				return _expInfos[i];
			}
		}
		return null;
	}
}
