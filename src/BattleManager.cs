/*
 * Runs a turn-based fight between the player's side (player, optional mercenary, optional pet) and
 * three monster slots, all held in the BattleInfoContainer that PlayerData exposes. The Init
 * methods build or rebuild that container and tell LevelManager the current level type and id.
 * BattleTurnStart then runs one action per call: it picks the next living attacker from the
 * container's turn counter and id_array, and routes to the matching attack method. Every attack
 * works on the one shared damage_info object, which the hit roll, base damage, critical roll,
 * skill bonuses and increase/decrease scaling each overwrite before HurtTarget or HurtPlayer
 * spends the damage on shield first and HP after. Damage is carried as a negative number and
 * healing as a positive one, and each bar change raises OnHpChanged or OnShieldChanged while
 * IsTrigger is true; after a won fight BattleOverWithMonsterDead hands out drops and progress, and
 * RestoreHpAfterBattle tops up the survivors.
 */
using System.Collections.Generic;
using UnityEngine;
using Assets.Scripts.Constants;

public class BattleManager {
    /// <summary>
    /// Raised after a unit's HP changes, or on a miss against a unit with no shield left; hpContent
    /// comes from BattleInfoManager.CreateOneProgressText and progress is present_hp divided by
    /// max_hp, both read after the change.
    /// </summary>
    public delegate void HpChangeDele(string hpContent, float progress, DamageInfo damageInfo);
    public event HpChangeDele OnHpChanged;

    /// <summary>
    /// Shield counterpart of HpChangeDele; progress is present_shield divided by max_shield,
    /// reported as 0 when max_shield is 0.
    /// </summary>
    public delegate void ShieldChangeDele(string shieldContent, float progress, DamageInfo damageInfo);
    public event ShieldChangeDele OnShieldChanged;

    /// <summary>
    /// When false, HP and shield values still change but neither change event is raised.
    /// </summary>
    private bool _isTrigger;//是否触发战斗事件

    private static BattleManager _battleManager;
    /// <summary>
    /// Created lazily on first access; the constructor is public, so other instances with their own
    /// event lists can also exist.
    /// </summary>
    public static BattleManager Instance
    {
        get
        {
            if (_battleManager == null)
            {
                _battleManager = new BattleManager();
            }
            return _battleManager;
        }
    }

    public bool IsTrigger
    {
        get
        {
            return _isTrigger;
        }

        set
        {
            _isTrigger = value;
        }
    }

    /// <summary>
    /// Scratch list shared by SwitchTargetMonster and SwitchTargetCharactor; each call clears and
    /// refills it, so its contents only mean something until the next such call.
    /// </summary>
    private List<int> _randomList = new List<int>();

    public BattleManager()
    {
        // Events are raised by default until IsTrigger is set to false.
        _isTrigger = true;
    }

    public void InitBattleData(PlayerData playerData)
    {
        // Normal levels always get a fresh container at the player's present_nest; any other level
        // type may instead reuse the current level when continue mode allows it.
        switch (playerData.GetBattleInfo().GetLevelData().type)
        {
            case LevelType.Normal:
                InitBattleAndReturn(playerData);
                break;
            default:
                //相关条件限定下，不初始化战斗数据，直接复用
                if (LevelManager.Instance.ContinueMode && LevelManager.Instance.CheckIsRemainFubenGetInTime(playerData, playerData.GetBattleInfo().GetLevelData().type))
                {
                    // ContinueMode is recomputed after the decrement, so it reflects what remains
                    // once this entry is spent; when nothing remains, the next call takes the else
                    // branch and returns to the nest.
                    LevelManager.Instance.DecreasePlayerFubenGetInTime(playerData, playerData.GetBattleInfo().GetLevelData().type);
                    LevelManager.Instance.ContinueMode = LevelManager.Instance.CheckIsRemainFubenGetInTime(playerData, playerData.GetBattleInfo().GetLevelData().type);
                    InitBattleDataWhithoutConfigData(playerData);
                }
                else//初始化战斗数据，战斗继续进行
                {
                    InitBattleAndReturn(playerData);
                }
                break;
        }
    }

    /// <summary>
    /// 初始化战斗数据，即撤退到最近的一个圣所
    /// </summary>
    /// <param name="playerData"></param>
    public void InitBattleAndReturn(PlayerData playerData)
    {
        // Builds a brand-new Normal-type container from the config for present_nest, discarding
        // the current battle, and points LevelManager at that nest so its present type and id
        // match the new container.
        PlayerInfo playerInfo = playerData.GetPlayerInfo();
        ConfigNormalLevel configData = ConfigDataManager.Instance.GetConfigNormalLevel(playerInfo.present_nest);
        playerData.SetBattleInfo(new BattleInfoContainer(playerData, playerInfo.present_nest, configData, LevelType.Normal));
        LevelManager.Instance.PresentLevelType = LevelType.Normal;
        LevelManager.Instance.PresentId = playerInfo.present_nest;
    }

    /// <summary>
    /// 初始化战斗数据，不适用配置数据，用于探索时复用怪物组
    /// </summary>
    /// <param name="playerData"></param>
    public void InitBattleDataWhithoutConfigData(PlayerData playerData)
    {
        // The reset is made on the current battle info's level data, which stays in place until
        // InitBattleDataWhenChangeLevel replaces the battle info.
        playerData.GetBattleInfo().GetLevelData().monster_index = 0;
        InitBattleDataWhenChangeLevel(playerData);
    }

    /// <summary>
    /// 切换关卡后初始化
    /// </summary>
    /// <param name="playerData"></param>
    public void InitBattleDataWhenChangeLevel(PlayerData playerData)
    {
        //原来的没必要保留
        LevelManager.Instance.PresentLevelType = playerData.GetBattleInfo().GetLevelData().type;
        LevelManager.Instance.PresentId = playerData.GetBattleInfo().GetLevelData().level_id;
        // LevelManager was updated from the old battle info just above; after this call
        // GetBattleInfo returns the new container, so that order must be kept.
        playerData.SetBattleInfo(new BattleInfoContainer(playerData));
    }

    public void InitBattleDataWhenPlayerNoneDead(PlayerData playerData)
    {
        // The same LevelData object is handed to the new container, so the current level carries
        // over while the rest of the battle state is rebuilt.
        LevelData levelData = playerData.GetBattleInfo().GetLevelData();
        BattleInfoContainer battleInfo = new BattleInfoContainer(playerData, levelData);
        playerData.SetBattleInfo(battleInfo);
    }

