/*
 * Builds every game table in memory once, when the singleton is first read: materials keyed by id,
 * ten normal levels with generated monster waves, five-level regions for temple, dungeon, altar,
 * nest and challenge, and a single fire plaza level. Normal and region lookups are dictionary
 * reads, while gem tower and maze levels are created on each call from the floor number.
 * GetConfigSpecialLevel routes a LevelType to the right source. Gift packages are rebuilt on every
 * request, and sponsor packages are matched against eight keys that CDKeyManager derives from the
 * player's CDKey; SaveConfigJsonData writes the normal-level table to a file.
 */
using Assets.Scripts.Constants;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// 游戏配置数据：材料、关卡、礼包。没有配置文件可读，表都写在代码里。
/// 关卡id：普通 1~10，神庙 101~，地牢 201~，祭坛 301~，巢穴 401~，挑战 501~（每个区域内连续递增）；
/// 宝石塔和翎之魔宫按层数用公式生成，烈焰广场只有一关(id 1)。
/// </summary>
public class ConfigDataManager
{
    /// <summary>
    /// Created lazily by Instance, so the constructor runs all table building on that first access
    /// and every later getter reads the same prebuilt tables.
    /// </summary>
    private static ConfigDataManager _configDataManager;

    public static ConfigDataManager Instance
    {
        get
        {
            if (_configDataManager == null)
            {
                _configDataManager = new ConfigDataManager();
            }
            return _configDataManager;
        }
    }

    #region 材料表（与 Constant.MATERIAL_ID_ARR 一一对应）

    /// <summary>
    /// The three material arrays are read by the same index as Constant.MATERIAL_ID_ARR, so an
    /// entry added to one must be added at the same position in all of them; an id array longer
    /// than these throws an index error in the constructor.
    /// </summary>
    private readonly string[] MATERIAL_NAME_ARR = {
        "魔石", "石英", "无字天书", "肉", "糖",
        "破甲", "怒击", "吸血", "暴击", "闪避", "毁灭", "再生", "坚固", "防御", "聚力", "闪避↑", "重击", "燃烧", "纯净",
        "灵性", "野性", "抵抗", "天赋", "粗犷", "阴险", "狂暴", "狡黠"
    };

    private readonly int[] MATERIAL_QUALITY_ARR = {
        2, 3, 4, 1, 2,
        3, 4, 4, 3, 3, 5, 3, 3, 3, 3, 3, 5, 5, 5,
        4, 4, 4, 4, 5, 5, 6, 6
    };

    private readonly string[] MATERIAL_INTRO_ARR = {
        "分解装备得到的碎片，可以用来强化装备。",
        "珍贵的矿石，可以在属性商店兑换属性和无字天书。",
        "记载着失传知识的书，遗忘技能或天赋时需要消耗。",
        "新鲜的肉，可以用来培养佣兽、升级佣兽技能。",
        "甜甜的糖，宠物最喜欢的食物。",
        "技能：攻击时无视目标的一部分护甲。",
        "技能：提升攻击力和命中。",
        "技能：攻击时吸取目标的生命。",
        "技能：提升暴击率和暴击伤害。",
        "技能：提升闪避。",
        "技能：有几率同时攻击所有怪物。",
        "技能：提升生命值。",
        "技能：提升护甲。",
        "技能：提升防盾。",
        "技能：提升力量、敏捷和魔力。",
        "技能：无视目标的一部分攻击力。",
        "技能：攻击时有几率击晕目标。",
        "技能：对没有防盾的目标造成额外伤害。",
        "技能：对仍有防盾的目标造成额外伤害。",
        "天赋：提升主属性。",
        "天赋：攻击力随等级提升。",
        "天赋：一种稀有天赋，装备后改变战斗方式。",
        "天赋：提升所有技能的等级。",
        "天赋：一种稀有天赋，装备后改变战斗方式。",
        "天赋：闪避攻击后对所有怪物发起反击。",
        "天赋：攻击时附加侵蚀伤害。",
        "天赋：一种稀有天赋，装备后改变战斗方式。"
    };

    /// <summary>
    /// Keyed by material id string and filled with Add, so a repeated id in
    /// Constant.MATERIAL_ID_ARR throws during construction.
    /// </summary>
    private Dictionary<string, ConfigMaterial> _materials;

    #endregion

