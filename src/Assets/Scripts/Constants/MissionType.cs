/*
 * Eight mission kinds numbered 0 to 7. Scenes.cs puts them six to a page, without labels.
 */
namespace Assets.Scripts.Constants
{
    /// <summary>
    /// 每日任务类型，顺序与 MissionData 的字段相同。
    /// </summary>
    public enum MissionType
    {
        PassLevel,
        KillBoss,
        UpgradeMercenary,
        UpgradeSkill,
        BuyCoin,
        ExchangeProperty,
        Intensive,
        PetRebirth
    }
}
