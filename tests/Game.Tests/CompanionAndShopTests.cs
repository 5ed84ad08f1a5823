// Companions, wings, missions, market and gift codes through the main scene's menu (J35-J53).
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameRun;

public class CompanionAndShopTests : System.IDisposable
{
    /// <summary>
    /// xUnit builds a new instance for each test and disposes it afterwards. Every test here
    /// therefore also fails if GameRun collected any exception during it.
    /// </summary>
    public void Dispose() => Assert.Empty(Exceptions);

    private const string Others = "MainSceneUIRoot/Others/";
    private const string Merc = Others + "MercenaryView/Window/";
    private const string MercC = Merc + "Content/";
    private const string MercTitle = Merc + "Header/WindowText";
    private const string Pet = Others + "PetView/Window/Content/";
    private const string PetB = Pet + "Buttons/";
    private const string PetTitle = Others + "PetView/Window/Header/WindowText";
    private const string SkillRemove = Others + "SkillRemoveView/Window/Content/";
    private const string Frames = "MainSceneUIRoot/Center/BattleView/BattleActionView/";
    private const string Market = Others + "MarketView/Window/";

    // the newest input window: types text and confirms
    private static void Enter(string text)
    {
        // Several input windows can exist under the roots, and the last one found is taken as the
        // newest. Its confirm handler is called directly, then one engine step runs.
        InputWindowView view = EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<InputWindowView>()).Last();
        view.transform.Find("Window/Content/NameInput").GetComponent<InputField>().text = text;
        view.OnConfirmButtonClick();
        EngineLoop.Step();
    }

    /// <summary>
    /// With start set, only the prefix after the tip title must match. Either way, the actual text
    /// is passed as the failure message.
    /// </summary>
    private static void Tip(string text, bool start = false) => Assert.True(start ? LastOption().StartsWith("提示|" + text) : LastOption() == "提示|" + text, LastOption());

    private static void Yes(string path)
    {
        Click(path);
        Confirm();
    }

    private static void Menu(string item) => Click("MainSceneUIRoot/Center/MenuView/" + item);

    /// <summary>
    /// A material the bag does not hold counts as 0.
    /// </summary>
    private static int Item(PlayerData p, string id) => p.GetItems().TryGetValue(id, out int n) ? n : 0;

    /// <summary>
    /// Diamonds and coins are set, not added, while the material is added on top of what the bag
    /// holds. With no material named, it adds 0 meat (104).
    /// </summary>
    private static void Give(PlayerData p, int diamond, int coin, string material = null, int number = 0)
    {
        p.GetPlayerInfo().diamond = diamond;
        p.GetPlayerInfo().coin = coin;
        BagMaterialManager.Instance.GetOneMaterial(p, new MaterialInfo(material ?? "104", number));
    }

    // a level 15, 2-star player with the first (power) mercenary unlocked, in its window
    private static void Mercenary(int diamond, int coin, int meat)
    {
        // The extra 500 diamonds pay the unlock, so the diamond argument is what is left
        // afterwards.
        NewPlayer();
        Edit(p =>
        {
            Give(p, diamond + 500, coin, "104", meat);
            p.GetPlayerInfo().level = 15;
            p.GetPlayerInfo().star = 2;
        });
        Menu("Mercenary");
        Click(Merc + "LockContent/UnlockButton");
    }

    [Fact]
    public void MercenaryUnlockCostsDiamonds()
    {
        NewPlayer();
        Menu("Mercenary");
        // The lock panel quotes the 500-diamond price, and a new player has no diamonds.
        Assert.Contains("500", Text(Merc + "LockContent/Text"));
        Click(Merc + "LockContent/UnlockButton");
        Tip("钻石不足");
        CloseOptions();

        // 1000 diamonds unlock the first mercenary and, after paging right, the second, at 500
        // each. The third stays locked and 0 diamonds remain.
        Edit(p => p.GetPlayerInfo().diamond = 1000);
        int power = Save().GetCookedProperties().total_power;
        Click(Merc + "LockContent/UnlockButton");
        Click(Merc + "Pagination/RightBtn");
        Click(Merc + "LockContent/UnlockButton");
        PlayerData saved = Save();
        Assert.Equal(new[] { false, false, true }, saved.GetMercenaryInfo().Select(m => m.is_lock));
        Assert.Equal(0, saved.GetPlayerInfo().diamond);
        Assert.True(saved.GetCookedProperties().total_power > power);   // a resting mercenary lends its main stat
        Assert.Equal("佣兽lv10", Text(MercTitle));
    }

    [Fact]
    public void MercenaryRenameChecksNameAndDiamonds()
    {
        // 40 diamonds is below the rename price, and a name with a space is refused before the
        // price is checked.
        Mercenary(40, 0, 0);
        Click(MercC + "RenameBtn");
        Enter("a b");
        Tip("名称不符合要求", true);
        Click(MercC + "RenameBtn");
        Enter("阿黄");
        Tip("钻石不足");

        // 50 diamonds pay the rename exactly, since 0 remain afterwards.
        Edit(p => p.GetPlayerInfo().diamond = 50);
        Yes(MercC + "GoOutBtn");
        Click(MercC + "RenameBtn");
        Enter("阿黄");
        Assert.Equal(("阿黄", 0), (Save().GetMercenaryInfo()[0].name, Save().GetPlayerInfo().diamond));
        Assert.Equal("阿黄lv10", Text(MercTitle));
        Assert.Equal("<color=#d200d2>阿黄</color>", Text(Frames + "MercenaryFrame/NameText"));   // deployed: its battle frame too
    }

    [Fact]
    public void MercenaryLevelAndStarRiseToTheirCaps()
    {
        // At level 10 the next level asks 20000 coins and 200 meat, so 10000 coins fall short.
        Mercenary(0, 10000, 0);
        Click(MercC + "LevelUpBtn");
        Assert.Equal("升级|佣兽说：你给我<color=#999900>20000金币</color>和<color=#999900>200个肉</color>我就升一级", LastOption());
        Confirm();
        Tip("金币或材料不足");
        CloseOptions();

        // The totals show that one level (20000 coins, 200 meat) and one star (100000 coins, 1000
        // meat) are paid, leaving 880000 coins and 800 meat.
        Edit(p => Give(p, 0, 1000000, "104", 2000));
        Yes(MercC + "LevelUpBtn");
        Click(MercC + "StarUpBtn");
        Assert.StartsWith("升星|佣兽说：你给我<color=#999900>100000金币", LastOption());
        Confirm();
        PlayerData saved = Save();
        Assert.Equal((11, 2), (saved.GetMercenaryInfo()[0].level, saved.GetMercenaryInfo()[0].star));
        Assert.Equal((880000, 800), (saved.GetPlayerInfo().coin, Item(saved, "104")));
        Assert.Equal("佣兽lv11", Text(MercTitle));

        Click(MercC + "StarUpBtn");
        Tip("佣兽星级无法超过玩家等级");
        Edit(p => p.GetMercenaryInfo()[0].level = 15);   // min(player level 15, star 2 x 10 + 10)
        Click(MercC + "LevelUpBtn");
        Tip("当前无法升级", true);
    }

    [Fact]
    public void MercenaryIsDeployedThenRested()
    {
        Mercenary(0, 0, 0);
        // A resting mercenary adds to the player's power. Deploying it sets out_mercenary to its
        // index 0 and lowers the power; resting it restores -1 and exactly the old power.
        int power = Save().GetCookedProperties().total_power;
        Assert.Equal("出战", Text(MercC + "GoOutBtn/Text"));
        Yes(MercC + "GoOutBtn");
        Assert.Equal(0, Save().out_mercenary);
        Assert.True(Save().GetCookedProperties().total_power < power);   // out in battle, it lends nothing
        Assert.Equal("休息", Text(MercC + "GoOutBtn/Text"));
        Yes(MercC + "GoOutBtn");
        Assert.Equal(-1, Save().out_mercenary);
        Assert.Equal(power, Save().GetCookedProperties().total_power);
    }

    [Fact]
    public void MercenarySkillUpgradeNeedsStarsCoinsAndMeat()
    {
        // Skill1's first upgrade costs 500 coins and 50 meat, so with no meat it is refused.
        // Skill2 needs mercenary star 3.
        Mercenary(0, 500, 0);
        Click(MercC + "SkillGrid/Skill2");
        Tip("解锁需要佣兽星级达到<color=#999900>3</color>星");
        Yes(MercC + "SkillGrid/Skill1");
        Tip("金币或材料不足");

        Edit(p => Give(p, 0, 500, "104", 50));
        Yes(MercC + "SkillGrid/Skill1");
        PlayerData saved = Save();
        Assert.Equal(new[] { 1, 0, 0 }, saved.GetMercenaryInfo()[0].skills);
        // A successful upgrade also counts toward the daily mercenary mission.
        Assert.Equal((0, 0, 1), (saved.GetPlayerInfo().coin, Item(saved, "104"), saved.GetMissionData().mercenary));

        Edit(p => p.GetMercenaryInfo()[0].skills[0] = 20);   // below level x 2 and star x 20
        Click(MercC + "SkillGrid/Skill1");
        Assert.EndsWith("当前不可升级", LastOption());
    }

    /// <summary>
    /// Builds a power-type pet with the given growth stats; by default it has 10/5/4 at star 2.
    /// </summary>
    private static PetData NewPet(int level, string name = "宠物", int star = 2, int power = 10, int agile = 5, int magic = 4) =>
        new PetData { name = name, level = level, star = star, type = Assets.Scripts.Constants.PetType.Power, power = power, agile = agile, magic = magic };

    // a level 30 player given these pets (as a nest or gift would), in the pet window
    private static void Pets(int diamond, int coin, int candy, params PetData[] pets)
    {
        // Material 105 is the candy the asserts below count. Each pet is handed straight to the
        // pet manager before the pet window opens on the first.
        NewPlayer();
        Edit(p =>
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

    private static PetData SavedPet(int index) => Save().GetPets()[index].GetPetData();

    [Fact]
    public void PetIsDeployedAndRestedOnItsPage()
    {
        Pets(0, 0, 0, NewPet(5), NewPet(8, "小白"));
        // The pagination text shows page 1 of 2 pets and the cap of 10.
        Assert.Equal("1/2\n(上限10)", Text(Pet + "Pagination/Text"));
        Click(PetB + "GoOutBtn");
        Assert.Equal(0, Save().out_pet);
        Assert.Equal("休息", Text(PetB + "GoOutBtn/Text"));
        Click(Pet + "Pagination/RightBtn");
        Assert.Equal("小白lv8", Text(PetTitle));
        Assert.Equal("出战", Text(PetB + "GoOutBtn/Text"));
        // Deploying the second pet moves out_pet to 1, and the cooked pet carries its name in
        // purple. Clicking again rests it, back to -1.
        Click(PetB + "GoOutBtn");
        PlayerData saved = Save();
        Assert.Equal(1, saved.out_pet);
        Assert.Equal("<color=#d200d2>小白</color>", saved.GetPetCooked().name);
        Click(PetB + "GoOutBtn");
        Assert.Equal(-1, Save().out_pet);
        Assert.Equal("出战", Text(PetB + "GoOutBtn/Text"));
    }

    [Fact]
    public void PetRenameChecksNameAndDiamonds()
    {
        // Seven characters are refused, as is a space. 40 diamonds are short of the rename price,
        // and 60 leave 10, so a rename costs 50.
        Pets(40, 0, 0, NewPet(5));
        Click(PetB + "RenameBtn");
        Enter("小 白");
        Tip("名称不符合要求", true);
        Click(PetB + "RenameBtn");
        Enter("一二三四五六七");
        Tip("名称不符合要求", true);
        Click(PetB + "RenameBtn");
        Enter("小白");
        Tip("钻石不足");

        Edit(p => p.GetPlayerInfo().diamond = 60);
        Click(PetB + "GoOutBtn");
        Click(PetB + "RenameBtn");
        Enter("小白");
        Assert.Equal(("小白", 10), (SavedPet(0).name, Save().GetPlayerInfo().diamond));
        Assert.Equal("小白lv5", Text(PetTitle));
        Assert.Equal("<color=#d200d2>小白</color>", Text(Frames + "PetFrame/NameText"));
        Assert.Equal("<color=#d200d2>小白</color>", Save().GetPetCooked().name);
    }

    [Fact]
    public void PetLevelsUpToThePlayerLevel()
    {
        // Going from level 5 to 6 costs 5000 coins and 15 candy. Afterwards the 6000-coin offer
        // for level 7 opens at once.
        Pets(0, 5000, 0, NewPet(5));
        Click(PetB + "LevelUpBtn");
        Assert.Equal("升级|宠物说：你给我<color=#999900>5000金币</color>和<color=#999900>15个糖</color>，我就升一级", LastOption());
        Confirm();
        Tip("金币或材料不足");
        CloseOptions();

        Edit(p => Give(p, 0, 5000, "105", 15));
        Yes(PetB + "LevelUpBtn");
        Assert.Equal(6, SavedPet(0).level);
        Assert.Equal((0, 0), (Save().GetPlayerInfo().coin, Item(Save(), "105")));
        Assert.StartsWith("升级|宠物说：你给我<color=#999900>6000金币", LastOption());   // the next level is offered at once
        CloseOptions();

        // A pet already at the player's level of 30 cannot level up.
        Edit(p => p.GetPets()[0].GetPetData().level = 30);
        Click(PetB + "LevelUpBtn");
        Tip("该宠物目前已无法升级");
    }

    [Fact]
    public void PetRebirthMovesGrowthToTheMainStat()
    {
        // The level 9 pet is too low for rebirth, and the level 20 pet with growth 10/2/8 is
        // refused as unable to be reborn again. The level 12 pet with 10/5/4 is the one reborn.
        Pets(0, 0, 0, NewPet(9), NewPet(20, "宠物", 2, 10, 2, 8), NewPet(12));
        Click(PetB + "RebirthBtn");
        Tip("只有10级以上的宠物可以重生");
        Click(Pet + "Pagination/RightBtn");
        Click(PetB + "RebirthBtn");
        Tip("该宠物已经不能再重生");
        Click(Pet + "Pagination/RightBtn");
        Click(PetB + "RebirthBtn");
        Assert.StartsWith("重生|宠物说：你给我<color=#999900>25000金币</color>和<color=#999900>200个糖", LastOption());
        Confirm();
        Tip("金币或材料不足");

        Edit(p => Give(p, 0, 25000, "105", 200));
        Yes(PetB + "RebirthBtn");
        PetData pet = SavedPet(2);
        // For 25000 coins and 200 candy, level 12 drops to 7, and agile and magic each give 2 to
        // power, taking it from 10 to 14. The daily pet mission counts 1.
        Assert.Equal((7, 14, 3, 2), (pet.level, pet.power, pet.agile, pet.magic));
        Assert.Equal(1, Save().GetMissionData().pet);
        Assert.Equal("宠物lv7", Text(PetTitle));
    }

    [Fact]
    public void PetReleaseKeepsTheDeployedPet()
    {
        Pets(0, 0, 0, NewPet(5, "一号"), NewPet(5, "二号"));
        // The second pet is deployed and the first released, so out_pet follows the deployed pet
        // from index 1 to 0.
        Click(Pet + "Pagination/RightBtn");
        Click(PetB + "GoOutBtn");
        Click(Pet + "Pagination/LeftBtn");
        Click(PetB + "ReleaseBtn");
        Tip("你确定要放生这只宠物吗？");
        Confirm();
        PlayerData saved = Save();
        Assert.Equal(new[] { "二号" }, saved.GetPets().Select(c => c.GetPetData().name));
        Assert.Equal(0, saved.out_pet);
        Assert.Equal("休息", Text(PetB + "GoOutBtn/Text"));
        // Releasing the deployed pet recalculates the player, as resting it does (this talent counts only with no pet out).
        Edit(p => p.GetCookedProperties().talent[Assets.Scripts.Constants.TalengConstant.DAMAGE_FAN666] = 1);
        int damage = Save().GetCookedProperties().increase_damage;
        Yes(PetB + "ReleaseBtn");
        Assert.Equal((0, -1), (Save().GetPets().Count, Save().out_pet));
        // With no pet out, the talent set above adds 30 to increase_damage. The empty window shows
        // 无, and every pet button is disabled.
        Assert.Equal(damage + 30, Save().GetCookedProperties().increase_damage);
        Assert.Equal("无", Text(PetTitle));
        Assert.Equal(new[] { false, false, false, false }, new[] { "ReleaseBtn", "LevelUpBtn", "RebirthBtn", "RenameBtn" }.Select(b => Get<Button>(PetB + b).interactable));
    }

    private static void StudyForPet(string book)
    {
        // The book id is private, so it is read by reflection to find the cell holding that book
        // wherever it sits in the grid.
        System.Reflection.FieldInfo id = typeof(BagMatItemView).GetField("_id", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance);
        BagMatItemView item = EngineLoop.Roots.SelectMany(r => r.GetComponentsInChildren<BagMatItemView>()).First(v => (string)id.GetValue(v) == book);
        item.GetComponent<Button>().onClick.Invoke();
        Click(Others + "SkillMatView/Window/Content/PetStudyBtn");
    }

    [Fact]
    public void PetSkillBarIsSharedAndActiveByStar()
    {
        Pets(10, 0, 0, NewPet(5));
        Click(PetB + "GoOutBtn");
        // Each Give sets diamonds to 10 and adds one copy of book 1, 2 or 3.
        Edit(p => { foreach (char book in "123") Give(p, 10, 0, book.ToString(), 1); });
        StudyForPet("1");
        StudyForPet("2");
        StudyForPet("3");
        PlayerData saved = Save();
        // Studied books fill pet_id_order from the front. Only the first two are active for a
        // 2-star pet, and slot 3's icon turns grey.
        Assert.Equal(new[] { "1", "2", "3", "", "", "" }, saved.pet_id_order);
        Assert.Equal(new[] { "1", "2" }, saved.GetPetCooked().skills.Keys.OrderBy(k => k));   // a 2-star pet uses two slots
        Assert.Equal(Color.grey, Get<Image>(Pet + "SkillGrid/Skill3/Icon").color);

        Click(Pet + "SkillGrid/Skill1");
        // The first upgrade is refused with no blank book; one book 103 then lifts skill 1 to
        // level 2.
        Yes(SkillRemove + "UpgradeButton");
        Tip("材料不足");
        Edit(p => Give(p, 10, 0, "103", 1));
        Click(Pet + "SkillGrid/Skill1");
        Yes(SkillRemove + "UpgradeButton");
        Assert.Equal(2, Save().GetPetSkills()["1"]);

        Click(Pet + "SkillGrid/Skill2");
        // Forgetting the level 1 skill in slot 2 costs 6 of the 10 diamonds. Its slot is emptied
        // in place, so slot 3 keeps book 3 and only skill 1 stays active.
        Yes(SkillRemove + "RemoveButton");
        saved = Save();
        Assert.Equal(new[] { "1", "", "3", "", "", "" }, saved.pet_id_order);
        Assert.Equal(4, saved.GetPlayerInfo().diamond);
        Assert.Equal(new[] { "1" }, saved.GetPetCooked().skills.Keys);
        Click(Pet + "SkillGrid/Skill2");
        Tip("可以通过特定道具获得技能", true);
    }

    [Fact]
    public void WingStatsAreRaisedWithFeathers()
    {
        NewPlayer();
        Edit(p => p.GetPlayerInfo().level = 15);
        Menu("Wings");
        string rows = Others + "WingsView/Window/Content/VerticalLayout/";
        // A row is raised by messaging its add handler. The first step costs 50 feathers, and the
        // player has none.
        Send(rows + "Attack", "OnAddButtonClicked");
        Tip("花费<color=#FF50FF>50翎</color>提升到", true);
        Confirm();
        Tip("材料不足");

        // 400 feathers pay seven steps of 50 and leave 50. Each row rises one step: critical goes
        // up by 1, and hit shows +0.1%.
        Edit(p => p.GetPlayerInfo().feather = 400);
        CookedPlayerProperties before = Save().GetCookedProperties();
        foreach (string row in new[] { "Attack", "Armor", "Hp", "Shield", "Hit", "Avoid", "Critical" })
        {
            Send(rows + row, "OnAddButtonClicked");
            Confirm();
        }
        PlayerData saved = Save();
        WingsData wings = saved.GetWingsData();
        Assert.Equal(new[] { 1, 1, 1, 1, 1, 1, 1 }, new[] { wings.attack, wings.armor, wings.hp, wings.shield, wings.hit, wings.avoid, wings.critical });
        Assert.Equal((50, before.critical + 1), (saved.GetPlayerInfo().feather, saved.GetCookedProperties().critical));
        Assert.True(saved.GetCookedProperties().attack > before.attack);
        Assert.Equal(("+0.1%", "拥有翎：<color=#FF50FF>50</color>"), (Text(rows + "Hit/Value"), Text(rows + "Feather/Text")));
    }

    [Fact]
    public void DailyMissionRewardsAreClaimedOnceWhenDone()
    {
        NewPlayer();
        Menu("Mission");
        string page = Others + "MissionView/Window/Content/Page1/";
        // Claiming an unfinished mission pays nothing. Coins stay at 0, and the text shows
        // progress of 0 out of 20 and the 10000-coin reward.
        Send(page + "PassLevel", "OnItemClicked");
        Assert.Equal((0, "通关20次（当前：0）\n奖励：10000金币"), (Save().GetPlayerInfo().coin, Text(page + "PassLevel/Text")));

        // Every counter is set to its goal, and a claim marks it -1. That is why the second
        // PetRebirth claim pays nothing more.
        Edit(p => { MissionData m = p.GetMissionData(); (m.level, m.boss, m.mercenary, m.skill, m.coin, m.property, m.intensive, m.pet) = (20, 2, 1, 1, 1, 1, 1, 1); });
        foreach (string mission in new[] { "PassLevel", "KillBoss", "UpgradeMercenary", "UpgradeSkill", "BuyCoin", "ExchangeProperty" })
        {
            Send(page + mission, "OnItemClicked");
        }
        Click(Others + "MissionView/Window/Pagination/RightBtn");
        page = Others + "MissionView/Window/Content/Page2/";
        Send(page + "Intensive", "OnItemClicked");
        Send(page + "PetRebirth", "OnItemClicked");
        Send(page + "PetRebirth", "OnItemClicked");   // claimed once only
        PlayerData saved = Save();
        MissionData done = saved.GetMissionData();
        Assert.Equal(new[] { -1 }, new[] { done.level, done.boss, done.mercenary, done.skill, done.coin, done.property, done.intensive, done.pet }.Distinct());
        Assert.Equal((40000, 50, 400, 200), (saved.GetPlayerInfo().coin, Item(saved, "104"), Item(saved, "102"), Item(saved, "105")));
        Assert.Equal("强化装备1次（<color=#999900>已提交</color>）\n奖励：10000金币", Text(page + "Intensive/Text"));
    }

    /// <summary>
    /// Offer opens the tile's dialog by messaging the tile on the given page; Buy also confirms it.
    /// </summary>
    private static void Offer(string item, int page = 1) => Send(Market + "Content/Page" + page + "/" + item, "OnItemClicked");

    private static void Buy(string item, int page = 1)
    {
        Offer(item, page);
        Confirm();
    }

    [Fact]
    public void DailyGoodsAreBoughtWithDiamondsWhileTheDayLasts()
    {
        NewPlayer();
        Menu("Market");
        // A new player has 0 purchases left for the day until ResetTimes fills the counters.
        Offer("Coin");
        Assert.EndsWith("20钻石</color>\n我就卖给你金币今天还剩<color=#FFC000>0</color>次", LastOption());
        Confirm();
        Tip("今天已经没有了");   // a new player's counters come with the first sign-in

        // 130 diamonds cover the five buys exactly. Each counter drops by one, the coin buy counts
        // toward the coin mission, and common_time rises by 1.
        Edit(p => { DailyDataManager.Instance.ResetTimes(p); p.GetPlayerInfo().diamond = 130; });
        int common = Save().GetDailyData().common_time;
        Buy("Coin");
        Buy("Quartz");
        Buy("GetInTime");
        Buy("Meat");
        Tip("购买成功");
        Click(Market + "Pagination/RightBtn");
        Buy("Candy", 2);
        PlayerData saved = Save();
        DailyData daily = saved.GetDailyData();
        Assert.Equal((4, 4, 2, 4, 4, common + 1), (daily.coin, daily.quartz, daily.get_in, daily.meat, daily.candy, daily.common_time));
        Assert.Equal((0, 5000, 1, 400, 100, 80), (saved.GetPlayerInfo().diamond, saved.GetPlayerInfo().coin, saved.GetMissionData().coin, Item(saved, "102"), Item(saved, "104"), Item(saved, "105")));
        // With no diamonds left, the candy buy is refused and its counter stays at 4.
        Buy("Candy", 2);
        Tip("钻石不足");
        Assert.Equal(4, Save().GetDailyData().candy);
    }

    [Fact]
    public void BattleSpeedAndOfflineTimeAreBoughtUpToTheirCaps()
    {
        NewPlayer();
        Menu("Market");
        Buy("BattleSpeed");
        Tip("钻石不足");
        Edit(p => p.GetPlayerInfo().diamond = 150);
        // 150 diamonds buy one speed step and one offline-time step. The speed change is also
        // passed to the Android side with 900, as recorded under changeAttackSpeed.
        Buy("BattleSpeed");
        Buy("OffLineTime");
        PlayerData saved = Save();
        Assert.Equal((1, 5, 0), (saved.speed, saved.GetPlayerInfo().max_off_line, saved.GetPlayerInfo().diamond));
        Assert.Equal(900, AndroidJavaObject.Recorded["changeAttackSpeed"][0]);

        // At speed 5 and 12 offline hours, each offer is refused with a notice giving its cap.
        Edit(p => { p.speed = 5; p.GetPlayerInfo().max_off_line = 12; });
        Offer("BattleSpeed");
        Tip("你的战斗速度已达上限:<color=#FFC000>5级</color>");
        Offer("OffLineTime");
        Tip("你的离线时间已达上限:<color=#FFC000>12小时</color>");
    }

    private static (int, int, int, int) Stats()
    {
        PlayerData p = Save();
        BasePlayerProperties b = p.GetBaseProperties();
        return (p.GetPlayerInfo().occupatin_id, b.base_power, b.base_agile, b.base_magic);
    }

    [Fact]
    public void OccupationChangesSwapTheMainStat()
    {
        NewPlayer();
        Menu("Market");
        Click(Market + "Pagination/RightBtn");
        Offer("Warriar", 2);
        Tip("你已经是战士了");
        Buy("Ranger", 2);
        Tip("钻石不足");

        // 1500 diamonds pay three changes at 500 each. Each change swaps the new class's stat with
        // the stat holding the main value: warrior power 35 moves to agile as a ranger, to magic
        // as a mage, and back to power.
        Edit(p => p.GetPlayerInfo().diamond = 1500);
        (int _, int power, int agile, int magic) = Stats();
        Buy("Ranger", 2);
        Tip("转职成功");
        Assert.Equal((2, agile, power, magic), Stats());
        Buy("Magican", 2);
        Assert.Equal((3, agile, magic, power), Stats());
        Offer("Magican", 2);
        Tip("你已经是法师了");
        Buy("Warriar", 2);
        Assert.Equal((1, power, magic, agile), Stats());
        Assert.Equal(0, Save().GetPlayerInfo().diamond);
    }

    private const string Gift = Others + "GiftPackageView/Window/";

    private static void Redeem(string code)
    {
        Get<InputField>(Gift + "Content/CDKeyInput").text = code;
        Click(Gift + "Content/Button");
    }

    [Fact]
    public void GiftCodesAreRedeemedOnce()
    {
        NewPlayer();
        Menu("GiftPackage");
        // An empty code opens no dialog, and four- to six-digit codes that match nothing are
        // refused.
        Redeem("");
        Assert.Empty(Options());
        foreach (string wrong in new[] { "12345", "1234", "123456" })
        {
            Redeem(wrong);
            Tip("输入的兑换码无效");
        }
        // Together the three valid codes leave 60000 coins, 70 diamonds, one pet and the listed
        // materials, and each code works only once.
        Redeem("6666");
        Assert.StartsWith("领取成功|您领取了更新礼包获得了<color=#999900>50000金币</color> <color=#9F79EE>50钻石</color> ", LastOption());
        Redeem("741852");
        Redeem("555555");
        Assert.StartsWith("领取成功|您领取了宠物礼包获得了", LastOption());
        PlayerData saved = Save();
        Assert.Equal((60000, 70, 1, 400, 20, 60), (saved.GetPlayerInfo().coin, saved.GetPlayerInfo().diamond, saved.GetPets().Count, Item(saved, "102"), Item(saved, "104"), Item(saved, "105")));
        Redeem("6666");
        Tip("您已经领取过该礼包");
        Redeem("555555");
        Tip("您已经领取过该礼包");
        Assert.Single(Save().GetPets());
    }

    [Fact]
    public void SponsorKeyRefusesAWrongKeyAndItsRewardRenewsTheKey()
    {
        NewPlayer();
        Menu("GiftPackage");
        // CDKey is the sponsor number shown in the window. A wrong ten-digit key changes neither
        // it nor the vip points.
        string key = Save().CDKey;
        Assert.StartsWith("赞助编号：" + key, Text(Gift + "WindowText"));
        Redeem("0000000000");
        Tip("输入的兑换码无效");
        Assert.Equal((key, 0), (Save().CDKey, Save().GetPlayerInfo().vip_point));

        PlayerData data = Save();
        var builder = new System.Text.StringBuilder();
        // The VIP gift is paid through the manager directly: 500 points reach VIP level 2, and a
        // new ten-character key replaces the old one, which the window shows at once.
        GiftPackageManager.Instance.ReceiveOneVipGiftPackage(data, new ConfigGiftPackage("赞助礼包", 0, 0, 500, null, null), builder);
        Assert.Equal((500, 2), (data.GetPlayerInfo().vip_point, data.GetPlayerInfo().vip_level));
        Assert.NotEqual(key, data.CDKey);
        Assert.Equal(10, data.CDKey.Length);
        Assert.StartsWith("赞助编号：" + data.CDKey, Text(Gift + "WindowText"));
        Assert.Equal("您领取了赞助礼包获得了<color=#FF50FF>500VIP点数</color> ", builder.ToString());
    }
}
