/*
 * Four monster qualities, 1 to 4 from white to purple, with the same numbers as EquipmentQuality.
 */
namespace Assets.Scripts.Constants
{
    /// <summary>
    /// 怪物品质，与 Constant.QUALITY_* 相同。
    /// </summary>
    public enum MonsterQuality
    {
        MonsterQuality_White = 1,
        MonsterQuality_Green = 2,
        MonsterQuality_Blue = 3,
        MonsterQuality_Purple = 4
    }
}