    #region 普通关卡表（每关4种怪物，等级每关10级）

    private readonly string[] NORMAL_LEVEL_NAME_ARR = {
        "新手村郊外", "幽暗森林", "荒芜沼泽", "骷髅荒原", "炎热沙漠",
        "冰封雪原", "熔岩火山", "古代遗迹", "深渊裂谷", "混沌神域"
    };

    /// <summary>
    /// Row i holds the four monster names for normal level i + 1, weakest first, and they are
    /// passed in that order to the wave builders.
    /// </summary>
    private readonly string[,] NORMAL_MONSTER_NAME_ARR = {
        { "野兔", "灰狼", "野猪", "狼王" },
        { "树精", "毒蜘蛛", "森林巨熊", "树妖长老" },
        { "沼泽蛙", "毒蛇", "沼泽鳄鱼", "九头蛇" },
        { "骷髅兵", "骷髅弓手", "骷髅骑士", "骷髅将军" },
        { "沙蝎", "沙漠土匪", "沙虫", "沙漠之王" },
        { "雪狼", "冰晶怪", "雪人", "冰霜巨人" },
        { "火焰蜥蜴", "熔岩怪", "炎魔", "火焰领主" },
        { "石像鬼", "遗迹守卫", "古代傀儡", "遗迹之主" },
        { "深渊魔犬", "深渊恶魔", "深渊魔将", "深渊领主" },
        { "混沌使徒", "混沌守护者", "混沌巨龙", "混沌之神" }
    };

    /// <summary>
    /// Level ids 1 to 10 in table order; SaveConfigJsonData walks this array so the export keeps
    /// the same order.
    /// </summary>
    private int[] _normalLevelIdArr;
    private Dictionary<int, ConfigNormalLevel> _normalLevels;

    #endregion

    #region 特殊关卡表

    // 每个区域5关，怪物等级依次为
    private readonly int[] SPECIAL_LEVEL_ARR = { 20, 40, 60, 80, 100 };

    // 特殊关卡的怪物排布：每3只一组，最后一组的2号位是首领(品质5)
    private readonly int[] SPECIAL_QUALITY_ARR = { 2, 3, 2, 3, 4, 3, 3, 4, 3, 4, 5, 4 };
    /// <summary>
    /// Paired by index with SPECIAL_QUALITY_ARR: entry 10 takes name index 3 with quality 5, so the
    /// fourth name of a region is the boss; since index 3 is the highest used, every monster name
    /// array passed in needs at least four names.
    /// </summary>
    private readonly int[] SPECIAL_NAME_INDEX_ARR = { 0, 1, 0, 1, 2, 1, 1, 2, 1, 2, 3, 2 };

    private readonly string[] TEMPLE_NAME_ARR = { "神庙外殿", "神庙回廊", "祭司大厅", "神庙圣殿", "至圣所" };
    private readonly string[] TEMPLE_MONSTER_ARR = { "神庙守卫", "神庙祭司", "神庙武僧", "大祭司" };

    private readonly string[] DUNGEUN_NAME_ARR = { "地牢一层", "地牢二层", "地牢三层", "地牢四层", "地牢五层" };
    private readonly string[] DUNGEUN_MONSTER_ARR = { "狱卒", "囚徒", "刑罚者", "典狱长" };

    private readonly string[] ALTAR_NAME_ARR = { "荒野祭坛", "血色祭坛", "暗影祭坛", "烈焰祭坛", "远古祭坛" };
    private readonly string[] ALTAR_MONSTER_ARR = { "祭坛侍从", "祭坛守护者", "献祭者", "祭坛主宰" };

    private readonly string[] NEST_NAME_ARR = { "幼兽巢穴", "狼穴", "蛇窟", "鹰巢", "龙巢" };
    private readonly string[] NEST_MONSTER_ARR = { "幼兽", "护巢兽", "母兽", "兽王" };

    private readonly string[] CHALLENGE_NAME_ARR = { "试炼之地一", "试炼之地二", "试炼之地三", "试炼之地四", "试炼之地五" };
    private readonly string[] CHALLENGE_MONSTER_ARR = { "试炼者", "试炼勇士", "试炼精英", "试炼之王" };

