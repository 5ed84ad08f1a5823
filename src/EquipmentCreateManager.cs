/*
 * Generates equipment for monster drops, offline rewards and altar red gear, all through
 * CreateEquipment. CreateEquipment sets one main stat by position plus quality minus one random
 * affixes, scaled by level and quality. Which drops happen depends on LevelManager's current level
 * type, and altar drops consume and reset the red_rate counter on the player data. The remaining
 * methods supply display data (names, icons, colors and position text), the breakup yield and the
 * level check for equipping.
 */
using Assets.Scripts.Constants;
using UnityEngine;

/// <summary>
/// 装备生成管理器：怪物掉落、离线装备、红装，以及装备的名称、图标、颜色等显示信息
/// </summary>
public class EquipmentCreateManager
{
    private static EquipmentCreateManager _equipmentCreateManager;

    public static EquipmentCreateManager Instance
    {
        get
        {
            if (_equipmentCreateManager == null)
            {
                _equipmentCreateManager = new EquipmentCreateManager();
            }
            return _equipmentCreateManager;
        }
    }

    /// <summary>
    /// 各部位的主属性id（additions[0]），下标为部位
    /// </summary>
    private static readonly int[] MAIN_PROPERTY_ARR = {
        Constant.PROPERTY_ID_ATTACK,//衣服 (the starting gear at position 0 carries attack)
        Constant.PROPERTY_ID_ATTACK,//武器
        Constant.PROPERTY_ID_SHIELD,//副武器
        Constant.PROPERTY_ID_ARMOR,//头盔
        Constant.PROPERTY_ID_LIFE,//项链
        Constant.PROPERTY_ID_ARMOR,//靴子
        Constant.PROPERTY_ID_ATTACK,//戒指
        Constant.PROPERTY_ID_LIFE//药剂
    };

    /// <summary>
    /// 各部位的随机属性池，下标为部位
    /// </summary>
    private static readonly int[][] RANDOM_POOL_ARR = {
        Constant.EQUIPMENT_ATTACK_RANDOM_ARR,
        Constant.EQUIPMENT_ATTACK_RANDOM_ARR,
        Constant.EQUIPMENT_SHIELD_RANDOM_ARR,
        Constant.EQUIPMENT_ARMOR_RANDOM_ARR,
        Constant.EQUIPMENT_LIFE_RANDOM_ARR,
        Constant.EQUIPMENT_ARMOR_RANDOM_ARR,
        Constant.EQUIPMENT_ATTACK_RANDOM_ARR,
        Constant.EQUIPMENT_LIFE_RANDOM_ARR
    };

    /// <summary>
    /// 装备名称：[职业-1][部位]，职业 1 战士、2 猎人、3 法师
    /// </summary>
    private static readonly string[][] NAME_ARR = {
        new string[] { "战甲", "长剑", "盾牌", "战盔", "护符", "战靴", "战戒", "力量药剂" },
        new string[] { "皮甲", "长弓", "匕首", "皮帽", "项链", "皮靴", "指环", "敏捷药剂" },
        new string[] { "法袍", "法杖", "魔典", "法帽", "法坠", "布鞋", "法戒", "魔力药剂" }
    };

    /// <summary>
    /// Indexed by position; GetEquipmentPositionText checks the range before reading it.
    /// </summary>
    private static readonly string[] POSITION_TEXT_ARR = { "衣服", "武器", "副武器", "头盔", "项链", "靴子", "戒指", "药剂" };

