/*
 * Builds the enemy monsters for a battle from a level's configured monster list and rolls each
 * one's level, variant status and combat stats. SelectThreeMonsterFromLevel and
 * SelectThreeFixedMonsterFromLevel fill the three battle slots on a BattleInfoContainer through
 * SelectOneMonsterFromLevel, which walks the level's list using the monster_index stored on the
 * LevelData itself. CreateOneMonster then runs a fixed pipeline: roll level, roll the variant,
 * pick a level-tier stat formula and a quality bonus, apply the level-type modifiers, apply the
 * level-gap boost, and finally fill current HP and shield. The only per-instance state is the
 * appear array, which RandomIsAppear rewrites before each three-slot selection.
 */
using System;
using System.Linq;
using UnityEngine;
using Assets.Scripts.Constants;

public class MonsterCreateManager
{
    /// <summary>
    /// Visibility flags for the three slots, indexed 0 to 2 to match slots 1 to 3. They start all
    /// true and are overwritten on every SelectThreeMonsterFromLevel call; the fixed selection
    /// never reads them.
    /// </summary>
    bool[] _appearArr;
    public MonsterCreateManager()
    {
        _appearArr = new bool[] { true, true, true };
    }

    static MonsterCreateManager _monsterManager;

    /// <summary>
    /// Lazily creates one shared instance on first access, so the appear array lives on that
    /// instance and is shared by all callers.
    /// </summary>
    public static MonsterCreateManager Instance
    {
        get
        {
            if (_monsterManager == null)
            {
                _monsterManager = new MonsterCreateManager();
            }
            return _monsterManager;
        }
    }

    /// <summary>
    /// Rolls the visibility pattern first, then fills slots 1, 2 and 3 in that order. Each call
    /// consumes the next entry of the level's list, so slot order follows list order. A slot may
    /// end up null, either because its flag hid a low-quality monster or because the list ran out.
    /// </summary>
    public void SelectThreeMonsterFromLevel(PlayerInfo playerInfo, BattleInfoContainer battleInfo)
    {

        LevelData levelData = battleInfo.GetLevelData();
        // Must run before the three selections so that all of them read the same freshly rolled
        // pattern.
        RandomIsAppear();
        battleInfo.no1_battle_monster = SelectOneMonsterFromLevel(levelData, playerInfo, _appearArr[0]);
        battleInfo.no2_battle_monster = SelectOneMonsterFromLevel(levelData, playerInfo, _appearArr[1]);
        battleInfo.no3_battle_monster = SelectOneMonsterFromLevel(levelData, playerInfo, _appearArr[2]);
    }

    /// <summary>
    /// Fills all three slots with every flag set to true, so no slot is hidden by quality; a slot
    /// is null only when the list has fewer entries than the index reached.
    /// </summary>
    public void SelectThreeFixedMonsterFromLevel(PlayerInfo playerInfo, BattleInfoContainer battleInfo)
    {

        LevelData levelData = battleInfo.GetLevelData();
        // Overwrites the shared index on the LevelData, so the three slots read list positions 24,
        // 25 and 26 in turn. If the list has 25 entries, slot 1 gets position 24 and slots 2 and 3
        // are null.
        levelData.monster_index = 24;
        battleInfo.no1_battle_monster = SelectOneMonsterFromLevel(levelData, playerInfo, true);
        battleInfo.no2_battle_monster = SelectOneMonsterFromLevel(levelData, playerInfo, true);
        battleInfo.no3_battle_monster = SelectOneMonsterFromLevel(levelData, playerInfo, true);
    }

    /// <summary>
    /// Takes the config at the level's current index, advances that index on the LevelData object
    /// and builds a monster from it. It returns null once the index has reached the list count.
    /// </summary>
    public BattleMonster SelectOneMonsterFromLevel(LevelData levelData, PlayerInfo playerInfo, bool isAppear)
    {
        BattleMonster battleMonster = null;
        if (levelData.monster_index < levelData.monsters.Count)
        {
            ConfigMonster configMonster = levelData.monsters[levelData.monster_index];
            // The index is advanced before the visibility check, so a hidden monster still uses up
            // its list entry and the next slot reads the following one.
            levelData.monster_index = levelData.monster_index + 1;

            //// 洒 付颇俩勾燎鸥家.
            if (configMonster.quality < 4 && !isAppear)
            {
                // Only monsters below quality 4 can be hidden. Quality 4 and above are always
                // built, whatever the flag says.
                return null;
            }

            battleMonster = CreateOneMonster(configMonster, levelData, playerInfo);
        }
        return battleMonster;
    }

