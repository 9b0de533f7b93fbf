/*
 * Fills a statistics panel once in Start from PlayerData and PlayerExpManager. Counts are shown as
 * plain numbers, distance is rounded to two decimals, and total play time is shown as hours,
 * minutes and seconds.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class UIPlayerDetailPanel : WWindow
{
    public Text txtLevel;
    public Text txtNumOfGamePlayed;
    public Text txtTotalTime;
    public Text txtTotalDis;
    public Text txtMaxSpeed;
    public Text txtAveSpeed;
    public Text txtTotalOvertake;
    public Text txtNumOfCrashes;
    public Text txtNumOfContinue;
    public Text txtTotalGold;
    public Text txtTotalDiamond;

    // Use this for initialization
    void Start()
    {
        txtLevel.text = PlayerExpManager.instance.GetPlayerLever() + "";
        txtNumOfGamePlayed.text = PlayerData.instance.totalGamePlayed + "";
        txtTotalDis.text = Math.Round(PlayerData.instance.totalDistance, 2) + " 千米";
        // totalTime is taken as seconds, and hours are not wrapped at 24, so 90061 s shows "25 :
        // 01 : 01".
        TimeSpan t = new TimeSpan(0, 0, PlayerData.instance.totalTime);

        txtTotalTime.text = string.Format("{0} : {1} : {2}", ((int)t.TotalHours).ToString().PadLeft(2,'0'), t.Minutes.ToString().PadLeft(2, '0'), t.Seconds.ToString().PadLeft(2, '0'));
        txtMaxSpeed.text = PlayerData.instance.maxSpeed  + " 千米/小时";
        // The average is totalDistance divided by totalTime times 2500, rounded to two decimals,
        // and 0 when no time was played; for example, 10 over 5000 gives 5.
        txtAveSpeed.text = (PlayerData.instance.totalTime > 0 ? Math.Round((PlayerData.instance.totalDistance / PlayerData.instance.totalTime) * 2500f, 2) : 0) + " 千米/小时";
        txtTotalOvertake.text = PlayerData.instance.totalOvertake + "";
        txtNumOfCrashes.text = PlayerData.instance.totalCrash + "";
        txtNumOfContinue.text = PlayerData.instance.totalContinues + "";
        txtTotalGold.text = PlayerData.instance.totalGold + "";
        txtTotalDiamond.text = PlayerData.instance.totalDiamond + "";
    }



    public void OnClose()
    {
        // Tells MainPanel first, then plays the click sound and calls OnDestroy.
        MainPanel.instance.ClosePlayerDetailPanel();
        SoundManger.instance.PlayClickSound();
        OnDestroy();
    }
}
