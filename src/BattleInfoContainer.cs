/*
 * Assembles and holds the state of one battle: the player, an optional mercenary and pet, up to
 * three monsters, the turn counter, the turn-order id array and a damage record. Every
 * parameterized constructor follows the same order. It builds the player, sets the level data,
 * lets MonsterCreateManager fill the monster slots, then sets up the companions and id array, and
 * ends with a fresh DamageInfo. Level data lives both as an object and as a JSON string.
 * GetLevelData parses the string lazily and RePackData writes the object back, so changes to the
 * object reach level_data_content only after RePackData runs.
 */
using UnityEngine;
using LitJson;

public class BattleInfoContainer
{
    /// <summary>
    /// Parsed level data; it stays null until a constructor or SetLevelData sets it, or
    /// GetLevelData parses it from level_data_content.
    /// </summary>
    private LevelData level_data;

    public BattleInfoContainer(PlayerData playerData, int levelId, ConfigNormalLevel cnl, Assets.Scripts.Constants.LevelType type)
    {
        this.battle_player = new BattlePlayer(playerData);

        // Level data is set before the monster manager is handed this half-built container,
        // because monsters are picked from the level.
        SetLevelData(levelId, cnl, type);

        MonsterCreateManager.Instance.SelectThreeMonsterFromLevel(playerData.GetPlayerInfo(), this);

        InitIdArrAndMercenaryAndPet(playerData);

        damage_info = new DamageInfo();
    }
    /// <summary>
    /// Same sequence as the constructor above, except that monsters come from
    /// SelectThreeFixedMonsterFromLevel.
    /// </summary>
    public BattleInfoContainer(PlayerData playerData, int levelId, ConfigNormalLevel cnl, Assets.Scripts.Constants.LevelType type, bool isFixed)
    {
        this.battle_player = new BattlePlayer(playerData);

        SetLevelData(levelId, cnl, type);
        
        MonsterCreateManager.Instance.SelectThreeFixedMonsterFromLevel(playerData.GetPlayerInfo(), this);

        InitIdArrAndMercenaryAndPet(playerData);

        damage_info = new DamageInfo();
    }

    /// <summary>
    /// Starts a new battle on the level held by the player's current battle info, reusing that
    /// LevelData object, with the player at full HP and shield.
    /// </summary>
    public BattleInfoContainer(PlayerData playerData)
    {

        this.battle_player = new BattlePlayer(playerData);

        SetLevelData(playerData.GetBattleInfo().GetLevelData());

        MonsterCreateManager.Instance.SelectThreeMonsterFromLevel(playerData.GetPlayerInfo(), this);

        InitIdArrAndMercenaryAndPet(playerData);

        damage_info = new DamageInfo();
    }

    /// <summary>
    /// Carries wounds into the next level: the player's, mercenary's and pet's present HP and
    /// shield are read from the current battle before the new objects replace them.
    /// </summary>
    public BattleInfoContainer(PlayerData playerData, LevelData levelData)
    {
        BattlePlayer currentPlayer = playerData.GetBattleInfo().battle_player;
        BattleBean currentMercenary = playerData.GetBattleInfo().mercenary;
        BattleBean currentPet = playerData.GetBattleInfo().pet;
        // These stay 0 when there was no mercenary or pet before, so a companion absent from the
        // last battle starts this one at 0 HP and 0 shield.
        int currentMeraHp = 0;
        int currentMeraSh = 0;
        int currentPetHp = 0;
        int currentPetSh = 0;
        if(currentMercenary != null) {
            currentMeraHp = currentMercenary.present_hp;
            currentMeraSh = currentMercenary.present_shield;
        }
        if(currentPet!= null) {
            currentPetHp = currentPet.present_hp;
            currentPetSh = currentPet.present_shield;
        }

        // The player's carried HP and shield are stored as they are, with no clamp to the newly
        // computed maxima.
        this.battle_player = new BattlePlayer(currentPlayer.present_hp, currentPlayer.present_shield, playerData);

        SetLevelData(levelData);

        MonsterCreateManager.Instance.SelectThreeMonsterFromLevel(playerData.GetPlayerInfo(), this);

        InitIdArrAndMercenaryAndPet(playerData);


        if (this.mercenary != null)
        {
            // Companion values are clamped to the new maxima; 120 carried HP against a max_hp of
            // 100 becomes 100.
            this.mercenary.present_hp = System.Math.Min(currentMeraHp, this.mercenary.max_hp);
            this.mercenary.present_shield = System.Math.Min(currentMeraSh, this.mercenary.max_shield);
        }
        if (this.pet != null)
        {
            this.pet.present_hp = System.Math.Min(currentPetHp, this.pet.max_hp);
            this.pet.present_shield = System.Math.Min(currentPetSh, this.pet.max_shield);
        }

        damage_info = new DamageInfo();
    }

    public BattleInfoContainer () {}

    /// <summary>
    /// JSON form of the level data; it can be stale until RePackData runs.
    /// </summary>
    public string level_data_content { get; set; }

    public BattlePlayer battle_player { get; set; }

    // 佣兵
    public BattleBean mercenary { get; set;}
    // 宠物
    public BattleBean pet { get; set;}

    // 当前怪物（1）
    public BattleMonster no1_battle_monster { get; set; }
    // 当前怪物（2）
    public BattleMonster no2_battle_monster { get; set; }
    // 当前怪物（3）
    public BattleMonster no3_battle_monster { get; set; }

    // 当前战斗轮数
    public int turn { get; set; }
    // id场上数组
    public int[] id_array { get; set; }