    /// <summary>
    /// Maps quality 1 to 4 to an icon name. Any other value, including the 5 and 6 that variants
    /// can reach, falls back to the white icon.
    /// </summary>
    public string GetMonsterHeadIcon(int quality)
    {
        switch (quality)
        {
            case 1:
                return "monster_white";
            case 2:
                return "monster_green";
            case 3:
                return "monster_blue";
            case 4:
                return "monster_purple";
            default:
                return "monster_white";
        }
    }

    /// <summary>
    /// Returns only the opening rich-text colour tag, so the text it prefixes needs a matching
    /// closing tag. Quality 1 and any value outside 2 to 6 give white.
    /// </summary>
    public string GetMonsterColorText(int quality)
    {
        switch (quality)
        {
            case 2:
                return "<color=#999900>";
            case 3:
                return "<color=#9F79EE>";
            case 4:
                return "<color=#d200d2>";
            case 5:
                return "<color=#FF6400>";
            case 6:
                return "<color=#FF50FF>";
            default:
                return "<color=white>";
        }
    }

    /// <summary>
    /// The order of steps matters. Level and variant are settled first because the stat formulas
    /// read both level and quality. The level-type and level-gap modifiers then scale those base
    /// stats. Current HP and shield are copied last so they reflect every change.
    /// </summary>
    BattleMonster CreateOneMonster(ConfigMonster configMonster, LevelData levelData, PlayerInfo playerInfo)
    {
        BattleMonster battleMonster = new BattleMonster();

        battleMonster.name = configMonster.name;
        battleMonster.quality = configMonster.quality;

        // For players at level 5 or below, the rolled level is capped at the player's level. For
        // example, player level 3 with a roll of 7 gives a level-3 monster; a roll of 2 stays 2.
        if (playerInfo.level <= 5)
        {
            battleMonster.level = Math.Min(playerInfo.level,
                RollWhichLevel(levelData.min_level, levelData.max_level));
        }
        else
        {
            battleMonster.level = RollWhichLevel(levelData.min_level, levelData.max_level);
        }

        /// 府胶磐 蝶飘府 氢仿 睬奴.
        battleMonster.ismuted = CheckIsMuted();
        // A variant gets different name text and one step higher quality. This happens before the
        // stats are built, so it takes the next quality's bonuses. A quality-5 variant becomes 6,
        // which no tier switch handles, so it keeps only the tier's base stats.
        if (battleMonster.ismuted)
        {
            battleMonster.name = BattleInfoManager.Instance.CreateMonsterMutedText(battleMonster);
            battleMonster.quality++;
        }
        else
        {
            battleMonster.name = BattleInfoManager.Instance.CreateMonsterNormalName(battleMonster);
        }

        // Chooses the stat tier from the final level and the possibly raised quality.
        CreateMonsterProperties(battleMonster);

        // Applied before the level-gap boost, so that boost works on values already scaled by the
        // level type.
        UpdateMonsterPropertyInSpecialLevel(battleMonster, levelData.type, playerInfo.rebirth);

        UpdateMonsterWhenLevelSuppress(battleMonster, playerInfo.level);



        // Current values start full. They must be set after every max-value change above, or they
        // would hold stale numbers.
        battleMonster.present_hp = battleMonster.max_hp;
        battleMonster.present_shield = battleMonster.max_shield;

        return battleMonster;
    }

    /// <summary>
    /// Tier bounds are inclusive: 1 to 30 is early, 31 to 50 begin, 51 to 70 mid, and anything
    /// above 70 late.
    /// </summary>
    private void CreateMonsterProperties(BattleMonster monster)
    {
        // 檬诀.
        if (monster.level <= 30)
        {
            UpdateEarlyMonsterBasicInfo(monster);
        }
        // 檬馆.
        else if (monster.level <= 50)
        {
            UpdateBeginMonsterBasicInfo(monster);
        }
        // 吝馆.
        else if (monster.level <= 70)
        {
            UpdateMidMonsterBasicInfo(monster);
        }
        // 灶馆.
        else
        {
            UpdateLateMonsterBasicInfo(monster);
        }
    }

