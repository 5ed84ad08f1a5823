/// <summary>
/// Holds the game's shared fixed values: the save-format version, capacities and limits, UI
/// resource paths, and the ids for occupations, equipment slots, qualities, battle targets,
/// properties, materials, skills and talents. The static arrays group those ids into pools built
/// from the other constants, so renumbering an id here changes every pool that lists it.
/// </summary>
public class Constant
{
    /// <summary>
    /// A save's version is compared with this on load. Saves newer than this make the game quit,
    /// older ones are repaired and then stamped with it, and a server version above it blocks
    /// entry.
    /// </summary>
    public const int APP_VERSION = 27;
    public const int BATTLE_SEARCH_COUNT = 3;
    public const int BATTLE_REBIRTH_COUNT = 10;

    public const int BAG_EQUIP_BASIC_CAPACITY = 35;
    public const int BAG_EQUIP_LIMIT_CAPACITY = 55;
    public const int BAG_MATERIAL_CAPACITY = 35;
    

    public const int MAX_PLAYER_LEVEL = 100;
    public const int MAX_SKILL_LEVEL = 200;

    public const int MIN_OFFLINE_TIME = 4;
    public const int MAX_OFFLINE_TIME = 12;
    public const int LIMIT_BATTLE_SPEED_LEVEL = 5;
    public const int LIMIT_PET_NUMBER = 10;


    public const int VIP1 = 1;
    public const int VIP2 = 2;
    public const int VIP3 = 3;
    public const int VIP4 = 4;
    public const int VIP5 = 5;

    public const string PATH_OPTION_WINDOW = "UI/OptionWindow";
    public const string PATH_INPUT_WINDOW = "UI/InputWindow";
    public const string PATH_CLOUD_SAVE_WINDOW = "UI/CloudSaveView";
    public const string PATH_BAG_EQUIP_ITEM = "UI/BagEquipmentItem";
    public const string PATH_BAG_MAT_ITEM = "UI/BagMaterialItem";
    public const string PATH_STAR = "UI/Star";
    public const string PATH_ICON_ATLAS = "Atlas/IconAtlas";

    /// <summary>
    /// Occupation ids start at 1, while the mercenary types below start at 0; the two numberings
    /// are separate and must not be mixed.
    /// </summary>
    public const int OCCUPATION_ID_WARRIOR = 1;
    public const int OCCUPATION_ID_RANGER = 2;
    public const int OCCUPATION_ID_MAGICIAN = 3;

    public const int MERCENARY_TYPE_POWER = 0;
    public const int MERCENARY_TYPE_AGILE = 1;
    public const int MERCENARY_TYPE_MAGIC = 2;
    public const string MERCENARY_DEFAULT_NAME = "佣兽";
    public const string PET_DEFAULT_NAME = "宠物";

    /// <summary>
    /// Eight slots are numbered 0 to 7 with no gaps, so a slot number can index an eight-element
    /// array directly.
    /// </summary>
    public const int EQUIPMENT_POSITION_0 = 0;//衣服
    public const int EQUIPMENT_POSITION_1 = 1;//武器
    public const int EQUIPMENT_POSITION_2 = 2;//副武器
    public const int EQUIPMENT_POSITION_3 = 3;//头盔
    public const int EQUIPMENT_POSITION_4 = 4;//项链
    public const int EQUIPMENT_POSITION_5 = 5;//靴子
    public const int EQUIPMENT_POSITION_6 = 6;//戒指
    public const int EQUIPMENT_POSITION_7 = 7;//药剂

    /// <summary>
    /// Each pool lists PROPERTY_ID values and shares power, agile and magic as its first three. The
    /// attack pool adds four offensive ids, and the life, armor and shield pools add two each.
    /// Referring to constants declared further down works because const values are fixed at compile
    /// time.
    /// </summary>
    public readonly static int[] EQUIPMENT_ATTACK_RANDOM_ARR = { 
        Constant.PROPERTY_ID_POWER,
        Constant.PROPERTY_ID_AGILE,
        Constant.PROPERTY_ID_MAGIC,
        Constant.PROPERTY_ID_ATTACK,
        Constant.PROPERTY_ID_HIT,
        Constant.PROPERTY_ID_CRITICAL,
        Constant.PROPERTY_ID_CRITICAL_DAMAGE
    };

