public enum LevelType {
	Normal,
	Gold,
	Endless,
	TimeTrial
}

public enum SceneTime {
	Day,
	Dusk,
	Night
}

/// <summary>
/// One level of Cfg/CommonLevel. needSpeed: the bike speed the level asks for (LevelNode).
/// </summary>
public class LevelInfo {
	public int group;
	public LevelType levelType;
	public int prizeFirst;
	public int cashFirst;
	public int luckyTask;
	public int skipCash;
	public SceneTime sceneTime;
	public int needSpeed;
}
