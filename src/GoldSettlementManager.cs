using System.Collections.Generic;

/// <summary>
/// A gold reward rate of the level results, in file order: distance, overtake, high speed,
/// opposite direction.
/// </summary>
public class GoldSettlementInfo {
	public int id;
	public string name;
	public float coefficient;
}

public class GoldSettlementManager {
	private static GoldSettlementManager _instance;
	public List<GoldSettlementInfo> _goldSettlementInfoList;

	public static GoldSettlementManager instance{
		get{
			if(_instance == null){
				_instance = new GoldSettlementManager();
				_instance._goldSettlementInfoList = Utils.LoadXML<GoldSettlementInfo>("Cfg/GoldSettlement");
			}
			return _instance;
		}
	}
}