    public void BattleTurnStart(PlayerData playerData)
    {
        BattleInfoContainer battleInfo = playerData.GetBattleInfo();
        // Only damage and skill_type are cleared per turn; hurt_type and target_id are written
        // later on each attacking path by the hit, critical or target-selection steps.
        battleInfo.damage_info.damage = 0;
        battleInfo.damage_info.skill_type = SKillType.None;

        // Advances battleInfo.turn and returns the id of the next living unit, so each call of
        // BattleTurnStart produces one unit's action.
        int no = SwitchAttackerId(battleInfo);

        // Dispatches by the attacker's id; the attacker's target is picked inside the chosen
        // branch.
        AttackARandomTarget(no, battleInfo);
    }

    public void BattleTurnOver(PlayerData playerData)
    {

    }

    public void BattleOverWithPlayerDead(PlayerData playerData)
    {

    }

    public void BattleOverWithMonsterDead(PlayerData playerData)
    {
        //掉落素材和宝藏之匣预览
        TrophiesManager.Instance.GetAllMonsterBasicDrop(playerData);
        //第一种方式掉落
        TrophiesManager.Instance.AllMonsterDropEquipment(playerData);
        TrophiesManager.Instance.AllMonsterDropMaterial(playerData);
        TrophiesManager.Instance.AllMonsterDropPet(playerData);
        TrophiesManager.Instance.AllMonsterDropFeather(playerData);

        // Only the second monster slot is checked; a quality of 5 there counts as a boss kill for
        // the mission data.
        if (playerData.GetBattleInfo().no2_battle_monster != null)
        {
            int quality = playerData.GetBattleInfo().no2_battle_monster.quality;
            switch (quality)
            {
                case 5://Boss
                    MissionManager.Instance.RefreshKillBossMission(playerData.GetMissionData());
                    break;
                default:
                    break;
            }
        }
        

        LevelManager.Instance.UnlockMap(playerData);
        LevelManager.Instance.IfEnterNextTower(playerData);
    }

    public void RestoreHpAfterBattle(PlayerData playerData)
    {
        // Player, mercenary and pet heal independently, each reusing the shared damage_info with
        // hurt_type Increase and its own target_id for the events.
        PlayerRestoreHpAfterBattle(playerData);
        MercenaryRestoreHpAfterBattle(playerData);
        PetRestoreHpAfterBattle(playerData);
    }

    private void PlayerRestoreHpAfterBattle(PlayerData playerData)
    {
        BattlePlayer player = playerData.GetBattleInfo().battle_player;
        DamageInfo damageInfo = playerData.GetBattleInfo().damage_info;
        //玩家人物血量值小于阈值10+玩家最大血量总和*0.05时恢复血量，恢复后阈值以上保持
        damageInfo.hurt_type = Assets.Scripts.Constants.HurtType.Increase;
        damageInfo.target_id = (int)BattleTarget.Player;
        // Heal is 10 plus 5% of max_hp, capped at the missing HP; e.g. max_hp 400 with 12 missing
        // gives restoreHp 30 and a heal of 12. Only present_hp changes here; is_dead is left as it
        // is.
        int restoreHp = 10 + (int)(player.max_hp * 0.05f);
        int lostHp = player.max_hp - player.present_hp;
        // lostHp is 0 for a full bar, so the heal is 0 there and the event still fires.
        damageInfo.damage = Mathf.Min(restoreHp, lostHp);
        player.present_hp += damageInfo.damage;
        TriggerHpEvent(damageInfo, player);

        //玩家人物护盾小于阈值10+玩家最大护盾总和*0.12时恢复护盾，恢复后阈值以上保持；如存在特殊技能封印护盾
        int restoreShield = 0;
        // Special skill 2 refills the shield completely; otherwise the refill is 10 plus 12% of
        // max_shield, e.g. 260 gives 10 + 31 = 41, still capped at the missing shield.
        if (player.special_skills.Contains(2))
        {
            restoreShield = player.max_shield;
        }
        else
        {
            restoreShield = 10 + (int)(player.max_shield * 0.12f);
        }
        int lostShield = player.max_shield - player.present_shield;
        // damage_info.damage is overwritten with the shield amount; the HP event above has already
        // been raised with the HP amount.
        damageInfo.damage = Mathf.Min(restoreShield, lostShield);
        player.present_shield += damageInfo.damage;
        TriggerShieldEvent(damageInfo, player);
    }

    //战斗胜利后，佣兵和宠物怎么恢复
    private void MercenaryRestoreHpAfterBattle(PlayerData playerData)
    {
        // The mercenary slot may be null; then it is skipped and no events are raised.
        BattleBean mercenary = playerData.GetBattleInfo().mercenary;
        if (mercenary != null)
        {
            DamageInfo damageInfo = playerData.GetBattleInfo().damage_info;
            //佣兵骑士人物血量小于（5%*最大血量）
            damageInfo.hurt_type = Assets.Scripts.Constants.HurtType.Increase;
            damageInfo.target_id = (int)BattleTarget.Mercenary;
            // No flat bonus here: 5% of max_hp truncated, so max_hp 90 gives 4 and any max_hp
            // under 20 gives 0.
            int restoreHp = (int)(mercenary.max_hp * 0.05f);
            int lostHp = mercenary.max_hp - mercenary.present_hp;
            damageInfo.damage = UnityEngine.Mathf.Min(restoreHp, lostHp);
            mercenary.present_hp += damageInfo.damage;
            TriggerHpEvent(damageInfo, mercenary);

            //佣兵骑士人物护盾小于（12%*最大护盾）
            int restoreShield = (int)(mercenary.max_shield * 0.12f);
            int lostShield = mercenary.max_shield - mercenary.present_shield;
            damageInfo.damage = Mathf.Min(restoreShield, lostShield);
            mercenary.present_shield += damageInfo.damage;
            TriggerShieldEvent(damageInfo, mercenary);
        }
    }

