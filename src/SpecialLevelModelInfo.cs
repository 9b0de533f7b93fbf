/// <summary>
/// A special mode or multiplayer room of Cfg/SpecialLevelModel, unlocked by mark for gold from a
/// player level.
/// </summary>
public class SpecialLevelModelInfo : LevelInfo {
	public int mark;
	public int level;
	public int gold;
	public string name;
	public GameMode mode;
}
