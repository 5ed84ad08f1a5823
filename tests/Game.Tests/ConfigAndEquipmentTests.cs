// The game's configuration tables and equipment rules that the level and drop jobs rest on.
using Assets.Scripts.Constants;
using Xunit;

/// <summary>
/// Checks that the config tables line up with the unlock levels and that an Altar drop turns into a
/// red item once the red rate count has run down.
/// </summary>
public class ConfigAndEquipmentTests
{
    [Fact]
    public void EveryListedLevelHasItsConfigAndTowersGoOn()
    {
        ConfigDataManager config = ConfigDataManager.Instance;
        foreach (int id in config.GetNormalLevelIdArr())
        {
            // Every normal level must list at least 27 monsters.
            Assert.True(config.GetConfigNormalLevel(id).monsters.Count >= 27);
        }
        (int[], LevelType)[] areas =
        {
            (config.GetTempleLevelIdArr(), LevelType.Temple), (config.GetDungeunLevelIdArr(), LevelType.Dungeun),
            (config.GetAltarLevelIdArr(), LevelType.Altar), (config.GetNestIdArr(), LevelType.Nest),
        };
        UnlockLevelData unlock = new UnlockLevelData();
        // The order of these unlock levels must match the order of `areas`, because index i pairs
        // each unlock level with its level-id array.
        int[] firsts = { unlock.TempleUnlockLevel, unlock.DunGeunUnlockLevel, unlock.AltarUnlockLevel, unlock.NestUnlockLevel };
        for (int i = 0; i < areas.Length; i++)
        {
            // The first id of each area's array must be the level at which that area unlocks.
            Assert.Equal(firsts[i], areas[i].Item1[0]);
            foreach (int id in areas[i].Item1)
            {
                // Each special level's monster count must be a multiple of three: 27 passes, while
                // 28 would leave 1 and fail.
                Assert.Equal(0, config.GetConfigSpecialLevel(id, areas[i].Item2).monsters.Count % 3);
            }
        }
        Assert.NotNull(config.GetConfigSpecialLevel(unlock.ChallengeUnlockLevel, LevelType.Challenge));
        Assert.True(config.GetConfigGemStone(50).level > config.GetConfigGemStone(1).level);
        Assert.NotNull(config.GetConfigMaze(99));
        Assert.NotNull(config.GetConfigSpecialLevel(1, LevelType.FireField));
    }

    [Fact]
    public void RedGearDropsInTheAltarWhenRedRateRunsOut()
    {
        // Fresh clears the singletons, so `LevelManager` and `EquipmentCreateManager` start
        // without state from earlier tests.
        GameRun.Fresh();
        PlayerData playerData = new PlayerData(true);
        BattleMonster purple = new BattleMonster { level = 33, quality = 4 };
        LevelManager.Instance.PresentLevelType = LevelType.Altar;
        playerData.red_rate = 20;
        Assert.Null(EquipmentCreateManager.Instance.GetOneEquipmentFromMonster(purple, playerData));   // no red item rolled yet
        playerData.red_id = Constant.SPECIAL_SKILL_BOMB;
        // A quality 3 monster gives no item, while `red_id` is set.
        Assert.Null(EquipmentCreateManager.Instance.GetOneEquipmentFromMonster(new BattleMonster { level = 33, quality = 3 }, playerData));
        Assert.Null(EquipmentCreateManager.Instance.GetOneEquipmentFromMonster(purple, playerData));
        // After the two calls that follow setting `red_id`, the count has fallen from 20 to 10.
        Assert.Equal(10, playerData.red_rate);

        // This purple drop yields the red item: level 30 from a level 33 monster, carrying
        // `red_id` as its special skill, and `red_rate` is set again to a value from 100 to 659.
        Equipment red = EquipmentCreateManager.Instance.GetOneEquipmentFromMonster(purple, playerData);
        Assert.Equal(Constant.QUALITY_RED, red.quality);
        Assert.Equal(Constant.SPECIAL_SKILL_BOMB, red.special_skill);
        Assert.Equal(30, red.level);
        Assert.Equal(SpecialSkillManager.Instance.GetPositionBySpecialSkill(red.special_skill), red.position);
        Assert.InRange(playerData.red_rate, 100, 659);
        Assert.NotEmpty(red.additions);
    }
}
