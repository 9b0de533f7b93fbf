using System.Collections.Generic;

/// <summary>
/// Ids of Cfg/Language texts the settlement screen shows.
/// </summary>
public enum LanguageId {
	UPGRADELog = 102,
	FIRSTPASSNEWBIKE = 103,
	UNLOCKBRANDNEWBIKENOW = 104,
	YUNBUTRYITOUT = 105,
	FIRSTPASSNEWBIKE2 = 106,
	YUNBUGIVEYOUAFREECAR = 107,
	TAKEIT = 108
}

public class LanguageItem {
	public int id;
	public string text;
}

public class Language {
	private static Language _instance;
	private Dictionary<int, string> _texts = new Dictionary<int, string>();

	public static Language instance{
		get{
			if(_instance == null){
				_instance = new Language();
				foreach(LanguageItem item in Utils.LoadXML<LanguageItem>("Cfg/Language")){
					_instance._texts[item.id] = item.text;
				}
			}
			return _instance;
		}
	}

	/// <summary>
	/// string.Empty when the id is not in the file.
	/// </summary>
	public string GetText(int id){
		string text;
		return _texts.TryGetValue(id, out text) ? text : string.Empty;
	}
}
