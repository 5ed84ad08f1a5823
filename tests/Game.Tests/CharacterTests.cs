// The character, bag and equipment, skills, talents and the property store, run from the main scene.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static GameRun;

public class CharacterTests
{
    /// <summary>
    /// C prefixes the scene's center panels and O its pop-up panels; every other path below is
    /// built from one of them.
    /// </summary>
    private const string C = "MainSceneUIRoot/Center/", O = "MainSceneUIRoot/Others/";
    private const string Exp = C + "CharactorView/Content/PlayerInfo/VerticalLayout/ExpBar/LevelUpBtn";
    private const string Equips = C + "BagView/Background/Items/EquipmentScrollRect/Grid";
    private const string Mats = C + "BagView/Background/Items/MaterialScrollRect/Grid";
    private const string Forge = C + "CharactorView/Content/Equipments/EquipmentDetailsView/Content/";
    private const string Skills = C + "SkillView/SkillWindow/Grid/", Talents = C + "SkillView/TalentWindow/Grid/";
    private const string SkillMat = O + "SkillMatView/Window/Content/", TalentMat = O + "TalentMatView/Window/Content/";
    private const string PetSkills = O + "PetView/Window/Content/SkillGrid/";
    private const string InBag = O + "BagEquipmentDetailsView/Content/InBag/Buttons/";

    // Set-up gives items, materials and pets through the game's managers; the views follow their events.
    private static void Give(int quality, int level, int position = 0)
    {
        // The item goes through the bag manager inside Edit, so the bag view rebuilds from the
        // manager's event. position picks the worn slot the item would fill, which is why Give(5,
        // 20, 1) later ends up in slot 1.
        Edit(p =>
        {
            Equipment equipment = EquipmentCreateManager.Instance.GetOfflineEquipment(quality, level);
            equipment.position = position;
            BagEquipmentManager.Instance.GetOneNewEquipment(p, new EquipmentContainer(equipment));
        });
    }

    /// <summary>
    /// The cell's click handlers are invoked directly, and one engine step then runs before the
    /// caller checks anything.
    /// </summary>
    private static void ClickCell(string grid, int index)
    {
        Get<Transform>(grid).GetChild(index).GetComponent<Button>().onClick.Invoke();
        EngineLoop.Step();
    }

    /// <summary>A new player wearing the starting item (purple, lv1, position 0), its details open.</summary>
    private static void WearAndOpen()
    {
        // Cell 0 of the equipment grid is the starting item. Equipping it empties the bag, and
        // Slot0 then opens its worn details, where the forge buttons live.
        NewPlayer();
        ClickCell(Equips, 0);
        Click(InBag + "EquipBtn");
        Click(C + "CharactorView/Content/Equipments/EquipmentList/Slot0");
    }

    /// <summary>
    /// Adds to what the bag already holds rather than setting it, so repeated calls stack. The
    /// strengthen test relies on this when it gives 29 stones and later 1 more.
    /// </summary>
    private static void Materials(string id, int number) => Edit(p => BagMaterialManager.Instance.GetOneMaterial(p, new MaterialInfo(id, number)));

    private static void GivePet() => Edit(p => PetManager.Instance.GetOnePet(p, new PetDataContainer(PetManager.Instance.RollOnePet(2, 2))));

    /// <summary>A level-30 player with a pet that has learned skill book 1 (slot Skill1 of the pet view).</summary>
    private static void PetWithSkill()
    {
        // Level 30 is what lets a book go to the pets. Material cell 1 is book 1 because cell 0
        // holds the quartz a new player owns.
        NewPlayer();
        Edit(p => p.GetPlayerInfo().level = 30);
        GivePet();
        Materials("1", 1);
        ClickCell(Mats, 1);
        Click(SkillMat + "PetStudyBtn");
    }

