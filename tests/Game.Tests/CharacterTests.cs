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
}