    private void PetRestoreHpAfterBattle(PlayerData playerData)
    {
        BattleBean pet = playerData.GetBattleInfo().pet;
        if (pet != null)
        {
            DamageInfo damageInfo = playerData.GetBattleInfo().damage_info;
            //宠物小宠物状态血量小于（5%*最大血量）
            damageInfo.hurt_type = Assets.Scripts.Constants.HurtType.Increase;
            damageInfo.target_id = (int)BattleTarget.Pet;
            // Same 5% and 12% rule as the mercenary, reported with target_id Pet; a null pet is
            // skipped.
            int restoreHp = (int)(pet.max_hp * 0.05f);
            int lostHp = pet.max_hp - pet.present_hp;
            damageInfo.damage = Mathf.Min(restoreHp, lostHp);
            pet.present_hp += damageInfo.damage;
            TriggerHpEvent(damageInfo, pet);

            //宠物小宠物状态护盾小于（12%*最大护盾）
            int restoreShield = (int)(pet.max_shield * 0.12f);
            int lostShield = pet.max_shield - pet.present_shield;
            damageInfo.damage = Mathf.Min(restoreShield, lostShield);
            pet.present_shield += damageInfo.damage;
            TriggerShieldEvent(damageInfo, pet);
        }
    }

    /// <summary>
    /// 玩家发起攻击
    /// </summary>
    /// <param name="battleInfo"></param>
    private void PlayerAttackBehaviour(BattleInfoContainer battleInfo)
    {
        //坚不可摧，随机攻击敌方怪物，可以同时攻击两个及以上怪物
        if (battleInfo.battle_player.skills.ContainsKey("8"))
        {
            // Skill "8" only grants a chance: CheckIsBroken rolls per mille on its level, and only
            // on success does the player strike every living monster in slot order 1, 2, 3 with
            // skill_type Destroy; a failed roll falls back to one random target, like a player
            // without the skill.
            if (CheckIsBroken(battleInfo.battle_player.skills["8"]))
            {
                // Each slot is checked just before its strike, so a slot that is already dead or
                // empty is skipped.
                if (!battleInfo.IsMonster1DeadOrNull())
                {
                    battleInfo.damage_info.skill_type = Assets.Scripts.Constants.SKillType.Destroy;
                    // target_id is set by hand in this branch because SwitchTargetMonster, which
                    // normally sets it, is not called.
                    battleInfo.damage_info.target_id = (int)BattleTarget.Monster1;
                    PlayerAttackMonster(battleInfo.battle_player, battleInfo.no1_battle_monster, battleInfo.damage_info);
                }
                if (!battleInfo.IsMonster2DeadOrNull())
                {
                    battleInfo.damage_info.skill_type = Assets.Scripts.Constants.SKillType.Destroy;
                    battleInfo.damage_info.target_id = (int)BattleTarget.Monster2;
                    PlayerAttackMonster(battleInfo.battle_player, battleInfo.no2_battle_monster, battleInfo.damage_info);
                }
                if (!battleInfo.IsMonster3DeadOrNull())
                {
                    battleInfo.damage_info.skill_type = Assets.Scripts.Constants.SKillType.Destroy;
                    battleInfo.damage_info.target_id = (int)BattleTarget.Monster3;
                    PlayerAttackMonster(battleInfo.battle_player, battleInfo.no3_battle_monster, battleInfo.damage_info);
                }
            }
            else
            {
                PlayerAttackMonster(battleInfo.battle_player, SwitchTargetMonster(battleInfo), battleInfo.damage_info);
            }
        }
        else
        {
            // SwitchTargetMonster runs before PlayerAttackMonster and writes the chosen slot into
            // damage_info.target_id.
            PlayerAttackMonster(battleInfo.battle_player, SwitchTargetMonster(battleInfo), battleInfo.damage_info);
        }
    }

    /// <summary>
    /// 玩家伤害怪物
    /// </summary>
    /// <param name="player"></param>
    /// <param name="monster"></param>
    private void PlayerAttackMonster(BattlePlayer player, BattleMonster monster, DamageInfo damageInfo)
    {
        // invincibleDamage stays 0 unless life steal heals the player; it is passed to the attack
        // message along with damage_info.
        int invincibleDamage = 0;//不可进攻伤害值
        // CheckIsAvoid already sets hurt_type to Avoid or Decrease; on a miss no values change and
        // only a bar event is raised.
        if (CheckIsAvoid(damageInfo, player, monster))
        {
            TargetAvoidAttack(damageInfo, monster);
        }
        else
        {
            //计算基础伤害值
            int actAttack = player.attack - monster.ignore_attack;
            // Armor after ignore_armor is floored at -90, so the divisor 1 + armor / 100 in
            // CalculateBaseDamage stays at least 0.1.
            int armor = Mathf.Max(-90, monster.armor - player.ignore_armor);
            // From here damage is negative, and every later bonus is folded into the same
            // damage_info.damage.
            damageInfo.damage = CalculateBaseDamage(actAttack, armor, monster.defence);

            //判断是否暴击，并判断是否有减小伤害加成
            CheckIsCritical(damageInfo, player, monster);

            //重击技能
            if (player.skills.ContainsKey("14") && CheckIsDizzy(player))
            {
                // A successful heavy-hit roll adds skill-level percent of the damage so far and
                // stuns the monster, which then loses its next action in DizzyBehaviour; e.g. -100
                // at level 30 becomes -130.
                damageInfo.skill_type = SKillType.ZhongJi;
                float damagePercent = player.skills["14"] / 100f;
                monster.state = BattleState.Dizzy;
                damageInfo.damage += (int)(damageInfo.damage * damagePercent);
            }

            //自身护盾高于最大护盾80%时，生效伤害加成效果
            if (player.special_skills.Contains(7))
            {
                // The bonus needs the shield strictly above 80% of max; e.g. max_shield 500 gives
                // a threshold of 400, so exactly 400 does not count.
                int bombAndBeeThreshold = (int)(player.max_shield * 0.8f);
                if (player.present_shield > bombAndBeeThreshold)
                {
                    // Bonus values from the skill, special-skill and talent managers are
                    // subtracted, so a positive return makes the negative damage larger.
                    damageInfo.damage += -SpecialSkillManager.Instance.CalculateBombAndBeeDamage(player);
                }
            }

            //依赖无盾状态防御的技能
            if (player.special_skills.Contains(9) && player.present_shield == 0)
            {
                damageInfo.damage += -SpecialSkillManager.Instance.CalculateSwitchDamage(player);
            }

            //消灭目标技能效果
            if (player.skills.ContainsKey("16") && monster.present_shield > 0)
            {
                // Skills "16" and "15" depend on the monster's shield at this moment, so at most
                // one of them applies per hit.
                damageInfo.damage += -SkillManager.Instance.CalculatePurify(player.skills["16"]);
            }
            //灼伤技能效果
            if (player.skills.ContainsKey("15") && monster.present_shield <= 0)
            {
                damageInfo.damage += -SkillManager.Instance.CalculateBurning(player.skills["15"]);
            }
            //疯魔的侵蚀效果
            if (player.talent.ContainsKey("67"))
            {
                damageInfo.damage += -TalentManager.Instance.CalculateCrazyDamage(player);
            }

            //伤害减免加成（已经包括了造成伤害时对方伤害吸收加成和伤害增幅减免加成）
            damageInfo.damage = CalculateDamageIncreaseAndDecrease(damageInfo.damage, player, monster);
            // The increase/decrease scaling above covers all bonuses added so far; HurtTarget then
            // spends the damage on shield first and HP after.
            HurtTarget(damageInfo, monster);

            // Runs after HurtTarget, so it reads the monster's HP after this hit: a monster at
            // full HP whose shield absorbed everything gives no steal.
            if (CheckIsStealLife(player, monster))
            {
                invincibleDamage = StealLife(damageInfo, player, (int)BattleTarget.Player);
            }
        }
        //拼接
        string battleInfo = BattleInfoManager.Instance.CreateOneAttackInfo(player, monster, damageInfo, invincibleDamage);
        // On a miss the message is built with hurt_type Avoid and whatever damage value
        // damage_info still holds.
        BattleInfoManager.Instance.SendOneMessage(battleInfo);
    }