    /// <summary>Clicks a property store tile (as the scene wires it), turning to its page first.</summary>
    private static void Buy(string gift)
    {
        string store = O + "PropertyStoreView/Window/";
        Click(C + "MenuView/PropertyStore");
        // Passing true also searches inactive children, so a tile on the hidden Page2 is still
        // found. Single fails the test if the tile name is missing or repeated.
        Transform tile = Get<Transform>(store + "Content").GetComponentsInChildren<PropertyGiftItemView>(true).Single(v => v.name == gift).transform;
        // A tile on Page2 is reached by turning the page first with the right button.
        if (tile.parent.name == "Page2")
        {
            Click(store + "Pagination/RightBtn");
        }
        // The tile is messaged by its scene path rather than clicked, and Confirm then accepts the
        // dialog it opens.
        Send(store + "Content/" + tile.parent.name + "/" + gift, "OnItemClicked");
        Confirm();
    }

    private static (int, int, int) Stats()
    {
        // A new warrior starts at (35, 20, 15).
        BasePlayerProperties stats = Save().GetBaseProperties();
        return (stats.base_power, stats.base_agile, stats.base_magic);
    }

    private static void Said(string option)
    {
        // Checks the exact text of the newest option window, then closes it before the test goes
        // on.
        Assert.Equal(option, LastOption());
        CloseOptions();
    }

    /// <summary>Opens a skill slot and confirms its remove or upgrade button.</summary>
    private static void OnSkill(string slot, string button)
    {
        Click(slot);
        Click(O + "SkillRemoveView/Window/Content/" + button);
        Confirm();
    }

    /// <summary>
    /// A button counts as enabled by its interactable flag; a view counts as shown only at alpha 1.
    /// </summary>
    private static bool On(string button) => Get<Button>(button).interactable;

    private static bool Shown(string path) => Get<CanvasGroup>(path).alpha == 1;

    [Fact]
    public void LevelUpSpendsExperienceAndRaisesStats()
    {
        NewPlayer();
        // The level-up button stays off until experience reaches require_exp. Giving 7 more than
        // needed shows that the surplus is kept: the player reaches level 2 with 7 experience, and
        // the warrior gains 4 power, 2 agile and 2 magic.
        int need = Save().GetPlayerInfo().require_exp;
        Assert.False(On(Exp));
        Edit(p => PlayerInfoManager.Instance.ChangePlayerExp(p, need + 7));
        Assert.True(On(Exp));
        Click(Exp);
        Assert.Equal((2, 7), (Save().GetPlayerInfo().level, Save().GetPlayerInfo().present_exp));
        Assert.Equal((35 + 4, 20 + 2, 15 + 2), Stats());
        Assert.False(On(Exp));

        // 10 天内、VIP3 以下升到 50 级视为作弊：删档并退出（ExpView 随后照旧存档）
        Assert.False(Application.QuitRequested);
        Edit(p => (p.GetPlayerInfo().level, p.days, p.GetPlayerInfo().present_exp) = (49, 1, int.MaxValue / 2));
        Click(Exp);
        Assert.True(Application.QuitRequested);
    }

    [Fact]
    public void EquipSwapsWithTheWornItemAndNeedsTheLevel()
    {
        NewPlayer();
        // The starting purple (quality 4) item is the only bag item. Equipping it therefore leaves
        // the bag empty and closes the details view.
        ClickCell(Equips, 0);
        Click(InBag + "EquipBtn");
        PlayerData save = Save();
        Assert.Empty(save.GetBagEquipment());
        Assert.Equal(4, save.GetSuitEquipment()[0].GetEquipment().quality);
        Assert.False(Shown(O + "BagEquipmentDetailsView"));

        // A quality 5 item for position 0 takes the worn item's place. The old purple goes back to
        // the bag, and the details view stays open.
        Give(5, 1);
        ClickCell(Equips, 0);
        Click(InBag + "EquipBtn");
        save = Save();
        Assert.Equal(5, save.GetSuitEquipment()[0].GetEquipment().quality);
        Assert.Equal(4, save.GetBagEquipment().Single().GetEquipment().quality);
        Assert.True(Shown(O + "BagEquipmentDetailsView"));

        // A level 20 item cannot be worn at level 1, so its equip button is off. After the level
        // is raised and the cell reopened, the item fills worn slot 1.
        Give(5, 20, 1);
        ClickCell(Equips, 1);
        Assert.False(On(InBag + "EquipBtn"));
        Edit(p => p.GetPlayerInfo().level = 20);
        ClickCell(Equips, 1);
        Click(InBag + "EquipBtn");
        Assert.Equal(20, Save().GetSuitEquipment()[1].GetEquipment().level);
    }

