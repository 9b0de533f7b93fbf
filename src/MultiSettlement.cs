using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Results of a multiplayer race: the outcome and the race's gold, which is paid at once.
/// </summary>
public class MultiSettlement : MonoBehaviour
{
    public Text txtResult;
    public Text txtGold;
    public Text txtDistance;
    public Text txtOvertake;
    public Text txtScore;

    public void ShowContent(bool win, int gold, float distance, float time, int totalOvertake, float totalSpeedtime, float totalOppositeTime, float score)
    {
        txtResult.text = win ? "胜利" : "失败";
        txtGold.text = gold + string.Empty;
        txtDistance.text = Math.Round(distance, 2) + " 千米";
        txtOvertake.text = totalOvertake + string.Empty;
        txtScore.text = (int)score + string.Empty;
        PlayerData.instance.gold += gold;
        PlayerData.instance.totalGold += gold;
        PlayerData.instance.totalGamePlayed++;
    }
}
