using UnityEngine;

/// <summary>
/// 闯关模式 实体模型
/// </summary>
public class LorroFenUmengId
{
    /// <summary>
    /// 单向模式
    /// </summary>
    public const string Level_1 = "单向模式";

    /// <summary>
    /// 双向模式
    /// </summary>
    public const string Level_2 = "双向模式";

    /// <summary>
    ///计时模式
    /// </summary>
    public const string Level_3 = "计时模式";

    /// <summary>
    /// 爆炸模式
    /// </summary>
    public const string Level_4 = "爆炸模式";

    #region 获取友盟 闯关模式 Id

    /// <summary>
    /// 获取当前模式
    /// </summary>
    public static string CurLevelId
    {
        get
        {
            // Reads the saved mode index; when the key has never been written, the default 0 makes
            // the label one-way mode.
            switch (PlayerPrefs.GetInt("SelectedModeIndex", 0))
            {
                case 0: return Level_1;
                case 1: return Level_2;
                case 2: return Level_3;
                // Any index other than 0, 1 or 2, including negatives, reports as explosion mode.
                default: return Level_4;
            }
        }
    }
    #endregion
}