    [Fact]
    public void LockedItemsAreNotSalvagedOneByOneOrAllAtOnce()
    {
        // The bag now holds the starting purple in cell 0, then the given items in order: quality
        // 2 lv1, quality 3 lv40, and quality 4 lv1 in cell 3.
        NewPlayer();
        Give(2, 1);
        Give(3, 40);
        Give(4, 1);
        string grid = Equips;
        ClickCell(grid, 3);
        // Locking disables salvage and relabels the button as unlock. The second click unlocks the
        // item, and the third locks it again for the rest of the test.
        Click(InBag + "LockBtn");
        Assert.True(Save().GetBagEquipment()[3].GetEquipment().is_lock);
        Assert.False(On(InBag + "BreakUpBtn"));
        Assert.Equal("解锁", Text(InBag + "LockBtn/Text"));
        Click(InBag + "LockBtn");
        Assert.False(Save().GetBagEquipment()[3].GetEquipment().is_lock);
        Assert.True(On(InBag + "BreakUpBtn"));
        Click(InBag + "LockBtn");

        // 粉碎一件：品质 × (1 + 等级 / 20) 个魔石
        ClickCell(grid, 2);
        // Cell 2 is quality 3 at level 40: 3 × (1 + 40 / 20) = 9 stones, and the item leaves the
        // bag.
        Click(InBag + "BreakUpBtn");
        Assert.Equal(9, Save().GetItems()["101"]);
        Assert.Equal(3, Save().GetBagEquipment().Count);
        Assert.False(Shown(O + "BagEquipmentDetailsView"));

        // 按品质粉碎：紫色及以下未锁定的全部粉碎，锁定的留下
        Send(C + "BagView", "OnBreakUpButtonClicked");
        Assert.True(Shown(O + "BreakUpView"));
        Click(O + "BreakUpView/Window/Content/Purple");
        PlayerData save = Save();
        // The starting purple gives 4 and the quality 2 item gives 2, since 1 / 20 adds nothing at
        // level 1, making 9 + 4 + 2. The locked quality 4 item is the only one left.
        Assert.Equal(9 + 4 + 2, save.GetItems()["101"]);
        Assert.True(save.GetBagEquipment().Single().GetEquipment().is_lock);
        Assert.False(Shown(O + "BreakUpView"));
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void BagExpandsForDiamondsUpToFiftyFive()
    {
        NewPlayer();
        // This pays the 20, 40 and 60 diamond steps and leaves 79, one short of the fourth step's
        // price.
        Edit(p => p.GetPlayerInfo().diamond = 20 + 40 + 60 + 79);
        for (int i = 0; i < 3; i++)
        {
            Send(C + "BagView", "OnExpansionButtonClicked");
            Assert.Contains((20 * (i + 1)) + "钻石", LastOption());
            Confirm();
            Said("提示|扩充成功");
        }
        // Each step adds 5 slots, taking capacity from 35 to 50, and the grid keeps one cell per
        // slot.
        Assert.Equal(50, Save().GetPlayerInfo().bag_capacity);
        Assert.Equal(50, Get<Transform>(Equips).childCount);
        Send(C + "BagView", "OnExpansionButtonClicked");
        Confirm();
        Said("提示|钻石不足");
        // 80 diamonds pay the fourth step, which reaches the cap of 55 with 0 diamonds left. After
        // that the button answers with the full-bag notice and asks for no confirm.
        Edit(p => p.GetPlayerInfo().diamond = 80);
        Send(C + "BagView", "OnExpansionButtonClicked");
        Confirm();
        CloseOptions();
        Send(C + "BagView", "OnExpansionButtonClicked");
        Assert.Equal("提示|背包容量已达上限", LastOption());
        Assert.Equal(55, Save().GetPlayerInfo().bag_capacity);
        Assert.Equal(0, Save().GetPlayerInfo().diamond);
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void StrengthenCostsCoinsAndStonesUpToTheStarCap()
    {
        WearAndOpen();
        const string button = Forge + "IntensiveBtn";
        // 星级 1：最多 +4；金币 2^(n/3)·100·n·装备等级，魔石 2^n
        Edit(p => p.GetPlayerInfo().coin = 100 + 200 + 600 + 800);
        // For n = 1 to 4 at item level 1, with n / 3 rounded down, coins come to 100, 200, 600 and
        // 800, and stones to 2, 4, 8 and 16. The 29 stones given therefore run out one short on
        // the fourth try.
        Materials("101", 2 + 4 + 8 + 15);
        for (int i = 0; i < 3; i++)
        {
            Click(button);
            Assert.StartsWith("强化|", LastOption());
            Confirm();
        }
        Assert.Equal(3, Save().GetSuitEquipment()[0].GetEquipment().intensive_level);
        // The fourth try fails on stones alone, since the 1700 coins cover all four. After the
        // single extra stone, coins and stones are both used up exactly.
        Click(button);
        Confirm();
        Said("提示|金币或材料不足");
        Materials("101", 1);
        Click(button);
        Confirm();
        PlayerData save = Save();
        Assert.Equal(4, save.GetSuitEquipment()[0].GetEquipment().intensive_level);
        Assert.Equal(0, save.GetPlayerInfo().coin);
        Assert.False(save.GetItems().ContainsKey("101"));
        // At star 1 a fifth try is refused outright with the at-limit notice.
        Click(button);
        Confirm();
        Assert.Equal("提示|已经不能再强化了", LastOption());

        // 星级 2：最多 +5；第 5 级加成 4%·25 = 100%，基础 100 得强化 +105
        CloseOptions();
        // Star 2 lifts the cap to 5, and setting the first addition to 100 makes the preview's
        // bonus easy to check.
        Edit(p => { p.GetPlayerInfo().star = 2; p.GetSuitEquipment()[0].GetEquipment().additions[0].value = 100; });
        Click(button);
        Assert.Contains("(强化+105)", LastOption());
    }

    [Fact]
    public void AmplificationNeedsColourAFeatureAndThePrice()
    {
        WearAndOpen();
        const string button = Forge + "UpgradeBtn";
        // Rewrites the worn item's quality and additions in place, each addition worth 10, so
        // every case below starts from a known item.
        System.Action<int, int[]> wear = (quality, ids) => Edit(p =>
        {
            Equipment equipment = p.GetSuitEquipment()[0].GetEquipment();
            equipment.quality = quality;
            equipment.additions = ids.Select(id => new Addition(id, 10)).ToList();
        });
        wear(1, new[] { 1, 2, 2 });
        Click(button);
        Assert.Equal("提示|只有绿色以上的装备可以添加增幅", LastOption());
        // Ids 2 and 3 appear twice each, and the test expects no feature from such a tie.
        wear(3, new[] { 1, 2, 2, 3, 3 });
        Click(button);
        Assert.StartsWith("提示|当前装备无特征", LastOption());

        // 特征：敏捷 2 条 → 金币 2·4000·等级，魔石 2·400
        wear(3, new[] { 1, 2, 2, 3 });
        // 8000 coins meet 2·4000 at item level 1, while 799 stones are one short of 800. The first
        // try is refused, and one more stone lets it through.
        Edit(p => p.GetPlayerInfo().coin = 8000);
        Materials("101", 799);
        Click(button);
        Assert.Contains("敏捷", LastOption());
        Confirm();
        Assert.Equal("提示|金币或材料不足", LastOption());
        Materials("101", 1);
        Click(button);
        Confirm();
        PlayerData save = Save();
        // increase keeps the feature's id as text, here 2 for agile. Once it is set, a second
        // amplification is refused.
        Assert.Equal("2", save.GetSuitEquipment()[0].GetEquipment().increase);
        Assert.Equal(0, save.GetPlayerInfo().coin);
        Click(button);
        Assert.Equal("提示|当前装备已添加增幅", LastOption());
    }

    [Fact]
    public void MaterialShowsItsNameAndIntroduction()
    {
        NewPlayer();
        Materials("104", 3);
        // The header counts equipment against capacity (the starting item in 35 slots), and
        // materials do not change it.
        Assert.Equal("装备(1/35)", Text(C + "BagView/Background/Header/WindowText"));
        // Material cells follow the order materials were gained: the new player's quartz is cell 0
        // and the meat just given is cell 1. The empty cell 2 opens nothing, so only two option
        // windows exist.
        ClickCell(Mats, 1);
        Assert.Equal("肉|新鲜的肉，可以用来培养佣兽、升级佣兽技能。", LastOption());
        ClickCell(Mats, 0);
        Assert.StartsWith("石英|", LastOption());
        ClickCell(Mats, 2);
        Assert.Equal(2, Options().Count);
    }

    [Fact]
    public void SkillBookTeachesThePlayerAndThePets()
    {
        NewPlayer();
        Materials("1", 3);
        Materials("2", 1);
        Materials("3", 1);
        // Cells 1 to 3 hold books 1, 2 and 3, and the header shows the book's name with its stock
        // of 3.
        ClickCell(Mats, 1);
        Assert.True(Shown(O + "SkillMatView"));
        Assert.Equal("破甲<color=#999900>x3</color>", Text(O + "SkillMatView/Window/Header/WindowText"));
        // Pet study is off for a level 1 player with no pet; later, at level 30 with a pet, it
        // works.
        Assert.False(On(SkillMat + "PetStudyBtn"));
        Click(SkillMat + "PlayerStudyBtn");
        Click(SkillMat + "PlayerStudyBtn");
        // 技能等级上限 min(星级·20, 等级·2)
        Assert.Equal(2, Save().GetBaseProperties().skills["1"]);
        Assert.False(On(SkillMat + "PlayerStudyBtn"));
        Assert.Equal(1, Save().GetItems()["1"]);
        // Skill1 already holds the new player's own skill 12, so the learned book appears in
        // Skill2.
        Assert.Equal("1", Get<SkillItemView>(Skills + "Skill2").Id);

        // 技能数上限 3 + 星级/3：学完最后一本书后面板关闭
        ClickCell(Mats, 2);
        Click(SkillMat + "PlayerStudyBtn");
        Assert.False(Shown(O + "SkillMatView"));
        ClickCell(Mats, 2);
        Assert.StartsWith("吸血", Text(O + "SkillMatView/Window/Header/WindowText"));
        Assert.False(On(SkillMat + "PlayerStudyBtn"));
        Assert.Equal(3, Save().GetBaseProperties().skills.Count);

        // 宠物技能：玩家 30 级起，所有宠物共用
        Edit(p => p.GetPlayerInfo().level = 30);
        GivePet();
        ClickCell(Mats, 1);
        Click(SkillMat + "PetStudyBtn");
        PlayerData save = Save();
        // The pet skill is stored once for all pets, and its id goes to the first slot of
        // pet_id_order. This uses up the last copy of book 1.
        Assert.Equal(1, save.GetPetSkills()["1"]);
        Assert.Equal("1", save.pet_id_order[0]);
        Assert.False(save.GetItems().ContainsKey("1"));
        Assert.Equal("1", Get<PetSkillItemView>(PetSkills + "Skill1").Id);
    }

    [Fact]
    public void BlankBookUpgradesOwnedSkills()
    {
        PetWithSkill();
        // Dropping to level 1 sets the player's skill cap at min(20, 2) = 2 for the upgrades
        // below.
        Edit(p => p.GetPlayerInfo().level = 1);
        Click(Skills + "Skill2");
        Assert.Equal("提示|可以通过特定道具获得技能", LastOption());
        Click(Skills + "Skill4");
        Said("提示|解锁需要星级达到<color=#999900>3</color>星");

        // Skill1 is the new player's skill 12. Upgrading it costs one blank book (103), so it is
        // refused at first while the bag holds none.
        Click(Skills + "Skill1");
        Assert.True(Shown(O + "SkillRemoveView"));
        Click(O + "SkillRemoveView/Window/Content/UpgradeButton");
        Assert.Contains("无字天书x1", LastOption());
        Confirm();
        Said("提示|材料不足");
        Materials("103", 3);
        OnSkill(Skills + "Skill1", "UpgradeButton");
        Assert.Equal(2, Save().GetBaseProperties().skills["12"]);
        // The second upgrade stops at the cap of 2 and uses no book. That is why 1 of the 3 books
        // remains after the pet upgrade takes another.
        OnSkill(Skills + "Skill1", "UpgradeButton");
        Said("提示|当前技能等级已达上限");

        // 宠物技能：玩家不足 30 级时不能升级
        OnSkill(PetSkills + "Skill1", "UpgradeButton");
        Said("提示|该技能目前无法升级");
        Edit(p => p.GetPlayerInfo().level = 30);
        OnSkill(PetSkills + "Skill1", "UpgradeButton");
        PlayerData save = Save();
        Assert.Equal(2, save.GetPetSkills()["1"]);
        Assert.Equal(1, save.GetItems()["103"]);
        Assert.Empty(Options());
    }

    [Fact]
    public void ForgettingCostsDiamondsAndReturnsBooksByVip()
    {
        PetWithSkill();
        // 玩家技能 聚力 lv1：花费 5+1 钻石，VIP0 不返还
        Edit(p => p.GetPlayerInfo().diamond = 5);
        Click(Skills + "Skill1");
        Click(O + "SkillRemoveView/Window/Content/RemoveButton");
        Assert.Contains("花费<color=#9F79EE>6钻石", LastOption());
        Confirm();
        Said("提示|钻石不足");
        // The refusal leaves the skill in place. 6 diamonds then pay exactly, and at VIP 0 no copy
        // of book 12 comes back.
        Edit(p => p.GetPlayerInfo().diamond = 6);
        OnSkill(Skills + "Skill1", "RemoveButton");
        PlayerData save = Save();
        Assert.Empty(save.GetBaseProperties().skills);
        Assert.False(save.GetItems().ContainsKey("12"));
        Assert.Equal("", Get<SkillItemView>(Skills + "Skill1").Id);

        // 宠物技能 lv3，VIP3 返还 ceil(3·0.5) 本
        Edit(p =>
        {
            // At level 3 the cost is 5 + 3 = 8, all the diamonds given. The pet slot is blanked to
            // an empty id rather than removed, and the 2 returned books are the only copies of
            // book 1 left.
            p.GetPetSkills()["1"] = 3;
            p.GetPlayerInfo().vip_level = 3;
            p.GetPlayerInfo().diamond = 8;
        });
        OnSkill(PetSkills + "Skill1", "RemoveButton");
        save = Save();
        Assert.Empty(save.GetPetSkills());
        Assert.Equal("", save.pet_id_order[0]);
        Assert.Equal(2, save.GetItems()["1"]);
        Assert.Equal(0, save.GetPlayerInfo().diamond);
        Assert.Equal("", Get<PetSkillItemView>(PetSkills + "Skill1").Id);
    }

    [Fact]
    public void TalentBookTeachesUpToTheStarCaps()
    {
        NewPlayer();
        Materials("62", 2);
        Materials("63", 1);
        Materials("61", 1);
        // 天赋等级上限 = 星级；天赋数上限 星级/4 + 2
        ClickCell(Mats, 3);
        Assert.True(Shown(O + "TalentMatView"));
        Assert.False(On(TalentMat + "PlayerStudyBtn"));
        Edit(p => p.GetPlayerInfo().star = 2);
        // At star 2, talent 61 rises to 2, and its only book is used, which closes the panel.
        ClickCell(Mats, 3);
        Click(TalentMat + "PlayerStudyBtn");
        Assert.False(Shown(O + "TalentMatView"));
        // Book 62 becomes the second talent at level 1 with a copy left. The button stays on
        // because level 2 is still within the star 2 cap.
        ClickCell(Mats, 1);
        Click(TalentMat + "PlayerStudyBtn");
        Assert.True(On(TalentMat + "PlayerStudyBtn"));
        // Book 63 would be a third talent, over the cap of 2 / 4 + 2 = 2, so the button is off and
        // the forced click changes nothing.
        ClickCell(Mats, 2);
        Assert.False(On(TalentMat + "PlayerStudyBtn"));
        Click(TalentMat + "PlayerStudyBtn");
        PlayerData save = Save();
        Assert.Equal(2, save.GetCookedProperties().talent["61"]);
        Assert.Equal(1, save.GetCookedProperties().talent["62"]);
        Assert.Equal(2, save.GetCookedProperties().talent.Count);
        Assert.Equal(1, save.GetItems()["63"]);
        Assert.Equal("62", Get<TalentItemView>(Talents + "Talent2").Id);
    }

    [Fact]
    public void RemovingATalentCostsDiamondsAndReturnsBooksByVip()
    {
        NewPlayer();
        // Talent1 holds the new player's talent. The empty Talent2 only shows a hint, and Talent3
        // is locked below star 4.
        Click(Talents + "Talent2");
        Assert.Equal("提示|可以通过特定道具获得天赋", LastOption());
        Click(Talents + "Talent3");
        Said("提示|解锁需要星级达到<color=#999900>4</color>星");

        // At talent level 4 and VIP 4, removal costs 40 diamonds and returns 3 books, so 39
        // diamonds are refused first.
        Edit(p =>
        {
            p.GetCookedProperties().talent["61"] = 4;
            p.GetPlayerInfo().vip_level = 4;
            p.GetPlayerInfo().diamond = 39;
        });
        Click(Talents + "Talent1");
        Assert.True(Shown(O + "TalentRemoveView"));
        Click(O + "TalentRemoveView/Window/Content/RemoveButton");
        Assert.Contains("40钻石</color>以删除天赋<color=#999900>灵性", LastOption());
        Assert.Contains("天赋书x3", LastOption());
        Confirm();
        Said("提示|钻石不足");
        Edit(p => p.GetPlayerInfo().diamond = 40);
        Click(Talents + "Talent1");
        Click(O + "TalentRemoveView/Window/Content/RemoveButton");
        Confirm();
        PlayerData save = Save();
        Assert.Empty(save.GetCookedProperties().talent);
        Assert.Equal(3, save.GetItems()["61"]);
        Assert.Equal(0, save.GetPlayerInfo().diamond);
        Assert.Equal("", Get<TalentItemView>(Talents + "Talent1").Id);
    }

    [Fact]
    public void AttributePointsAreBoughtUpToTheCap()
    {
        NewPlayer();
        // 1 级 1 星上限 25 + 100 = 125，战士 35/20/15
        Edit(p => (p.GetPlayerInfo().coin, p.GetPlayerInfo().present_exp) = (3499, 3000 + 1500 * 2));
        Buy("AllProperty");
        Assert.Equal("提示|金币或经验不足", LastOption());
        Edit(p => p.GetPlayerInfo().coin = 3500);
        Buy("AllProperty");
        Assert.Equal("提示|购买成功", LastOption());
        // Each purchase adds 5: buying all three takes the total from 70 to 85, then agile alone
        // takes it to 90. The single buy costs experience and 75 quartz, out of the 300 a new
        // player owns, and no coins.
        Assert.Equal((40, 25, 20), Stats());
        Buy("Agile");
        Assert.Equal((40, 30, 20), Stats());
        PlayerData save = Save();
        Assert.Equal((0, 1500, 300 - 75), (save.GetPlayerInfo().coin, save.GetPlayerInfo().present_exp, save.GetItems()["102"]));
        Edit(p => p.GetItems()["102"] = 74);
        // 74 quartz is one short, so magic is refused.
        Buy("Magic");
        Assert.Equal("提示|经验或材料不足", LastOption());

        // 离上限只剩 3 点时只加 3 点，之后拒绝
        Edit(p => p.GetBaseProperties().base_magic = 52);
        Edit(p => p.GetItems()["102"] = 75);
        Buy("Magic");
        Assert.Equal((40, 30, 55), Stats());
        Buy("Power");
        Assert.Equal("提示|目前已达属性上限", LastOption());
        Buy("AllProperty");
        Assert.Equal("提示|目前已达属性上限", LastOption());
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void PointsExchangeBetweenStatsAboveTheFloor()
    {
        NewPlayer();
        // Six conversions at 12500 coins and 100 quartz each use up exactly what is set here.
        Edit(p =>
        {
            p.GetPlayerInfo().coin = 12500 * 6;
            p.GetItems()["102"] = 600;
        });
        // A conversion moves 5 points from the first named stat to the second: P2A takes power
        // from 35 to 30 and agile from 20 to 25.
        Buy("P2A");
        Assert.Equal("提示|转换成功", LastOption());
        Assert.Equal((30, 25, 15), Stats());
        Buy("P2M");
        Assert.Equal((25, 25, 20), Stats());
        Buy("A2P");
        Assert.Equal((30, 20, 20), Stats());
        Buy("A2M");
        Assert.Equal((30, 15, 25), Stats());
        Buy("M2P");
        Assert.Equal((35, 15, 20), Stats());
        Buy("M2A");
        Assert.Equal((35, 20, 15), Stats());
        Assert.Equal(0, Save().GetPlayerInfo().coin);
        Assert.False(Save().GetItems().ContainsKey("102"));
        Buy("P2A");
        Assert.Equal("提示|金币或材料不足", LastOption());

        // 每项保留 2·等级 点
        Edit(p => p.GetPlayerInfo().level = 10);
        // At level 10 the floor is 20 and magic is only 15, so converting from magic is refused.
        // This check comes before the cost check, since the coins and quartz are already gone.
        Buy("M2P");
        Assert.Equal("提示|目前已经不能再继续转换了", LastOption());
        Assert.Equal((35, 20, 15), Stats());
        Assert.Empty(Exceptions);
    }

    [Fact]
    public void BlankBooksSellForQuartzWhileInStock()
    {
        NewPlayer();
        // Two blank books are in stock at 150 quartz each, so the new player's 300 quartz pays for
        // both and leaves none.
        Edit(p => p.GetDailyData().book = 2);
        Buy("Book");
        Assert.Equal("提示|购买成功", LastOption());
        Buy("Book");
        Assert.Equal("提示|购买成功", LastOption());
        PlayerData save = Save();
        Assert.Equal((0, 2), (save.GetDailyData().book, save.GetItems()["103"]));
        Assert.False(save.GetItems().ContainsKey("102"));
        Buy("Book");
        Assert.Equal("提示|今天已售完", LastOption());
        Edit(p => p.GetDailyData().book = 1);
        // With 1 in stock but no quartz, the buy is refused and the stock stays at 1.
        Buy("Book");
        Assert.Equal("提示|材料不足", LastOption());
        Assert.Equal(1, Save().GetDailyData().book);
        Assert.Empty(Exceptions);
    }
}