    private void MercenaryAttackMonster(BattleBean mercenary, BattleMonster monster, DamageInfo damageInfo)
    {
        // Mercenaries get no heavy hit, special skills, talents or life steal, so invincibleDamage
        // is always 0 here.
        int invincibleDamage = 0;//不可进攻伤害值
        if (CheckIsAvoid(damageInfo, mercenary, monster))
        {
            TargetAvoidAttack(damageInfo, monster);
        }
        else
        {
            //计算基础伤害值
            int actAttack = mercenary.attack - monster.ignore_attack;
            int armor = Mathf.Max(-90, monster.armor - mercenary.ignore_armor);
            damageInfo.damage = CalculateBaseDamage(actAttack, armor, monster.defence);

            //判断是否暴击，并判断是否有减小伤害加成
            CheckIsCritical(damageInfo, mercenary, monster);

            //消灭目标技能效果
            if (mercenary.skills.ContainsKey("16") && monster.present_shield > 0)
            {
                damageInfo.damage += -SkillManager.Instance.CalculatePurify(mercenary.skills["16"]);
            }
            //灼伤技能效果
            if (mercenary.skills.ContainsKey("15") && monster.present_shield <= 0)
            {
                damageInfo.damage += -SkillManager.Instance.CalculateBurning(mercenary.skills["15"]);
            }

            //伤害减免加成（已经包括了造成伤害时对方伤害吸收加成和伤害增幅减免加成）
            damageInfo.damage = CalculateDamageIncreaseAndDecrease(damageInfo.damage, mercenary, monster);
            HurtTarget(damageInfo, monster);
        }
        //拼接
        string battleInfo = BattleInfoManager.Instance.CreateOneAttackInfo(mercenary, monster, damageInfo, invincibleDamage);
        BattleInfoManager.Instance.SendOneMessage(battleInfo);
    }

    private void PetAttackBehaviour(BattleInfoContainer battleInfo)
    {
        //坚不可摧，随机攻击敌方怪物，可以同时攻击两个及以上怪物
        if (battleInfo.pet.skills.ContainsKey("8"))
        {
            // Same Destroy logic as the player's, using the pet's own skill "8" level.
            if (CheckIsBroken(battleInfo.pet.skills["8"]))
            {
                if (!battleInfo.IsMonster1DeadOrNull())
                {
                    battleInfo.damage_info.skill_type = Assets.Scripts.Constants.SKillType.Destroy;
                    battleInfo.damage_info.target_id = (int)BattleTarget.Monster1;
                    PetAttackMonster(battleInfo.pet, battleInfo.no1_battle_monster, battleInfo.damage_info);
                }
                if (!battleInfo.IsMonster2DeadOrNull())
                {
                    battleInfo.damage_info.skill_type = Assets.Scripts.Constants.SKillType.Destroy;
                    battleInfo.damage_info.target_id = (int)BattleTarget.Monster2;
                    PetAttackMonster(battleInfo.pet, battleInfo.no2_battle_monster, battleInfo.damage_info);
                }
                if (!battleInfo.IsMonster3DeadOrNull())
                {
                    battleInfo.damage_info.skill_type = Assets.Scripts.Constants.SKillType.Destroy;
                    battleInfo.damage_info.target_id = (int)BattleTarget.Monster3;
                    PetAttackMonster(battleInfo.pet, battleInfo.no3_battle_monster, battleInfo.damage_info);
                }
            }
            else
            {
                PetAttackMonster(battleInfo.pet, SwitchTargetMonster(battleInfo), battleInfo.damage_info);
            }
        }
        else
        {
            PetAttackMonster(battleInfo.pet, SwitchTargetMonster(battleInfo), battleInfo.damage_info);
        }
    }

