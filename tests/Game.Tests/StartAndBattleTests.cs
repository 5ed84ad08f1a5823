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
    /// <summary>
    /// Menu is the path prefix of the menu buttons, and Others is the parent of the pop-up windows.
    /// </summary>
    private const string Menu = "MainSceneUIRoot/Center/MenuView/";
    private const string Others = "MainSceneUIRoot/Others/";

    /// <summary>Sets the cloud's APP_VERSION row, then starts the game again on the same data.</summary>
    private static void Relaunch(int version = 27, string players = "[]", string imeis = "[]")
    {
        // The row is the file APP_VERSION/9812a8ca7f under the folder named by BMOB_DATA_PATH.
        string row = Path.Combine(Environment.GetEnvironmentVariable("BMOB_DATA_PATH"), "APP_VERSION", "9812a8ca7f");
        JsonData data = JsonMapper.ToObject(File.ReadAllText(row));
        data["app_version"] = version;
        // Both lists are stored as JSON array text inside a string. Every call rewrites all three
        // fields, so a ban from an earlier call is lifted unless it is passed again.
        data["invalid_players"] = players;
        data["invalid_imeis"] = imeis;
        File.WriteAllText(row, data.ToJson());
        // Reset before Launch makes every start gate run again on the current save.
        EngineLoop.Reset();
        GameRun.Launch();
    }

    private static bool InMain()
    {
        // The main scene exists only once every start gate has passed.
        return GameObject.Find("MainSceneUIRoot") != null;
    }

    /// <summary>A new player of the given level, battling one step a frame (the Inspector's attack time).</summary>
    private static void Player(int level)
    {
        GameRun.NewPlayer();
        GameRun.Edit(p => p.GetPlayerInfo().level = level);
        // An attack time of 0.01 s is shorter than one frame at 18 frames a second, so each frame
        // makes a battle step.
        GameRun.Get<BattleView>("MainSceneUIRoot/Center/BattleView")._attackTime = 0.01f;
    }

    /// <summary>Makes the monsters on screen harmless prey of a quality; last: they are the level's last group.</summary>
    private static void Prey(int quality, bool last)
    {
        GameRun.Edit(p =>
        {
            BattleInfoContainer battle = p.GetBattleInfo();
            battle.battle_player.hit = 100000;
            // Empty monster slots are filled with the first non-null monster, so all three slots
            // can be edited and die together.
            BattleMonster any = battle.no1_battle_monster ?? battle.no2_battle_monster ?? battle.no3_battle_monster;
            battle.no1_battle_monster = battle.no1_battle_monster ?? any;
            battle.no2_battle_monster = battle.no2_battle_monster ?? any;
            battle.no3_battle_monster = battle.no3_battle_monster ?? any;
            foreach (BattleMonster monster in new[] { battle.no1_battle_monster, battle.no2_battle_monster, battle.no3_battle_monster })
            {
                monster.quality = quality;
                monster.ismuted = false;
                monster.present_hp = 1;
                monster.present_shield = 0;
                monster.avoid = 0;
                monster.armor = 0;
                monster.defence = 0;
                monster.attack = 0;
            }
            if (last)
            {
                // Setting monster_index to the group count marks the group on screen as the
                // level's last.
                battle.GetLevelData().monster_index = battle.GetLevelData().monsters.Count;
            }
        });
    }

    /// <summary>A newly entered level starts when the group on screen dies: it is made easy prey.</summary>
    private static void Arrive()
    {
        Prey(1, false);
        // The fight ends when monster_index passes 0, that is, when the first group has died.
        FightUntil(p => p.GetBattleInfo().GetLevelData().monster_index > 0);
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
        LevelData l = Level();
        // A timeout reports the level type, id and group, the battle log and any exceptions
        // caught.
        throw new Exception("not reached in 300 frames: " + l.type + " " + l.level_id + " group " + l.monster_index + "\n" + Log() + string.Join("\n", GameRun.Exceptions));
    }

    private static string Log()
    {
        // The battle log is the text of every line under the log's Content, joined with newlines.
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
        // A server version of 28 is above the game's 27 and stops the start. 26 lets it through.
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
            // A version-15 save gets the repairs: out_pet becomes -1, wing HP 0, up and down 1,
            // maze entries the maximum, the gift update flag false, and the version 27.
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
        // A save newer than 27 quits the game and is left at version 28.
        Relaunch();
        Assert.True(Application.QuitRequested);
        Assert.False(InMain());
        Assert.Equal(28, GameRun.Save().version);

        // a save up to version 26 still needing 925 experience is deleted, and the game quits
        GameRun.NewPlayer();
        GameRun.Edit(p => { p.version = 26; p.GetPlayerInfo().require_exp = 925; });
        Relaunch();
        Assert.True(Application.QuitRequested);
        Assert.False(InMain());
        // A null load shows that the save file is gone.
        Assert.Null(DataManager.Instance.LoadJonDataWithOutCheck());
    }

    [Fact]
    public void BannedDeviceSaveOtherPhoneOrCheatToolStopsTheStart()
    {
        PlayerData player = GameRun.NewPlayer();
        string imei = player.GetPlayerInfo().IMEI;
        // The device's IMEI is in the banned list.
        Relaunch(imeis: "[\"other\",\"" + imei + "\"]");
        Assert.Equal("警告|已被禁止进入游戏", GameRun.LastOption());
        Assert.False(InMain());

        // The save's objId is in the banned players list, and the IMEI list is empty again.
        GameRun.Edit(p => p.GetDailyData().objId = "save1");
        Relaunch(players: "[\"save1\"]");
        Assert.Equal("警告|该存档已被封禁", GameRun.LastOption());
        Assert.False(InMain());

        // A different ANDROID_ID makes the save belong to another phone.
        Environment.SetEnvironmentVariable("ANDROID_ID", "another-phone");
        Relaunch();
        Assert.Equal("提示|此存档不属于该手机", GameRun.LastOption());
        Assert.False(InMain());

        Environment.SetEnvironmentVariable("ANDROID_ID", null);
        // ANDROID_ID is cleared first, so only the cheat tool stops this start.
        Environment.SetEnvironmentVariable("ANDROID_CHEAT_TOOL", "1");
        Relaunch();
        Assert.Equal("警告|检测到有修改器，禁止进入游戏", GameRun.LastOption());
        Assert.False(InMain());
    }

    [Fact]
    public void CreationMakesEachOccupationAndRefusesBadNames()
    {
        // Each of the three occupations gets a player at version 27 with one bag item, 300 of item
        // "102" and three locked mercenaries.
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

        foreach (string name in new[] { "", "a b" })
        {
            GameRun.Fresh();
            GameRun.Launch();
            GameRun.Get<InputField>("CreatePlayerView/InputPlayerName/Window/NameInput").text = name;
            // Both an empty name and one containing a space are refused, and the occupation panel
            // stays hidden at alpha 0.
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
        Assert.Equal("V2", GameRun.Text("MainSceneUIRoot/Top/Vip"));
        // The main scene sets 18 frames a second, which the battle timing below depends on.
        Assert.Equal(18, Application.targetFrameRate);
        Transform bag = GameObject.Find("MainSceneUIRoot/Center/BagView/Background/Items").transform;
        // Each bag grid has 35 slots, one per place in the bag.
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

        // At level 1 the temple shows its lock and the refusal names level 20.
        Assert.Equal(1, GameRun.Get<CanvasGroup>(Menu + "Temple/Lock").alpha);
        GameRun.Click(Menu + "Temple");
        Assert.StartsWith("提示|开启<color=#999900>神庙</color>需要达到", GameRun.LastOption());
        Assert.Contains("20", GameRun.LastOption());

        // With the unlock level set to 0, the click gets past the level check and reaches the
        // no-feature answer.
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
        // 90 frames at 18 a second is 5 s. Dividing the budget spent by the speed-0 attack time
        // gives 4 or 5 steps, depending on when the first step falls.
        int steps = (budget - GameRun.Save().GetDailyData().remain_play_time) / DailyDataManager.Instance.GetAttackTime(0);
        Assert.InRange(steps, 4, 5);
        Assert.Contains("造成了", Log());

        // Gear with special skill 10 moves the whole shield into HP: the shield bar shows empty.
        GameRun.Edit(p =>
        {
            // Special skill 10 is set on the starting gear. The gear is then re-equipped and the
            // battle rebuilt so the skill takes effect.
            p.GetBagEquipment()[0].GetEquipment().special_skill = 10;
            PlayerInfoManager.Instance.ReplacePlayerEquipment(p, 0);
            BattleManager.Instance.InitBattleAndReturn(p);
        });
        Prey(1, false);
        // The fight runs until group 4, so several rounds pass with the skill active.
        FightUntil(p => p.GetBattleInfo().GetLevelData().monster_index > 3);
        const string shield = "MainSceneUIRoot/Center/BattleView/BattleActionView/LeftFrames/PlayerFrame/Mp";
        Assert.Equal((0f, "0/0"), (GameRun.Get<UIProgressBar>(shield).fillAmount, GameRun.Text(shield + "/Text")));

        // One unit left, so the next step empties the budget.
        GameRun.Edit(p => p.GetDailyData().remain_play_time = 1);
        EngineLoop.Run(40);
        Assert.Equal("提示|今日打怪数已用完，请明日签到后再战", GameRun.LastOption());
        Assert.False(GameManager.Instance.IsCanPlay);
        // After the refusal, 40 more frames leave the battle content unchanged, so no further
        // steps run.
        string battle = GameRun.Save().battle_info_content;
        EngineLoop.Run(40);
        Assert.Equal(battle, GameRun.Save().battle_info_content);
        Assert.Equal(0, GameRun.Save().GetDailyData().remain_play_time);
    }

    [Fact]
    public void DeadGroupDropsExpCoinEquipmentAndMaterials()
    {
        Player(1);
        Prey(4, false);
        PlayerData after = FightUntil(p => p.GetPlayerInfo().present_exp > 0);
        // Every group has three monsters, and each gives the level-1, quality-4 experience and
        // coins.
        int monsters = 3;
        Assert.Equal(monsters * TrophiesManager.Instance.GetMonsterDropExp(1, 4), after.GetPlayerInfo().present_exp);
        Assert.Equal(monsters * TrophiesManager.Instance.GetMonsterDropCoinNumber(1, 4), after.GetPlayerInfo().coin);
        Assert.Equal(1 + monsters, after.GetBagEquipment().Count);   // purple monsters always drop on the field
        Assert.Equal(monsters, after.GetItems().Where(i => i.Key == "104" || i.Key == "105").Sum(i => i.Value));
        Assert.Contains("◆获得", Log());

        // below the pick-up quality the drops are broken up into 魔石
        GameRun.Edit(p => p.GetPickUpSetting().pick_up_quality = 99);
        // The fight first waits for the next group; the fresh group is then made prey so its drops
        // fall under the new filter.
        int group = Level().monster_index;
        FightUntil(p => p.GetBattleInfo().GetLevelData().monster_index > group);
        Prey(4, false);
        after = FightUntil(p => p.GetItems().ContainsKey("101"));
        // With the filter at 99, the group's equipment is salvaged into "101" and the bag count
        // stays the same.
        Assert.Equal(1 + monsters, after.GetBagEquipment().Count);
    }

    [Fact]
    public void FieldMapChangesToUnlockedMapsOnly()
    {
        Player(10);
        GameRun.Click(Menu + "Map");
        GameRun.Click(Others + "SelectLevelView/Window/ScrollRect/Content/Level2");
        // Level 10 unlocks the second map. Choosing it sets present_nest and the level to 2, type
        // Normal.
        Assert.Equal(2, GameRun.Save().GetPlayerInfo().present_nest);
        Assert.Equal(2, Level().level_id);
        Assert.Equal(LevelType.Normal, Level().type);

        GameRun.Click(Menu + "Map");
        GameRun.Click(Others + "SelectLevelView/Window/ScrollRect/Content/Level3");   // from level 20
        Assert.Equal(2, Level().level_id);
        GameRun.Click(Others + "SelectLevelView/Window/ScrollRect/Content/Level2");
        // Picking the map the player is already on is refused.
        Assert.Equal("提示|你已经在该地图中了", GameRun.LastOption());
    }

    [Fact]
    public void TabsShowOnlyTheirOwnView()
    {
        Player(10);
        // Lists the direct children of a path that are shown at alpha 1. Each of those children
        // must have a CanvasGroup.
        Func<string, string> shown = path => string.Join(",", GameObject.Find(path).GetComponentsInChildren<Transform>()
            .Where(t => t.parent == GameObject.Find(path).transform && t.GetComponent<CanvasGroup>().alpha == 1).Select(t => t.name));
        const string bag = "MainSceneUIRoot/Center/BagView/Background/";
        Assert.Equal("BattleView", shown("MainSceneUIRoot/Center"));

        GameRun.Get<Toggle>("MainSceneUIRoot/Bottom/BagToggle").isOn = true;
        Assert.Equal("BagView", shown("MainSceneUIRoot/Center"));
        Assert.Equal("EquipmentScrollRect", shown(bag + "Items"));
        GameRun.Get<Toggle>(bag + "Taps/MaterialToggle").isOn = true;
        Assert.Equal("MaterialScrollRect", shown(bag + "Items"));
        // A page hidden while the bag changes shows the new count when it is shown again.
        GameRun.Edit(p => BagEquipmentManager.Instance.GetOneNewEquipment(p, new EquipmentContainer(EquipmentCreateManager.Instance.GetOfflineEquipment(2, 1))));
        GameRun.Get<Toggle>(bag + "Taps/EquipmentToggle").isOn = true;
        Assert.Equal("装备(" + GameRun.Save().GetBagEquipment().Count + "/35)", GameRun.Text(bag + "Header/WindowText"));
        GameRun.Edit(p => BagMaterialManager.Instance.GetOneMaterial(p, new MaterialInfo("61", 1)));
        GameRun.Get<Toggle>(bag + "Taps/MaterialToggle").isOn = true;
        Assert.Equal("材料(" + GameRun.Save().GetItems().Count + "/35)", GameRun.Text(bag + "Header/WindowText"));

        GameRun.Get<Toggle>("MainSceneUIRoot/Bottom/MenuToggle").isOn = true;
        Assert.Equal("MenuView", shown("MainSceneUIRoot/Center"));
        GameRun.Click(Menu + "Map");
        GameRun.Click(Others + "SelectLevelView/Window/ScrollRect/Content/Level2");
        // Picking a map from the menu switches to the battle view and turns on the battle toggle.
        Assert.Equal("BattleView", shown("MainSceneUIRoot/Center"));
        Assert.True(GameRun.Get<Toggle>("MainSceneUIRoot/Bottom/BattleToggle").isOn);
    }

    [Fact]
    public void DungeonsSpendOwnThenCommonEntriesAndContinue()
    {
        Player(50);
        // The temple has its own entry left. The dungeon and altar have none, with one common
        // entry. The nest has two entries.
        GameRun.Edit(p => { DailyData d = p.GetDailyData(); d.temple_time = 1; d.dungeun_time = 0; d.altar_time = 0; d.common_time = 1; d.nest_time = 2; });
        PickFirstRow("Temple");
        Assert.Equal(1, GameRun.Get<CanvasGroup>(Others + "LevelDetailsView").alpha);
        GameRun.Send(Others + "LevelDetailsView", "OnEnterSpecialLevel");
        Assert.Equal((101, LevelType.Temple), (Level().level_id, Level().type));
        // The temple uses its own entry.
        Assert.Equal(0, GameRun.Save().GetDailyData().temple_time);

        PickFirstRow("Dungeun");
        GameRun.Send(Others + "LevelDetailsView", "OnEnterSpecialLevel");
        Assert.Equal((201, LevelType.Dungeun), (Level().level_id, Level().type));
        // The dungeon has no own entry, so it spends the common entry instead.
        Assert.Equal(0, GameRun.Save().GetDailyData().common_time);
        PickFirstRow("Dungeun");
        Assert.Equal("提示|你已经在该地图中了", GameRun.LastOption());

        PickFirstRow("Altar");
        GameRun.Send(Others + "LevelDetailsView", "OnEnterSpecialLevel");
        // The altar has no entries of either kind, so entry is refused and the player stays in the
        // dungeon.
        Assert.Equal("提示|今日该副本次数已用完", GameRun.LastOption());
        Assert.Equal(LevelType.Dungeun, Level().type);

        // continue mode: a cleared nest runs again while entries last, then returns to the field
        PickFirstRow("Nest");
        GameRun.Get<Toggle>(Others + "LevelDetailsView/Window/Content/ContinueToggle").isOn = true;
        GameRun.Send(Others + "LevelDetailsView", "OnEnterSpecialLevel");
        Assert.Equal((401, LevelType.Nest), (Level().level_id, Level().type));
        Arrive();
        Prey(4, true);
        // Continue mode clears the nest again until nest_time reaches 0, staying at level 401 and
        // unlocking 402.
        PlayerData after = FightUntil(p => p.GetDailyData().nest_time == 0);
        Assert.Equal((401, LevelType.Nest), (after.GetBattleInfo().GetLevelData().level_id, after.GetBattleInfo().GetLevelData().type));
        Assert.Equal(402, after.GetUnlockLevelInfo().NestUnlockLevel);
        Assert.Single(after.GetPets());   // nests give a pet from the middle monster, and candy
        Assert.True(after.GetItems()["105"] > 0);
        Prey(4, true);
        // With no nest entries left, the next clear returns the player to the field.
        FightUntil(p => p.GetBattleInfo().GetLevelData().type == LevelType.Normal);
    }

    [Fact]
    public void GemTowerAndMazeFloorsFollowEachOther()
    {
        Player(20);
        GameRun.Edit(p => { p.GetDailyData().gem_time = 1; p.GetDailyData().maze_time = 1; });
        GameRun.Click(Menu + "GemStone");
        Assert.Contains("宝石", GameRun.Text(Others + "LevelDetailsView/Window/Content/Introduction"));
        GameRun.Send(Others + "LevelDetailsView", "OnEnterSpecialLevel");
        Assert.Equal((1, LevelType.GemStone), (Level().level_id, Level().type));
        Arrive();
        int coin = GameRun.Save().GetPlayerInfo().coin;
        Prey(4, true);
        PlayerData after = FightUntil(p => p.GetBattleInfo().GetLevelData().level_id == 2);
        Assert.Equal(coin + 3 * 5000, after.GetPlayerInfo().coin);   // 5000 a purple monster on floor 1
        Assert.Equal(LevelType.GemStone, after.GetBattleInfo().GetLevelData().type);
        // The gem tower's single entry is used, while the next floor, 2, is still a gem tower
        // level.
        Assert.Equal(0, after.GetDailyData().gem_time);
        GameRun.Click(Menu + "GemStone");
        GameRun.Send(Others + "LevelDetailsView", "OnEnterSpecialLevel");
        Assert.Equal("提示|今日该副本次数已用完", GameRun.LastOption());

        GameRun.Click(Menu + "Maze");
        GameRun.Send(Others + "LevelDetailsView", "OnEnterSpecialLevel");
        Assert.Equal((1, LevelType.Maze), (Level().level_id, Level().type));
        Arrive();
        Prey(4, true);
        after = FightUntil(p => p.GetBattleInfo().GetLevelData().level_id == 2);
        Assert.True(after.GetPlayerInfo().feather > 0);
        // Clearing a maze floor gives feathers, and the log names the same amount.
        Assert.Contains("◆获得<color=#FF50FF>翎x" + after.GetPlayerInfo().feather, Log());
    }

    [Fact]
    public void ChallengeShowsItsDetailsAndReportsUsedEntries()
    {
        Player(44);
        GameRun.Click(Menu + "Challenge");
        // At level 44 the refusal names level 45.
        Assert.Contains("45", GameRun.LastOption());
        GameRun.CloseOptions();

        GameRun.Edit(p => { p.GetPlayerInfo().level = 45; p.GetDailyData().challenge = 1; });
        GameRun.Click(Menu + "Challenge");
        Assert.StartsWith("介绍\n今日剩余次数:<color=#999900>1", GameRun.Text(Others + "LevelDetailsView/Window/Content/Introduction"));
        GameRun.Send(Others + "LevelDetailsView", "OnEnterSpecialLevel");
        // With one challenge entry, entering shows no message and the level type is Normal.
        Assert.Empty(GameRun.Options());
        Assert.Equal(LevelType.Normal, Level().type);

        GameRun.Edit(p => p.GetDailyData().challenge = 0);
        GameRun.Click(Menu + "Challenge");
        GameRun.Send(Others + "LevelDetailsView", "OnEnterSpecialLevel");
        Assert.Equal("提示|今日该副本次数已用完", GameRun.LastOption());
    }

    [Fact]
    public void FireFieldGivesFireThatRebirthSpends()
    {
        Player(40);
        const string rebirth = Others + "RebirthWindow/Window/Content/";
        const string fire = Others + "FireFieldWindow/Window/Content/";
        GameRun.Click(Menu + "Rebirth");
        GameRun.Click(rebirth + "RebirthButton");
        // With no fire and few coins, rebirth is refused.
        Assert.Equal("提示|火种或金币不足", GameRun.LastOption());
        GameRun.Click(rebirth + "GetButton");
        // The get button opens the fire field window.
        Assert.True(GameObject.Find(Others + "FireFieldWindow").activeSelf);
        GameRun.Click(fire + "GetInButton");
        Assert.Equal("提示|经验不足", GameRun.LastOption());
        GameRun.Click(fire + "MopUpButton");
        // Without experience, both entering and mopping up are refused.
        Assert.Equal("提示|经验或钻石不足", GameRun.LastOption());

        GameRun.Edit(p => { p.GetPlayerInfo().present_exp = 2000000; p.GetPlayerInfo().diamond = 50; });
        GameRun.Click(fire + "MopUpButton");
        PlayerInfo info = GameRun.Save().GetPlayerInfo();
        // Mopping up with 2000000 experience and 50 diamonds gives 120 fire, costs 1000000
        // experience and all 50 diamonds, and returns to the rebirth window.
        Assert.Equal((120, 1000000, 0), (info.fire, info.present_exp, info.diamond));
        Assert.True(GameObject.Find(Others + "RebirthWindow").activeSelf);
        Assert.Contains("120火种", GameRun.Text(rebirth + "FireNumber"));
        GameRun.Click(rebirth + "GetButton");
        GameRun.Click(fire + "GetInButton");
        // Entering the fire field spends all remaining experience and starts fire field level 1.
        Assert.Equal(0, GameRun.Save().GetPlayerInfo().present_exp);
        Assert.Equal((1, LevelType.FireField), (Level().level_id, Level().type));

        GameRun.Edit(p => { p.GetPlayerInfo().fire = 1000; p.GetPlayerInfo().coin = 5000000; });
        GameRun.Click(Menu + "Rebirth");
        GameRun.Click(rebirth + "RebirthButton");
        Assert.Equal("转生成功|部分副本怪物变强，前几次转生会影响副本掉落", GameRun.LastOption());
        info = GameRun.Save().GetPlayerInfo();
        // Rebirth with 1000 fire and 5000000 coins leaves rebirth 1, no fire and no coins, and the
        // top bar shows the rebirth count.
        Assert.Equal((1, 0, 0), (info.rebirth, info.fire, info.coin));
        Assert.Equal("1转", GameRun.Text("MainSceneUIRoot/Top/Level"));
    }

    [Fact]
    public void SpeedhackQuitsWithoutSaving()
    {
        GameRun.NewPlayer();
        // IsCanPlay is turned off before the snapshot is taken.
        GameManager.Instance.IsCanPlay = false;
        string saved = GameRun.Save().player_info_content;
        GameRun.Send("CheatEvent", "OnSpeedhacked");
        Assert.True(Application.QuitRequested);
        // The speedhack event quits, and the stored player info matches the snapshot.
        Assert.Equal(saved, GameRun.Save().player_info_content);
    }

    [Fact]
    public void BuildConfigDataViewWritesAConfigThatParsesBack()
    {
        GameRun.Fresh();
        // One step after the view is added, ConfigData.data exists and loads with encryption off.
        // This is the false flag, where the save round trip passes true.
        new GameObject("BuildConfigDataView").AddComponent<BuildConfigDataView>();
        EngineLoop.Step();
        ConfigData config = DataStoreProcessor.SharedInstance.Load<ConfigData>(Path.Combine(Application.persistentDataPath, "ConfigData.data"), false);
        ConfigAllNormalLevelInfo levels = config.GetAllNormalLevels();
        // The written config must hold one entry per normal level id, and level 2's monster count
        // must match the live config.
        Assert.Equal(ConfigDataManager.Instance.GetNormalLevelIdArr().Length, levels.GetIdOrder().Count);
        Assert.Equal("新手村郊外", levels.GetConfigLevels()["1"].GetLevel().name);
        Assert.Equal(ConfigDataManager.Instance.GetConfigNormalLevel(2).monsters.Count, levels.GetConfigLevels()["2"].GetLevel().monsters.Count);
    }
}
