/*
 * Builds and maintains a player's pets. It rolls new pets, adds them to the bag, raises and
 * removes pet skills, renames and rebirths pets, and turns the pet currently out in battle into a
 * BattleBean stored back on PlayerData. Learning or forgetting a skill, and renaming the out pet,
 * each call CalculateCookedBattlePet before raising their event, so listeners see recomputed
 * stats. CalcPetProperties works in a fixed order: base stats, star-limited skills, rename bonus,
 * totals, attack and defences, then percentage boosts. The cost and limit getters are plain
 * formulas.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.Scripts.Constants;
using UnityEngine;

public class PetManager
{

    #region 单例类实现

    /// <summary>
    /// Backing field for the lazily created instance; Instance creates it on first read and returns
    /// that same object on every later read.
    /// </summary>
    private static PetManager _petManager;

    /// <summary>
    /// 宠物单例实现
    /// </summary>
    public static PetManager Instance
    {
        get
        {
            if (_petManager == null)
            {
                _petManager = new PetManager();
            }
            return _petManager;
        }
    }

    #endregion

    #region 变量

    /// <summary>
    /// 宠物学会技能
    /// </summary>
    public delegate void PetStudySkillDele(string id, PlayerData playerData);
    /// <summary>
    /// 遗忘技能
    /// </summary>
    public delegate void PetRemoveSkillDele(string id, PlayerData playerData);
    /// <summary>
    /// 获得宠物事件
    /// </summary>
    public delegate void GetPetDele(PlayerData playerData);
    /// <summary>
    /// 宠物改名事件
    /// </summary>
    public delegate void PetRenameDele(string name);

    /// <summary>
    /// 宠物学习技能事件
    /// </summary>
    public event PetStudySkillDele OnPetStudySkill;
    /// <summary>
    /// 宠物遗忘技能事件
    /// </summary>
    public event PetRemoveSkillDele OnPetSkillRemoved;
    /// <summary>
    /// 宠物获得事件
    /// </summary>
    public event GetPetDele OnGetPet;
    /// <summary>
    /// 宠物改名事件
    /// </summary>
    public event PetRenameDele OnPetRename;

    #endregion

    #region 技能与宠物相关

    /// <summary>
    /// 计算出战的宠物，更新CookedBattlePet
    /// </summary>
    public void CalculateCookedBattlePet(PlayerData playerData)
    {
        // out_pet holds an index into GetPets(); -1 means no pet is out, which clears the cooked
        // battle pet.
        if (playerData.out_pet == -1)
        {
            playerData.SetPetCooked(null);
        }
        else
        {
            PetData petData = null;
            // Any exception while reading the pet, such as an index past the end of the bag,
            // resets out_pet to -1 and clears the cooked pet instead of propagating.
            try
            {
                petData = playerData.GetPets()[playerData.out_pet].GetPetData();
            }
            catch
            {
                playerData.out_pet = -1;
                playerData.SetPetCooked(null);
                return;
            }
            // Skill levels come from the player's pet skill dictionary, while pet_id_order decides
            // which of those skills count; see CalcPetProperties.
            CalcPetPropertyBean cppb = Instance.CalcPetProperties(playerData.GetPetSkills(),
                playerData.pet_id_order, petData);

            BattleBean bb = new BattleBean();
            bb.level = cppb.level;
            // The name is wrapped in a rich-text color tag so it renders colored wherever the
            // battle name is shown.
            bb.name = "<color=#d200d2>" + petData.name + "</color>";
            bb.attack = cppb.attack;
            bb.armor = cppb.armor;
            bb.defence = cppb.defence;
            bb.max_hp = cppb.max_hp;
            bb.max_shield = cppb.max_shield;
            bb.hit = cppb.hit;
            bb.avoid = cppb.avoid;
            bb.critical = cppb.critical;
            bb.critical_damage = cppb.critical_damage;
            bb.ignore_attack = cppb.ignore_attack;
            bb.ignore_armor = cppb.ignore_armor;
            // Holds only the skills that fit within the pet's star-based slot count, not every
            // learned skill.
            bb.skills = cppb.skills;
            playerData.SetPetCooked(bb);
        }
    }

    /// <summary>
    /// 计算宠物属性
    /// </summary>
    /// <param name="skills">学会的技能</param>
    /// <param name="idOrder">技能Id顺序</param>
    /// <param name="petData">宠物具体数据</param>
    public CalcPetPropertyBean CalcPetProperties(Dictionary<string, int> skills, string[] idOrder,
        PetData petData)
    {
        CalcPetPropertyBean cppb = new CalcPetPropertyBean();
        cppb.skills = new Dictionary<string, int>();
        //算三围
        cppb.base_power = petData.power * PetPropertyCalcFunc(petData.level);
        cppb.base_agile = petData.agile * PetPropertyCalcFunc(petData.level);
        cppb.base_magic = petData.magic * PetPropertyCalcFunc(petData.level);
        //技能添加
        CopyActiveSkillsToPet(skills, cppb.skills, idOrder, GetPetSkillNumberByStar(petData.star));
        // SkillManager receives the copied skills and the bean before totals are computed, so any
        // extra or percent values it writes are picked up by the later steps.
        SkillManager.Instance.CalculateSkillExtraPropertyAddition(cppb.skills, cppb);
        //改名添加
        CalculateRenameAddition(petData, cppb);
        //更新三围
        cppb.total_power = cppb.base_power + cppb.extra_power;
        cppb.total_agile = cppb.base_agile + cppb.extra_agile;
        cppb.total_magic = cppb.base_magic + cppb.extra_magic;
        //算AD
        CalculatePlayerADByAP(petData.type, cppb);
        //算百分比属性加成
        CalculatePercentAddition(cppb);
        //宠物属性额外增加
        cppb.hit += 1000;
        cppb.critical_damage += 100;

        return cppb;
    }

    /// <summary>
    /// 宠物属性计算函数
    /// </summary>
    public int PetPropertyCalcFunc(int lv)
    {
        // Adds up a per-level gain in which level i contributes 1 + i/20 (integer division): lv 19
        // gives 19, lv 20 gives 20, lv 45 gives 3*2*10 + 5*3 = 75.
        return (1 + lv / 20) * (lv / 20) * 10 + lv % 20 * (1 + lv / 20);
    }

    /// <summary>
    /// 学习宠物技能
    /// </summary>
    public void PetStudySkill(PlayerData playerData, string skillId)
    {
        Dictionary<string, int> skills = playerData.GetPetSkills();
        // A known skill rises one level until Constant.MAX_SKILL_LEVEL; at the cap nothing changes
        // and no event fires.
        if (skills.ContainsKey(skillId))
        {
            if (skills[skillId] < Constant.MAX_SKILL_LEVEL)
            {
                skills[skillId]++;
                Instance.CalculateCookedBattlePet(playerData);

                if (OnPetStudySkill != null)
                {
                    OnPetStudySkill(skillId, playerData);
                }
            }
        }
        else if (skills.Count < 6)
        {
            skills.Add(skillId, 1);
            // The new skill takes the first empty slot in pet_id_order, and that position decides
            // whether it falls within the star-based limit.
            int index = GetIndexOfNewSkill(playerData.pet_id_order);
            playerData.pet_id_order[index] = skillId;
            Instance.CalculateCookedBattlePet(playerData);

            if (OnPetStudySkill != null)
            {
                OnPetStudySkill(skillId, playerData);
            }
        }
    }

    /// <summary>
    /// Returns the index of the first empty entry, or 0 when every slot is filled.
    /// </summary>
    private int GetIndexOfNewSkill(string[] idOrder)
    {
        for (int i = 0; i < idOrder.Length; i++)
        {
            if (idOrder[i] == String.Empty)
            {
                return i;
            }
        }
        return 0;
    }

    /// <summary>
    /// 遗忘宠物技能
    /// </summary>
    public void RemovePetSkill(PlayerData playerData, string skillId)
    {
        Dictionary<string, int> skills = playerData.GetPetSkills();
        // The list copy serves only for IndexOf; the write goes to the array itself.
        List<string> orderList = playerData.pet_id_order.ToList();

        skills.Remove(skillId);
        int index = orderList.IndexOf(skillId);
        // Clearing the slot lets GetIndexOfNewSkill reuse it later, while the other skills keep
        // their positions.
        playerData.pet_id_order[index] = string.Empty;

        Instance.CalculateCookedBattlePet(playerData);

        if (OnPetSkillRemoved != null)
        {
            OnPetSkillRemoved(skillId, playerData);
        }
    }

    /// <summary>
    /// 检查玩家是否有能力学习该技能
    /// </summary>
    public bool CheckPetSkillIsCanStudy(PlayerData playerData, string skillId)
    {
        // Pet skills can only be studied from player level 30.
        if (playerData.GetPlayerInfo().level < 30)
        {
            return false;
        }
        Dictionary<string, int> skills = playerData.GetPetSkills();
        if (skills.ContainsKey(skillId))
        {
            // A known skill can rise while its level is below twice the player level; at player
            // level 40, a skill at 79 passes and one at 80 fails. Constant.MAX_SKILL_LEVEL is not
            // consulted here, because PetStudySkill applies that cap itself.
            if (skills[skillId] < playerData.GetPlayerInfo().level * 2)
            {
                return true;
            }
        }
        else if (skills.Count < 6)
        {
            return true;
        }
        return false;
    }

    //获得一只宠物
    public void GetOnePet(PlayerData playerData, PetDataContainer petData)
    {
        List<PetDataContainer> bag = playerData.GetPets();
        // When the bag already holds Constant.LIMIT_PET_NUMBER pets, the new pet is dropped and
        // OnGetPet is not raised.
        if (bag.Count < Constant.LIMIT_PET_NUMBER)
        {
            bag.Add(petData);
            if (OnGetPet != null)
            {
                OnGetPet(playerData);
            }
        }
    }

    /// <summary>
    /// 宠物改名
    /// </summary>
    public void PetRename(PlayerData playerData, int index, string name)
    {
        PetData petData = playerData.GetPets()[index].GetPetData();
        petData.name = name;
        // The name is always stored, but only the pet out in battle is recomputed, because only
        // the cooked battle pet reflects the rename bonus; OnPetRename fires only in that case.
        if (index == playerData.out_pet)
        {
            CalculateCookedBattlePet(playerData);
            if (OnPetRename != null)
            {
                OnPetRename(name);
            }
        }
    }

    #endregion

    #region 宠物培养

    /// <summary>
    /// 获取宠物上限等级
    /// </summary>
    public int GetPetMaxLevel(int playerLevel, int playerRebirth)
    {
        // For example, player level 60 with 2 rebirths allows pet level 70.
        return playerLevel + playerRebirth * 5;
    }

    /// <summary>
    /// 获取宠物改名费用
    /// </summary>
    public int GetRenameRequireDiamond()
    {
        return 50;
    }

    //获得宠物转生等级要求
    public int GetRebirthReqireLevel()
    {
        return 10;
    }

    //获得宠物升级花费的材料
    public int GetPetLevelUpRequireMat(int petLevel)
    {
        // For example, a level 20 pet needs 30 materials, and GetPetLevelUpRequireCoin asks 20,000
        // coin for the same level.
        return petLevel + 10;
    }

    //获得宠物升级要求的金钱
    public int GetPetLevelUpRequireCoin(int petLevel)
    {
        return petLevel*1000;
    }


    //获得宠物转生要求的材料
    public int GetPetRebirthRequireMat()
    {
        return 200;
    }
    //获得宠物转生要求的金币
    public int GetPetRebirthRequireCoin()
    {
        return 25000;
    }


    //检查当前宠物是否可以进行转生
    public bool CheckIsCanRebirth(PetData pet)
    {
        // All three growth values must be above 2 so that Rebirth takes 1 or 2 points from each
        // one without dropping any below 2.
        return pet.power > 2 && pet.agile > 2 && pet.magic > 2;
    }

    //将指定宠物进行转生
    public void Rebirth(PetData pet)
    {
        // Each abandon value is how far a stat falls while staying at least 2: a value of 10 gives
        // 2, a value of 3 gives 1.
        int abandonPower = pet.power - Math.Max(pet.power - 2, 2);
        int abandonAgile = pet.agile - Math.Max(pet.agile - 2, 2);
        int abandonMagic = pet.magic - Math.Max(pet.magic - 2, 2);

        // The type's main stat gains what the other two lose, and its own abandon value is unused,
        // so the three-stat sum is unchanged; for example, a Power pet with 30/10/3 becomes
        // 33/8/2.
        switch (pet.type)
        {
            case PetType.Power:
                pet.power += (abandonAgile + abandonMagic);
                pet.agile -= abandonAgile;
                pet.magic -= abandonMagic;
                break;
            case PetType.Agile:
                pet.power -= abandonPower;
                pet.agile += (abandonPower + abandonMagic);
                pet.magic -= abandonMagic;
                break;
            case PetType.Magic:
                pet.power -= abandonPower;
                pet.agile -= abandonAgile;
                pet.magic += (abandonPower + abandonAgile);
                break;
        }
    }


    #endregion

    #region 宠物属性计算扩展函数

    /// <summary>
    /// 将玩家激活技能添加到宠物技能上
    /// </summary>
    private void CopyActiveSkillsToPet(Dictionary<string, int> src,
        Dictionary<string, int> dest, string[] idOrder, int max)
    {
        // idOrder needs at least max entries, and each non-empty entry must be a key of src; a
        // repeated id would make Dictionary.Add throw.
        for (int i = 0; i < max; i++)
        {
            string key = idOrder[i];
            if (idOrder[i] != String.Empty)
            {
                dest.Add(key,src[key]);      
            }
        }
    }

    //根据宠物星级来获得可装备技能个数
    private int GetPetSkillNumberByStar(int star)
    {
        // Star 1 gives 1 slot, then one more slot per two stars up to 6 at star 10; stars outside
        // 1–10 give 0 slots, so such a pet uses no skills.
        switch (star)
        {
            case 1: return 1;
            case 2:
            case 3: return 2;
            case 4:
            case 5: return 3;
            case 6:
            case 7: return 4;
            case 8:
            case 9: return 5;
            case 10: return 6;
        }
        return 0;
    }

    //随机生成宠物
    public PetData RollOnePet(int minStar, int maxStar)
    {
        PetData pet = new PetData();
        // CalculateRenameAddition compares against this default name, so a fresh pet gets no
        // rename bonus until it is renamed.
        pet.name = "宠物";
        pet.level = 1;
        // Unity's integer Random.Range excludes its upper bound, so the +1 makes maxStar
        // reachable.
        pet.star = UnityEngine.Random.Range(minStar,maxStar + 1);
        pet.type = RollOneType();
        RollPetGroth(pet);
        return pet;
    }

    //随机生成一种宠物类型
    private PetType RollOneType()
    {
        // Yields 0, 1 or 2, one value per pet type.
        int rand = UnityEngine.Random.Range(0,3);
        switch (rand)
        {
            case 0: return PetType.Power;
            case 1: return PetType.Agile;
            case 2: return PetType.Magic;
        }
        return PetType.Magic;
    }

    //随机生成宠物成长率
    private void RollPetGroth(PetData pet)
    {
        // The growth budget is 15 to 20 per star, both ends inclusive; star 5 gives 75 to 100.
        int total = UnityEngine.Random.Range(pet.star * 15,pet.star * 20 + 1);
        switch (pet.type)
        {
            case PetType.Power:
                // The main stat takes from 5/12 up to just under 2/3 of the budget, the second
                // stat 2 up to half the rest, and the third 2 up to all that remains. With total
                // 90: main 37–59; after taking 50, second 2–20; after taking 10, third 2–30. The
                // three values need not sum to the total.
                pet.power = UnityEngine.Random.Range(total * 5 / 12, total * 2 / 3);
                total -= pet.power;
                pet.agile = UnityEngine.Random.Range(2, total / 2 + 1);
                total -= pet.agile;
                pet.magic = UnityEngine.Random.Range(2, total + 1);
                break;
            case PetType.Agile:
                pet.agile = UnityEngine.Random.Range(total*5/12,total * 2/3);
                total -= pet.agile;
                pet.power = UnityEngine.Random.Range(2,total / 2 + 1);
                total -= pet.power;
                pet.magic = UnityEngine.Random.Range(2,total + 1);
                break;
            case PetType.Magic:
                pet.magic = UnityEngine.Random.Range(total*5/12,total*2/3);
                total -= pet.magic;
                pet.agile = UnityEngine.Random.Range(2,total/2 + 1);
                total -= pet.agile;
                pet.power = UnityEngine.Random.Range(2,total + 1);
                break;
        }
    }

    //根据宠物属性计算出宠物BattleBean
    private void CalculatePlayerADByAP(PetType type, CalcPetPropertyBean cppb)
    {
        // Every type gets 5 HP per power, 1 armor per agility and 3 shield per magic, but attack
        // comes only from the type's own stat; a Magic pet with total magic 400 gains 1200 shield
        // and 400 attack.
        cppb.max_hp += cppb.total_power * 5;
        cppb.armor += cppb.total_agile;
        cppb.max_shield += cppb.total_magic * 3;
        switch (type)
        {
            case PetType.Power:
                cppb.attack += cppb.total_power;
                break;
            case PetType.Agile:
                cppb.attack += cppb.total_agile;
                break;
            case PetType.Magic:
                cppb.attack += cppb.total_magic;
                break;
        }
    }

    //算百分比加成
    private void CalculatePercentAddition(CalcPetPropertyBean cppb)
    {
        // Percent fields are fractions and each result is truncated; max_hp 1000 with 0.15 becomes
        // 1150.
        cppb.max_hp += (int) (cppb.max_hp*cppb.percent_life_add);
        cppb.armor += (int)(cppb.armor * cppb.percent_armor_add);
        cppb.max_shield += (int)(cppb.max_shield* cppb.percent_shield_add);
    }

    //计算宠物改名带来的属性加成
    private void CalculateRenameAddition(PetData pet, CalcPetPropertyBean cppb)
    {
        // Any name other than the default adds a truncated 5% of the type's base stat to its extra
        // stat; base power 2250 gives extra 112.
        if (pet.name != "宠物")
        {
            switch (pet.type)
            {
                case PetType.Power:
                    cppb.extra_power += (int) (cppb.base_power*0.05f);
                    break;
                case PetType.Agile:
                    cppb.extra_agile += (int)(cppb.base_agile * 0.05f);
                    break;
                case PetType.Magic:
                    cppb.extra_magic += (int)(cppb.base_magic * 0.05f);
                    break;
            }
        }
    }

    #endregion
}