    /// <summary>
    /// Always writes the quality-1 base stats first, then layers the quality bonus on top. Quality
    /// 1, or any value outside 2 to 5, keeps only the base stats.
    /// </summary>
    private void UpdateEarlyMonsterBasicInfo(BattleMonster monster)
    {
        CreateEarlyQuality1Monster(monster);

        switch (monster.quality)
        {
            case 2:
                UpdateEarlyQuality2Monster(monster);
                break;
            case 3:
                UpdateEarlyQuality3Monster(monster);
                break;
            case 4:
                UpdateEarlyQuality4Monster(monster);
                break;
            case 5:
                UpdateEarlyQuality5Monster(monster);
                break;
        }

    }

    private void CreateEarlyQuality1Monster(BattleMonster monster)
    {
        // Integer division makes the multiplier step up every 5 levels. For level 12, the
        // multiplier is 12/5+1 = 3, giving attack 3*(3+12)+5 = 50, armor 3*(3+6)+5 = 32, HP
        // 6*3*15+25 = 295 and shield 3*3*15+10 = 145.
        int level_param = monster.level / 5 + 1;
        monster.attack = level_param * (level_param + monster.level) + 5;
        monster.armor = level_param * (level_param + (monster.level / 2)) + 5;
        monster.max_hp = 6 * level_param * (level_param + monster.level) + 25;
        monster.max_shield = 3 * level_param * (level_param + monster.level) + 10;

        monster.hit = 1000;
        monster.critical = 20;
        monster.critical_damage = 125;
        
        
    }

    /// <summary>
    /// Each bonus adds a truncated percentage of the current value. With the level-12 base, attack
    /// becomes 50+(int)5.0 = 55 and HP becomes 295+(int)59.0 = 354.
    /// </summary>
    private void UpdateEarlyQuality2Monster(BattleMonster monster)
    {
        monster.attack += (int)(monster.attack * 0.1f);
        monster.armor += (int)(monster.armor * 0.1f);
        monster.max_hp += (int)(monster.max_hp * 0.2f);
        monster.max_shield += (int)(monster.max_shield * 0.2f);
    }

    private void UpdateEarlyQuality3Monster(BattleMonster monster)
    {
        monster.attack += (int)(monster.attack * 0.2f);
        monster.armor += (int)(monster.armor * 0.2f);
        monster.max_hp += (int)(monster.max_hp * 0.3f);
        monster.max_shield += (int)(monster.max_shield * 0.3f);
        // The early base never sets defence, so this adds to whatever value the newly created
        // monster already holds.
        monster.defence += monster.level;
    }

    private void UpdateEarlyQuality4Monster(BattleMonster monster)
    {
        monster.attack += (int)(monster.attack * 0.3f);
        monster.armor += (int)(monster.armor * 0.3f);
        monster.max_hp += (int)(monster.max_hp * 0.4f);
        monster.max_shield += (int)(monster.max_shield * 0.4f);

        // Assigns rather than adds, so the ignore values equal exactly the level, or twice the
        // level at quality 5.
        monster.ignore_armor = monster.level;
        monster.ignore_attack = monster.level;
        monster.defence += monster.level;
    }

    private void UpdateEarlyQuality5Monster(BattleMonster monster)
    {
        monster.attack += (int)(monster.attack * 0.4f);
        monster.armor += (int)(monster.armor * 0.4f);
        monster.max_hp += (int)(monster.max_hp * 0.6f);
        monster.max_shield += (int)(monster.max_shield * 0.6f);

        monster.ignore_armor = monster.level * 2;
        monster.ignore_attack = monster.level * 2;
        monster.defence += monster.level * 2;
    }

    /// <summary>
    /// Same pattern as the early tier: base formula first, then the quality bonus selected by the
    /// switch.
    /// </summary>
    private void UpdateBeginMonsterBasicInfo(BattleMonster monster)
    {
        CreateBeginQuality1Monster(monster);

        switch (monster.quality)
        {
            case 2:
                UpdateBeginQuality2Monster(monster);
                break;
            case 3:
                UpdateBeginQuality3Monster(monster);
                break;
            case 4:
                UpdateBeginQuality4Monster(monster);
                break;
            case 5:
                UpdateBeginQuality5Monster(monster);
                break;
        }
    }