    public readonly static int[] EQUIPMENT_LIFE_RANDOM_ARR = { 
        Constant.PROPERTY_ID_POWER,
        Constant.PROPERTY_ID_AGILE,
        Constant.PROPERTY_ID_MAGIC,
        Constant.PROPERTY_ID_LIFE,
        Constant.PROPERTY_ID_AVOID
    };

    public readonly static int[] EQUIPMENT_ARMOR_RANDOM_ARR = { 
        Constant.PROPERTY_ID_POWER,
        Constant.PROPERTY_ID_AGILE,
        Constant.PROPERTY_ID_MAGIC,
        Constant.PROPERTY_ID_LIFE,
        Constant.PROPERTY_ID_ARMOR 
    };

    public readonly static int[] EQUIPMENT_SHIELD_RANDOM_ARR = { 
        Constant.PROPERTY_ID_POWER,
        Constant.PROPERTY_ID_AGILE,
        Constant.PROPERTY_ID_MAGIC,
        Constant.PROPERTY_ID_SHIELD,
        Constant.PROPERTY_ID_DEFENCE
    };

    /// <summary>
    /// Quality ids run 1 to 7 in the listed order with no gaps.
    /// </summary>
    public const int QUALITY_WHITE = 1;
    public const int QUALITY_GREEN = 2;
    public const int QUALITY_BLUE = 3;
    public const int QUALITY_PURPLE = 4;
    public const int QUALITY_ORANGE = 5;
    public const int QUALITY_PINK = 6;
    public const int QUALITY_RED = 7;

    /// <summary>
    /// Ids 1 to 3 cover the player, mercenary and pet; ids 4 to 6 cover three monster slots.
    /// </summary>
    public const int BATTLE_TARGET_ID_PLAYER = 1;
    public const int BATTLE_TARGET_ID_MERCENARY = 2;
    public const int BATTLE_TARGET_ID_PET = 3;
    public const int BATTLE_TARGET_ID_MONSTER1 = 4;
    public const int BATTLE_TARGET_ID_MONSTER2 = 5;
    public const int BATTLE_TARGET_ID_MONSTER3 = 6;

    /// <summary>
    /// Property ids run 1 to 14 without gaps; the equipment pools above draw from them.
    /// </summary>
    public const int PROPERTY_ID_POWER = 1;//力量
    public const int PROPERTY_ID_AGILE = 2;//敏捷
    public const int PROPERTY_ID_MAGIC = 3;//魔力
    public const int PROPERTY_ID_LIFE = 4;//体力
    public const int PROPERTY_ID_ARMOR = 5;//护甲
    public const int PROPERTY_ID_SHIELD = 6;//防盾
    public const int PROPERTY_ID_ATTACK = 7;//攻击力
    public const int PROPERTY_ID_DEFENCE = 8;//防御力
    public const int PROPERTY_ID_HIT = 9;//命中
    public const int PROPERTY_ID_AVOID = 10;//闪避
    public const int PROPERTY_ID_CRITICAL = 11;//暴击
    public const int PROPERTY_ID_CRITICAL_DAMAGE = 12;//暴击伤害
    public const int PROPERTY_ID_INCREASE_DAMAGE = 13;//增伤
    public const int PROPERTY_ID_DECREASE_DAMAGE = 14;//免伤
    