    private readonly string[] GEM_STONE_MONSTER_ARR = { "碎石怪", "水晶怪", "宝石傀儡", "宝石巨像" };
    private readonly string[] MAZE_MONSTER_ARR = { "魔宫卫兵", "翎羽鸟人", "魔宫术士", "魔宫之主" };
    private readonly string[] FIRE_PLAZA_MONSTER_ARR = { "火精灵", "火焰战士", "烈焰巨人", "炎之王" };

    private int[] _templeLevelIdArr;
    private int[] _dungeunLevelIdArr;
    private int[] _altarLevelIdArr;
    private int[] _nestIdArr;
    private int[] _challengeLevelIdArr;
    private Dictionary<int, ConfigBaseLevel> _templeLevels;
    private Dictionary<int, ConfigBaseLevel> _dungeunLevels;
    private Dictionary<int, ConfigBaseLevel> _altarLevels;
    private Dictionary<int, ConfigBaseLevel> _nestLevels;
    private Dictionary<int, ConfigBaseLevel> _challengeLevels;
    /// <summary>
    /// Built once in the constructor at level 100, so GetConfigFirePlaza hands back the same object
    /// every time.
    /// </summary>
    private ConfigBaseLevel _firePlaza;

    #endregion

    #region 赞助礼包（VIP点数，对应 CDKeyManager 的第1~8个兑换码）

    /// <summary>
    /// Index i is the point value of tier i + 1 in GetConfigVipPackage: a key matching the fourth
    /// tier grants 100 points.
    /// </summary>
    private readonly int[] VIP_POINT_ARR = { 10, 30, 50, 100, 200, 300, 500, 1000 };

    #endregion

    public ConfigDataManager()
    {
        _materials = new Dictionary<string, ConfigMaterial>();
        for (int i = 0; i < Constant.MATERIAL_ID_ARR.Length; i++)
        {
            string id = Constant.MATERIAL_ID_ARR[i];
            // A material's icon name is "icon_" followed by its id.
            _materials.Add(id, new ConfigMaterial(id, MATERIAL_NAME_ARR[i], MATERIAL_QUALITY_ARR[i], "icon_" + id, MATERIAL_INTRO_ARR[i]));
        }

        // 普通关卡：第i关等级 10i~10(i+1)，第一关从1级开始；怪物数都不少于27(离线模拟读第24~26只)
        _normalLevelIdArr = new int[NORMAL_LEVEL_NAME_ARR.Length];
        _normalLevels = new Dictionary<int, ConfigNormalLevel>();
        for (int i = 0; i < NORMAL_LEVEL_NAME_ARR.Length; i++)
        {
            string n1 = NORMAL_MONSTER_NAME_ARR[i, 0];
            string n2 = NORMAL_MONSTER_NAME_ARR[i, 1];
            string n3 = NORMAL_MONSTER_NAME_ARR[i, 2];
            string n4 = NORMAL_MONSTER_NAME_ARR[i, 3];
            List<ConfigMonster> monsters;
            // The wave layout rotates with the index: indexes 0, 3, 6 and 9 use style 1 alone,
            // indexes 1, 4 and 7 append style 2 after style 4, and indexes 2, 5 and 8 append style
            // 3 after style 4.
            switch (i % 3)
            {
                case 0:
                    monsters = BuildNormalLevelManager.Instance.BuildLevelStyle1(n1, n2, n3, n4);// 30只
                    break;
                case 1:
                    monsters = BuildNormalLevelManager.Instance.BuildLevelStyle4(n1, n2, n3, n4);// 21+12只
                    // AddRange appends the second wave to the list style 4 returned, so the level
                    // keeps both waves in sequence.
                    monsters.AddRange(BuildNormalLevelManager.Instance.BuildLevelStyle2(n1, n2, n3, n4));
                    break;
                default:
                    monsters = BuildNormalLevelManager.Instance.BuildLevelStyle4(n1, n2, n3, n4);// 21+12只
                    monsters.AddRange(BuildNormalLevelManager.Instance.BuildLevelStyle3(n1, n2, n3, n4));
                    break;
            }
            int id = i + 1;
            _normalLevelIdArr[i] = id;
            // Max keeps the first level from starting at 0: index 0 spans levels 1 to 10, index 3
            // spans 30 to 40.
            _normalLevels.Add(id, new ConfigNormalLevel(NORMAL_LEVEL_NAME_ARR[i], System.Math.Max(1, i * 10), (i + 1) * 10, monsters));
        }

        // Each region starts at its own hundred, so ids from different regions never collide; the
        // out parameter receives the ordered id list that the region's getter returns.
        _templeLevels = BuildSpecialLevels(101, TEMPLE_NAME_ARR, TEMPLE_MONSTER_ARR, out _templeLevelIdArr);
        _dungeunLevels = BuildSpecialLevels(201, DUNGEUN_NAME_ARR, DUNGEUN_MONSTER_ARR, out _dungeunLevelIdArr);
        _altarLevels = BuildSpecialLevels(301, ALTAR_NAME_ARR, ALTAR_MONSTER_ARR, out _altarLevelIdArr);
        _nestLevels = BuildSpecialLevels(401, NEST_NAME_ARR, NEST_MONSTER_ARR, out _nestIdArr);
        _challengeLevels = BuildSpecialLevels(501, CHALLENGE_NAME_ARR, CHALLENGE_MONSTER_ARR, out _challengeLevelIdArr);
        _firePlaza = new ConfigBaseLevel("烈焰广场", 100, BuildSpecialMonsters(FIRE_PLAZA_MONSTER_ARR));
    }

