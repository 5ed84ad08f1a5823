/*
 * Seven string constants holding talent ids from "61" to "68", with "67" left out. Because they
 * are const, each value is copied into the code that uses it, so changing one means rebuilding
 * every assembly that reads it.
 */
namespace Assets.Scripts.Constants
{
    /// <summary>
    /// 天赋编号，取自 Constant.TALENT_ID_*（"61".."68"）。
    /// "67" 只有战斗中的效果（BattleManager），不在这里。
    /// </summary>
    public static class TalengConstant
    {
        public const string ENEGY_CORE = "61";        //能量核心：主属性按等级增加（灵性）
        public const string HOLY_AURA = "62";         //神圣光环：攻击力按等级增加（野性）
        public const string LEADER_TRAINING = "63";   //统御训练：攻击力按主属性增加
        public const string SPIRIT_ENHANCE = "64";    //精神强化：所有技能等级增加（天赋）
        public const string POWER_ENHANCE = "65";     //能量强化：攻击力百分比增加，命中降低（粗犷）
        public const string SHARP_EYE = "66";         //敏锐之眼：闪避后反击（阴险），护甲降低
        public const string DAMAGE_FAN666 = "68";     //伤害放大器：无佣兵无宠物时增伤（狡黠）
    }
}