    /// <summary>
    /// 怪物掉落一件装备，没有掉落时返回null
    /// </summary>
    public Equipment GetOneEquipmentFromMonster(BattleMonster monster, PlayerData playerData)
    {
        if (monster == null) return null;
        //减去怪物自身的骚累加成
        int monsterQuality = monster.ismuted && monster.quality < 5 ? monster.quality - 1 : monster.quality;
        // The drop level rounds the monster level down to a multiple of 5: level 37 gives 35, and
        // levels below 5 give 1 instead of 0.
        int level = System.Math.Max((monster.level / 5) * 5, 1);
        int quality;
        switch (LevelManager.Instance.PresentLevelType)
        {
            case LevelType.Normal:
                // Purple and better always drop; lower monsters drop at 5% per quality step.
                if (monsterQuality < 4 && Random.Range(0, 100) >= monsterQuality * 5) return null;
                // Reached on a passing roll: a quality 3 monster gets here on rolls 0 to 14, which
                // is 15% of kills, while quality 4 and above always arrive.
                quality = RollQualityByLevel(level);
                if (monsterQuality >= 5) quality++;
                return CreateEquipment(quality, level, Random.Range(0, 8));
            case LevelType.Dungeun:
                // 装备精良: only purple and better drop, one quality step above a normal stage.
                if (monsterQuality < 4) return null;
                quality = RollQualityByLevel(level) + 1;
                if (monsterQuality >= 5) quality++;
                return CreateEquipment(System.Math.Min(quality, Constant.QUALITY_PINK), level, Random.Range(0, 8));
            case LevelType.Altar:
                // 红装: red_rate counts down by 10 for each purple-or-better kill, as talent_rate
                // does in the dungeon. Nothing drops before a red id has been rolled at sign-in.
                if (monsterQuality < 4 || playerData.red_id == 0) return null;
                // Only eligible kills count down: with red_rate at 30, the third purple-or-better
                // kill drops the red item.
                playerData.red_rate -= 10;
                if (playerData.red_rate > 0) return null;
                // A new rate is rolled right after the drop, so the countdown restarts from that
                // value.
                playerData.red_rate = PlayerInfoManager.Instance.RollRedDropRate();
                // The position comes from the special skill, so the red item goes into the slot
                // that its skill belongs to.
                Equipment red = CreateEquipment(Constant.QUALITY_RED, level, SpecialSkillManager.Instance.GetPositionBySpecialSkill(playerData.red_id));
                red.special_skill = playerData.red_id;
                return red;
            default:
                return null;
        }
    }

    /// <summary>
    /// 离线获得一件指定品质和等级的装备
    /// </summary>
    public Equipment GetOfflineEquipment(int quality, int level)
    {
        return CreateEquipment(quality, level, Random.Range(0, 8));
    }

    /// <summary>
    /// 随机今日的红装（特殊技能id），星级越高可选的越多
    /// </summary>
    public int RollRedEquipmentId(PlayerInfo playerInfo)
    {
        int[] redArr = {
            Constant.SPECIAL_SKILL_BOMB,
            Constant.SPECIAL_SKILL_RESTOR_SHIELD,
            Constant.SPECIAL_SKILL_ZHENGFU0,
            Constant.SPECIAL_SKILL_BEE,
            Constant.SPECIAL_SKILL_LUOSI,
            Constant.SPECIAL_SKILL_SWITCH,
            Constant.SPECIAL_SKILL_NEWKINGSUIT
        };
        // Star 1 offers the first three; each further star adds one more.
        int count = System.Math.Min(System.Math.Max(playerInfo.star, 1) + 2, redArr.Length);
        // Integer Random.Range excludes the upper bound: star 0 or 1 picks from indexes 0 to 2,
        // star 3 from 0 to 4, and star 5 or more reaches all seven.
        return redArr[Random.Range(0, count)];
    }

    /// <summary>
    /// 生成装备：主属性在additions[0]，之后是品质-1条随机属性
    /// </summary>
    private Equipment CreateEquipment(int quality, int level, int position)
    {
        Equipment equipment = new Equipment(true);
        equipment.quality = quality;
        equipment.level = level;
        equipment.position = position;
        // Level 1 purple gives 20 for the main stat and 10 for each affix, as the starting gear.
        int mainBase = (level * 4 + 16) * (4 + quality) / 8;
        // Integer division truncates: level 10 at quality 1 gives a main base of 56 × 5 / 8 = 35
        // and an affix base of 28 × 5 / 8 = 17.
        int extraBase = (level * 2 + 8) * (4 + quality) / 8;
        // position must be 0 to 7, because both per-position tables have eight entries.
        int mainId = MAIN_PROPERTY_ARR[position];
        equipment.additions.Add(new Addition(mainId, GetPropertyValue(mainId, mainBase)));
        int[] pool = RANDOM_POOL_ARR[position];
        // Quality sets the affix count: quality 4 adds three and quality 1 adds none. Ids are
        // drawn with replacement, so one property can appear more than once.
        for (int i = 1; i < quality; i++)
        {
            int id = pool[Random.Range(0, pool.Length)];
            equipment.additions.Add(new Addition(id, GetPropertyValue(id, extraBase)));
        }
        return equipment;
    }

