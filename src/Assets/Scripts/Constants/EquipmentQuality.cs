/*
 * Four qualities, 1 to 4, from white to purple. Scenes.BuildOthers removes the prefix to name its
 * objects.
 */
namespace Assets.Scripts.Constants
{
    /// <summary>
    /// 装备品质，与 Constant.QUALITY_* 相同。
    /// </summary>
    public enum EquipmentQuality
    {
        EquipmentQuality_White = 1,
        EquipmentQuality_Green = 2,
        EquipmentQuality_Blue = 3,
        EquipmentQuality_Purple = 4
    }
}
