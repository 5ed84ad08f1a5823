// Companions, wings, missions, market and gift codes through the main scene's menu (J35-J53).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CompanionAndShopTests
{
    private const string Others = "MainSceneUIRoot/Others/";
    private const string Merc = Others + "MercenaryView/Window/";
    private const string Pet = Others + "PetView/Window/Content/";
    private const string Market = Others + "MarketView/Window/";

    /// <summary>Types text into the newest input window and confirms it.</summary>
    private static void Enter(string text)
    {
        InputWindowView view = EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<InputWindowView>()).Last();
        view.transform.Find("Window/Content/NameInput").GetComponent<InputField>().text = text;
        view.OnConfirmButtonClick();
        EngineLoop.Step();
    }

    private static void Menu(string item)
    {
        GameRun.Click("MainSceneUIRoot/Center/MenuView/" + item);
    }

    private static int Item(PlayerData p, string id)
    {
        return p.GetItems().TryGetValue(id, out int n) ? n : 0;
    }

    private static void Give(PlayerData p, int diamond, int coin, string material = null, int number = 0)
    {
        p.GetPlayerInfo().diamond = diamond;
        p.GetPlayerInfo().coin = coin;
        if (material != null)
        {
            BagMaterialManager.Instance.GetOneMaterial(p, new MaterialInfo(material, number));
        }
    }

    /// <summary>A level 15, 2-star player whose first (power) mercenary is unlocked (J35), with the mercenary window open.</summary>
    private static void Mercenary(int diamond, int coin, int meat)
    {
        GameRun.NewPlayer();
        GameRun.Edit(p =>
        {
            Give(p, diamond + 500, coin, "104", meat);
            p.GetPlayerInfo().level = 15;
            p.GetPlayerInfo().star = 2;
        });
        Menu("Mercenary");
        GameRun.Click(Merc + "LockContent/UnlockButton");
    }

    [Fact]
    public void MercenaryUnlockCostsDiamonds()
    {
        GameRun.NewPlayer();
        Menu("Mercenary");
        Assert.Contains("500", GameRun.Text(Merc + "LockContent/Text"));
        GameRun.Click(Merc + "LockContent/UnlockButton");
        Assert.Equal("提示|钻石不足", GameRun.LastOption());
        GameRun.CloseOptions();

        GameRun.Edit(p => p.GetPlayerInfo().diamond = 1000);
        int power = GameRun.Save().GetCookedProperties().total_power;
        GameRun.Click(Merc + "LockContent/UnlockButton");
        GameRun.Click(Merc + "Pagination/RightBtn");
        GameRun.Click(Merc + "LockContent/UnlockButton");
        PlayerData saved = GameRun.Save();
        Assert.Equal(new[] { false, false, true }, saved.GetMercenaryInfo().Select(m => m.is_lock));
        Assert.Equal(0, saved.GetPlayerInfo().diamond);
        Assert.True(saved.GetCookedProperties().total_power > power);   // a resting mercenary lends its main stat
        Assert.Equal("佣兽lv10", GameRun.Text(Merc + "Header/WindowText"));
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void MercenaryRenameChecksNameAndDiamonds()
    {
        Mercenary(40, 0, 0);
        GameRun.Click(Merc + "Content/RenameBtn");
        Enter("a b");
        Assert.StartsWith("提示|名称不符合要求", GameRun.LastOption());
        GameRun.Click(Merc + "Content/RenameBtn");
        Enter("阿黄");
        Assert.Equal("提示|钻石不足", GameRun.LastOption());

        GameRun.Edit(p => p.GetPlayerInfo().diamond = 50);
        GameRun.Click(Merc + "Content/RenameBtn");
        Enter("阿黄");
        PlayerData saved = GameRun.Save();
        Assert.Equal("阿黄", saved.GetMercenaryInfo()[0].name);
        Assert.Equal(0, saved.GetPlayerInfo().diamond);
        Assert.Equal("阿黄lv10", GameRun.Text(Merc + "Header/WindowText"));
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void MercenaryLevelAndStarRiseToTheirCaps()
    {
        Mercenary(0, 10000, 0);
        GameRun.Click(Merc + "Content/LevelUpBtn");
        Assert.Equal("升级|佣兽说：你给我<color=#999900>20000金币</color>和<color=#999900>200个肉</color>我就升一级", GameRun.LastOption());
        GameRun.Confirm();
        Assert.Equal("提示|金币或材料不足", GameRun.LastOption());
        GameRun.CloseOptions();

        GameRun.Edit(p => Give(p, 0, 1000000, "104", 2000));
        GameRun.Click(Merc + "Content/LevelUpBtn");
        GameRun.Confirm();
        GameRun.Click(Merc + "Content/StarUpBtn");
        Assert.StartsWith("升星|佣兽说：你给我<color=#999900>100000金币", GameRun.LastOption());
        GameRun.Confirm();
        MercenaryInfo mercenary = GameRun.Save().GetMercenaryInfo()[0];
        Assert.Equal((11, 2), (mercenary.level, mercenary.star));
        Assert.Equal(1000000 - 20000 - 100000, GameRun.Save().GetPlayerInfo().coin);
        Assert.Equal(2000 - 200 - 1000, Item(GameRun.Save(), "104"));
        Assert.Equal("佣兽lv11", GameRun.Text(Merc + "Header/WindowText"));

        GameRun.Click(Merc + "Content/StarUpBtn");
        Assert.Equal("提示|佣兽星级无法超过玩家等级", GameRun.LastOption());
        GameRun.Edit(p => p.GetMercenaryInfo()[0].level = 15);   // min(player level 15, star 2 x 10 + 10)
        GameRun.Click(Merc + "Content/LevelUpBtn");
        Assert.StartsWith("提示|当前无法升级", GameRun.LastOption());
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void MercenaryIsDeployedThenRested()
    {
        Mercenary(0, 0, 0);
        int power = GameRun.Save().GetCookedProperties().total_power;
        Assert.Equal("出战", GameRun.Text(Merc + "Content/GoOutBtn/Text"));
        GameRun.Click(Merc + "Content/GoOutBtn");
        GameRun.Confirm();
        Assert.Equal(0, GameRun.Save().out_mercenary);
        Assert.True(GameRun.Save().GetCookedProperties().total_power < power);   // out in battle, it lends nothing
        Assert.Equal("休息", GameRun.Text(Merc + "Content/GoOutBtn/Text"));
        GameRun.Click(Merc + "Content/GoOutBtn");
        GameRun.Confirm();
        Assert.Equal(-1, GameRun.Save().out_mercenary);
        Assert.Equal(power, GameRun.Save().GetCookedProperties().total_power);
        Assert.Equal("出战", GameRun.Text(Merc + "Content/GoOutBtn/Text"));
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void MercenarySkillUpgradeNeedsStarsCoinsAndMeat()
    {
        Mercenary(0, 500, 0);
        GameRun.Click(Merc + "Content/SkillGrid/Skill2");
        Assert.Equal("提示|解锁需要佣兽星级达到<color=#999900>3</color>星", GameRun.LastOption());
        GameRun.Click(Merc + "Content/SkillGrid/Skill1");
        GameRun.Confirm();
        Assert.Equal("提示|金币或材料不足", GameRun.LastOption());

        GameRun.Edit(p => Give(p, 0, 500, "104", 50));
        GameRun.Click(Merc + "Content/SkillGrid/Skill1");
        GameRun.Confirm();
        PlayerData saved = GameRun.Save();
        Assert.Equal(new[] { 1, 0, 0 }, saved.GetMercenaryInfo()[0].skills);
        Assert.Equal((0, 0, 1), (saved.GetPlayerInfo().coin, Item(saved, "104"), saved.GetMissionData().mercenary));

        GameRun.Edit(p => p.GetMercenaryInfo()[0].skills[0] = 20);   // below level x 2 and star x 20
        GameRun.Click(Merc + "Content/SkillGrid/Skill1");
        Assert.EndsWith("当前不可升级", GameRun.LastOption());
        Assert.Empty(GameRun.Exceptions);
    }

    private static PetData NewPet(string name, int level, int star = 2, int power = 10, int agile = 5, int magic = 4)
    {
        return new PetData { name = name, level = level, star = star, type = Assets.Scripts.Constants.PetType.Power, power = power, agile = agile, magic = magic };
    }

    /// <summary>A level 30 player given these pets (as a nest or gift would), with the pet window open.</summary>
    private static void Pets(int diamond, int coin, int candy, params PetData[] pets)
    {
        GameRun.NewPlayer();
        GameRun.Edit(p =>
        {
            Give(p, diamond, coin, "105", candy);
            p.GetPlayerInfo().level = 30;
            foreach (PetData pet in pets)
            {
                PetManager.Instance.GetOnePet(p, new PetDataContainer(pet));
            }
        });
        Menu("Pet");
    }

    private static PetData SavedPet(int index)
    {
        return GameRun.Save().GetPets()[index].GetPetData();
    }

    [Fact]
    public void PetIsDeployedAndRestedOnItsPage()
    {
        Pets(0, 0, 0, NewPet("宠物", 5), NewPet("小白", 8));
        Assert.Equal("1/2\n(上限10)", GameRun.Text(Pet + "Pagination/Text"));
        GameRun.Click(Pet + "Buttons/GoOutBtn");
        Assert.Equal(0, GameRun.Save().out_pet);
        Assert.Equal("休息", GameRun.Text(Pet + "Buttons/GoOutBtn/Text"));
        GameRun.Click(Pet + "Pagination/RightBtn");
        Assert.Equal("小白lv8", GameRun.Text(Others + "PetView/Window/Header/WindowText"));
        Assert.Equal("出战", GameRun.Text(Pet + "Buttons/GoOutBtn/Text"));
        GameRun.Click(Pet + "Buttons/GoOutBtn");
        PlayerData saved = GameRun.Save();
        Assert.Equal(1, saved.out_pet);
        Assert.Equal("<color=#d200d2>小白</color>", saved.GetPetCooked().name);
        GameRun.Click(Pet + "Buttons/GoOutBtn");
        Assert.Equal(-1, GameRun.Save().out_pet);
        Assert.Equal("出战", GameRun.Text(Pet + "Buttons/GoOutBtn/Text"));
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void PetRenameChecksNameAndDiamonds()
    {
        Pets(40, 0, 0, NewPet("宠物", 5));
        GameRun.Click(Pet + "Buttons/RenameBtn");
        Enter("!!!");
        Assert.StartsWith("提示|名称不符合要求", GameRun.LastOption());
        GameRun.Click(Pet + "Buttons/RenameBtn");
        Enter("一二三四五六七");
        Assert.StartsWith("提示|名称不符合要求", GameRun.LastOption());
        GameRun.Click(Pet + "Buttons/RenameBtn");
        Enter("小白");
        Assert.Equal("提示|钻石不足", GameRun.LastOption());

        GameRun.Edit(p => p.GetPlayerInfo().diamond = 60);
        GameRun.Click(Pet + "Buttons/RenameBtn");
        Enter("小白");
        Assert.Equal(("小白", 10), (SavedPet(0).name, GameRun.Save().GetPlayerInfo().diamond));
        Assert.Equal("小白lv5", GameRun.Text(Others + "PetView/Window/Header/WindowText"));
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void PetLevelsUpToThePlayerLevel()
    {
        Pets(0, 5000, 0, NewPet("宠物", 5));
        GameRun.Click(Pet + "Buttons/LevelUpBtn");
        Assert.Equal("升级|宠物说：你给我<color=#999900>5000金币</color>和<color=#999900>15个糖</color>，我就升一级", GameRun.LastOption());
        GameRun.Confirm();
        Assert.Equal("提示|金币或材料不足", GameRun.LastOption());
        GameRun.CloseOptions();

        GameRun.Edit(p => Give(p, 0, 5000, "105", 15));
        GameRun.Click(Pet + "Buttons/LevelUpBtn");
        GameRun.Confirm();
        Assert.Equal(6, SavedPet(0).level);
        Assert.Equal((0, 0), (GameRun.Save().GetPlayerInfo().coin, Item(GameRun.Save(), "105")));
        Assert.StartsWith("升级|宠物说：你给我<color=#999900>6000金币", GameRun.LastOption());   // the next level is offered at once
        GameRun.CloseOptions();

        GameRun.Edit(p => p.GetPets()[0].GetPetData().level = 30);
        GameRun.Click(Pet + "Buttons/LevelUpBtn");
        Assert.Equal("提示|该宠物目前已无法升级", GameRun.LastOption());
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void PetRebirthMovesGrowthToTheMainStat()
    {
        Pets(0, 0, 0, NewPet("宠物", 9), NewPet("宠物", 20, 2, 10, 2, 8), NewPet("宠物", 12));
        GameRun.Click(Pet + "Buttons/RebirthBtn");
        Assert.Equal("提示|只有10级以上的宠物可以重生", GameRun.LastOption());
        GameRun.Click(Pet + "Pagination/RightBtn");
        GameRun.Click(Pet + "Buttons/RebirthBtn");
        Assert.Equal("提示|该宠物已经不能再重生", GameRun.LastOption());
        GameRun.Click(Pet + "Pagination/RightBtn");
        GameRun.Click(Pet + "Buttons/RebirthBtn");
        Assert.StartsWith("重生|宠物说：你给我<color=#999900>25000金币</color>和<color=#999900>200个糖", GameRun.LastOption());
        GameRun.Confirm();
        Assert.Equal("提示|金币或材料不足", GameRun.LastOption());

        GameRun.Edit(p => Give(p, 0, 25000, "105", 200));
        GameRun.Click(Pet + "Buttons/RebirthBtn");
        GameRun.Confirm();
        PetData pet = SavedPet(2);
        Assert.Equal((7, 14, 3, 2), (pet.level, pet.power, pet.agile, pet.magic));
        Assert.Equal(1, GameRun.Save().GetMissionData().pet);
        Assert.Equal("宠物lv7", GameRun.Text(Others + "PetView/Window/Header/WindowText"));
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void PetReleaseKeepsTheDeployedPet()
    {
        Pets(0, 0, 0, NewPet("一号", 5), NewPet("二号", 5));
        GameRun.Click(Pet + "Pagination/RightBtn");
        GameRun.Click(Pet + "Buttons/GoOutBtn");
        GameRun.Click(Pet + "Pagination/LeftBtn");
        GameRun.Click(Pet + "Buttons/ReleaseBtn");
        Assert.Equal("提示|你确定要放生这只宠物吗？", GameRun.LastOption());
        GameRun.Confirm();
        PlayerData saved = GameRun.Save();
        Assert.Equal(new[] { "二号" }, saved.GetPets().Select(c => c.GetPetData().name));
        Assert.Equal(0, saved.out_pet);
        Assert.Equal("休息", GameRun.Text(Pet + "Buttons/GoOutBtn/Text"));
        GameRun.Click(Pet + "Buttons/ReleaseBtn");
        GameRun.Confirm();
        Assert.Equal((0, -1), (GameRun.Save().GetPets().Count, GameRun.Save().out_pet));
        Assert.Equal("无", GameRun.Text(Others + "PetView/Window/Header/WindowText"));
        Assert.False(GameRun.Get<Button>(Pet + "Buttons/ReleaseBtn").interactable);
        Assert.Empty(GameRun.Exceptions);
    }

    private static void StudyForPet(string book)
    {
        System.Reflection.FieldInfo id = typeof(BagMatItemView).GetField("_id", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        BagMatItemView item = EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<BagMatItemView>()).First(v => (string)id.GetValue(v) == book);
        item.GetComponent<Button>().onClick.Invoke();
        GameRun.Click(Others + "SkillMatView/Window/Content/PetStudyBtn");
    }

    [Fact]
    public void PetSkillBarIsSharedAndActiveByStar()
    {
        Pets(10, 0, 0, NewPet("宠物", 5));
        GameRun.Click(Pet + "Buttons/GoOutBtn");
        GameRun.Edit(p => { foreach (string book in new[] { "1", "2", "3" }) BagMaterialManager.Instance.GetOneMaterial(p, new MaterialInfo(book, 1)); });
        StudyForPet("1");
        StudyForPet("2");
        StudyForPet("3");
        PlayerData saved = GameRun.Save();
        Assert.Equal(new[] { "1", "2", "3", "", "", "" }, saved.pet_id_order);
        Assert.Equal(new[] { "1", "2" }, saved.GetPetCooked().skills.Keys.OrderBy(k => k));   // a 2-star pet uses two slots
        Assert.Equal(Color.grey, GameRun.Get<Image>(Pet + "SkillGrid/Skill3/Icon").color);

        GameRun.Click(Pet + "SkillGrid/Skill1");
        GameRun.Click(Others + "SkillRemoveView/Window/Content/UpgradeButton");
        GameRun.Confirm();
        Assert.Equal("提示|材料不足", GameRun.LastOption());
        GameRun.Edit(p => BagMaterialManager.Instance.GetOneMaterial(p, new MaterialInfo("103", 1)));
        GameRun.Click(Pet + "SkillGrid/Skill1");
        GameRun.Click(Others + "SkillRemoveView/Window/Content/UpgradeButton");
        GameRun.Confirm();
        Assert.Equal(2, GameRun.Save().GetPetSkills()["1"]);

        GameRun.Click(Pet + "SkillGrid/Skill2");
        GameRun.Click(Others + "SkillRemoveView/Window/Content/RemoveButton");
        GameRun.Confirm();
        saved = GameRun.Save();
        Assert.Equal(new[] { "1", "", "3", "", "", "" }, saved.pet_id_order);
        Assert.Equal(4, saved.GetPlayerInfo().diamond);
        Assert.Equal(new[] { "1" }, saved.GetPetCooked().skills.Keys);
        GameRun.Click(Pet + "SkillGrid/Skill2");
        Assert.StartsWith("提示|可以通过特定道具获得技能", GameRun.LastOption());
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void WingStatsAreRaisedWithFeathers()
    {
        GameRun.NewPlayer();
        GameRun.Edit(p => p.GetPlayerInfo().level = 15);
        Menu("Wings");
        string rows = Others + "WingsView/Window/Content/VerticalLayout/";
        GameRun.Send(rows + "Attack", "OnAddButtonClicked");
        Assert.Equal("提示|花费<color=#FF50FF>50翎</color>提升到<color=#999900>+" + WingsManager.Instance.GetWingsAttack(1) + "</color>", GameRun.LastOption());
        GameRun.Confirm();
        Assert.Equal("提示|材料不足", GameRun.LastOption());

        GameRun.Edit(p => p.GetPlayerInfo().feather = 400);
        CookedPlayerProperties before = GameRun.Save().GetCookedProperties();
        foreach (string row in new[] { "Attack", "Armor", "Hp", "Shield", "Hit", "Avoid", "Critical" })
        {
            GameRun.Send(rows + row, "OnAddButtonClicked");
            GameRun.Confirm();
        }
        PlayerData saved = GameRun.Save();
        WingsData wings = saved.GetWingsData();
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1 }, new[] { wings.attack, wings.armor, wings.hp, wings.shield, wings.hit, wings.avoid, wings.critical });
        Assert.Equal(50, saved.GetPlayerInfo().feather);
        Assert.Equal(before.critical + 1, saved.GetCookedProperties().critical);
        Assert.True(saved.GetCookedProperties().attack > before.attack);
        Assert.Equal("+0.1%", GameRun.Text(rows + "Hit/Value"));
        Assert.Equal("拥有翎：<color=#FF50FF>50</color>", GameRun.Text(Others + "WingsView/Window/Content/VerticalLayout/Feather/Text"));
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void DailyMissionRewardsAreClaimedOnceWhenDone()
    {
        GameRun.NewPlayer();
        Menu("Mission");
        string page = Others + "MissionView/Window/Content/Page1/";
        GameRun.Send(page + "PassLevel", "OnItemClicked");
        Assert.Equal("通关20次（当前：0）\n奖励：10000金币", GameRun.Text(page + "PassLevel/Text"));
        Assert.Equal(0, GameRun.Save().GetPlayerInfo().coin);

        GameRun.Edit(p =>
        {
            MissionData m = p.GetMissionData();
            (m.level, m.boss, m.mercenary, m.skill, m.coin, m.property, m.intensive, m.pet) = (20, 2, 1, 1, 1, 1, 1, 1);
        });
        Menu("Mission");
        Assert.Contains("可提交", GameRun.Text(page + "KillBoss/Text"));
        foreach (string mission in new[] { "PassLevel", "KillBoss", "UpgradeMercenary", "UpgradeSkill", "BuyCoin", "ExchangeProperty" })
        {
            GameRun.Send(page + mission, "OnItemClicked");
        }
        GameRun.Click(Others + "MissionView/Window/Pagination/RightBtn");
        page = Others + "MissionView/Window/Content/Page2/";
        GameRun.Send(page + "Intensive", "OnItemClicked");
        GameRun.Send(page + "PetRebirth", "OnItemClicked");
        GameRun.Send(page + "PetRebirth", "OnItemClicked");   // claimed once only
        PlayerData saved = GameRun.Save();
        MissionData done = saved.GetMissionData();
        Assert.Equal(new[] { -1 }, new[] { done.level, done.boss, done.mercenary, done.skill, done.coin, done.property, done.intensive, done.pet }.Distinct());
        Assert.Equal(40000, saved.GetPlayerInfo().coin);
        Assert.Equal((50, 300 + 100, 200), (Item(saved, "104"), Item(saved, "102"), Item(saved, "105")));
        Assert.Equal("强化装备1次（<color=#999900>已提交</color>）\n奖励：10000金币", GameRun.Text(page + "Intensive/Text"));
        Assert.Empty(GameRun.Exceptions);
    }

    /// <summary>Opens the market's item (page 1 or 2) and confirms its offer.</summary>
    private static void Buy(string item, int page = 1)
    {
        GameRun.Send(Market + "Content/Page" + page + "/" + item, "OnItemClicked");
        GameRun.Confirm();
    }

    [Fact]
    public void DailyGoodsAreBoughtWithDiamondsWhileTheDayLasts()
    {
        GameRun.NewPlayer();
        Menu("Market");
        GameRun.Send(Market + "Content/Page1/Coin", "OnItemClicked");
        Assert.Equal("金币|<color=#FFC000>来自天堂的声音</color>:\n你给我<color=#9F79EE>20钻石</color>\n我就卖给你金币今天还剩<color=#FFC000>0</color>次", GameRun.LastOption());
        GameRun.Confirm();
        Assert.Equal("提示|今天已经没有了", GameRun.LastOption());   // a new player's counters come with the first sign-in

        GameRun.Edit(p => { DailyDataManager.Instance.ResetTimes(p); p.GetPlayerInfo().diamond = 130; });
        int common = GameRun.Save().GetDailyData().common_time;
        Buy("Coin");
        Buy("Quartz");
        Buy("GetInTime");
        Buy("Meat");
        Assert.Equal("提示|购买成功", GameRun.LastOption());
        GameRun.Click(Market + "Pagination/RightBtn");
        Buy("Candy", 2);
        PlayerData saved = GameRun.Save();
        DailyData daily = saved.GetDailyData();
        Assert.Equal((4, 4, 2, 4, 4, common + 1), (daily.coin, daily.quartz, daily.get_in, daily.meat, daily.candy, daily.common_time));
        Assert.Equal((0, 5000, 1), (saved.GetPlayerInfo().diamond, saved.GetPlayerInfo().coin, saved.GetMissionData().coin));
        Assert.Equal((400, 100, 80), (Item(saved, "102"), Item(saved, "104"), Item(saved, "105")));
        Buy("Candy", 2);
        Assert.Equal("提示|钻石不足", GameRun.LastOption());
        Assert.Equal(4, GameRun.Save().GetDailyData().candy);
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void BattleSpeedAndOfflineTimeAreBoughtUpToTheirCaps()
    {
        GameRun.NewPlayer();
        Menu("Market");
        Buy("BattleSpeed");
        Assert.Equal("提示|钻石不足", GameRun.LastOption());
        GameRun.Edit(p => p.GetPlayerInfo().diamond = 150);
        Buy("BattleSpeed");
        Buy("OffLineTime");
        PlayerData saved = GameRun.Save();
        Assert.Equal((1, 5, 0), (saved.speed, saved.GetPlayerInfo().max_off_line, saved.GetPlayerInfo().diamond));
        Assert.Equal(900, AndroidJavaObject.Recorded["changeAttackSpeed"][0]);

        GameRun.Edit(p => { p.speed = 5; p.GetPlayerInfo().max_off_line = 12; });
        GameRun.Send(Market + "Content/Page1/BattleSpeed", "OnItemClicked");
        Assert.Equal("提示|你的战斗速度已达上限:<color=#FFC000>5级</color>", GameRun.LastOption());
        GameRun.Send(Market + "Content/Page1/OffLineTime", "OnItemClicked");
        Assert.Equal("提示|你的离线时间已达上限:<color=#FFC000>12小时</color>", GameRun.LastOption());
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void OccupationChangesSwapTheMainStat()
    {
        GameRun.NewPlayer();
        Menu("Market");
        GameRun.Click(Market + "Pagination/RightBtn");
        GameRun.Send(Market + "Content/Page2/Warriar", "OnItemClicked");
        Assert.Equal("提示|你已经是战士了", GameRun.LastOption());
        Buy("Ranger", 2);
        Assert.Equal("提示|钻石不足", GameRun.LastOption());

        GameRun.Edit(p => p.GetPlayerInfo().diamond = 1500);
        BasePlayerProperties b = GameRun.Save().GetBaseProperties();
        (int power, int agile, int magic) = (b.base_power, b.base_agile, b.base_magic);
        Buy("Ranger", 2);
        Assert.Equal("提示|转职成功", GameRun.LastOption());
        b = GameRun.Save().GetBaseProperties();
        Assert.Equal((2, agile, power, magic), (GameRun.Save().GetPlayerInfo().occupatin_id, b.base_power, b.base_agile, b.base_magic));
        Buy("Magican", 2);
        b = GameRun.Save().GetBaseProperties();
        Assert.Equal((3, agile, magic, power), (GameRun.Save().GetPlayerInfo().occupatin_id, b.base_power, b.base_agile, b.base_magic));
        GameRun.Send(Market + "Content/Page2/Magican", "OnItemClicked");
        Assert.Equal("提示|你已经是法师了", GameRun.LastOption());
        Buy("Warriar", 2);
        b = GameRun.Save().GetBaseProperties();
        Assert.Equal((1, power, magic, agile), (GameRun.Save().GetPlayerInfo().occupatin_id, b.base_power, b.base_agile, b.base_magic));
        Assert.Equal(0, GameRun.Save().GetPlayerInfo().diamond);
        Assert.Empty(GameRun.Exceptions);
    }
}