    /// <summary>
    /// 按属性折算数值：生命x5、护盾x3（与属性转换比例一致），防御、暴击减半
    /// </summary>
    private int GetPropertyValue(int id, int baseValue)
    {
        switch (id)
        {
            case Constant.PROPERTY_ID_LIFE:
                return baseValue * 5;
            case Constant.PROPERTY_ID_SHIELD:
                return baseValue * 3;
            case Constant.PROPERTY_ID_DEFENCE:
            case Constant.PROPERTY_ID_CRITICAL:
                // Max keeps a small base from halving to 0: a base of 1 still gives 1.
                return System.Math.Max(baseValue / 2, 1);
            default:
                return baseValue;
        }
    }

    /// <summary>
    /// 按装备等级随机品质，比例与离线掉落的各阶段相同
    /// </summary>
    private int RollQualityByLevel(int level)
    {
        // The roll is 0 to 99, so each threshold is a percentage: up to level 30 that is 2% blue,
        // 8% green and 90% white.
        int roll = Random.Range(0, 100);
        if (level <= 30)
        {
            if (roll < 2) return Constant.QUALITY_BLUE;
            if (roll < 10) return Constant.QUALITY_GREEN;
            return Constant.QUALITY_WHITE;
        }
        // Levels 31 to 50: 2% purple, 5% blue, 15% green and 78% white.
        if (level <= 50)
        {
            if (roll < 2) return Constant.QUALITY_PURPLE;
            if (roll < 7) return Constant.QUALITY_BLUE;
            if (roll < 22) return Constant.QUALITY_GREEN;
            return Constant.QUALITY_WHITE;
        }
        // Levels 51 to 70 never give white: 5% purple, 15% blue and 80% green.
        if (level <= 70)
        {
            if (roll < 5) return Constant.QUALITY_PURPLE;
            if (roll < 20) return Constant.QUALITY_BLUE;
            return Constant.QUALITY_GREEN;
        }
        // Above level 70, only purple (15%) or blue (85%).
        if (roll < 15) return Constant.QUALITY_PURPLE;
        return Constant.QUALITY_BLUE;
    }

    /// <summary>
    /// 装备名称，红装用特殊技能对应的名字
    /// </summary>
    public string GetEquipmentName(Equipment equipment, int occupationId)
    {
        if (equipment.special_skill != 0)
        {
            return SpecialSkillManager.Instance.GetSpecialEquipmentName(equipment.special_skill);
        }
        // An unknown occupation falls back to the warrior names.
        int index = occupationId >= 1 && occupationId <= 3 ? occupationId - 1 : 0;
        // position selects one of the eight names in the class row.
        return NAME_ARR[index][equipment.position];
    }

    /// <summary>
    /// 装备图标名：只有衣服(部位0)随职业变化，见 BagEquipmentView.UpdateEquipmentIcon
    /// </summary>
    public string GetEquipmentIcon(int occupationId, int position)
    {
        // Occupation 2 at position 0 gives "equipment_0_2", while position 3 gives "equipment_3"
        // for every class.
        if (position == Constant.EQUIPMENT_POSITION_0)
        {
            return "equipment_0_" + occupationId;
        }
        return "equipment_" + position;
    }

    /// <summary>
    /// 根据品质拿到装备的颜色
    /// </summary>
    public Color GetEquipmentColor(int quality)
    {
        // 红装之外与材料同色
        return quality == Constant.QUALITY_RED ? Color.red : BagMaterialManager.Instance.GetMaterialColor(quality);
    }

    /// <summary>
    /// 根据装备品质拿到颜色文本（只有开头的标签，调用者补"</color>"）
    /// </summary>
    public string GetEquipmentTextColor(int quality)
    {
        return quality == Constant.QUALITY_RED ? "<color=#FF0000>" : BagMaterialManager.Instance.GetMaterialTextColor(quality);
    }

    /// <summary>
    /// 部位名称
    /// </summary>
    public string GetEquipmentPositionText(int position)
    {
        // Out-of-range positions give an empty string rather than an index error.
        if (position < 0 || position >= POSITION_TEXT_ARR.Length) return string.Empty;
        return POSITION_TEXT_ARR[position];
    }

    /// <summary>
    /// 分解装备得到的"101"数量：品质 x (1 + 等级/20)
    /// </summary>
    public int GetMaterialNumberWhenBreakUp(Equipment equipment)
    {
        // level / 20 is integer division: quality 4 at level 45 gives 4 × 3 = 12, and any level
        // below 20 yields just the quality.
        return equipment.quality * (1 + equipment.level / 20);
    }

    /// <summary>
    /// 玩家等级不低于装备等级才能装备
    /// </summary>
    public bool CheckIsCanEquip(int playerLevel, int equipLevel)
    {
        // Equal levels are allowed.
        return playerLevel >= equipLevel;
    }
}
