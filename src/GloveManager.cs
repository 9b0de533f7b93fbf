/*
 * The instance loads Cfg/Glove into _gloveInfos on first access. GetGloveInfo scans that list in
 * file order and returns the first glove with a matching id, or null.
 */
using System.Collections.Generic;

public class GloveCfgInfo {
	public int id;
	public string name;
	public int price;
}

public class GloveManager {
	private static GloveManager _instance;
	public List<GloveCfgInfo> _gloveInfos;

	public static GloveManager instance{
		get{
			if(_instance == null){
				_instance = new GloveManager();
				_instance._gloveInfos = Utils.LoadXML<GloveCfgInfo>("Cfg/Glove");
			}
			return _instance;
		}
	}

	public GloveCfgInfo GetGloveInfo(int id){
		for(int i = 0; i < _gloveInfos.Count; i++){
			if(_gloveInfos[i].id == id){
				return _gloveInfos[i];
			}
		}
		return null;
	}
}