    // 伤害数据类
    public DamageInfo damage_info { get; set; }

    /// <summary>
    /// Parses level_data_content on the first call only and caches it, so later changes to the
    /// string are not seen while the cache is set.
    /// </summary>
    public LevelData GetLevelData ()
    {
        if (level_data == null)
            level_data = JsonMapper.ToObject<LevelData> (level_data_content);

        return level_data;
    }

    /// <summary>
    /// Returns true for an empty slot as well as for a dead mercenary.
    /// </summary>
    public bool IsMercenaryDeadOrNull ()
    {
        if (mercenary != null)
            return mercenary.is_dead;

        return true;
    }

    public bool IsPetDeadOrNull ()
    {
        if (pet != null)
            return pet.is_dead;

        return true;
    }

    /// <summary>
    /// Each monster slot follows the same rule: an empty slot reports true.
    /// </summary>
    public bool IsMonster1DeadOrNull ()
    {
        if (no1_battle_monster != null)
            return no1_battle_monster.is_dead;

        return true;
    }
    public bool IsMonster2DeadOrNull ()
    {
        if (no2_battle_monster != null)
            return no2_battle_monster.is_dead;

        return true;
    }
    public bool IsMonster3DeadOrNull ()
    {
        if (no3_battle_monster != null)
            return no3_battle_monster.is_dead;

        return true;
    }

    /// <summary>
    /// Does nothing if level data was never set or parsed, leaving level_data_content unchanged.
    /// </summary>
    public void RePackData()
    {
        if(level_data != null)
        {
            this.level_data_content = JsonMapper.ToJson(level_data);
        }
    }

    /// <summary>
    /// Each overload replaces the cached object; level_data_content is not updated until
    /// RePackData.
    /// </summary>
    public void SetLevelData(int levelId, ConfigNormalLevel cnl, Assets.Scripts.Constants.LevelType type)
    {
        level_data = new LevelData(levelId, cnl, type);

    }

    public void SetLevelData(int levelId, ConfigBaseLevel cbl, Assets.Scripts.Constants.LevelType type)
    {
        level_data = new LevelData(levelId, cbl, type);
    }

    /// <summary>
    /// Keeps the given reference itself, so this battle and the caller share one LevelData
    /// instance.
    /// </summary>
    private void SetLevelData(LevelData levelData)
    {
        this.level_data = levelData;
    }


    /// <summary>
    /// Picks companions from out_mercenary and out_pet, where -1 means none, and builds the
    /// matching id array for the four possible cases.
    /// </summary>
    private void InitIdArrAndMercenaryAndPet(PlayerData playerData)
    {

        // out_mercenary serves both as an index into this array and as the id passed to the
        // manager.
        MercenaryInfo[] mercenaries = playerData.GetMercenaryInfo();

        if (playerData.out_mercenary != -1)
        {
            // 有雇佣兵和宠物
            if (playerData.out_pet != -1)
            {
                // The pet is a fresh copy of the cooked pet, so it starts at full HP and shield.
                this.pet = new BattleBean(playerData.GetPetCooked());
                this.mercenary = MercenaryManager.Instance.GetMercenaryBattleInfo(mercenaries[playerData.out_mercenary], playerData.out_mercenary);
                // Allies and monsters alternate as player, monster 1, mercenary, monster 2, pet,
                // monster 3; when there are fewer allies, the remaining monsters follow at the
                // end.
                this.id_array = new int[]
                {
                    Constant.BATTLE_TARGET_ID_PLAYER, Constant.BATTLE_TARGET_ID_MONSTER1,
                    Constant.BATTLE_TARGET_ID_MERCENARY, Constant.BATTLE_TARGET_ID_MONSTER2,
                    Constant.BATTLE_TARGET_ID_PET, Constant.BATTLE_TARGET_ID_MONSTER3
                };
            }
            else
            { // 有雇佣兵但没有宠物
                this.pet = null;
                this.mercenary = MercenaryManager.Instance.GetMercenaryBattleInfo(mercenaries[playerData.out_mercenary], playerData.out_mercenary);
                this.id_array = new int[]
                {
                    Constant.BATTLE_TARGET_ID_PLAYER, Constant.BATTLE_TARGET_ID_MONSTER1,
                    Constant.BATTLE_TARGET_ID_MERCENARY, Constant.BATTLE_TARGET_ID_MONSTER2,
                    Constant.BATTLE_TARGET_ID_MONSTER3
                };
            }
        }
        else
        {
            // 没有雇佣兵但有宠物
            if (playerData.out_pet != -1)
            {
                this.pet = new BattleBean(playerData.GetPetCooked());
                this.mercenary = null;
                this.id_array = new int[]
                {
                    Constant.BATTLE_TARGET_ID_PLAYER, Constant.BATTLE_TARGET_ID_MONSTER1,
                    Constant.BATTLE_TARGET_ID_PET, Constant.BATTLE_TARGET_ID_MONSTER2,
                    Constant.BATTLE_TARGET_ID_MONSTER3
                };

            }
            else
            { // 没有雇佣兵也没有宠物
                this.pet = null;
                this.mercenary = null;
                // With no companions the order is the player and then the three monsters, four
                // entries in all.
                this.id_array = new int[]
                {
                    Constant.BATTLE_TARGET_ID_PLAYER, Constant.BATTLE_TARGET_ID_MONSTER1,
                    Constant.BATTLE_TARGET_ID_MONSTER2, Constant.BATTLE_TARGET_ID_MONSTER3
                };

            }
        }
    }
}