    private void PetAttackMonster(BattleBean pet, BattleMonster monster, DamageInfo damageInfo)
    {
        // Pet attacks follow the player's steps minus special skills and talents; life steal heals
        // the pet and is reported with target_id Pet.
        int invincibleDamage = 0;//不可进攻伤害值
        if (CheckIsAvoid(damageInfo, pet, monster))
        {
            TargetAvoidAttack(damageInfo, monster);
        }
        else
        {
            //计算基础伤害值
            int actAttack = pet.attack - monster.ignore_attack;
            int armor = Mathf.Max(-90, monster.armor - pet.ignore_armor);
            damageInfo.damage = CalculateBaseDamage(actAttack, armor, monster.defence);

            //判断是否暴击，并判断是否有减小伤害加成
            CheckIsCritical(damageInfo, pet, monster);

            //重击技能
            if (pet.skills.ContainsKey("14") && CheckIsDizzy(pet))
            {
                damageInfo.skill_type = SKillType.ZhongJi;
                float damagePercent = pet.skills["14"] / 100f;
                monster.state = BattleState.Dizzy;
                damageInfo.damage += (int)(damageInfo.damage * damagePercent);
            }

            //消灭目标技能效果
            if (pet.skills.ContainsKey("16") && monster.present_shield > 0)
            {
                damageInfo.damage += -SkillManager.Instance.CalculatePurify(pet.skills["16"]);
            }
            //灼伤技能效果
            if (pet.skills.ContainsKey("15") && monster.present_shield <= 0)
            {
                damageInfo.damage += -SkillManager.Instance.CalculateBurning(pet.skills["15"]);
            }

            //伤害减免加成（已经包括了造成伤害时对方伤害吸收加成和伤害增幅减免加成）
            damageInfo.damage = CalculateDamageIncreaseAndDecrease(damageInfo.damage, pet, monster);
            HurtTarget(damageInfo, monster);

            //汲取生命
            if (CheckIsStealLife(pet, monster))
            {
                invincibleDamage = StealLife(damageInfo, pet, (int)BattleTarget.Pet);
            }
        }
        //拼接
        string battleInfo = BattleInfoManager.Instance.CreateOneAttackInfo(pet, monster, damageInfo, invincibleDamage);
        BattleInfoManager.Instance.SendOneMessage(battleInfo);
    }

    /// <summary>
    /// 怪物发起攻击
    /// </summary>
    /// <param name="monster"></param>
    /// <param name="battleInfo"></param>
    private void MonsterAttackPlayer(BattleMonster monster, BattleInfoContainer battleInfo)
    {
        // player and target are the same object; damageInfo is the shared one on battleInfo.
        BattlePlayer player = battleInfo.battle_player;
        DamageInfo damageInfo = battleInfo.damage_info;

        BattlePlayer target = battleInfo.battle_player;
        int invincibleDamage = 0;//不可进攻伤害值
        if (CheckIsAvoid(damageInfo, monster, target))
        {
            TargetAvoidAttack(damageInfo, target);

            // Talent "66" turns a dodge into a counterattack on every living monster, using the
            // talent's attack value and the player's ignore_armor but no critical roll or
            // increase/decrease scaling; hurt_type is switched to Decrease, and damage and
            // target_id hold the last monster's values when the message below is built.
            if (player.talent.ContainsKey("66"))
            {
                damageInfo.hurt_type = Assets.Scripts.Constants.HurtType.Decrease;
                int sinisterAttack = TalentManager.Instance.CalculateSinisterAttack(player);
                if (!battleInfo.IsMonster1DeadOrNull())
                {
                    // Counter damage goes straight through CalculateBaseDamage with the slot's own
                    // ignore_attack, armor and defence.
                    int actAttack = sinisterAttack - battleInfo.no1_battle_monster.ignore_attack;
                    int armor = Mathf.Max(-90, battleInfo.no1_battle_monster.armor - player.ignore_armor);
                    damageInfo.damage = CalculateBaseDamage(actAttack, armor, battleInfo.no1_battle_monster.defence);
                    damageInfo.target_id = (int)BattleTarget.Monster1;
                    HurtTarget(damageInfo, battleInfo.no1_battle_monster);
                }
                if (!battleInfo.IsMonster2DeadOrNull())
                {
                    int actAttack = sinisterAttack - battleInfo.no2_battle_monster.ignore_attack;
                    int armor = Mathf.Max(-90, battleInfo.no2_battle_monster.armor - player.ignore_armor);
                    damageInfo.damage = CalculateBaseDamage(actAttack, armor, battleInfo.no2_battle_monster.defence);
                    damageInfo.target_id = (int)BattleTarget.Monster2;
                    HurtTarget(damageInfo, battleInfo.no2_battle_monster);
                }
                if (!battleInfo.IsMonster3DeadOrNull())
                {
                    int actAttack = sinisterAttack - battleInfo.no3_battle_monster.ignore_attack;
                    int armor = Mathf.Max(-90, battleInfo.no3_battle_monster.armor - player.ignore_armor);
                    damageInfo.damage = CalculateBaseDamage(actAttack, armor, battleInfo.no3_battle_monster.defence);
                    damageInfo.target_id = (int)BattleTarget.Monster3;
                    HurtTarget(damageInfo, battleInfo.no3_battle_monster);
                }
            }
        }
        else
        {
            //计算基础伤害值
            int actAttack = monster.attack - player.ignore_attack;
            int armor = Mathf.Max(-90, player.armor - monster.ignore_armor);
            damageInfo.damage = CalculateBaseDamage(actAttack, armor, player.defence);

            //判断是否暴击，并判断是否有减小伤害加成
            CheckIsCritical(damageInfo, monster, target);

            //伤害减免加成（已经包括了造成伤害时对方伤害吸收加成和伤害增幅减免加成）
            damageInfo.damage = CalculateDamageIncreaseAndDecrease(damageInfo.damage, monster, target);
            // HurtPlayer is used instead of HurtTarget so the player's shield-break rules and
            // special skill 1 apply.
            HurtPlayer(battleInfo);
        }
        //拼接
        string attackInfo = BattleInfoManager.Instance.CreateOneAttackInfo(monster, target, damageInfo, invincibleDamage);
        BattleInfoManager.Instance.SendOneMessage(attackInfo);
    }

    /// <summary>
    /// 怪物攻击友方伤害佣兵或宠物
    /// </summary>
    /// <param name="monster"></param>
    /// <param name="target"></param>
    /// <param name="damageInfo"></param>
    private void MonsterAttackMercenaryOrPet(BattleMonster monster, BattleBean target, DamageInfo damageInfo)
    {
        // Same steps as a monster hitting the player, but damage goes through HurtTarget, so none
        // of the player-only shield rules apply.
        int invincibleDamage = 0;//不可进攻伤害值
        if (CheckIsAvoid(damageInfo, monster, target))
        {
            TargetAvoidAttack(damageInfo, target);
        }
        else
        {
            //计算基础伤害值
            int actAttack = monster.attack - target.ignore_attack;
            int armor = Mathf.Max(-90, target.armor - monster.ignore_armor);
            damageInfo.damage = CalculateBaseDamage(actAttack, armor, target.defence);

            //判断是否暴击，并判断是否有减小伤害加成
            CheckIsCritical(damageInfo, monster, target);

            //伤害减免加成（已经包括了造成伤害时对方伤害吸收加成和伤害增幅减免加成）
            damageInfo.damage = CalculateDamageIncreaseAndDecrease(damageInfo.damage, monster, target);
            HurtTarget(damageInfo, target);
        }
        //拼接
        string battleInfo = BattleInfoManager.Instance.CreateOneAttackInfo(monster, target, damageInfo, invincibleDamage);
        BattleInfoManager.Instance.SendOneMessage(battleInfo);
    }

