// The save: encrypted round trip, backup recovery at start, deletion, and the daily reset.
using System.IO;
using UnityEngine;
using Xunit;

public class SaveTests
{
    [Fact]
    public void EncryptedSaveKeepsPlayerWingsAndUnlockData()
    {
        // GameRun.Fresh runs before the save is built by hand, so nothing from an earlier test's
        // player can leak into this round trip.
        GameRun.Fresh();
        PlayerData playerData = new PlayerData(true);
        playerData.GetPlayerInfo().name = "存档";
        playerData.GetWingsData().hp = 3;
        playerData.GetUnlockLevelInfo().AltarUnlockLevel = 302;
        playerData.RepackData();
        string path = Path.Combine(Application.persistentDataPath, "round.data");
        DataStoreProcessor.SharedInstance.Save(playerData, path, true);
        // The name must not appear as plain text in the written file, so this checks that the save
        // is stored encrypted and not just written.
        Assert.DoesNotContain("存档", File.ReadAllText(path));

        PlayerData back = DataStoreProcessor.SharedInstance.Load<PlayerData>(path, true);
        Assert.Equal("存档", back.GetPlayerInfo().name);
        // The test never sets bag_capacity or TempleUnlockLevel, so the expected 35 and 101 are
        // the values a PlayerData(true) carries through Save and Load.
        Assert.Equal(35, back.GetPlayerInfo().bag_capacity);
        Assert.Equal(3, back.GetWingsData().hp);
        Assert.Equal(302, back.GetUnlockLevelInfo().AltarUnlockLevel);
        Assert.Equal(101, back.GetUnlockLevelInfo().TempleUnlockLevel);
    }

    [Fact]
    public void CorruptSaveIsRestoredFromTheBackupAtStart()
    {
        GameRun.NewPlayer("备份");
        // The backup is written first. Then every file without BeiFen in its name is overwritten,
        // so only the backup stays readable and the main save loads as null.
        GameRun.Edit(p => DataManager.Instance.SaveBeiFenJsonData(p));
        string folder = Application.persistentDataPath;
        foreach (string file in Directory.GetFiles(folder))
        {
            if (!file.Contains("BeiFen"))
            {
                File.WriteAllText(file, "broken");
            }
        }
        Assert.Null(DataManager.Instance.LoadJonDataWithOutCheck());

        // Reset and Launch start the engine again on the same folder. Reaching the main scene with
        // the backup's name shows that the start brought the backup back.
        EngineLoop.Reset();
        GameRun.Launch();
        Assert.NotNull(GameObject.Find("MainSceneUIRoot"));
        Assert.Equal("备份", DataManager.Instance.LoadJonDataWithOutCheck().GetPlayerInfo().name);
    }

    [Fact]
    public void DeletedSaveSendsTheNextStartToCreation()
    {
        GameRun.NewPlayer();
        DataManager.Instance.DeleteAllJsonData();
        EngineLoop.Reset();
        GameRun.Launch();
        Assert.NotNull(GameObject.Find("CreatePlayerView"));
        Assert.Null(GameObject.Find("MainSceneUIRoot"));
    }

    [Fact]
    public void DailyResetRefillsWhatBattlesAndPurchasesSpend()
    {
        GameRun.Fresh();
        PlayerData playerData = new PlayerData(true);
        DailyData daily = playerData.GetDailyData();
        daily.remain_play_time = 5;
        daily.coin = 0;
        daily.book = 0;
        daily.temple_time = 0;
        daily.up = 0;
        // One battle step from 5 remaining must leave exactly 0.
        DailyDataManager.Instance.DecreasePlayerRemainTimeInBattle(playerData);
        Assert.Equal(0, daily.remain_play_time);

        DailyDataManager.Instance.ResetTimes(playerData);
        // ResetTimes must refill every counter zeroed above: play time to MaxAttackTime, up to 1,
        // common_time to the VIP-0 value, and coin, book and temple_time to something above 0.
        Assert.Equal(DailyDataManager.Instance.MaxAttackTime(), daily.remain_play_time);
        Assert.True(daily.coin > 0 && daily.book > 0 && daily.temple_time > 0);
        Assert.Equal(1, daily.up);
        Assert.Equal(PlayerInfoManager.Instance.GetVipDailyCommonTime(0), daily.common_time);
    }
}
