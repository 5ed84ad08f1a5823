// The character, bag and equipment, skills, talents and the property store, run from the main scene.
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class CharacterTests
{
    private const string Root = "MainSceneUIRoot/";
    private const string Exp = Root + "Center/CharactorView/Content/PlayerInfo/VerticalLayout/ExpBar/";
    private const string Bag = Root + "Center/BagView/Background/Items/";
    private const string Forge = Root + "Center/CharactorView/Content/Equipments/EquipmentDetailsView/Content/";
    private const string Mats = Bag + "MaterialScrollRect/Grid";
    private const string SkillMat = Root + "Others/SkillMatView/Window/Content/";
    private const string Skills = Root + "Center/SkillView/SkillWindow/Grid/";
    private const string PetSkills = Root + "Others/PetView/Window/Content/SkillGrid/";
    private const string SkillRemove = Root + "Others/SkillRemoveView/Window/Content/";
    private const string Talents = Root + "Center/SkillView/TalentWindow/Grid/";
    private const string TalentMat = Root + "Others/TalentMatView/Window/Content/";
    private const string InBag = Root + "Others/BagEquipmentDetailsView/Content/InBag/Buttons/";

    /// <summary>Gives an item as drops do; the bag view shows it through the manager's event.</summary>
    private static void Give(int quality, int level, int position = 0)
    {
        GameRun.Edit(p =>
        {
            Equipment equipment = EquipmentCreateManager.Instance.GetOfflineEquipment(quality, level);
            equipment.position = position;
            BagEquipmentManager.Instance.GetOneNewEquipment(p, new EquipmentContainer(equipment));
        });
    }

    /// <summary>Clicks the bag cell at index, opening its details.</summary>
    private static void ClickCell(string grid, int index)
    {
        GameRun.Get<Transform>(grid).GetChild(index).GetComponent<Button>().onClick.Invoke();
        EngineLoop.Step();
    }

    /// <summary>A new player wearing the starting item (white-purple lv1 at position 0), its details open.</summary>
    private static void WearAndOpen()
    {
        GameRun.NewPlayer();
        ClickCell(Bag + "EquipmentScrollRect/Grid", 0);
        GameRun.Click(InBag + "EquipBtn");
        GameRun.Click(Root + "Center/CharactorView/Content/Equipments/EquipmentList/Slot0");
    }

    private static void Materials(string id, int number)
    {
        GameRun.Edit(p => BagMaterialManager.Instance.GetOneMaterial(p, new MaterialInfo(id, number)));
    }

    private static void GivePet()
    {
        GameRun.Edit(p => PetManager.Instance.GetOnePet(p, new PetDataContainer(PetManager.Instance.RollOnePet(2, 2))));
    }

    /// <summary>A level-30 player with a pet that has learned skill book 1 (slot Skill1 of the pet view).</summary>
    private static void PetWithSkill()
    {
        GameRun.NewPlayer();
        GameRun.Edit(p => p.GetPlayerInfo().level = 30);
        GivePet();
        Materials("1", 1);
        ClickCell(Mats, 1);
        GameRun.Click(SkillMat + "PetStudyBtn");
    }

    private static bool Shown(string path)
    {
        return GameRun.Get<CanvasGroup>(path).alpha == 1;
    }

    [Fact]
    public void LevelUpSpendsExperienceAndRaisesStats()
    {
        GameRun.NewPlayer();
        int need = GameRun.Save().GetPlayerInfo().require_exp;
        Assert.False(GameRun.Get<Button>(Exp + "LevelUpBtn").interactable);
        GameRun.Edit(p => PlayerInfoManager.Instance.ChangePlayerExp(p, need + 7));
        Assert.True(GameRun.Get<Button>(Exp + "LevelUpBtn").interactable);
        GameRun.Click(Exp + "LevelUpBtn");
        PlayerInfo info = GameRun.Save().GetPlayerInfo();
        Assert.Equal(2, info.level);
        Assert.Equal(7, info.present_exp);
        Assert.False(GameRun.Get<Button>(Exp + "LevelUpBtn").interactable);
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void EquipSwapsWithTheWornItemAndNeedsTheLevel()
    {
        GameRun.NewPlayer();
        Equipment start = GameRun.Save().GetBagEquipment()[0].GetEquipment();
        ClickCell(Bag + "EquipmentScrollRect/Grid", 0);
        GameRun.Click(InBag + "EquipBtn");
        PlayerData save = GameRun.Save();
        Assert.Empty(save.GetBagEquipment());
        Assert.Equal(start.additions.Count, save.GetSuitEquipment()[0].GetEquipment().additions.Count);
        Assert.False(Shown(Root + "Others/BagEquipmentDetailsView"));

        Give(5, 1);
        ClickCell(Bag + "EquipmentScrollRect/Grid", 0);
        GameRun.Click(InBag + "EquipBtn");
        save = GameRun.Save();
        Assert.Equal(5, save.GetSuitEquipment()[0].GetEquipment().quality);
        Assert.Equal(4, save.GetBagEquipment().Single().GetEquipment().quality);
        Assert.True(Shown(Root + "Others/BagEquipmentDetailsView"));

        Give(5, 20, 1);
        ClickCell(Bag + "EquipmentScrollRect/Grid", 1);
        Assert.False(GameRun.Get<Button>(InBag + "EquipBtn").interactable);
        GameRun.Edit(p => p.GetPlayerInfo().level = 20);
        ClickCell(Bag + "EquipmentScrollRect/Grid", 1);
        GameRun.Click(InBag + "EquipBtn");
        Assert.Equal(20, GameRun.Save().GetSuitEquipment()[1].GetEquipment().level);
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void LockedItemsAreNotSalvagedOneByOneOrAllAtOnce()
    {
        GameRun.NewPlayer();
        Give(2, 1);
        Give(3, 40);
        Give(4, 1);
        string grid = Bag + "EquipmentScrollRect/Grid";
        ClickCell(grid, 3);
        GameRun.Click(InBag + "LockBtn");
        Assert.True(GameRun.Save().GetBagEquipment()[3].GetEquipment().is_lock);
        Assert.False(GameRun.Get<Button>(InBag + "BreakUpBtn").interactable);
        Assert.Equal("解锁", GameRun.Text(InBag + "LockBtn/Text"));
        GameRun.Click(InBag + "LockBtn");
        Assert.False(GameRun.Save().GetBagEquipment()[3].GetEquipment().is_lock);
        Assert.True(GameRun.Get<Button>(InBag + "BreakUpBtn").interactable);
        GameRun.Click(InBag + "LockBtn");

        // 粉碎一件：品质 × (1 + 等级 / 20) 个魔石
        ClickCell(grid, 2);
        GameRun.Click(InBag + "BreakUpBtn");
        Assert.Equal(9, GameRun.Save().GetItems()["101"]);
        Assert.Equal(3, GameRun.Save().GetBagEquipment().Count);
        Assert.False(Shown(Root + "Others/BagEquipmentDetailsView"));

        // 按品质粉碎：紫色及以下未锁定的全部粉碎，锁定的留下
        GameRun.Send(Root + "Center/BagView", "OnBreakUpButtonClicked");
        Assert.True(Shown(Root + "Others/BreakUpView"));
        GameRun.Click(Root + "Others/BreakUpView/Window/Content/Purple");
        PlayerData save = GameRun.Save();
        Assert.Equal(9 + 4 + 2, save.GetItems()["101"]);
        Assert.True(save.GetBagEquipment().Single().GetEquipment().is_lock);
        Assert.False(Shown(Root + "Others/BreakUpView"));
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void BagExpandsForDiamondsUpToFiftyFive()
    {
        GameRun.NewPlayer();
        GameRun.Edit(p => p.GetPlayerInfo().diamond = 20 + 40 + 60 + 79);
        for (int i = 0; i < 3; i++)
        {
            GameRun.Send(Root + "Center/BagView", "OnExpansionButtonClicked");
            Assert.Contains((20 * (i + 1)) + "钻石", GameRun.LastOption());
            GameRun.Confirm();
            Assert.Equal("提示|扩充成功", GameRun.LastOption());
            GameRun.CloseOptions();
        }
        Assert.Equal(50, GameRun.Save().GetPlayerInfo().bag_capacity);
        Assert.Equal(50, GameRun.Get<Transform>(Bag + "EquipmentScrollRect/Grid").childCount);
        GameRun.Send(Root + "Center/BagView", "OnExpansionButtonClicked");
        GameRun.Confirm();
        Assert.Equal("提示|钻石不足", GameRun.LastOption());
        GameRun.CloseOptions();
        GameRun.Edit(p => p.GetPlayerInfo().diamond = 80);
        GameRun.Send(Root + "Center/BagView", "OnExpansionButtonClicked");
        GameRun.Confirm();
        GameRun.CloseOptions();
        GameRun.Send(Root + "Center/BagView", "OnExpansionButtonClicked");
        Assert.Equal("提示|背包容量已达上限", GameRun.LastOption());
        Assert.Equal(55, GameRun.Save().GetPlayerInfo().bag_capacity);
        Assert.Equal(0, GameRun.Save().GetPlayerInfo().diamond);
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void StrengthenCostsCoinsAndStonesUpToTheStarCap()
    {
        WearAndOpen();
        const string button = Forge + "IntensiveBtn";
        // 星级 1：最多 +4；金币 2^(n/3)·100·n·装备等级，魔石 2^n
        GameRun.Edit(p => p.GetPlayerInfo().coin = 100 + 200 + 600 + 800);
        Materials("101", 2 + 4 + 8 + 15);
        for (int i = 0; i < 3; i++)
        {
            GameRun.Click(button);
            Assert.StartsWith("强化|", GameRun.LastOption());
            GameRun.Confirm();
        }
        Assert.Equal(3, GameRun.Save().GetSuitEquipment()[0].GetEquipment().intensive_level);
        GameRun.Click(button);
        GameRun.Confirm();
        Assert.Equal("提示|金币或材料不足", GameRun.LastOption());
        GameRun.CloseOptions();
        Materials("101", 1);
        GameRun.Click(button);
        GameRun.Confirm();
        PlayerData save = GameRun.Save();
        Assert.Equal(4, save.GetSuitEquipment()[0].GetEquipment().intensive_level);
        Assert.Equal(0, save.GetPlayerInfo().coin);
        Assert.False(save.GetItems().ContainsKey("101"));
        GameRun.Click(button);
        GameRun.Confirm();
        Assert.Equal("提示|已经不能再强化了", GameRun.LastOption());
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void AmplificationNeedsColourAFeatureAndThePrice()
    {
        WearAndOpen();
        const string button = Forge + "UpgradeBtn";
        System.Action<int, int[]> wear = (quality, ids) => GameRun.Edit(p =>
        {
            Equipment equipment = p.GetSuitEquipment()[0].GetEquipment();
            equipment.quality = quality;
            equipment.additions = ids.Select(id => new Addition(id, 10)).ToList();
        });
        wear(1, new[] { 1, 2, 2 });
        GameRun.Click(button);
        Assert.Equal("提示|只有绿色以上的装备可以添加增幅", GameRun.LastOption());
        wear(3, new[] { 1, 2, 2, 3, 3 });
        GameRun.Click(button);
        Assert.StartsWith("提示|当前装备无特征", GameRun.LastOption());

        // 特征：敏捷 2 条 → 金币 2·4000·等级，魔石 2·400
        wear(3, new[] { 1, 2, 2, 3 });
        GameRun.Edit(p => p.GetPlayerInfo().coin = 8000);
        Materials("101", 799);
        GameRun.Click(button);
        Assert.Contains("敏捷", GameRun.LastOption());
        GameRun.Confirm();
        Assert.Equal("提示|金币或材料不足", GameRun.LastOption());
        Materials("101", 1);
        GameRun.Click(button);
        GameRun.Confirm();
        PlayerData save = GameRun.Save();
        Assert.Equal("2", save.GetSuitEquipment()[0].GetEquipment().increase);
        Assert.Equal(0, save.GetPlayerInfo().coin);
        GameRun.Click(button);
        Assert.Equal("提示|当前装备已添加增幅", GameRun.LastOption());
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void MaterialShowsItsNameAndIntroduction()
    {
        GameRun.NewPlayer();
        Materials("104", 3);
        ClickCell(Mats, 1);
        Assert.Equal("肉|新鲜的肉，可以用来培养佣兽、升级佣兽技能。", GameRun.LastOption());
        ClickCell(Mats, 0);
        Assert.StartsWith("石英|", GameRun.LastOption());
        ClickCell(Mats, 2);
        Assert.Equal(2, GameRun.Options().Count);
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void SkillBookTeachesThePlayerAndThePets()
    {
        GameRun.NewPlayer();
        Materials("1", 3);
        Materials("2", 1);
        Materials("3", 1);
        ClickCell(Mats, 1);
        Assert.True(Shown(Root + "Others/SkillMatView"));
        Assert.Equal("破甲<color=#999900>x3</color>", GameRun.Text(Root + "Others/SkillMatView/Window/Header/WindowText"));
        Assert.False(GameRun.Get<Button>(SkillMat + "PetStudyBtn").interactable);
        GameRun.Click(SkillMat + "PlayerStudyBtn");
        GameRun.Click(SkillMat + "PlayerStudyBtn");
        // 技能等级上限 min(星级·20, 等级·2)
        Assert.Equal(2, GameRun.Save().GetBaseProperties().skills["1"]);
        Assert.False(GameRun.Get<Button>(SkillMat + "PlayerStudyBtn").interactable);
        Assert.Equal(1, GameRun.Save().GetItems()["1"]);
        Assert.Equal("1", GameRun.Get<SkillItemView>(Skills + "Skill2").Id);

        // 技能数上限 3 + 星级/3：学完最后一本书后面板关闭
        ClickCell(Mats, 2);
        GameRun.Click(SkillMat + "PlayerStudyBtn");
        Assert.False(Shown(Root + "Others/SkillMatView"));
        ClickCell(Mats, 2);
        Assert.StartsWith("吸血", GameRun.Text(Root + "Others/SkillMatView/Window/Header/WindowText"));
        Assert.False(GameRun.Get<Button>(SkillMat + "PlayerStudyBtn").interactable);
        Assert.Equal(3, GameRun.Save().GetBaseProperties().skills.Count);

        // 宠物技能：玩家 30 级起，所有宠物共用
        GameRun.Edit(p => p.GetPlayerInfo().level = 30);
        GivePet();
        ClickCell(Mats, 1);
        GameRun.Click(SkillMat + "PetStudyBtn");
        PlayerData save = GameRun.Save();
        Assert.Equal(1, save.GetPetSkills()["1"]);
        Assert.Equal("1", save.pet_id_order[0]);
        Assert.False(save.GetItems().ContainsKey("1"));
        Assert.Equal("1", GameRun.Get<PetSkillItemView>(PetSkills + "Skill1").Id);
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void BlankBookUpgradesOwnedSkills()
    {
        PetWithSkill();
        GameRun.Edit(p => p.GetPlayerInfo().level = 1);
        GameRun.Click(Skills + "Skill2");
        Assert.Equal("提示|可以通过特定道具获得技能", GameRun.LastOption());
        GameRun.Click(Skills + "Skill4");
        Assert.Equal("提示|解锁需要星级达到<color=#999900>3</color>星", GameRun.LastOption());
        GameRun.CloseOptions();

        GameRun.Click(Skills + "Skill1");
        Assert.True(Shown(Root + "Others/SkillRemoveView"));
        GameRun.Click(SkillRemove + "UpgradeButton");
        Assert.Contains("无字天书x1", GameRun.LastOption());
        GameRun.Confirm();
        Assert.Equal("提示|材料不足", GameRun.LastOption());
        GameRun.CloseOptions();
        Materials("103", 3);
        GameRun.Click(Skills + "Skill1");
        GameRun.Click(SkillRemove + "UpgradeButton");
        GameRun.Confirm();
        Assert.Equal(2, GameRun.Save().GetBaseProperties().skills["12"]);
        GameRun.Click(Skills + "Skill1");
        GameRun.Click(SkillRemove + "UpgradeButton");
        GameRun.Confirm();
        Assert.Equal("提示|当前技能等级已达上限", GameRun.LastOption());
        GameRun.CloseOptions();

        // 宠物技能：玩家不足 30 级时不能升级
        GameRun.Click(PetSkills + "Skill1");
        GameRun.Click(SkillRemove + "UpgradeButton");
        GameRun.Confirm();
        Assert.Equal("提示|该技能目前无法升级", GameRun.LastOption());
        GameRun.CloseOptions();
        GameRun.Edit(p => p.GetPlayerInfo().level = 30);
        GameRun.Click(PetSkills + "Skill1");
        GameRun.Click(SkillRemove + "UpgradeButton");
        GameRun.Confirm();
        PlayerData save = GameRun.Save();
        Assert.Equal(2, save.GetPetSkills()["1"]);
        Assert.Equal(1, save.GetItems()["103"]);
        Assert.Empty(GameRun.Options());
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void ForgettingCostsDiamondsAndReturnsBooksByVip()
    {
        PetWithSkill();
        // 玩家技能 聚力 lv1：花费 5+1 钻石，VIP0 不返还
        GameRun.Edit(p => p.GetPlayerInfo().diamond = 5);
        GameRun.Click(Skills + "Skill1");
        GameRun.Click(SkillRemove + "RemoveButton");
        Assert.Contains("花费<color=#9F79EE>6钻石", GameRun.LastOption());
        GameRun.Confirm();
        Assert.Equal("提示|钻石不足", GameRun.LastOption());
        GameRun.CloseOptions();
        GameRun.Edit(p => p.GetPlayerInfo().diamond = 6);
        GameRun.Click(Skills + "Skill1");
        GameRun.Click(SkillRemove + "RemoveButton");
        GameRun.Confirm();
        PlayerData save = GameRun.Save();
        Assert.Empty(save.GetBaseProperties().skills);
        Assert.False(save.GetItems().ContainsKey("12"));
        Assert.Equal("", GameRun.Get<SkillItemView>(Skills + "Skill1").Id);

        // 宠物技能 lv3，VIP3 返还 ceil(3·0.5) 本
        GameRun.Edit(p =>
        {
            p.GetPetSkills()["1"] = 3;
            p.GetPlayerInfo().vip_level = 3;
            p.GetPlayerInfo().diamond = 8;
        });
        GameRun.Click(PetSkills + "Skill1");
        GameRun.Click(SkillRemove + "RemoveButton");
        GameRun.Confirm();
        save = GameRun.Save();
        Assert.Empty(save.GetPetSkills());
        Assert.Equal("", save.pet_id_order[0]);
        Assert.Equal(2, save.GetItems()["1"]);
        Assert.Equal(0, save.GetPlayerInfo().diamond);
        Assert.Equal("", GameRun.Get<PetSkillItemView>(PetSkills + "Skill1").Id);
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void TalentBookTeachesUpToTheStarCaps()
    {
        GameRun.NewPlayer();
        Materials("62", 2);
        Materials("63", 1);
        Materials("61", 1);
        // 天赋等级上限 = 星级；天赋数上限 星级/4 + 2
        ClickCell(Mats, 3);
        Assert.True(Shown(Root + "Others/TalentMatView"));
        Assert.False(GameRun.Get<Button>(TalentMat + "PlayerStudyBtn").interactable);
        GameRun.Edit(p => p.GetPlayerInfo().star = 2);
        ClickCell(Mats, 3);
        GameRun.Click(TalentMat + "PlayerStudyBtn");
        Assert.False(Shown(Root + "Others/TalentMatView"));
        ClickCell(Mats, 1);
        GameRun.Click(TalentMat + "PlayerStudyBtn");
        Assert.True(GameRun.Get<Button>(TalentMat + "PlayerStudyBtn").interactable);
        ClickCell(Mats, 2);
        Assert.False(GameRun.Get<Button>(TalentMat + "PlayerStudyBtn").interactable);
        GameRun.Click(TalentMat + "PlayerStudyBtn");
        PlayerData save = GameRun.Save();
        Assert.Equal(2, save.GetCookedProperties().talent["61"]);
        Assert.Equal(1, save.GetCookedProperties().talent["62"]);
        Assert.Equal(2, save.GetCookedProperties().talent.Count);
        Assert.Equal(1, save.GetItems()["63"]);
        Assert.Equal("62", GameRun.Get<TalentItemView>(Talents + "Talent2").Id);
        Assert.Empty(GameRun.Exceptions);
    }

    [Fact]
    public void RemovingATalentCostsDiamondsAndReturnsBooksByVip()
    {
        GameRun.NewPlayer();
        GameRun.Click(Talents + "Talent2");
        Assert.Equal("提示|可以通过特定道具获得天赋", GameRun.LastOption());
        GameRun.Click(Talents + "Talent3");
        Assert.Equal("提示|解锁需要星级达到<color=#999900>4</color>星", GameRun.LastOption());
        GameRun.CloseOptions();

        GameRun.Edit(p =>
        {
            p.GetCookedProperties().talent["61"] = 4;
            p.GetPlayerInfo().vip_level = 4;
            p.GetPlayerInfo().diamond = 39;
        });
        GameRun.Click(Talents + "Talent1");
        Assert.True(Shown(Root + "Others/TalentRemoveView"));
        GameRun.Click(Root + "Others/TalentRemoveView/Window/Content/RemoveButton");
        Assert.Contains("40钻石</color>以删除天赋<color=#999900>灵性", GameRun.LastOption());
        Assert.Contains("天赋书x3", GameRun.LastOption());
        GameRun.Confirm();
        Assert.Equal("提示|钻石不足", GameRun.LastOption());
        GameRun.CloseOptions();
        GameRun.Edit(p => p.GetPlayerInfo().diamond = 40);
        GameRun.Click(Talents + "Talent1");
        GameRun.Click(Root + "Others/TalentRemoveView/Window/Content/RemoveButton");
        GameRun.Confirm();
        PlayerData save = GameRun.Save();
        Assert.Empty(save.GetCookedProperties().talent);
        Assert.Equal(3, save.GetItems()["61"]);
        Assert.Equal(0, save.GetPlayerInfo().diamond);
        Assert.Equal("", GameRun.Get<TalentItemView>(Talents + "Talent1").Id);
        Assert.Empty(GameRun.Exceptions);
    }
}