    /// <summary>
    /// 一个区域的关卡，id 从 firstId 起连续递增
    /// </summary>
    private Dictionary<int, ConfigBaseLevel> BuildSpecialLevels(int firstId, string[] levelNames, string[] monsterNames, out int[] idArr)
    {
        Dictionary<int, ConfigBaseLevel> levels = new Dictionary<int, ConfigBaseLevel>();
        // levelNames may hold at most five entries, because the level of the i-th stage is read
        // from SPECIAL_LEVEL_ARR by the same index.
        idArr = new int[levelNames.Length];
        for (int i = 0; i < levelNames.Length; i++)
        {
            idArr[i] = firstId + i;
            // Every stage gets its own new monster list; for the temple, id 103 is the third name
            // at monster level 60.
            levels.Add(firstId + i, new ConfigBaseLevel(levelNames[i], SPECIAL_LEVEL_ARR[i], BuildSpecialMonsters(monsterNames)));
        }
        return levels;
    }

    private List<ConfigMonster> BuildSpecialMonsters(string[] monsterNames)
    {
        List<ConfigMonster> monsters = new List<ConfigMonster>();
        // Yields twelve monsters, one per SPECIAL_QUALITY_ARR entry, in four groups of three.
        for (int i = 0; i < SPECIAL_QUALITY_ARR.Length; i++)
        {
            monsters.Add(new ConfigMonster(monsterNames[SPECIAL_NAME_INDEX_ARR[i]], SPECIAL_QUALITY_ARR[i]));
        }
        return monsters;
    }

    #region 材料

    /// <summary>
    /// An unknown id leaves the out value at its default, and that default is what is returned.
    /// </summary>
    public ConfigMaterial GetConfigMaterial(string id)
    {
        ConfigMaterial material;
        _materials.TryGetValue(id, out material);
        return material;
    }

    /// <summary>
    /// 玩家拥有的材料，按配置顺序排列
    /// </summary>
    public List<MaterialInfo> GetPlayerMaterialList(Dictionary<string, int> items)
    {
        // Walks the configured id order instead of the dictionary, so the result follows
        // Constant.MATERIAL_ID_ARR; ids present in items but not configured are left out, and a
        // stored count of 0 is still listed.
        List<MaterialInfo> list = new List<MaterialInfo>();
        for (int i = 0; i < Constant.MATERIAL_ID_ARR.Length; i++)
        {
            string id = Constant.MATERIAL_ID_ARR[i];
            if (items.ContainsKey(id))
            {
                list.Add(new MaterialInfo(id, items[id]));
            }
        }
        return list;
    }

    #endregion

    #region 关卡

    public int[] GetNormalLevelIdArr()
    {
        return _normalLevelIdArr;
    }

    public int[] GetTempleLevelIdArr()
    {
        return _templeLevelIdArr;
    }

    public int[] GetDungeunLevelIdArr()
    {
        return _dungeunLevelIdArr;
    }

    public int[] GetAltarLevelIdArr()
    {
        return _altarLevelIdArr;
    }

    public int[] GetNestIdArr()
    {
        return _nestIdArr;
    }

    /// <summary>
    /// 未知id返回null
    /// </summary>
    public ConfigNormalLevel GetConfigNormalLevel(int id)
    {
        ConfigNormalLevel level;
        _normalLevels.TryGetValue(id, out level);
        return level;
    }

