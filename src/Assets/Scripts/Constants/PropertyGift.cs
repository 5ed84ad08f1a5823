/*
 * Eleven goods. Scenes.cs gives each one the label at the same index, so reordering them changes
 * the names shown.
 */
namespace Assets.Scripts.Constants
{
    /// <summary>
    /// 属性商店的商品（PropertyGiftItemView._giftType）。P2A 即力量转敏捷，以此类推。
    /// </summary>
    public enum PropertyGift
    {
        AllProperty,
        Power,
        Agile,
        Magic,
        P2A,
        P2M,
        A2P,
        A2M,
        M2P,
        M2A,
        Book
    }
}
