/*
 * Boots the game for a new player and checks the main menu it lands on. It then saves a player's
 * unlocks and reloads them into a separate PlayerData to check that the save file keeps them.
 */
using UnityEngine;
using Xunit;

public class BootTests : GameTest
{
    [Fact]
    public void NewPlayerBootsToTheMainMenu()
    {
        Boot();
        MainPanel main = MainPanel.instance;
        Assert.Equal("1000", main.txtCoin.text);
        Assert.Equal("0", main.txtDiamond.text);
        Assert.Equal("等级:1", main.txtPlayerLevel.text);
        Assert.Equal("StartGarage", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Same(main, UIManager.instance.mainPanel);
    }

    [Fact]
    public void SaveFileKeepsLevelsBikesGlovesAndMarks()
    {
        Boot();
        PlayerData data = PlayerData.instance;
        data.UnlockLevel(2);
        data.UnlockLevel(3);
        VehicleInfo bike = data.Buy(VehicleManager.instance.GetVehicleInfo(4));
        bike.attrLevel[1] = 2;
        bike.attr[1] = 33;
        data.BuyGlove(GloveManager.instance.GetGloveInfo(3));
        data.UnlockSpecilMark(12);
        data.Save();

        // A new PlayerData rather than the instance, so every value below comes from the file
        // alone.
        PlayerData loaded = new PlayerData();
        loaded.Load();
        Assert.True(loaded.IsUnlock(3));
        Assert.Equal(3, loaded.GetLastUnlockLevel());
        VehicleInfo read = loaded.GetBoughtVehicle(4);
        Assert.Equal(new[] { 0, 2, 0 }, read.attrLevel);
        Assert.Equal(33, read.attr[1]);
        Assert.Same(VehicleManager.instance.GetVehicleInfo(4), read.cfg);
        Assert.NotNull(loaded.GetBoughtGlove(3));
        // Glove 1 and mark 11 were not bought in this test, yet the loaded player has them as
        // well.
        Assert.NotNull(loaded.GetBoughtGlove(1));
        Assert.True(loaded.IsUnlockSpecilMark(12));
        Assert.True(loaded.IsUnlockSpecilMark(11));
    }
}