    public ConfigBaseLevel GetConfigTempleLevel(int id)
    {
        return FindLevel(_templeLevels, id);
    }

    public ConfigBaseLevel GetConfigDungeunLevel(int id)
    {
        return FindLevel(_dungeunLevels, id);
    }

    public ConfigBaseLevel GetConfigAltarLevel(int id)
    {
        return FindLevel(_altarLevels, id);
    }

    public ConfigBaseLevel GetConfigNestLevel(int id)
    {
        return FindLevel(_nestLevels, id);
    }

    /// <summary>
    /// 宝石塔第floor层：怪物等级 10 + 5*(floor-1)
    /// </summary>
    public ConfigBaseLevel GetConfigGemStone(int floor)
    {
        // Floor 1 gives level 10 and floor 4 gives 25; a fresh level and monster list are built on
        // every call and nothing is cached.
        return new ConfigBaseLevel("宝石塔第" + floor + "层", 10 + 5 * (floor - 1), BuildSpecialMonsters(GEM_STONE_MONSTER_ARR));
    }

    /// <summary>
    /// 翎之魔宫第floor层：怪物等级 20 + 5*(floor-1)
    /// </summary>
    public ConfigBaseLevel GetConfigMaze(int floor)
    {
        // Same pattern as the gem tower but ten levels higher: floor 4 gives level 35.
        return new ConfigBaseLevel("翎之魔宫第" + floor + "层", 20 + 5 * (floor - 1), BuildSpecialMonsters(MAZE_MONSTER_ARR));
    }

    public ConfigBaseLevel GetConfigFirePlaza()
    {
        return _firePlaza;
    }

    /// <summary>
    /// For GemStone and Maze the id is used as the floor number, FireField ignores the id, and a
    /// type with no case returns null.
    /// </summary>
    public ConfigBaseLevel GetConfigSpecialLevel(int id, LevelType type)
    {
        switch (type)
        {
            case LevelType.Normal:
                return GetConfigNormalLevel(id);
            case LevelType.Temple:
                return GetConfigTempleLevel(id);
            case LevelType.Dungeun:
                return GetConfigDungeunLevel(id);
            case LevelType.Altar:
                return GetConfigAltarLevel(id);
            case LevelType.Nest:
                return GetConfigNestLevel(id);
            case LevelType.GemStone:
                return GetConfigGemStone(id);
            case LevelType.Maze:
                return GetConfigMaze(id);
            case LevelType.Challenge:
                // Challenge levels have no getter of their own, so they are looked up here
                // directly.
                return FindLevel(_challengeLevels, id);
            case LevelType.FireField:
                return GetConfigFirePlaza();
        }
        return null;
    }

    /// <summary>
    /// Shared by all region lookups; an unknown id returns null.
    /// </summary>
    private ConfigBaseLevel FindLevel(Dictionary<int, ConfigBaseLevel> levels, int id)
    {
        ConfigBaseLevel level;
        levels.TryGetValue(id, out level);
        return level;
    }

    #endregion

    #region 礼包

