/*
 * Numbers start at 1: player, mercenary, pet, then monster slots 4 to 6. No member is 0.
 */
namespace Assets.Scripts.Constants
{
    /// <summary>
    /// 战斗目标编号，与 Constant.BATTLE_TARGET_ID_* 相同。
    /// </summary>
    public enum BattleTarget
    {
        Player = 1,
        Mercenary = 2,
        Pet = 3,
        Monster1 = 4,
        Monster2 = 5,
        Monster3 = 6
    }
}