    private int StealLife(DamageInfo damageInfo, BattleBean attacker, int attackerId)
    {
        // hurt_type and damage are saved here and put back at the end so the caller's attack
        // message still shows the hit; target_id is not put back and stays on the attacker.
        Assets.Scripts.Constants.HurtType tempHurtType = damageInfo.hurt_type;
        int tempDamage = damageInfo.damage;
        damageInfo.hurt_type = Assets.Scripts.Constants.HurtType.Increase;

        // The hit is negative, so it is negated before SkillManager derives the heal from it and
        // the attacker's skill "3" level; callers only get here after CheckIsStealLife found that
        // skill.
        int bigStealValue = SkillManager.Instance.CalculateStealLife(-damageInfo.damage, attacker.skills["3"]);
        int lostHp = attacker.max_hp - attacker.present_hp;
        // The heal is capped at missing HP, and the capped value is returned as invincibleDamage
        // for the message.
        int stealValue = UnityEngine.Mathf.Min(bigStealValue, lostHp);

        damageInfo.damage = stealValue;
        // The heal goes straight onto present_hp without HurtTargetLife, so no clamp or death
        // check runs.
        attacker.present_hp += damageInfo.damage;

        damageInfo.target_id = attackerId;
        TriggerHpEvent(damageInfo, attacker);

        damageInfo.damage = tempDamage;
        damageInfo.hurt_type = tempHurtType;
        return stealValue;
    }

    /// <summary>
    /// 切换攻击者id
    /// </summary>
    /// <param name="battleInfo"></param>
    /// <returns></returns>
    private int SwitchAttackerId(BattleInfoContainer battleInfo)
    {
        // turn counts every slot visited, skipped dead ones included; e.g. id_array {Player,
        // Monster1, Pet} with turn 4 gives index 1, Monster1, and if that one is dead turn 5 gives
        // Pet. id_array must be non-empty, or the modulo throws, and must hold a living unit, or
        // the loop does not end.
        int attackerIndex = 0;//每一轮的攻击者下标
        while (true)
        {
            attackerIndex = battleInfo.turn % battleInfo.id_array.Length;
            attackerIndex = battleInfo.id_array[attackerIndex];
            battleInfo.turn++;

            if (!CheckTargetIsDeadOrNull(attackerIndex, battleInfo))
            {
                break;
            }
        }
        return attackerIndex;
    }

    private void AttackARandomTarget(int attackerId, BattleInfoContainer battleInfo)
    {
        // A stunned unit spends this action recovering instead of attacking; an id that matches no
        // case does nothing.
        switch (attackerId)
        {
            case (int)BattleTarget.Player:
                if (!DizzyBehaviour(battleInfo.battle_player))
                {
                    PlayerAttackBehaviour(battleInfo);
                }
                break;
            case (int)BattleTarget.Mercenary:
                if (!DizzyBehaviour(battleInfo.mercenary))
                {
                    // Mercenaries have no skill "8" path, so they always hit one random living
                    // monster.
                    MercenaryAttackMonster(battleInfo.mercenary, SwitchTargetMonster(battleInfo), battleInfo.damage_info);
                }
                break;
            case (int)BattleTarget.Pet:
                if (!DizzyBehaviour(battleInfo.pet))
                {
                    PetAttackBehaviour(battleInfo);
                }
                break;
            case (int)BattleTarget.Monster1:
                if (!DizzyBehaviour(battleInfo.no1_battle_monster))
                {
                    MonsterAttackRandomTarget(battleInfo.no1_battle_monster, battleInfo);
                }
                break;
            case (int)BattleTarget.Monster2:
                if (!DizzyBehaviour(battleInfo.no2_battle_monster))
                {
                    MonsterAttackRandomTarget(battleInfo.no2_battle_monster, battleInfo);
                }
                break;
            case (int)BattleTarget.Monster3:
                if (!DizzyBehaviour(battleInfo.no3_battle_monster))
                {
                    MonsterAttackRandomTarget(battleInfo.no3_battle_monster, battleInfo);
                }
                break;
        }
    }

    private bool DizzyBehaviour(BattleBean bean)
    {
        // A stun lasts exactly one skipped action: the state is reset to Normal here and a message
        // with the unit's name is sent.
        if (bean.state == BattleState.Dizzy)
        {
            bean.state = BattleState.Normal;
            string dizzyText = "◆" + bean.name + "正在<color=#FF50FF>晕眩</color>中";
            BattleInfoManager.Instance.SendOneMessage(dizzyText);
            return true;
        }
        return false;
    }

    private void MonsterAttackRandomTarget(BattleMonster monster, BattleInfoContainer battleInfo)
    {
        // The target is drawn uniformly from the living player, mercenary and pet; the default
        // branch only runs for an id that matches no case.
        switch (SwitchTargetCharactor(battleInfo))
        {
            case (int)BattleTarget.Player:
                battleInfo.damage_info.target_id = (int)BattleTarget.Player;
                MonsterAttackPlayer(monster, battleInfo);
                break;
            case (int)BattleTarget.Mercenary:
                battleInfo.damage_info.target_id = (int)BattleTarget.Mercenary;
                MonsterAttackMercenaryOrPet(monster, battleInfo.mercenary, battleInfo.damage_info);
                break;
            case (int)BattleTarget.Pet:
                battleInfo.damage_info.target_id = (int)BattleTarget.Pet;
                MonsterAttackMercenaryOrPet(monster, battleInfo.pet, battleInfo.damage_info);
                break;
            default:
                break;
        }
    }