    /// <summary>
    /// Material ids are strings from 101 upward, so they never collide with skill ids 1 to 16 or
    /// talent ids 61 to 68 in shared lists.
    /// </summary>
    public const string MATERIAL_ID_MAGIC_STONE = "101";
    public const string MATERIAL_ID_QUARTZ = "102";
    public const string MATERIAL_ID_NO_WORD_BOOK = "103";
    public const string MATERIAL_ID_MEAT = "104";
    public const string MATERIAL_ID_CANDY = "105";
    /// <summary>
    /// This combined list has 27 entries: five materials, fourteen skills and eight talents, in
    /// declaration order. A newly added skill or talent constant is not included automatically and
    /// must be listed here by hand.
    /// </summary>
    public readonly static string[] MATERIAL_ID_ARR = { 
        Constant.MATERIAL_ID_MAGIC_STONE,
        Constant.MATERIAL_ID_QUARTZ,
        Constant.MATERIAL_ID_NO_WORD_BOOK,
        Constant.MATERIAL_ID_MEAT,
        Constant.MATERIAL_ID_CANDY,
        Constant.SKILL_ID_IGNORE_ARMOR,
        Constant.SKILL_ID_ADD_ATTACK,
        Constant.SKILL_ID_STEAL_LIFE,
        Constant.SKILL_ID_CRITICAL,
        Constant.SKILL_ID_AVOID,
        Constant.SKILL_ID_DESTROY,
        Constant.SKILL_ID_ADD_LIFE,
        Constant.SKILL_ID_ADD_ARMOR,
        Constant.SKILL_ID_ADD_SHIELD,
        Constant.SKILL_ID_ADD_PROPERTY,
        Constant.SKILL_ID_IGNORE_ATTACK,
        Constant.SKILL_ID_HEAVY_HIT,
        Constant.SKILL_ID_BURNING,
        Constant.SKILL_ID_PURIFY,
        Constant.TALENT_ID_ADD_MAIN_PROPERTY,
        Constant.TALENT_ID_ADD_DAMAGE_PER_LEVEL,
        Constant.TALENT_ID_D_VALUE_DAMAGE,
        Constant.TALENT_ID_ADD_SKILL_LEVEL_ADD,
        Constant.TALENT_ID_RUDE,
        Constant.TALENT_ID_SINISTER,
        Constant.TALENT_ID_CRAZY,
        Constant.TALENT_ID_WOLF
    };

    public const string GIFT_PACKAGE_UPDATE = "6666";
    public const string GIFT_PACKAGE_NEW_PLAYER = "741852";
    public const string GIFT_PACKAGE_RU_QUN = "963741";
    public const string GIFT_PACKAGE_TEST = "963852";
    public const string GIFT_PACKAGE_NEICE = "852963";
    public const string GIFT_PACKAGE_YINCANG = "846253";
    public const string GIFT_PACKAGE_NEW_YEAR = "570268";
    public const string GIFT_PACKAGE_PET = "555555";
    public const string GIFT_PACKAGE_SORRY = "419637";
    public const string GIFT_PACKAGE_51 = "637941";

    /// <summary>
    /// Skill ids skip 4 and 7, so they must not be treated as consecutive.
    /// </summary>
    public const string SKILL_ID_IGNORE_ARMOR = "1";//破甲
    public const string SKILL_ID_ADD_ATTACK = "2";//怒击
    public const string SKILL_ID_STEAL_LIFE = "3";//吸血
    public const string SKILL_ID_CRITICAL = "5";//暴击
    public const string SKILL_ID_AVOID = "6";//闪避
    public const string SKILL_ID_DESTROY = "8";//毁灭
    public const string SKILL_ID_ADD_LIFE = "9";//再生
    public const string SKILL_ID_ADD_ARMOR = "10";//坚固
    public const string SKILL_ID_ADD_SHIELD = "11";//防御
    public const string SKILL_ID_ADD_PROPERTY = "12";//聚力
    public const string SKILL_ID_IGNORE_ATTACK = "13";//闪避↑
    public const string SKILL_ID_HEAVY_HIT = "14";//重击
    public const string SKILL_ID_BURNING = "15";//燃烧
    public const string SKILL_ID_PURIFY = "16";//纯净
    
    /// <summary>
    /// Talent ids run 61 to 68 with no gaps.
    /// </summary>
    public const string TALENT_ID_ADD_MAIN_PROPERTY = "61";//灵性
    public const string TALENT_ID_ADD_DAMAGE_PER_LEVEL = "62";//野性
    public const string TALENT_ID_D_VALUE_DAMAGE = "63";//抵抗
    public const string TALENT_ID_ADD_SKILL_LEVEL_ADD = "64";//天赋
    public const string TALENT_ID_RUDE = "65";//粗犷
    public const string TALENT_ID_SINISTER = "66";//阴险
    public const string TALENT_ID_CRAZY = "67";//狂暴
    public const string TALENT_ID_WOLF = "68";//狡黠

    /// <summary>
    /// These ints skip 4 to 6 and form a numbering separate from the string SKILL_ID values.
    /// </summary>
    public const int SPECIAL_SKILL_BOMB = 1;
    public const int SPECIAL_SKILL_RESTOR_SHIELD = 2;
    public const int SPECIAL_SKILL_ZHENGFU0 = 3;
    public const int SPECIAL_SKILL_BEE = 7;
    public const int SPECIAL_SKILL_LUOSI = 8;
    public const int SPECIAL_SKILL_SWITCH = 9;
    public const int SPECIAL_SKILL_NEWKINGSUIT = 10;
}
