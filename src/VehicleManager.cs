using System.Collections.Generic;
using System.IO;
using UnityEngine;

public enum VehicleAttr {
	Speed,
	Acceleration,
	Handling
}

/// <summary>
/// A bike of Cfg/Vehicle. The attribute arrays are speed, acceleration, handling; an attribute
/// goes from startAttr at level 0 to maxAttr at level maxLevelAttr.
/// </summary>
public class VehicleCfgInfo {
	public int id;
	public string name;
	public int gold;
	/// <summary>Player level needed to buy it.</summary>
	public int level;
	public int life;
	public int[] startAttr;
	public int[] maxAttr;
	public int[] maxLevelAttr;

	public VehicleInfo CreateVehicle(){
		VehicleInfo info = new VehicleInfo();
		info.id = id;
		info.attr = (int[])startAttr.Clone();
		info.cfg = this;
		return info;
	}

	public class SortById : IComparer<VehicleCfgInfo> {
		public int Compare(VehicleCfgInfo a, VehicleCfgInfo b){
			return a.id.CompareTo(b.id);
		}
	}
}

/// <summary>
/// An owned bike with its upgrade levels and current attributes.
/// </summary>
public class VehicleInfo {
	public int id;
	public int[] attrLevel = new int[3];
	public int[] attr = new int[3];
	public VehicleCfgInfo cfg;

	public void Save(BinaryWriter bw){
		bw.Write(id);
		for(int i = 0; i < 3; i++){
			bw.Write(attrLevel[i]);
		}
		for(int i = 0; i < 3; i++){
			bw.Write(attr[i]);
		}
	}

	public static VehicleInfo Load(BinaryReader br){
		VehicleInfo info = new VehicleInfo();
		info.id = br.ReadInt32();
		for(int i = 0; i < 3; i++){
			info.attrLevel[i] = br.ReadInt32();
		}
		for(int i = 0; i < 3; i++){
			info.attr[i] = br.ReadInt32();
		}
		info.cfg = VehicleManager.instance.GetVehicleInfo(info.id);
		return info;
	}
}

/// <summary>
/// Gold to raise each attribute (speed, acceleration, handling) of a bike to this level.
/// </summary>
public class VehicleLevelUpInfo {
	public int vehicleId;
	public int level;
	public int[] consumeGold;
}

public class VehicleManager {
	private static VehicleManager _instance;
	public List<VehicleCfgInfo> _vehicleInfos;
	private List<VehicleLevelUpInfo> _levelUpInfos;

	public static VehicleManager instance{
		get{
			if(_instance == null){
				_instance = new VehicleManager();
				_instance._vehicleInfos = Utils.LoadXML<VehicleCfgInfo>("Cfg/Vehicle");
				_instance._levelUpInfos = Utils.LoadXML<VehicleLevelUpInfo>("Cfg/VehicleLevelUp");
			}
			return _instance;
		}
	}

	public VehicleCfgInfo GetVehicleInfo(int id){
		for(int i = 0; i < _vehicleInfos.Count; i++){
			if(_vehicleInfos[i].id == id){
				return _vehicleInfos[i];
			}
		}
		return null;
	}

	/// <summary>
	/// Null past the top level.
	/// </summary>
	public VehicleLevelUpInfo GetLevelUpInfo(int vehicleId, int level){
		for(int i = 0; i < _levelUpInfos.Count; i++){
			if(_levelUpInfos[i].vehicleId == vehicleId && _levelUpInfos[i].level == level){
				return _levelUpInfos[i];
			}
		}
		return null;
	}

	/// <summary>
	/// The bike in use has an attribute whose next level the gold covers.
	/// </summary>
	public bool canLevelUpCurVehicle{
		get{
			VehicleInfo vehicle = PlayerData.instance.curVehicle;
			if(vehicle == null){
				return false;
			}
			for(int i = 0; i < 3; i++){
				VehicleLevelUpInfo info = GetLevelUpInfo(vehicle.id, vehicle.attrLevel[i] + 1);
				if(info != null && info.consumeGold[i] <= PlayerData.instance.gold){
					return true;
				}
			}
			return false;
		}
	}

	public bool CanUpGrade(){
		return canLevelUpCurVehicle;
	}

	public bool CanBuyGlove(){
		foreach(GloveCfgInfo glove in GloveManager.instance._gloveInfos){
			if(PlayerData.instance.GetBoughtGlove(glove.id) == null && glove.price <= PlayerData.instance.gold){
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// The highest-id bike the player level allows; null when none.
	/// </summary>
	public VehicleCfgInfo GetVehicleInfoWithPlayerExp(){
		int playerLevel = PlayerExpManager.instance.GetPlayerLever();
		VehicleCfgInfo best = null;
		foreach(VehicleCfgInfo cfg in _vehicleInfos){
			if(cfg.level <= playerLevel && (best == null || cfg.id > best.id)){
				best = cfg;
			}
		}
		return best;
	}

	/// <summary>
	/// The highest owned bike id; 0 when none.
	/// </summary>
	public int GetBestBikeOfBoughtID(){
		int best = 0;
		foreach(VehicleCfgInfo cfg in _vehicleInfos){
			if(cfg.id > best && PlayerData.instance.GetBoughtVehicle(cfg.id) != null){
				best = cfg.id;
			}
		}
		return best;
	}

	/// <summary>
	/// The bike offered for a free trial (the one after the best owned); null when none.
	/// </summary>
	public VehicleCfgInfo GetFreeVehicleInfo(){
		int id;
		return PlayerData.instance.TryGetTryUseVehicleId(out id) ? GetVehicleInfo(id) : null;
	}

	/// <summary>
	/// The gold package is worth showing: the bike after the best owned one costs more than the gold.
	/// </summary>
	public bool IsShowGlodPackage(){
		VehicleCfgInfo next = GetVehicleInfo(GetBestBikeOfBoughtID() + 1);
		return next != null && next.gold > PlayerData.instance.gold;
	}

	public float GetMaxAttributeFromALL(int attr){
		float max = 0f;
		foreach(VehicleCfgInfo cfg in _vehicleInfos){
			max = Mathf.Max(max, cfg.maxAttr[attr]);
		}
		return max;
	}

	/// <summary>
	/// The garage's preview of a bike: a blank model object, kept as the current preview.
	/// </summary>
	public GameObject LoadPreviewModel(VehicleCfgInfo cfg, Vector3 angle){
		GameObject motor = new GameObject("Motor" + cfg.id);
		motor.transform.localEulerAngles = angle;
		PlayerData.instance.curPreviewMotor = motor;
		return motor;
	}
}