    /// <summary>
    /// Unlike the early tier, there are no flat +5, +25 or +10 terms, and attack, HP and shield use
    /// twice the level. At level 40 the multiplier is 9, so attack = 9*(9+80) = 801, armor =
    /// 9*(9+20) = 261, HP = 4806 and shield = 2403.
    /// </summary>
    private void CreateBeginQuality1Monster(BattleMonster monster)
    {
        int level_param = monster.level / 5 + 1;
        monster.attack = level_param * (level_param + (2 * monster.level));
        monster.armor = level_param * (level_param + (monster.level / 2));
        monster.max_hp = 6 * level_param * (level_param + (2 * monster.level));
        monster.max_shield = 3 * level_param * (level_param + (2 * monster.level));

        monster.hit = 1000;
        monster.critical = 50;
        monster.critical_damage = 150;
    }

    private void UpdateBeginQuality2Monster(BattleMonster monster)
    {
        monster.attack += (int)(monster.attack * 0.1f);
        monster.armor += (int)(monster.armor * 0.1f);
        monster.max_hp += (int)(monster.max_hp * 0.2f);
        monster.max_shield += (int)(monster.max_shield * 0.2f);
    }

    private void UpdateBeginQuality3Monster(BattleMonster monster)
    {
        monster.attack += (int)(monster.attack * 0.2f);
        monster.armor += (int)(monster.armor * 0.2f);
        monster.max_hp += (int)(monster.max_hp * 0.4f);
        monster.max_shield += (int)(monster.max_shield * 0.4f);

        // This tier's base does not set the ignore values, so these additions stack on the new
        // monster's existing values.
        monster.ignore_armor += monster.level * 2;
        monster.ignore_attack += monster.level * 2;
        monster.defence += monster.level;
    }

    private void UpdateBeginQuality4Monster(BattleMonster monster)
    {
        monster.attack += (int)(monster.attack * 0.3f);
        monster.armor += (int)(monster.armor * 0.4f);
        monster.max_hp += (int)(monster.max_hp * 0.8f);
        monster.max_shield += (int)(monster.max_shield * 0.8f);

        monster.ignore_armor += monster.level * 3;
        monster.ignore_attack += monster.level * 3;
        monster.defence += monster.level * 2;
    }

    private void UpdateBeginQuality5Monster(BattleMonster monster)
    {
        monster.attack += (int)(monster.attack * 0.4f);
        monster.armor += (int)(monster.armor * 0.6f);
        monster.max_hp += (int)(monster.max_hp * 1.2f);
        monster.max_shield += (int)(monster.max_shield * 1.2f);

        monster.ignore_armor += monster.level * 4;
        monster.ignore_attack += monster.level * 4;
        monster.defence += monster.level * 3;
    }

    private void UpdateMidMonsterBasicInfo(BattleMonster monster)
    {
        CreateMidQuality1Monster(monster);

        switch (monster.quality)
        {
            case 2:
                UpdateMidQuality2Monster(monster);
                break;
            case 3:
                UpdateMidQuality3Monster(monster);
                break;
            case 4:
                UpdateMidQuality4Monster(monster);
                break;
            case 5:
                UpdateMidQuality5Monster(monster);
                break;
        }
    }

    /// <summary>
    /// Doubles the begin-tier attack and HP formulas and also sets ignore, defence and avoid
    /// values. At level 60 the multiplier is 13, giving attack 2*13*133 = 3458, armor 13*43 = 559
    /// and HP 12*13*133 = 20748.
    /// </summary>
    private void CreateMidQuality1Monster(BattleMonster monster)
    {
        int level_param = monster.level / 5 + 1;
        monster.attack = 2*level_param * (level_param + (2 * monster.level));
        monster.armor = (level_param * (level_param + (monster.level / 2)));
        monster.max_hp = 12 * level_param * (level_param + (2 * monster.level));
        monster.max_shield = 6 * level_param * (level_param + (2 * monster.level));

        // These are assigned here so the quality bonuses below add onto them. For quality 4 at
        // level 60, ignore_armor = 120 + 360 = 480.
        monster.ignore_armor = monster.level * 2;
        monster.ignore_attack = monster.level * 2;
        monster.defence = monster.level * 2;

        monster.hit = 1050;
        monster.avoid = 50;
        monster.critical = 100;
        monster.critical_damage = 175;
    }

