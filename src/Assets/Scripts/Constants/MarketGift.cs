/*
 * Ten goods in declared order. Scenes.cs gives the MarketView items labels by the same index, so
 * the order must match those labels.
 */
namespace Assets.Scripts.Constants
{
    /// <summary>
    /// 商城商品（MarketGiftItemView._type）。
    /// </summary>
    public enum MarketGift
    {
        Coin,
        Quartz,
        GetInTime,
        OffLineTime,
        BattleSpeed,
        Meat,
        Candy,
        Warriar,    //转职战士
        Ranger,     //转职猎人
        Magican     //转职法师
    }
}