    /// <summary>
    /// 每次调用都新建礼包（领取时材料数量会被改动），未知兑换码返回null
    /// </summary>
    public ConfigGiftPackage GetConfigGiftPackage(string key)
    {
        // Every case constructs a new package, so changing the contents of one package leaves the
        // next request untouched; an unmatched key falls through to null.
        GiftPackageManager gpm = GiftPackageManager.Instance;
        switch (key)
        {
            case Constant.GIFT_PACKAGE_UPDATE:
                return new ConfigGiftPackage("更新礼包", 50000, 50, 0,
                    gpm.BuildOneMaterialList(new string[] { "102" }, new int[] { 100 }), null);
            case Constant.GIFT_PACKAGE_NEW_PLAYER:
                return new ConfigGiftPackage("新手礼包", 10000, 20, 0,
                    gpm.BuildOneMaterialList(new string[] { "104", "105" }, new int[] { 20, 10 }), null);
            case Constant.GIFT_PACKAGE_RU_QUN:
                return new ConfigGiftPackage("入群礼包", 20000, 50, 0,
                    gpm.BuildOneMaterialList(new string[] { "103" }, new int[] { 1 }), null);
            case Constant.GIFT_PACKAGE_TEST:
                return new ConfigGiftPackage("测试礼包", 10000, 30, 0, null, null);
            case Constant.GIFT_PACKAGE_NEICE:
                return new ConfigGiftPackage("内测礼包", 30000, 100, 0,
                    gpm.BuildOneMaterialList(new string[] { "102" }, new int[] { 50 }), null);
            case Constant.GIFT_PACKAGE_YINCANG:
                return new ConfigGiftPackage("隐藏礼包", 50000, 50, 0,
                    gpm.BuildOneMaterialList(new string[] { "101" }, new int[] { 100 }), null);
            case Constant.GIFT_PACKAGE_NEW_YEAR:
                return new ConfigGiftPackage("新年礼包", 88888, 88, 0,
                    gpm.BuildOneMaterialList(new string[] { "104", "105" }, new int[] { 88, 88 }), null);
            case Constant.GIFT_PACKAGE_PET:
                // The pet is rolled through PetManager each time this package is built, so two
                // requests need not carry the same pet.
                return new ConfigGiftPackage("宠物礼包", 0, 0, 0,
                    gpm.BuildOneMaterialList(new string[] { "105" }, new int[] { 50 }), null, 0, PetManager.Instance.RollOnePet(2, 3));
            case Constant.GIFT_PACKAGE_SORRY:
                return new ConfigGiftPackage("补偿礼包", 20000, 50, 0, null, null);
            case Constant.GIFT_PACKAGE_51:
                return new ConfigGiftPackage("五一礼包", 51000, 51, 0,
                    gpm.BuildOneMaterialList(new string[] { "104" }, new int[] { 51 }), null);
        }
        return null;
    }

    /// <summary>
    /// 赞助礼包：兑换码须与玩家赞助编号算出的第1~8档兑换码之一相同，否则返回null
    /// </summary>
    public ConfigGiftPackage GetConfigVipPackage(PlayerData playerData, string key)
    {
        // All eight tier keys are computed from the player's stored CDKey before any comparison.
        CDKeyManager cdm = CDKeyManager.Instance;
        string cdKey = playerData.CDKey;
        string[] tierKeys = {
            cdm.GetFirstCDKey(cdKey), cdm.GetSecondCDKey(cdKey), cdm.GetThirdCDKey(cdKey), cdm.GetFourthCDKey(cdKey),
            cdm.GetFifthCDKey(cdKey), cdm.GetSixCDKey(cdKey), cdm.GetSevenCDKey(cdKey), cdm.GetEighthCDKey(cdKey)
        };
        // Tiers are checked from lowest to highest and the first equal key wins; the package
        // carries only VIP points, with the other amounts set to 0.
        for (int i = 0; i < tierKeys.Length; i++)
        {
            if (tierKeys[i] == key)
            {
                return new ConfigGiftPackage("赞助礼包(" + VIP_POINT_ARR[i] + "点)", 0, 0, VIP_POINT_ARR[i], null, null);
            }
        }
        return null;
    }

    #endregion

    /// <summary>
    /// 导出配置：把普通关卡表填进 configData，打包后写到 persistentDataPath/ConfigData.data（不加密）
    /// </summary>
    public void SaveConfigJsonData(ConfigData configData)
    {
        // The id order is stored alongside the dictionary so the export keeps the level order 1 to
        // 10; ids are written as strings.
        List<string> order = new List<string>();
        Dictionary<string, ConfigNormalLevelContainer> levels = new Dictionary<string, ConfigNormalLevelContainer>();
        for (int i = 0; i < _normalLevelIdArr.Length; i++)
        {
            string id = _normalLevelIdArr[i].ToString();
            order.Add(id);
            // Each normal level is wrapped in a container before it goes into the export
            // dictionary.
            levels.Add(id, new ConfigNormalLevelContainer(_normalLevels[_normalLevelIdArr[i]]));
        }
        ConfigAllNormalLevelInfo info = new ConfigAllNormalLevelInfo();
        info.SetIdOrder(order);
        info.SetConfigLevels(levels);
        configData.SetNormalLevels(info);
        // RePack runs after the table is set and before saving, so it sees the new normal levels.
        configData.RePack();

        DataStoreProcessor.SharedInstance.Save(configData, Path.Combine(Application.persistentDataPath, "ConfigData.data"), false);
    }
}