    private void UpdateMidQuality2Monster(BattleMonster monster)
    {
        monster.attack += (int)(monster.attack * 0.2f);
        monster.armor += (int)(monster.armor * 0.2f);
        monster.max_hp += (int)(monster.max_hp * 0.3f);
        monster.max_shield += (int)(monster.max_shield * 0.3f);

        monster.ignore_armor += monster.level * 2;
        monster.ignore_attack += monster.level * 2;
        monster.defence += monster.level * 2;
    }

    private void UpdateMidQuality3Monster(BattleMonster monster)
    {
        monster.attack += (int)(monster.attack * 0.3f);
        monster.armor += (int)(monster.armor * 0.3f);
        monster.max_hp += (int)(monster.max_hp * 0.6f);
        monster.max_shield += (int)(monster.max_shield * 0.6f);

        monster.ignore_armor += monster.level * 4;
        monster.ignore_attack += monster.level * 4;
        monster.defence += monster.level * 4;
    }

    private void UpdateMidQuality4Monster(BattleMonster monster)
    {
        monster.attack += (int)(monster.attack * 0.5f);
        monster.armor += (int)(monster.armor * 0.6f);
        monster.max_hp += (int)(monster.max_hp * 1.2f);
        monster.max_shield += (int)(monster.max_shield * 1.2f);

        monster.ignore_armor += monster.level * 6;
        monster.ignore_attack += monster.level * 6;
        monster.defence += monster.level * 6;

        monster.critical += 50;
        monster.critical_damage += 25;
    }

    private void UpdateMidQuality5Monster(BattleMonster monster)
    {
        monster.attack += (int)(monster.attack * 0.6f);
        monster.armor += (int)(monster.armor * 0.7f);
        monster.max_hp += (int)(monster.max_hp * 2.0f);
        monster.max_shield += (int)(monster.max_shield * 2.0f);

        monster.ignore_armor += monster.level * 6;
        monster.ignore_attack += monster.level * 6;
        monster.defence += monster.level * 6;

        monster.critical += 50;
        monster.critical_damage += 25;
        monster.hit += 50;
        monster.avoid += 50;
    }

    private void UpdateLateMonsterBasicInfo(BattleMonster monster)
    {
        CreateLateQuality1Monster(monster);

        switch (monster.quality)
        {
            case 2:
                UpdateLateQuality2Monster(monster);
                break;
            case 3:
                UpdateLateQuality3Monster(monster);
                break;
            case 4:
                UpdateLateQuality4Monster(monster);
                break;
            case 5:
                UpdateLateQuality5Monster(monster);
                break;
        }
    }

    /// <summary>
    /// Uses three times the level and larger factors. At level 80 the multiplier is 17, giving
    /// attack 3*17*(17+240) = 13107, armor 17*57 = 969, HP 78642 and shield 39321.
    /// </summary>
    private void CreateLateQuality1Monster(BattleMonster monster)
    {
        int level_param = monster.level / 5 + 1;
        monster.attack = 3*level_param * (level_param + (3 * monster.level));
        monster.armor = level_param * (level_param + (monster.level / 2));
        monster.max_hp = 18 * level_param * (level_param + (3 * monster.level));
        monster.max_shield = 9 * level_param * (level_param + (3 * monster.level));

        monster.ignore_armor = monster.level * 3;
        monster.ignore_attack = monster.level * 3;
        monster.defence = monster.level * 3;

        // Only this tier scales hit and avoid with level. At level 80, hit is 1240 and avoid is
        // 160.
        monster.hit = 1000 + monster.level * 3;
        monster.avoid = monster.level * 2;
        monster.critical = 150;
        monster.critical_damage = 200;
    }

