/*
 * Two wait reasons: Search is 0 and ReBirth is 1, by declared order.
 */
namespace Assets.Scripts.Constants
{
    /// <summary>
    /// 战斗界面等待的原因：寻找怪物或等待复活。
    /// </summary>
    public enum BattleWaitType
    {
        Search,
        ReBirth
    }
}