    /// <summary>
    /// 判断选中的目标是否已经死亡或者是空参数，true表示死亡或为空，false表示还活着
    /// </summary>
    /// <param name="id"></param>
    /// <param name="battleInfo"></param>
    /// <returns></returns>
    private bool CheckTargetIsDeadOrNull(int id, BattleInfoContainer battleInfo)
    {
        // The player entry only reads is_dead, while the other slots also count a null unit as
        // dead; an unknown id counts as alive.
        switch (id)
        {
            case (int)BattleTarget.Player:
                return battleInfo.battle_player.is_dead;
            case (int)BattleTarget.Mercenary:
                return battleInfo.IsMercenaryDeadOrNull();
            case (int)BattleTarget.Pet:
                return battleInfo.IsPetDeadOrNull();
            case (int)BattleTarget.Monster1:
                return battleInfo.IsMonster1DeadOrNull();
            case (int)BattleTarget.Monster2:
                return battleInfo.IsMonster2DeadOrNull();
            case (int)BattleTarget.Monster3:
                return battleInfo.IsMonster3DeadOrNull();
            default:
                break;
        }
        return false;
    }

    private BattleMonster SwitchTargetMonster(BattleInfoContainer battleInfo)
    {
        // The three slots are collected in order and one living slot is drawn uniformly, e.g. with
        // two alive each has a 1 in 2 chance. At least one living monster is required, since
        // Random.Range(0, 0) returns 0 and indexing an empty list throws.
        _randomList.Clear();
        if (!battleInfo.IsMonster1DeadOrNull())
        {
            _randomList.Add((int)BattleTarget.Monster1);
        }
        if (!battleInfo.IsMonster2DeadOrNull())
        {
            _randomList.Add((int)BattleTarget.Monster2);
        }
        if (!battleInfo.IsMonster3DeadOrNull())
        {
            _randomList.Add((int)BattleTarget.Monster3);
        }
        int monsterIndex = _randomList[UnityEngine.Random.Range(0, _randomList.Count)];
        // The chosen slot is stored as target_id here, so callers that only get the monster back
        // still report the right target.
        battleInfo.damage_info.target_id = monsterIndex;

        switch (monsterIndex)
        {
            case (int)BattleTarget.Monster1:
                return battleInfo.no1_battle_monster;
            case (int)BattleTarget.Monster2:
                return battleInfo.no2_battle_monster;
            case (int)BattleTarget.Monster3:
                return battleInfo.no3_battle_monster;
            default:
                break;
        }
        return null;
    }

    private int SwitchTargetCharactor(BattleInfoContainer battleInfo)
    {
        // Same draw as SwitchTargetMonster for the friendly side; battle_player must not be null,
        // and at least one friendly unit must be alive.
        _randomList.Clear();
        if (!battleInfo.battle_player.is_dead)
        {
            _randomList.Add((int)BattleTarget.Player);
        }
        if (!battleInfo.IsMercenaryDeadOrNull())
        {
            _randomList.Add((int)BattleTarget.Mercenary);
        }
        if (!battleInfo.IsPetDeadOrNull())
        {
            _randomList.Add((int)BattleTarget.Pet);
        }
        int targetIndex = _randomList[UnityEngine.Random.Range(0, _randomList.Count)];
        // Also written into damage_info.target_id; MonsterAttackRandomTarget then writes the same
        // id again.
        battleInfo.damage_info.target_id = targetIndex;
        return targetIndex;
    }

    public bool CheckIsDizzy(BattleBean attacker)
    {
        // Stun chance is per mille: a roll of 1 to 1000 succeeds when it is at most the value
        // SkillManager derives from the skill "14" level.
        if (attacker.skills.ContainsKey("14"))
        {
            int value = UnityEngine.Random.Range(1, 1001);
            int valueInterval = SkillManager.Instance.CalculateDizzyChance(attacker.skills["14"]);
            if (value <= valueInterval)
            {
                return true;
            }
        }
        return false;
    }

    public bool CheckIsStealLife(BattleBean attacker, BattleBean defencer)
    {
        // All three must hold: the attacker has skill "3", and both the attacker and the defender
        // are below max HP.
        if (attacker.skills.ContainsKey("3") && attacker.present_hp < attacker.max_hp && defencer.present_hp < defencer.max_hp)
        {
            return true;
        }
        return false;
    }

    public void CheckIsCritical(DamageInfo damage, BattleBean attacker, BattleBean defencer)
    {
        // critical is a per-mille chance, e.g. 150 means rolls 1 to 150 of 1000 crit; a crit
        // scales damage by critical_damage percent.
        int value = UnityEngine.Random.Range(1, 1001);
        if (value <= attacker.critical)
        {
            damage.damage = CalculateCriticalDamage(damage.damage, attacker.critical_damage);
            damage.hurt_type = Assets.Scripts.Constants.HurtType.Critical;
        }
        else
        {
            damage.hurt_type = Assets.Scripts.Constants.HurtType.Decrease;
        }
    }

    public bool CheckIsAvoid(DamageInfo damage, BattleBean attacker, BattleBean defencer)
    {
        // Hit chance is attacker.hit minus defencer.avoid per mille: with hit 950 and avoid 100,
        // rolls 1 to 850 hit; a difference of 0 or less always misses and 1000 or more always
        // hits. Returns true on a miss.
        int value = UnityEngine.Random.Range(1, 1001);
        if (value <= attacker.hit - defencer.avoid)
        {
            damage.hurt_type = Assets.Scripts.Constants.HurtType.Decrease;
            return false;
        }
        else
        {
            damage.hurt_type = Assets.Scripts.Constants.HurtType.Avoid;
            return true;
        }
    }

    public bool CheckIsBroken(int skillLevel)
    {
        // Chance per mille is level * 3 / 2 + 50 in integer arithmetic, e.g. level 10 gives 65
        // (6.5%) and level 3 gives 54.
        int interval = skillLevel * 3 / 2 + 50;
        int value = UnityEngine.Random.Range(1, 1001);
        if (value <= interval)
        {
            return true;
        }
        return false;
    }

    public int DamageFloat(int damage)
    {
        // Returns a value from 90% of damage, truncated, up to damage minus 1, since the integer
        // Random.Range excludes its upper bound; e.g. 70 gives 63 to 69. For 1 the range is 0 to
        // 0, so the result is 0.
        int minLimit = (int)(damage * 0.9f);
        return UnityEngine.Random.Range(minLimit, damage);
    }

    public int CalculateCriticalDamage(int damage, int criticalDamage)
    {
        // The percent multiplier is applied to the negative damage and Mathf.Ceil rounds toward
        // zero; e.g. -71 at 150 gives -106.5, then -106.
        return (int)Mathf.Ceil((damage * criticalDamage / 100f));
    }