    private void UpdateLateQuality2Monster(BattleMonster monster)
    {
        monster.attack += (int)(monster.attack * 0.2f);
        monster.armor += (int)(monster.armor * 0.2f);
        monster.max_hp += (int)(monster.max_hp * 0.3f);
        monster.max_shield += (int)(monster.max_shield * 0.3f);

        monster.ignore_armor += monster.level * 3;
        monster.ignore_attack += monster.level * 3;
        monster.defence += monster.level * 3;
    }

    private void UpdateLateQuality3Monster(BattleMonster monster)
    {
        monster.attack += (int)(monster.attack * 0.3f);
        monster.armor += (int)(monster.armor * 0.3f);
        monster.max_hp += (int)(monster.max_hp * 0.6f);
        monster.max_shield += (int)(monster.max_shield * 0.6f);

        monster.ignore_armor += monster.level * 6;
        monster.ignore_attack += monster.level * 6;
        monster.defence += monster.level * 6;
    }

    private void UpdateLateQuality4Monster(BattleMonster monster)
    {
        monster.attack += (int)(monster.attack * 0.5f);
        monster.armor += (int)(monster.armor * 0.6f);
        monster.max_hp += (int)(monster.max_hp * 1.2f);
        monster.max_shield += (int)(monster.max_shield * 1.2f);

        monster.ignore_armor += monster.level * 9;
        monster.ignore_attack += monster.level * 9;
        monster.defence += monster.level * 9;

        monster.critical += 80;
        monster.critical_damage += 25;
        monster.hit += monster.level * 2;
        monster.avoid += monster.level;
    }

    private void UpdateLateQuality5Monster(BattleMonster monster)
    {
        monster.attack += (int)(monster.attack * 0.6f);
        monster.armor += (int)(monster.armor * 0.7f);
        monster.max_hp += (int)(monster.max_hp * 2.0f);
        monster.max_shield += (int)(monster.max_shield * 2.0f);

        monster.ignore_armor += monster.level * 12;
        monster.ignore_attack += monster.level * 12;
        monster.defence += monster.level * 12;

        monster.critical += 100;
        monster.critical_damage += 50;
        monster.hit += monster.level * 2;
        monster.avoid += monster.level * 2;
    }

    /// <summary>
    /// Boosts the monster only when it is at least 5 levels above the player. Smaller or negative
    /// gaps change nothing.
    /// </summary>
    private void UpdateMonsterWhenLevelSuppress(BattleMonster monster, int playerLevel)
    {
        int level_suppress = monster.level - playerLevel;
        if (level_suppress >= 5)
        {
            // The int product is formed before the float division. With a gap of 10 and attack 50,
            // the boost is 500/20 = 25, so attack becomes 75.
            monster.attack += (int)(monster.attack * level_suppress / 20.0f);
            monster.armor += (int)(monster.armor * level_suppress / 20.0f);
            monster.max_hp += (int)(monster.max_hp * level_suppress / 20.0f);
            monster.max_shield += (int)(monster.max_shield * level_suppress / 20.0f);
            // Hit uses a divisor of 25 rather than 20. With a gap of 10 and hit 1000, hit gains
            // 400 and becomes 1400.
            monster.hit += (int)(monster.hit * level_suppress / 25.0f);
        }
    }

