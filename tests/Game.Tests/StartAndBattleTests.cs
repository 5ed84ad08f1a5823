// The start (version, save and ban gates), creation, the main scene, menus, battle and drops,
// levels, fire and rebirth, and the host-called cheat quit and config build.
using System;
using System.IO;
using System.Linq;
using Assets.Scripts.Constants;
using LitJson;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class StartAndBattleTests
{
    private const string Menu = "MainSceneUIRoot/Center/MenuView/";
    private const string Others = "MainSceneUIRoot/Others/";

    /// <summary>Sets the cloud's APP_VERSION row, then starts the game again on the same data.</summary>
    private static void Relaunch(int version = 27, string players = "[]", string imeis = "[]")
    {
        string row = Path.Combine(Environment.GetEnvironmentVariable("BMOB_DATA_PATH"), "APP_VERSION", "9812a8ca7f");
        JsonData data = JsonMapper.ToObject(File.ReadAllText(row));
        data["app_version"] = version;
        data["invalid_players"] = players;
        data["invalid_imeis"] = imeis;
        File.WriteAllText(row, data.ToJson());
        EngineLoop.Reset();
        GameRun.Launch();
    }

    private static bool InMain()
    {
        return GameObject.Find("MainSceneUIRoot") != null;
    }

    /// <summary>A new player of the given level, battling one step a frame (the Inspector's attack time).</summary>
    private static void Player(int level)
    {
        GameRun.NewPlayer();
        GameRun.Edit(p => p.GetPlayerInfo().level = level);
        GameRun.Get<BattleView>("MainSceneUIRoot/Center/BattleView")._attackTime = 0.01f;
    }

    /// <summary>Makes the monsters on screen harmless prey of a quality; last: they are the level's last group.</summary>
    private static void Prey(int quality, bool last)
    {
        GameRun.Edit(p =>
        {
            BattleInfoContainer battle = p.GetBattleInfo();
            battle.battle_player.hit = 100000;
            foreach (BattleMonster monster in new[] { battle.no1_battle_monster, battle.no2_battle_monster, battle.no3_battle_monster }.Where(m => m != null))
            {
                monster.quality = quality;
                monster.ismuted = false;
                monster.present_hp = 1;
                monster.present_shield = 0;
                monster.avoid = 0;
                monster.attack = 0;
            }
            if (last)
            {
                battle.GetLevelData().monster_index = battle.GetLevelData().monsters.Count;
            }
        });
    }

    /// <summary>Runs frames until the save passes the test (at most 300).</summary>
    private static PlayerData FightUntil(Func<PlayerData, bool> done)
    {
        for (int i = 0; i < 300; i++)
        {
            EngineLoop.Step();
            if (done(GameRun.Save()))
            {
                return GameRun.Save();
            }
        }
        throw new Exception("not reached in 300 frames");
    }

    private static string Log()
    {
        return string.Join("\n", GameObject.Find("MainSceneUIRoot/Center/BattleView/BattleInfoView/Mask/Content").GetComponentsInChildren<Text>().Select(t => t.text));
    }

    private static LevelData Level()
    {
        return GameRun.Save().GetBattleInfo().GetLevelData();
    }

    /// <summary>Opens a dungeon list from the menu and picks its first row, opening its details.</summary>
    private static void PickFirstRow(string menuItem)
    {
        GameRun.Click(Menu + menuItem);
        GameRun.Click(Others + "SelectLevelView/Window/ScrollRect/Content/Level1");
    }

    [Fact]
    public void NewerServerVersionStopsTheStart()
    {
        GameRun.NewPlayer();
        Relaunch(28);
        Assert.Equal("版本已过时", GameRun.Text("Main/Window/WindowText"));
        Assert.StartsWith("提示|您的游戏版本不是最新版", GameRun.LastOption());
        Assert.False(InMain());

        Relaunch(26);
        Assert.True(InMain());
    }

    [Fact]
    public void OldSaveIsMigratedAndNewerSaveQuits()
    {
        GameRun.NewPlayer();
        GameRun.Edit(p =>
        {
            p.version = 15;
            p.out_pet = 2;
            p.GetWingsData().hp = 4;
            p.GetDailyData().up = 0;
            p.GetDailyData().maze_time = 0;
            p.GetReceiveGiftInfo().update = true;
        });
        Relaunch();
        Assert.True(InMain());
        PlayerData saved = GameRun.Save();
        Assert.Equal(27, saved.version);
        Assert.Equal(-1, saved.out_pet);
        Assert.Equal(0, saved.GetWingsData().hp);
        Assert.Equal(1, saved.GetDailyData().up);
        Assert.Equal(1, saved.GetDailyData().down);
        Assert.Equal(DailyDataManager.Instance.GetMazeMaxTime(), saved.GetDailyData().maze_time);
        Assert.False(saved.GetReceiveGiftInfo().update);

        // a version-20 save skips the repairs for 15 and 17
        GameRun.Edit(p => { p.version = 20; p.GetDailyData().up = 0; });
        Relaunch();
        Assert.Equal(0, GameRun.Save().GetDailyData().up);
        Assert.Equal(27, GameRun.Save().version);

        GameRun.NewPlayer();
        GameRun.Edit(p => p.version = 28);
        Relaunch();
        Assert.True(Application.QuitRequested);
        Assert.False(InMain());
        Assert.Equal(28, GameRun.Save().version);
    }

    [Fact]
    public void BannedDeviceSaveOtherPhoneOrCheatToolStopsTheStart()
    {
        PlayerData player = GameRun.NewPlayer();
        string imei = player.GetPlayerInfo().IMEI;
        Relaunch(imeis: "[\"other\",\"" + imei + "\"]");
        Assert.Equal("警告|已被禁止进入游戏", GameRun.LastOption());
        Assert.False(InMain());

        GameRun.Edit(p => p.GetDailyData().objId = "save1");
        Relaunch(players: "[\"save1\"]");
        Assert.Equal("警告|该存档已被封禁", GameRun.LastOption());
        Assert.False(InMain());

        Environment.SetEnvironmentVariable("ANDROID_ID", "another-phone");
        Relaunch();
        Assert.Equal("提示|此存档不属于该手机", GameRun.LastOption());
        Assert.False(InMain());

        Environment.SetEnvironmentVariable("ANDROID_ID", null);
        Environment.SetEnvironmentVariable("ANDROID_CHEAT_TOOL", "1");
        Relaunch();
        Assert.Equal("警告|检测到有修改器，禁止进入游戏", GameRun.LastOption());
        Assert.False(InMain());
    }

    [Fact]
    public void CreationMakesEachOccupationAndRefusesBadNames()
    {
        for (int occupation = 1; occupation <= 3; occupation++)
        {
            PlayerData player = GameRun.NewPlayer("名" + occupation, occupation);
            Assert.True(InMain());
            Assert.Equal("名" + occupation, player.GetPlayerInfo().name);
            Assert.Equal(occupation, player.GetPlayerInfo().occupatin_id);
            Assert.Equal(27, player.version);
            Assert.Single(player.GetBagEquipment());
            Assert.Equal(300, player.GetItems()["102"]);
            Assert.Equal(3, player.GetMercenaryInfo().Count(m => m.is_lock));
        }

        foreach (string name in new[] { "", "a b", "七个字的名字啊" })
        {
            GameRun.Fresh();
            GameRun.Launch();
            GameRun.Get<InputField>("CreatePlayerView/InputPlayerName/Window/NameInput").text = name;
            GameRun.Send("CreatePlayerView", "OnConfirmName");
            Assert.Equal("提示|名称不符合要求,名字长度1~6，只允许大小写字母、汉字、数字，不能有特殊符号", GameRun.LastOption());
            Assert.Equal(0, GameRun.Get<CanvasGroup>("CreatePlayerView/ChooseOccupation").alpha);
        }
    }

    [Fact]
    public void MainSceneShowsThePlayer()
    {
        GameRun.NewPlayer("展示");
        GameRun.Edit(p => { p.GetPlayerInfo().coin = 1234; p.GetPlayerInfo().diamond = 56; p.GetPlayerInfo().vip_level = 2; });
        Relaunch();
        Assert.Equal("展示", GameRun.Text("MainSceneUIRoot/Top/Name"));
        Assert.Equal("LV1", GameRun.Text("MainSceneUIRoot/Top/Level"));
        Assert.Equal("1234", GameRun.Text("MainSceneUIRoot/Top/CoinInfo/Coin"));
        Assert.Equal("56", GameRun.Text("MainSceneUIRoot/Top/DiamondInfo/Diamond"));
        Assert.Equal(18, Application.targetFrameRate);
        Transform bag = GameObject.Find("MainSceneUIRoot/Center/BagView/Background/Items").transform;
        Assert.Equal(35, bag.Find("EquipmentScrollRect/Grid").childCount);
        Assert.Equal(35, bag.Find("MaterialScrollRect/Grid").childCount);
        Assert.Equal("装备(1/35)", GameRun.Text("MainSceneUIRoot/Center/BagView/Background/Header/WindowText"));
        Assert.Equal("LV1", GameRun.Text("MainSceneUIRoot/Center/SkillView/SkillWindow/Grid/Skill1/Icon/LevelText"));
        Assert.Equal("新手村郊外(1/10)", GameRun.Text("MainSceneUIRoot/Center/BattleView/BattleInfoView/Header/Text"));
        Assert.Contains("来到了", GameRun.Text("MainSceneUIRoot/Center/BattleView/BattleInfoView/Mask/Content/Text1"));
    }

    [Fact]
    public void MenuItemsOpenTheirFeatureOnlyFromTheirLevel()
    {
        Player(1);
        GameRun.Click(Menu + "Map");
        Assert.Equal(1, GameRun.Get<CanvasGroup>(Others + "SelectLevelView").alpha);
        Assert.Equal("野外", GameRun.Text(Others + "SelectLevelView/Window/Header/Text"));

        Assert.Equal(1, GameRun.Get<CanvasGroup>(Menu + "Temple/Lock").alpha);
        GameRun.Click(Menu + "Temple");
        Assert.StartsWith("提示|开启<color=#999900>神庙</color>需要达到", GameRun.LastOption());
        Assert.Contains("20", GameRun.LastOption());

        GameRun.Get<MenuItemView>(Menu + "Pet")._unLockLevel = 0;
        GameRun.Click(Menu + "Pet");
        Assert.Equal("提示|暂无该功能", GameRun.LastOption());
    }

    [Fact]
    public void BattleRunsOnFramesUntilTheDailyBudgetIsSpent()
    {
        GameRun.NewPlayer();
        int budget = GameRun.Save().GetDailyData().remain_play_time;
        EngineLoop.Run(18 * 5);   // a step a second at 18 frames a second, each costing its attack time
        int steps = (budget - GameRun.Save().GetDailyData().remain_play_time) / DailyDataManager.Instance.GetAttackTime(0);
        Assert.InRange(steps, 4, 5);
        Assert.Contains("造成了", Log());

        GameRun.Edit(p => p.GetDailyData().remain_play_time = 1);
        EngineLoop.Run(40);
        Assert.Equal("提示|今日打怪数已用完，请明日签到后再战", GameRun.LastOption());
        Assert.False(GameManager.Instance.IsCanPlay);
        string battle = GameRun.Save().battle_info_content;
        EngineLoop.Run(40);
        Assert.Equal(battle, GameRun.Save().battle_info_content);
        Assert.Equal(0, GameRun.Save().GetDailyData().remain_play_time);
    }

    [Fact]
    public void DeadGroupDropsExpCoinEquipmentAndMaterials()
    {
        Player(1);
        PlayerData before = GameRun.Save();
        Prey(4, false);
        PlayerData after = FightUntil(p => p.GetPlayerInfo().present_exp > 0);
        int monsters = new[] { before.GetBattleInfo().no1_battle_monster, before.GetBattleInfo().no2_battle_monster, before.GetBattleInfo().no3_battle_monster }.Count(m => m != null);
        Assert.Equal(monsters * TrophiesManager.Instance.GetMonsterDropExp(1, 4), after.GetPlayerInfo().present_exp);
        Assert.Equal(monsters * TrophiesManager.Instance.GetMonsterDropCoinNumber(1, 4), after.GetPlayerInfo().coin);
        Assert.Equal(1 + monsters, after.GetBagEquipment().Count);   // purple monsters always drop on the field
        Assert.Equal(monsters, after.GetItems().Where(i => i.Key == "104" || i.Key == "105").Sum(i => i.Value));
        Assert.Contains("◆获得", Log());

        // below the pick-up quality the drops are broken up into 魔石
        GameRun.Edit(p => p.GetPickUpSetting().pick_up_quality = 99);
        int group = Level().monster_index;
        FightUntil(p => p.GetBattleInfo().GetLevelData().monster_index > group);
        Prey(4, false);
        after = FightUntil(p => p.GetItems().ContainsKey("101"));
        Assert.Equal(1 + monsters, after.GetBagEquipment().Count);
    }
}