    private int CalculateBaseDamage(int attack, int armor, int defence)
    {
        // Armor acts as a percent divisor, then flat defence is subtracted with a floor of 1
        // before DamageFloat; e.g. attack 200, armor 100 and defence 30 give 200 / 2 = 100, then
        // 70, then 63 to 69, returned as -63 to -69.
        float multiplier = 0.01f * armor;
        int positiveDamage = (int)(attack / (1 + multiplier));
        positiveDamage = Mathf.Max(1, positiveDamage - defence);
        positiveDamage = DamageFloat(positiveDamage);
        return -positiveDamage;
    }

    private int CalculateDamageIncreaseAndDecrease(int damage, BattleBean attacker, BattleBean defencer)
    {
        // Scales by the net of attacker.increase_damage and defencer.decrease_damage per mille,
        // with the cast truncating toward zero; e.g. -100 with 200 and 50 gives -100 + (-15) =
        // -115.
        return damage + (int)(damage * (attacker.increase_damage - defencer.decrease_damage) / 1000f);
    }

    private void HurtTargetLife(DamageInfo damageInfo, BattleBean target)
    {
        // damage is negative for a hit; the result is clamped to 0..max_hp, and reaching 0 sets
        // is_dead.
        target.present_hp += damageInfo.damage;
        target.present_hp = Mathf.Clamp(target.present_hp, 0, target.max_hp);
        if (target.present_hp == 0)
        {
            target.is_dead = true;
        }

        TriggerHpEvent(damageInfo, target);
    }

    private void HurtTarget(DamageInfo damageInfo, BattleBean target)
    {
        // Shield soaks the hit first; e.g. shield 30 and damage -50 give a shield event with -30,
        // then HP takes -20. A hit of exactly -30 takes the else branch and leaves shield 0 with
        // HP untouched.
        if (target.present_shield > 0)
        {
            int shieldValue = damageInfo.damage + target.present_shield;

            if (shieldValue < 0)
            {
                // The original hit is kept so damage_info.damage can be put back to it after the
                // two partial events.
                int damage = damageInfo.damage;
                damageInfo.damage = -target.present_shield;
                target.present_shield = 0;
                TriggerShieldEvent(damageInfo, target);

                damageInfo.damage = shieldValue;
                HurtTargetLife(damageInfo, target);

                damageInfo.damage = damage;
            }
            else
            {
                target.present_shield += damageInfo.damage;
                TriggerShieldEvent(damageInfo, target);
            }
        }
        else
        {
            // No shield left, so the whole hit goes to HP.
            HurtTargetLife(damageInfo, target);
        }
    }

    private void HurtPlayer(BattleInfoContainer battleInfo)
    {
        DamageInfo damageInfo = battleInfo.damage_info;
        BattlePlayer player = battleInfo.battle_player;
        if (player.present_shield > 0)
        {
            int shieldValue = damageInfo.damage + player.present_shield;

            // Unlike HurtTarget, an exact break (shieldValue 0) also counts, and the overflow to
            // HP is one point larger: shield 30 with damage -50 costs 21 HP, and damage -30 costs
            // 1 HP.
            if (shieldValue <= 0)
            {
                int damage = damageInfo.damage;
                damageInfo.damage = -player.present_shield;
                player.present_shield = 0;
                TriggerShieldEvent(damageInfo, player);

                damageInfo.damage = shieldValue - 1;
                HurtTargetLife(damageInfo, player);
                damageInfo.damage = damage;

                // Special skill 1 answers a shield break with a hit on every living monster; it
                // overwrites damage_info.damage and target_id, which still hold the last monster's
                // values when MonsterAttackPlayer builds its message.
                if (player.special_skills.Contains(1))
                {
                    damageInfo.damage = -SpecialSkillManager.Instance.CalculateBombAndBeeDamage(player);

                    if (!battleInfo.IsMonster1DeadOrNull())
                    {
                        damageInfo.target_id = (int)BattleTarget.Monster1;
                        HurtTarget(damageInfo, battleInfo.no1_battle_monster);
                    }
                    if (!battleInfo.IsMonster2DeadOrNull())
                    {
                        damageInfo.target_id = (int)BattleTarget.Monster2;
                        HurtTarget(damageInfo, battleInfo.no2_battle_monster);
                    }
                    if (!battleInfo.IsMonster3DeadOrNull())
                    {
                        damageInfo.target_id = (int)BattleTarget.Monster3;
                        HurtTarget(damageInfo, battleInfo.no3_battle_monster);
                    }
                }
            }
            else
            {
                // The shield survives or is brought exactly to 0; HP is untouched.
                player.present_shield += damageInfo.damage;
                TriggerShieldEvent(damageInfo, player);
            }

        }
        else
        {
            HurtTargetLife(damageInfo, player);
        }
    }

    private void TargetAvoidAttack(DamageInfo damageInfo, BattleBean target)
    {
        // A miss changes no values; the event still fires on the shield if any is left, otherwise
        // on HP, so listeners learn of the Avoid result.
        damageInfo.hurt_type = Assets.Scripts.Constants.HurtType.Avoid;
        if (target.present_shield > 0)
        {
            TriggerShieldEvent(damageInfo, target);
        }
        else
        {
            TriggerHpEvent(damageInfo, target);
        }
    }

    private void TriggerShieldEvent(DamageInfo damageInfo, BattleBean target)
    {
        // Both a subscriber and IsTrigger are required; progress is 0 when max_shield is 0 rather
        // than a division by zero.
        if (OnShieldChanged != null)
        {
            if (_isTrigger)
            {
                string shieldContent = BattleInfoManager.Instance.CreateOneProgressText(target.present_shield, target.max_shield);
                float progress = target.max_shield == 0 ? 0 : (float)target.present_shield / (float)target.max_shield;
                OnShieldChanged(shieldContent, progress, damageInfo);
            }
        }
    }

    private void TriggerHpEvent(DamageInfo damageInfo, BattleBean target)
    {
        if (OnHpChanged != null)
        {
            if (_isTrigger)
            {
                string hpContent = BattleInfoManager.Instance.CreateOneProgressText(target.present_hp, target.max_hp);
                // There is no zero check here, so the HP bar relies on max_hp being non-zero.
                float progress = (float)target.present_hp / (float)target.max_hp;
                OnHpChanged(hpContent, progress, damageInfo);
            }
        }
    }
}