    /// <summary>
    /// Applies per-level-type multipliers to the stats built so far. Types without a case leave the
    /// monster unchanged. Integer halving and quartering truncate.
    /// </summary>
    private void UpdateMonsterPropertyInSpecialLevel(
        BattleMonster monster, Assets.Scripts.Constants.LevelType type, int playerRebirth)
    {
        switch (type)
        {
            case Assets.Scripts.Constants.LevelType.Temple:
                monster.max_hp += (int)(monster.max_hp * 0.2f);
                monster.max_shield += (int)(monster.max_shield * 0.3f);
                break;
            case Assets.Scripts.Constants.LevelType.Dungeun:
                // The fixed multipliers come first, so the rebirth percentage then applies to the
                // already doubled HP and halved shield.
                monster.max_hp = monster.max_hp * 2;
                monster.max_shield = monster.max_shield / 2;
                // Each rebirth adds 10 percent. With rebirth 3 and attack 100, attack gains
                // (int)30.0 and becomes 130; with rebirth 0 nothing changes.
                monster.attack += (int)(monster.attack * 0.1f * playerRebirth);
                monster.max_hp += (int)(monster.max_hp * 0.1f * playerRebirth);
                monster.max_shield += (int)(monster.max_shield * 0.1f * playerRebirth);
                monster.hit += 15 * playerRebirth;
                break;
            case Assets.Scripts.Constants.LevelType.Altar:
                monster.max_hp = monster.max_hp / 2;
                monster.max_shield = monster.max_shield * 3;
                monster.attack += (int)(monster.attack * 0.1f * playerRebirth);
                monster.max_hp += (int)(monster.max_hp * 0.1f * playerRebirth);
                monster.max_shield += (int)(monster.max_shield * 0.1f * playerRebirth);
                monster.hit += 15 * playerRebirth;
                break;
            case Assets.Scripts.Constants.LevelType.Nest:
                monster.max_shield = monster.max_shield * 2;
                monster.attack += (int)(monster.attack * 0.1f * playerRebirth);
                monster.max_hp += (int)(monster.max_hp * 0.1f * playerRebirth);
                monster.max_shield += (int)(monster.max_shield * 0.1f * playerRebirth);
                monster.hit += 15 * playerRebirth;
                break;
            case Assets.Scripts.Constants.LevelType.GemStone:
                // Unlike the rebirth-scaled types, this case ignores the player's rebirth count.
                monster.max_hp = monster.max_hp / 4;
                monster.max_shield = monster.max_shield * 4;
                break;
            case Assets.Scripts.Constants.LevelType.Maze:
                monster.max_hp = monster.max_hp * 3;
                monster.max_shield = monster.max_shield * 2;
                break;
            case Assets.Scripts.Constants.LevelType.Challenge:
                monster.max_hp = monster.max_hp * 2;
                monster.max_shield = monster.max_shield * 3;
                break;
            case Assets.Scripts.Constants.LevelType.FireField:
                monster.max_hp = monster.max_hp * 4;
                monster.max_shield = monster.max_shield * 2;
                monster.attack += (int)(monster.attack * 0.1f * playerRebirth);
                monster.max_hp += (int)(monster.max_hp * 0.1f * playerRebirth);
                monster.max_shield += (int)(monster.max_shield * 0.1f * playerRebirth);
                monster.hit += 15 * playerRebirth;
                break;
        }
    }

    /// <summary>
    /// Rewrites all three flags on every call, so nothing from the previous roll carries over.
    /// </summary>
    private void RandomIsAppear()
    {
        // The integer overload excludes the upper bound, so this yields 1 to 20. Cases 1 to 3 hide
        // one slot (15%), cases 4 to 6 hide two slots (15%), and the default shows all three
        // (70%).
        switch (UnityEngine.Random.Range(1, 21))
        {
            case 1:
                _appearArr[0] = false;
                _appearArr[1] = true;
                _appearArr[2] = true;
                break;
            case 2:
                _appearArr[0] = true;
                _appearArr[1] = false;
                _appearArr[2] = true;
                break;
            case 3:
                _appearArr[0] = true;
                _appearArr[1] = true;
                _appearArr[2] = false;
                break;
            case 4:
                _appearArr[0] = false;
                _appearArr[1] = false;
                _appearArr[2] = true;
                break;
            case 5:
                _appearArr[0] = false;
                _appearArr[1] = true;
                _appearArr[2] = false;
                break;
            case 6:
                _appearArr[0] = true;
                _appearArr[1] = false;
                _appearArr[2] = false;
                break;
            // Values 7 to 20 land here, and this also restores the all-visible state after an
            // earlier roll hid slots.
            default:
                _appearArr[0] = true;
                _appearArr[1] = true;
                _appearArr[2] = true;
                break;
        }
    }

    /// <summary>
    /// Picks a level uniformly from min to max, both inclusive.
    /// </summary>
    int RollWhichLevel(int min, int max)
    {
        // The +1 is needed because the integer Range excludes its maximum. With min 10 and max 12,
        // the result is 10, 11 or 12; without it, 12 could never come up.
        return UnityEngine.Random.Range(min, max + 1);
    }

    bool CheckIsMuted()
    {
        // Draws 1 to 100, and values 1 to 8 mark a variant, so each monster has an 8% chance.
        int randomIndex = UnityEngine.Random.Range(1, 101);
        if (randomIndex <= 8)
        {
            return true;
        }

        return false;
    }
}
