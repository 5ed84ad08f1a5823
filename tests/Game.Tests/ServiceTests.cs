// Jobs that need a service beside the game, through the main scene's views: sign-in (J54), going
// offline and the return (J8, J7) with the web time replacement; the cloud-save window (J55, J56);
// background play (J9: N8 pause/resume, N2 Android's attack messages); the pick-up filter (J57).
using System;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ServiceTests
{
    /// <summary>
    /// Menu is the path prefix of the menu buttons. Cloud is the cloud window's clone, which exists
    /// only while the window is open.
    /// </summary>
    private const string Menu = "MainSceneUIRoot/Center/MenuView/";
    private const string Cloud = "MainSceneUIRoot/CloudSaveView(Clone)";

    /// <summary>The time replacement, reached through HTTP_PROXY as the game's WWW goes.</summary>
    private static TimeServer Clock()
    {
        TimeServer server = TimeServer.Start(0);
        // The game's web requests go through HTTP_PROXY, so pointing it at this local server
        // supplies web time. Tests wrap the server in using, and after it is disposed the web
        // calls are expected to fail.
        Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + server.Port);
        return server;
    }

    /// <summary>The time replacement answering a chosen Unix time, for a sign-in at a chosen hour.</summary>
    private static TimeServer ClockAt(long seconds)
    {
        // The callback returns milliseconds, so a chosen Unix time of 1000 s is served as 1000000.
        TimeServer server = TimeServer.Start(0, () => seconds * 1000);
        Environment.SetEnvironmentVariable("HTTP_PROXY", "http://127.0.0.1:" + server.Port);
        return server;
    }

    private static int Now()
    {
        // Unix seconds as int, the same unit the save uses for last_sign_in_time and
        // off_line_time.
        return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds();
    }

    private static void Click(string path, int frames = 3)
    {
        GameRun.Click(path);
        // Three frames by default, so the click's coroutines and web replies finish before the
        // asserts read the save.
        EngineLoop.Run(frames);
    }

    private static bool Waiting()
    {
        // WaitingView counts as shown only at alpha 1. Tests check it is hidden again after each
        // web call ends, whether the call succeeded or failed.
        return GameRun.Get<CanvasGroup>("MainSceneUIRoot/Others/WaitingView").alpha == 1;
    }

    /// <summary>Android's attack messages, sent between frames as the phone posts them while the app is away.</summary>
    private static void AndroidAttacks(int count)
    {
        for (int i = 0; i < count; i++)
        {
            // Each SendMessage is one posted attack. No frame runs in between, so the attacks only
            // queue until frames run.
            GameObject.Find("UnityAndroidInfoExchanger").SendMessage("OnAndroidDoAttack");
        }
    }

    [Fact]
    public void SignInRefillsTheDayOncePerDayByWebTime()
    {
        GameRun.NewPlayer();
        GameRun.Edit(p =>
        {
            p.GetPlayerInfo().vip_level = 2;
            p.GetDailyData().remain_play_time = 0;
            p.GetDailyData().sign_in_continued_days = 5;
            // The last sign-in was exactly one day ago with a streak of 5, so a sign-in now counts
            // as the next day and makes the streak 6.
            p.GetDailyData().last_sign_in_time = Now() - 86400;
        });
        Click(Menu + "SignIn");
        // No time server is running yet, so the sign-in fails, no day is counted, and the waiting
        // view is gone.
        Assert.Contains("提示|签到失败，请检查网络", GameRun.Options());
        Assert.False(Waiting());
        Assert.Equal(0, GameRun.Save().days);
        GameRun.CloseOptions();

        using (Clock())
        {
            Click(Menu + "SignIn");
            PlayerData playerData = GameRun.Save();
            // The reward is 25 diamonds plus the VIP-2 bonus. If that bonus were 5, the message
            // and the save would both show 30.
            int diamonds = 25 + PlayerInfoManager.Instance.GetVipDiamondSignInAdd(2);
            Assert.Contains("签到成功|连续签到:6天,您获得了:\n<color=#9F79EE>钻石x" + diamonds + "</color>", GameRun.LastOption());
            Assert.Equal(1, playerData.days);
            Assert.Equal(diamonds, playerData.GetPlayerInfo().diamond);
            Assert.Equal(10, playerData.GetPlayerInfo().vip_point);
            Assert.Equal(6, playerData.GetDailyData().sign_in_continued_days);
            // The refill is 12000 units. The lower bound of 11990 allows for battle frames already
            // run during the click.
            Assert.InRange(playerData.GetDailyData().remain_play_time, 11990, 12000);
            // The array holds, in order, the refilled common, temple, maze, up and down counters.
            Assert.Equal(new[] { 1, 3, 3, 1, 1 }, new[] { playerData.GetDailyData().common_time, playerData.GetDailyData().temple_time,
                playerData.GetDailyData().maze_time, playerData.GetDailyData().up, playerData.GetDailyData().down });
            Assert.True(GameManager.Instance.IsCanPlay);
            Assert.False(Waiting());
            GameRun.CloseOptions();

            // A second sign-in on the same day is refused, and days stays at 1.
            Click(Menu + "SignIn");
            Assert.Equal("签到失败|您今日已签过到", GameRun.LastOption());
            Assert.Equal(1, GameRun.Save().days);
            GameRun.CloseOptions();

            // A day missed starts the streak again.
            GameRun.Edit(p => p.GetDailyData().last_sign_in_time -= 2 * 86400);
            Click(Menu + "SignIn");
            Assert.StartsWith("签到成功|连续签到:1天", GameRun.LastOption());
            Assert.Equal(1, GameRun.Save().GetDailyData().sign_in_continued_days);
            GameRun.CloseOptions();

            // At the top VIP rank the vip points are paid as the diamonds shown.
            GameRun.Edit(p => { p.GetPlayerInfo().vip_level = 5; p.GetPlayerInfo().diamond = 0; p.GetDailyData().last_sign_in_time -= 86400; });
            Click(Menu + "SignIn");
            Assert.Equal("签到成功|连续签到:2天,您获得了:\n<color=#9F79EE>钻石x" + GameRun.Save().GetPlayerInfo().diamond + "</color>", GameRun.LastOption());
        }
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void SignInSoonAfterYesterdaysWithTheDayPlayedIsVoidedThenTheNextDayCounts()
    {
        GameRun.NewPlayer();
        // Midnight of a day at UTC+8. The sign-ins below are placed 300 s to either side of it.
        long midnight = new DateTimeOffset(2026, 3, 2, 0, 0, 0, TimeSpan.FromHours(8)).ToUnixTimeSeconds();
        // Yesterday's sign-in ten minutes ago, and the whole day's 1200 s of fighting used since.
        GameRun.Edit(p =>
        {
            p.GetDailyData().last_sign_in_time = (int)midnight - 300;
            p.GetDailyData().remain_play_time = 0;
            p.GetDailyData().sign_in_continued_days = 3;
        });
        // The web time is ten minutes past midnight, so this sign-in falls on a new day only ten
        // minutes after the last one, with the day's play already used up.
        using (ClockAt(midnight + 300))
        {
            Click(Menu + "SignIn");
        }
        // The voided sign-in still sets speed_up, counts the day and stores the attempt's time. It
        // keeps the streak at 3, gives no play time and gives no diamonds.
        Assert.Contains("签到失败|发现你是加速玩家，因此本次签到无效", GameRun.Options());
        PlayerData playerData = GameRun.Save();
        Assert.True(playerData.GetPlayerInfo().speed_up);
        Assert.Equal(1, playerData.days);
        Assert.Equal(midnight + 300, playerData.GetDailyData().last_sign_in_time);
        Assert.Equal(3, playerData.GetDailyData().sign_in_continued_days);
        Assert.Equal(0, playerData.GetDailyData().remain_play_time);
        Assert.Equal(0, playerData.GetPlayerInfo().diamond);
        GameRun.CloseOptions();

        // Exactly one day after the voided attempt, the sign-in counts again: the streak rises
        // from 3 to 4 and speed_up is cleared.
        using (ClockAt(midnight + 86400 + 300))
        {
            Click(Menu + "SignIn");
        }
        Assert.StartsWith("签到成功|连续签到:4天", GameRun.LastOption());
        Assert.False(GameRun.Save().GetPlayerInfo().speed_up);
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void UploadIsForVip3OnceADayAndShowsTheId()
    {
        GameRun.NewPlayer();
        // up is 1, so the only thing blocking the first attempt is the VIP level below 3.
        GameRun.Edit(p => p.GetDailyData().up = 1);
        Click(Menu + "CloudData");
        Assert.Equal("提示|只有<color=#9F79EE>VIP3</color>以上可以使用该功能", GameRun.LastOption());
        Assert.Null(GameObject.Find(Cloud));
        GameRun.CloseOptions();

        GameRun.Edit(p => p.GetPlayerInfo().vip_level = 3);
        Click(Menu + "CloudData");
        // The upload handler is sent by name on the open window rather than clicked.
        GameRun.Send(Cloud, "OnUpLoadButtonClicked");
        EngineLoop.Run(3);
        PlayerData playerData = GameRun.Save();
        Assert.False(string.IsNullOrEmpty(playerData.cloudDataId));
        Assert.Equal("上传成功|上传成功,ID为：<color=#FF50FF>" + playerData.cloudDataId + "</color>请牢记这个ID，取回存档时需要此ID", GameRun.LastOption());
        // A successful upload uses the day's upload, closes the window and stores a non-empty
        // cloudDataId. A second upload the same day is refused.
        Assert.Equal(0, playerData.GetDailyData().up);
        Assert.Null(GameObject.Find(Cloud));
        Assert.False(Waiting());
        GameRun.CloseOptions();

        Click(Menu + "CloudData");
        GameRun.Send(Cloud, "OnUpLoadButtonClicked");
        Assert.Equal("提示|今天不能再上传了", GameRun.LastOption());
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void DownloadByIdOverwritesTheSaveQuitsAndTheNextStartLoadsIt()
    {
        GameRun.NewPlayer();
        GameRun.Edit(p =>
        {
            p.GetPlayerInfo().vip_level = 3;
            p.GetPlayerInfo().coin = 777;
            p.GetDailyData().up = 1;
            p.GetDailyData().down = 1;
            // The cloud copy is uploaded with yesterday's sign-in time and 777 coins.
            p.GetDailyData().last_sign_in_time = Now() - 86400;
        });
        Click(Menu + "CloudData");
        GameRun.Send(Cloud, "OnUpLoadButtonClicked");
        EngineLoop.Run(3);
        string id = GameRun.Save().cloudDataId;
        GameRun.CloseOptions();
        // The next day's sign-in on this phone; the cloud copy keeps yesterday's.
        GameRun.Edit(p => { p.GetPlayerInfo().coin = 5; p.GetDailyData().last_sign_in_time = Now(); });

        // Any ID other than the uploaded one fails: the app does not quit and the local 5 coins
        // stay. The second pass uses the uploaded ID.
        foreach (string objId in new[] { "0000000000", id })
        {
            Click(Menu + "CloudData");
            GameRun.Send(Cloud, "OnDownLoadButtonClicked");
            Assert.Equal("输入ID", GameRun.Text("MainSceneUIRoot/InputWindow(Clone)/Window/Header/WindowText"));
            GameRun.Get<InputField>("MainSceneUIRoot/InputWindow(Clone)/Window/Content/NameInput").text = objId;
            GameRun.Send("MainSceneUIRoot/InputWindow(Clone)", "OnConfirmButtonClick");
            EngineLoop.Run(3);
            Assert.False(Waiting());
            if (objId != id)
            {
                Assert.Equal("提示|下载失败，请确定ID输入正确，且网络通常", GameRun.LastOption());
                Assert.False(Application.QuitRequested);
                Assert.Equal(5, GameRun.Save().GetPlayerInfo().coin);
                GameRun.CloseOptions();
            }
        }
        // After a good download the app asks to quit, play stops, and the save holds the cloud
        // copy's 777 coins and its ID, with the day's download used.
        Assert.True(Application.QuitRequested);
        Assert.False(GameManager.Instance.IsCanPlay);
        PlayerData playerData = GameRun.Save();
        Assert.Equal(777, playerData.GetPlayerInfo().coin);
        Assert.Equal(id, playerData.cloudDataId);
        Assert.Equal(0, playerData.GetDailyData().down);

        // On the next start the top bar shows the downloaded coins. Sign-in is still refused as
        // already done today, although the downloaded copy carried yesterday's time.
        GameRun.Launch();
        Assert.Equal("777", GameRun.Text("MainSceneUIRoot/Top/CoinInfo/Coin"));
        using (Clock())
        {
            Click(Menu + "SignIn");
        }
        Assert.Equal("签到失败|您今日已签过到", GameRun.LastOption());
        GameRun.CloseOptions();
        Click(Menu + "CloudData");
        GameRun.Send(Cloud, "OnDownLoadButtonClicked");
        Assert.Equal("提示|今天不能再下载了", GameRun.LastOption());
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void GoingOfflineStoresTheTimeAndQuitsAndTheReturnPaysTheTimeAway()
    {
        GameRun.NewPlayer();
        int start = Now();
        using (Clock())
        {
            Click(Menu + "Offline");
            Assert.True(Application.QuitRequested);
            // With web time, going offline stores a time within the last 5 s and asks to quit.
            Assert.InRange(GameRun.Save().GetDailyData().off_line_time, Now() - 5, Now());

            // Ten minutes away: 6000 units of the day's 12000 are played at once.
            GameRun.Edit(p => p.GetDailyData().off_line_time -= 600);
            GameRun.Launch(8);
        }
        Assert.Contains("离线补偿|您离线了:<color=#999900>0天0小时10分", GameRun.LastOption());
        // The message states the 4-hour cap on offline time.
        Assert.EndsWith("您的离线时间上限为:<color=#FFC000>4</color>小时", GameRun.LastOption());
        PlayerData playerData = GameRun.Save();
        // The return clears off_line_time, so the same absence cannot be paid twice.
        Assert.Equal(0, playerData.GetDailyData().off_line_time);
        // Each real second the run itself takes counts as ten more units away.
        Assert.InRange(playerData.GetDailyData().remain_play_time, 6000 - 10 * (Now() - start + 2), 6000);
        Assert.True(playerData.GetPlayerInfo().coin > 0);
        Assert.True(GameManager.Instance.IsCanPlay);
        Assert.False(Waiting());

        // An hour away on a larger budget: the bag gets the items counted, one in five of them higher.
        GameRun.Edit(p => { p.GetDailyData().off_line_time = Now() - 3600; p.GetDailyData().remain_play_time = 60000; });
        int bag = GameRun.Save().GetBagEquipment().Count;
        using (Clock())
        {
            GameRun.Launch(8);
        }
        // Adds up the number in every "装N件" match in the message. The range keeps the total at
        // least 5 and within 34 minus the items already in the bag.
        int items = Regex.Matches(GameRun.LastOption(), "装(\\d+)件").Sum(m => int.Parse(m.Groups[1].Value));
        Assert.InRange(items, 5, 34 - bag);
        // The bag must grow by exactly the number of items the message reports.
        Assert.Equal(bag + items, GameRun.Save().GetBagEquipment().Count);
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void GoingOfflineAndTheReturnFailWithoutWebTime()
    {
        GameRun.NewPlayer();
        Click(Menu + "Offline");
        // Without web time, going offline refuses, does not quit and leaves off_line_time at 0.
        Assert.Equal("提示|离线失败，请检查网络", GameRun.LastOption());
        Assert.False(Application.QuitRequested);
        Assert.Equal(0, GameRun.Save().GetDailyData().off_line_time);
        Assert.False(Waiting());

        int away = Now() - 600;
        GameRun.Edit(p => p.GetDailyData().off_line_time = away);
        int remain = GameRun.Save().GetDailyData().remain_play_time;
        // A start with a stored offline time but no web time shows the error after enough frames,
        // stops play and leaves the waiting view up. Neither the offline time nor the budget
        // changes.
        GameRun.Launch(8);
        EngineLoop.Run(40);
        Assert.Equal("提示|获取时间失败，请检查网络", GameRun.LastOption());
        Assert.False(GameManager.Instance.IsCanPlay);
        Assert.True(Waiting());
        Assert.Equal(away, GameRun.Save().GetDailyData().off_line_time);
        Assert.Equal(remain, GameRun.Save().GetDailyData().remain_play_time);
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void BackgroundPlayIsBackedUpAndAndroidsAttacksReplayOnReturn()
    {
        GameRun.NewPlayer();
        // The engine's not-paused call at start resumes nothing that was not paused.
        Assert.False(AndroidJavaObject.CallCounts.ContainsKey("startRunInBackground"));
        Assert.Equal(1, AndroidJavaObject.CallCounts["stopRunInBackground"]);
        // Pausing calls startRunInBackground once and writes a backup whose name matches the
        // save's.
        EngineLoop.Pause(true);
        Assert.Equal(1, AndroidJavaObject.CallCounts["startRunInBackground"]);
        Assert.Equal(GameRun.Save().GetPlayerInfo().name, DataManager.Instance.LoadBeifenData().GetPlayerInfo().name);

        // While paused no frame runs: Android's attacks only queue.
        int remain = GameRun.Save().GetDailyData().remain_play_time;
        AndroidAttacks(3);
        // 36 frames run while paused, yet the three attacks stay queued and the budget is
        // untouched.
        EngineLoop.Run(36);
        Assert.Equal(3, BattleView.Instance.BackgroundAttackCount);
        Assert.Equal(remain, GameRun.Save().GetDailyData().remain_play_time);

        // Resuming calls stopRunInBackground a second time and does not quit.
        EngineLoop.Pause(false);
        Assert.Equal(2, AndroidJavaObject.CallCounts["stopRunInBackground"]);
        Assert.False(Application.QuitRequested);
        // Each frame after the resume replays one queued attack: 3 becomes 2 after one step and 0
        // after two more.
        EngineLoop.Step();
        Assert.Equal(2, BattleView.Instance.BackgroundAttackCount);
        EngineLoop.Run(2);
        Assert.Equal(0, BattleView.Instance.BackgroundAttackCount);
        // SpeedUpCount reaches 3, one for each attack replayed.
        Assert.Equal(3, RunInBackgroundManager.Instance.SpeedUpCount);
        int attackTime = DailyDataManager.Instance.GetAttackTime(GameRun.Save().speed);
        Assert.InRange(remain - GameRun.Save().GetDailyData().remain_play_time, 3 * attackTime, 4 * attackTime);   // and maybe a timed step

        // The first 1800 queued steps replay one a frame, the rest is paid in one lump.
        GameRun.Edit(playerData => playerData.GetDailyData().remain_play_time = 100000);
        EngineLoop.Pause(true);
        AndroidAttacks(2400);
        EngineLoop.Pause(false);
        // 2400 queued minus 1797 replayed one a frame leaves 603.
        EngineLoop.Run(1797);
        Assert.Equal(603, BattleView.Instance.BackgroundAttackCount);
        PlayerData before = GameRun.Save();
        // The next single step pays all 603 remaining attacks at once and resets both counters to
        // 0.
        EngineLoop.Step();
        PlayerData after = GameRun.Save();
        Assert.Equal(0, BattleView.Instance.BackgroundAttackCount);
        Assert.Equal(0, RunInBackgroundManager.Instance.SpeedUpCount);
        Assert.InRange(before.GetDailyData().remain_play_time - after.GetDailyData().remain_play_time, 603 * attackTime, 604 * attackTime);
        Assert.True(after.GetPlayerInfo().coin > before.GetPlayerInfo().coin);
        // Tuple comparison: either a higher level, or the same level with more experience.
        Assert.True((after.GetPlayerInfo().level, after.GetPlayerInfo().present_exp).CompareTo((before.GetPlayerInfo().level, before.GetPlayerInfo().present_exp)) > 0);

        // A cheat tool found on return quits at once.
        Environment.SetEnvironmentVariable("ANDROID_CHEAT_TOOL", "1");
        EngineLoop.Pause(true);
        EngineLoop.Pause(false);
        Assert.True(Application.QuitRequested);
        Assert.Equal(3, AndroidJavaObject.CallCounts["stopRunInBackground"]);
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void PickUpFilterIsSetInItsWindowAndDropsFollowIt()
    {
        GameRun.NewPlayer();
        const string window = "MainSceneUIRoot/Others/PickUpSettingView";
        Click(Menu + "PickUpSetting", 1);
        // One frame after the click, the window is shown at alpha 1.
        Assert.Equal(1, GameRun.Get<CanvasGroup>(window).alpha);
        Assert.Equal("LV1以上", GameRun.Text(window + "/Window/LevelSetting/Text"));
        for (int i = 0; i < 3; i++)
        {
            GameRun.Click(window + "/Window/LevelSetting/RightBtn");
        }
        GameRun.Click(window + "/Window/LevelSetting/LeftBtn");
        // Three steps up and one step down from LV1 end on LV10.
        Assert.Equal("LV10以上", GameRun.Text(window + "/Window/LevelSetting/Text"));
        GameRun.Get<Toggle>(window + "/Window/ToggleGroup/Blue").isOn = true;
        GameRun.Get<Toggle>(window + "/Window/ToggleGroup/Purple").isOn = true;
        // The toggles share a group, so turning on Purple turns Blue off. The saved filter becomes
        // level 10 and quality 4.
        Assert.False(GameRun.Get<Toggle>(window + "/Window/ToggleGroup/Blue").isOn);
        Assert.Equal(10, GameRun.Save().GetPickUpSetting().pick_up_level);
        Assert.Equal(4, GameRun.Save().GetPickUpSetting().pick_up_quality);

        // Level-1 drops are below the filter: all are salvaged into "101".
        RunInBackgroundManager.Instance.SpeedUpCount = 1800;
        AndroidAttacks(600);
        EngineLoop.Step();
        PlayerData playerData = GameRun.Save();
        // The bag still holds only the starting item, and "101" has grown from the salvaged drops.
        Assert.Single(playerData.GetBagEquipment());
        Assert.True(playerData.GetItems()["101"] > 0);
        Assert.Empty(GameRun.Exceptions);
    }
}
