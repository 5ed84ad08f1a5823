namespace Assets.Scripts.Constants
{
    /// <summary>
    /// 一次伤害的表现（DamageInfo.hurt_type 存进存档）。
    /// </summary>
    public enum HurtType
    {
        /// <summary>
        /// Stored as numbers starting with Increase at 0. Append new kinds only.
        /// </summary>
        Increase,   //回复
        Decrease,   //受伤
        Avoid,      //闪避
        Critical    //暴击
    }
}
