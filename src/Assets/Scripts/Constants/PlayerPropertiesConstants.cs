namespace Assets.Scripts.Constants
{
    public class PlayerPropertiesConstants
    {
        /// <summary>
        /// 属性编号，与 Constant.PROPERTY_ID_* 相同（Addition.id）。
        /// </summary>
        public enum DetailPropertyType
        {
            /// <summary>
            /// Numbering starts at 1. The number is the stored Addition id, so existing values must
            /// stay.
            /// </summary>
            POWER = 1,              //力量
            AGILE = 2,              //敏捷
            MAGIC = 3,              //魔力
            LIFE = 4,               //体力
            ARMOR = 5,              //护甲
            SHIELD = 6,             //防盾
            ATTACK = 7,             //攻击力
            DEFENCE = 8,            //防御力
            HIT = 9,                //命中
            AVOID = 10,             //闪避
            CRITICAL = 11,          //暴击
            CRITICAL_DAMAGE = 12    //暴击伤害
        }

        /// <summary>
        /// 职业编号，与 Constant.OCCUPATION_ID_* 和 PlayerInfo.occupatin_id 相同。
        /// </summary>
        public enum Occupation
        {
            /// <summary>
            /// The occupation Toggles in Scenes bind 1, 2, 3 in this order.
            /// </summary>
            WARRIOR = 1,    //战士
            HUNTER = 2,     //猎人
            MAGICIAN = 3    //法师
        }
    }
}
