/*
 * Maintains a player's three base stats (power, agile, magic) and derives the full cooked stat
 * sheet from them. Occupation decides the starting values and the growth per level. The buy and
 * exchange operations add points up to a cap from PlayerInfoManager, or move points while keeping
 * each stat above a floor of two per level. ReCalculatePlayerCookedProperties runs a fixed
 * sequence of steps over a fresh CalcPlayerPorpertyBean: talents, equipment, skills, special
 * skills, mercenary, totals, derived stats, wings, percentages, flat special-skill values,
 * main-stat attack and VIP. It then copies the bean into the cooked properties and raises
 * OnPlayerPropertiesChanged.
 */
using Assets.Scripts.Constants;
using System;
using System.Collections.Generic;

class PlayerPropertiesManager
{
    #region delegate
    public delegate void PlayerPropertiesChangeDele(PlayerData playerData);
    /// <summary>
    /// Raised at the end of each recalculation, after the cooked properties have been overwritten,
    /// with the same player data that was passed in.
    /// </summary>
    public event PlayerPropertiesChangeDele OnPlayerPropertiesChanged;

    public delegate void SkillLevelChangeDele(string id, int level, int add);
    /// <summary>
    /// Raised by UpgradeAllSkillLevel once per skill, with the skill id, its level before the raise
    /// and the amount added.
    /// </summary>
    public event SkillLevelChangeDele OnSkillLevelChanged;
    #endregion

    #region singleton
    private static PlayerPropertiesManager _playerPropertiesManager;//单例
    #endregion

    #region public method
    /// <summary>
    /// 单例属性
    /// </summary>
    public static PlayerPropertiesManager Instance
    {
        get
        {
            if (_playerPropertiesManager == null)
            {
                _playerPropertiesManager = new PlayerPropertiesManager();
            }
            return _playerPropertiesManager;
        }
    }

    /// <summary>
    /// 通过玩家选中的职业为玩家的基础人物属性进行初始化赋值
    /// </summary>
    /// <param name="playerData">玩家数据</param>
    /// <param name="occupationId">职业Id</param>
    public void InitPlayerBaseProperteisByOccupationId(PlayerData playerData, int occupationId)
    {
        BasePlayerProperties bpp = playerData.GetBaseProperties();
        // Each occupation starts with 70 points in total. An id that matches no case leaves the
        // existing base stats untouched.
        switch (occupationId)
        {
            case (int)PlayerPropertiesConstants.Occupation.WARRIOR://战士，力量35，敏捷20，智力15
                {
                    bpp.base_power = 35;
                    bpp.base_agile = 20;
                    bpp.base_magic = 15;
                    break;
                }
            case (int)PlayerPropertiesConstants.Occupation.HUNTER://猎人20，30，20
                {
                    bpp.base_power = 20;
                    bpp.base_agile = 30;
                    bpp.base_magic = 20;
                    break;
                }
            case (int)PlayerPropertiesConstants.Occupation.MAGICIAN://魔法师15，20，35
                {
                    bpp.base_power = 15;
                    bpp.base_agile = 20;
                    bpp.base_magic = 35;
                    break;
                }
        }
    }

    /// <summary>
    /// Growth per level is 8 points: 4 go to the occupation's main stat and 2 to each of the
    /// others. For example, a warrior at 35/20/15 becomes 39/22/17. Cooked stats are recalculated
    /// even when the occupation id matches no case.
    /// </summary>
    public void UpdatePlayerPropertiesWhenLevelUp(PlayerData playerData)
    {
        switch (playerData.GetPlayerInfo().occupatin_id)
        {
            case (int)PlayerPropertiesConstants.Occupation.WARRIOR:
                {
                    playerData.GetBaseProperties().base_power += 4;
                    playerData.GetBaseProperties().base_agile += 2;
                    playerData.GetBaseProperties().base_magic += 2;
                    break;
                }
            case (int)PlayerPropertiesConstants.Occupation.HUNTER:
                {
                    playerData.GetBaseProperties().base_power += 2;
                    playerData.GetBaseProperties().base_agile += 4;
                    playerData.GetBaseProperties().base_magic += 2;
                    break;
                }
            case (int)PlayerPropertiesConstants.Occupation.MAGICIAN:
                {
                    playerData.GetBaseProperties().base_power += 2;
                    playerData.GetBaseProperties().base_agile += 2;
                    playerData.GetBaseProperties().base_magic += 4;
                    break;
                }
        }
        ReCalculatePlayerCookedProperties(playerData);
    }
    #endregion

    #region Buy or Exchange Method
    public int GetBuyBookMatCost()
    {
        // Flat price that does not depend on level.
        return 150;
    }
    public int GetBuyPropertyCostCoin(int level)
    {
        // Integer division raises the price every 10 levels. Levels 0 to 9 pay 3500, and level 25
        // pays 3500 * (2 + 1) = 10500.
        return 3500 * (level / 10 + 1);
    }
    public int GetBuyPropertyCoseExp(int level)
    {
        // Uses the same ten-level step as the coin price. For example, level 25 pays 3000 * 3 =
        // 9000.
        return 3000 * (level / 10 + 1);
    }
    public int GetBuySinglePropertyCostExp(int level)
    {
        // Costs half the experience of the all-stats purchase at the same level. For example,
        // level 25 pays 1500 * 3 = 4500.
        return 1500 * (level / 10 + 1);
    }
    public int GetBuySinglePropertyCostMat(int level)
    {
        // The level parameter is ignored, and the material cost is fixed.
        return 75;
    }

    /// <summary>
    /// 获取兑换属性所需金币数量
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GetExchangePropertyCostCoin(int level)
    {
        // The level parameter is ignored, and the coin cost is fixed.
        return 12500;
    }

    /// <summary>
    /// 获取兑换属性所需材料数量
    /// </summary>
    /// <param name="level"></param>
    /// <returns></returns>
    public int GetExchangePropertyCostMat(int level)
    {
        return 100;
    }

    /// <summary>
    /// 计算玩家目前属性点总和
    /// </summary>
    /// <param name="playerData"></param>
    /// <returns></returns>
    public int CalculatePresentTotalProperty(PlayerData playerData)
    {
        BasePlayerProperties bpp = playerData.GetBaseProperties();
        // Sums the base stats only. Equipment, talent and other extra points are not counted
        // against the cap.
        int total = bpp.base_power + bpp.base_agile + bpp.base_magic;
        return total;
    }

    /// <summary>
    /// 检查是否能进行一键加点
    /// </summary>
    /// <param name="playerData"></param>
    /// <returns></returns>
    public bool CheckIsCanBuyAllProerpty(PlayerData playerData)
    {
        int total = CalculatePresentTotalProperty(playerData);
        PlayerInfo info = playerData.GetPlayerInfo();
        // The comparison is strictly below the limit, so a total equal to the limit already counts
        // as full.
        if (total < PlayerInfoManager.Instance.GetCharactorBasePropertyLimit(info.level, info.star, info.rebirth))
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// 检查是否能进行单体属性兑换
    /// </summary>
    /// <param name="playerData"></param>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool CheckIsCanExchange(PlayerData playerData, Assets.Scripts.Constants.PropertyGift type)
    {
        BasePlayerProperties bpp = playerData.GetBaseProperties();
        switch (type)
        {
            case Assets.Scripts.Constants.PropertyGift.P2A:
            case Assets.Scripts.Constants.PropertyGift.P2M:
                {
                    // A stat can only give points while it is above twice the player level. For
                    // example, at level 10 a power of 23 leaves 3 above the floor of 20, so this
                    // returns true; a power of exactly 20 returns false.
                    return (bpp.base_power - playerData.GetPlayerInfo().level * 2) > 0;
                }
            case Assets.Scripts.Constants.PropertyGift.A2P:
            case Assets.Scripts.Constants.PropertyGift.A2M:
                {
                    return (bpp.base_agile - playerData.GetPlayerInfo().level * 2) > 0;
                }
            case Assets.Scripts.Constants.PropertyGift.M2P:
            case Assets.Scripts.Constants.PropertyGift.M2A:
                {
                    return (bpp.base_magic - playerData.GetPlayerInfo().level * 2) > 0;
                }
            default:
                {
                    // The plain Power, Agile and Magic gift types are not exchanges and fall here.
                    return false;
                }
        }
    }

    /// <summary>
    /// 一键加点
    /// </summary>
    /// <param name="playerData"></param>
    public void BuyAllProperty(PlayerData playerData)
    {
        PlayerInfo info = playerData.GetPlayerInfo();
        BasePlayerProperties bpp = playerData.GetBaseProperties();
        // Room left under the cap, computed from the same limit that CheckIsCanBuyAllProerpty
        // compares against.
        int totalLeft = PlayerInfoManager.Instance.GetCharactorBasePropertyLimit(info.level, info.star, info.rebirth)
            - bpp.base_power - bpp.base_agile - bpp.base_magic;
        // Fills power, then agile, then magic, at up to 5 each. For example, with 8 points of
        // room, power gets 5, then 3 remain, agile gets 3, and magic gets 0.
        bpp.base_power += Math.Min(5, totalLeft);
        totalLeft = Math.Max(0, totalLeft - 5);
        bpp.base_agile += Math.Min(5, totalLeft);
        totalLeft = Math.Max(0, totalLeft - 5);
        bpp.base_magic += Math.Min(5, totalLeft);
    }

    /// <summary>
    /// 单体加点
    /// </summary>
    /// <param name="playerData"></param>
    /// <param name="type"></param>
    public void BuySingleProperty(PlayerData playerData, Assets.Scripts.Constants.PropertyGift type)
    {
        PlayerInfo info = playerData.GetPlayerInfo();
        BasePlayerProperties bpp = playerData.GetBaseProperties();
        // Computes the same room under the cap as BuyAllProperty, but the whole grant of up to 5
        // goes to the one chosen stat.
        int totalLeft = PlayerInfoManager.Instance.GetCharactorBasePropertyLimit(info.level, info.star, info.rebirth)
            - bpp.base_power - bpp.base_agile - bpp.base_magic;
        // Exchange gift types match no case here and change nothing.
        switch (type)
        {
            case Assets.Scripts.Constants.PropertyGift.Power:
                {
                    bpp.base_power += Math.Min(5, totalLeft);
                    break;
                }
            case Assets.Scripts.Constants.PropertyGift.Agile:
                {
                    bpp.base_agile += Math.Min(5, totalLeft);
                    break;
                }
            case Assets.Scripts.Constants.PropertyGift.Magic:
                {
                    bpp.base_magic += Math.Min(5, totalLeft);
                    break;
                }
        }
    }

    /// <summary>
    /// 兑换属性
    /// </summary>
    /// <param name="playerData"></param>
    /// <param name="type"></param>
    public void ExchangeProperty(PlayerData playerData, Assets.Scripts.Constants.PropertyGift type)
    {
        // Each exchange type goes to one private helper. The plain stat types match no case and do
        // nothing.
        switch (type)
        {
            case Assets.Scripts.Constants.PropertyGift.P2A:
                {
                    Exchange5PowerToAgile(playerData);
                    break;
                }
            case Assets.Scripts.Constants.PropertyGift.P2M:
                {
                    Exchange5PowerToMagic(playerData);
                    break;
                }
            case Assets.Scripts.Constants.PropertyGift.A2P:
                {
                    Exchange5AgileToPower(playerData);
                    break;
                }
            case Assets.Scripts.Constants.PropertyGift.A2M:
                {
                    Exchange5AgileToMagic(playerData);
                    break;
                }
            case Assets.Scripts.Constants.PropertyGift.M2P:
                {
                    Exchange5MagicToPower(playerData);
                    break;
                }
            case Assets.Scripts.Constants.PropertyGift.M2A:
                {
                    Exchange5MagicToAgile(playerData);
                    break;
                }
        }
    }
    #endregion

    #region Small Method
    /// <summary>
    /// 通过Addition的id获得属性名称
    /// </summary>
    /// <param name="id"></param>
    /// <returns></returns>
    public string GetPropertyName(int id)
    {
        // Only these four detail types have a display name. Every other id, including power, agile
        // and magic, falls through to the null return.
        switch (id)
        {
            case (int)PlayerPropertiesConstants.DetailPropertyType.LIFE:
                {
                    return "生命";
                }
            case (int)PlayerPropertiesConstants.DetailPropertyType.ARMOR:
                {
                    return "护甲";
                }
            case (int)PlayerPropertiesConstants.DetailPropertyType.SHIELD:
                {
                    return "护盾";
                }
            case (int)PlayerPropertiesConstants.DetailPropertyType.ATTACK:
                {
                    return "攻击";
                }
        }
        return null;
    }
    #endregion

    #region big method

    /// <summary>
    /// 重新计算玩家当前属性
    /// </summary>
    /// <param name="playerData"></param>
    public void ReCalculatePlayerCookedProperties(PlayerData playerData)
    {

        // A new bean is built on every call, so nothing accumulates from earlier recalculations.
        // Only the base properties, equipment, wings, talents and the other managers' inputs feed
        // the result.
        CalcPlayerPorpertyBean cppb = new CalcPlayerPorpertyBean(playerData.GetPlayerInfo().occupatin_id, playerData.GetPlayerInfo().level);
        //天赋加成
        CopySkills(playerData.GetBaseProperties().skills, cppb.skills);
        // CopySkills must run before the talent step, because SPIRIT_ENHANCE raises levels in
        // cppb.skills and the later skill step reads those raised levels. The talent map is read
        // from the cooked properties, and UpdateCookedPlayerProperties never writes talent, so it
        // survives each recalculation. Totals combine base with whatever extra_* has gathered
        // before CalculateTotalProperties runs, and every step from there onward reads those
        // totals.
        CalculateTalentAddition(playerData, cppb);
        //装备加成
        CalculatePlayerEquipmentAddition(playerData.GetSuitEquipment(), cppb);
        //技能加成
        SkillManager.Instance.CalculateSkillExtraPropertyAddition(cppb.skills, cppb);
        //计算特殊技能提升包含的属性值
        SpecialSkillManager.Instance.CalculateSpecialSkillPercentAddition(cppb, playerData.GetBaseProperties());
        //计算佣兵携带后的属性加成
        MercenaryManager.Instance.CalculateMercenaryPorpertyAdd(playerData, cppb);
        //根据属性计算总属性
        CalculateTotalProperties(playerData.GetBaseProperties(), cppb);
        //计算附属属性 AP->AD
        CalculatePlayerADByAP(cppb);
        //计算翅膀加成
        CalculateWingsAddition(cppb, playerData.GetWingsData());
        //计算百分比属性
        CalculatePercentAddition(cppb);
        //计算当前特殊技能直接增加的值
        SpecialSkillManager.Instance.CalculateSpecialSkillAddition(cppb);
        //计算核心属性对攻击力的影响
        CalulateMainPropertyAttackIncrease(playerData.GetCookedProperties().talent, cppb);
        //计算vip伤害影响
        CalculateVipAddition(cppb, playerData.GetPlayerInfo().vip_level);
        //更新cookedEquipment
        UpdateCookedPlayerProperties(playerData.GetCookedProperties(), cppb);
        // The event fires only after the cooked properties hold the new values, so listeners see
        // the finished result.
        if (OnPlayerPropertiesChanged != null)
        {
            OnPlayerPropertiesChanged(playerData);
        }
    }

    /// <summary>
    /// 计算总属性，属性=基础属性+额外属性
    /// </summary>
    /// <param name="bpp"></param>
    /// <param name="cppb"></param>
    private void CalculateTotalProperties(BasePlayerProperties bpp, CalcPlayerPorpertyBean cppb)
    {
        // Each total is the base stat plus the extra points gathered by the earlier steps.
        cppb.total_power = bpp.base_power + cppb.extra_power;
        cppb.total_agile = bpp.base_agile + cppb.extra_agile;
        cppb.total_magic = bpp.base_magic + cppb.extra_magic;
    }

    /// <summary>
    /// Applies talent bonuses for each talent id in the cooked talent map.
    /// </summary>
    private void CalculateTalentAddition(PlayerData playerData, CalcPlayerPorpertyBean cppb)
    {
        // Each entry pairs a talent key with its value. Keys that match no case are ignored.
        foreach (var skillParam in playerData.GetCookedProperties().talent)
        {
            switch (skillParam.Key)
            {
                case TalengConstant.ENEGY_CORE://能量核心
                    {
                        CalculateMainPropertyAdditionByOccupation(cppb, skillParam.Value);
                        break;
                    }
                case TalengConstant.HOLY_AURA://神圣光环
                    {
                        switch (cppb.occupation_id)
                        {
                            case (int)PlayerPropertiesConstants.Occupation.WARRIOR://战士
                            case (int)PlayerPropertiesConstants.Occupation.HUNTER://猎人
                                {
                                    // For warriors and hunters, the bonus is value * 4 * level.
                                    // For example, a value of 2 at level 50 adds 400 attack; a
                                    // magician with the same inputs gets 2 * 7 * 50 = 700.
                                    cppb.attack += skillParam.Value * 4 * cppb.level;
                                    break;
                                }
                            case (int)PlayerPropertiesConstants.Occupation.MAGICIAN://法师
                                {
                                    cppb.attack += skillParam.Value * 7 * cppb.level;
                                    break;
                                }
                        }
                        break;
                    }
                case TalengConstant.SPIRIT_ENHANCE://精神强化
                    {
                        switch (cppb.occupation_id)
                        {
                            case (int)PlayerPropertiesConstants.Occupation.WARRIOR://战士
                            case (int)PlayerPropertiesConstants.Occupation.HUNTER://猎人
                                {
                                    // Raises every copied skill by value * 5, or value * 7 for
                                    // magicians. This goes through UpgradeAllSkillLevel, which
                                    // fires OnSkillLevelChanged for each skill.
                                    UpgradeAllSkillLevel(cppb, skillParam.Value * 5);
                                    break;
                                }
                            case (int)PlayerPropertiesConstants.Occupation.MAGICIAN://法师
                                {
                                    UpgradeAllSkillLevel(cppb, skillParam.Value * 7);
                                    break;
                                }
                        }
                        break;
                    }
                case TalengConstant.POWER_ENHANCE://能量强化
                    {
                        switch (cppb.occupation_id)
                        {
                            case (int)PlayerPropertiesConstants.Occupation.WARRIOR://战士
                                {
                                    // Hunters get no percent bonus from this talent, but the hit
                                    // reduction below still applies to every occupation.
                                    cppb.percent_attack_add += 0.05f * skillParam.Value;
                                    break;
                                }
                            case (int)PlayerPropertiesConstants.Occupation.MAGICIAN://法师
                                {
                                    cppb.percent_attack_add += 0.07f * skillParam.Value;
                                    break;
                                }
                        }
                        cppb.hit -= 30 * skillParam.Value;
                        break;
                    }
                case TalengConstant.SHARP_EYE://敏锐之眼
                    {
                        // Lowers armor by value * 2 * level. For example, a value of 1 at level 40
                        // takes 80 armor.
                        cppb.armor -= skillParam.Value * 2 * cppb.level;
                        break;
                    }
                case TalengConstant.DAMAGE_FAN666://伤害放大器
                    {
                        // The damage bonus applies only when both out_mercenary and out_pet are
                        // -1.
                        if (playerData.out_mercenary == -1 && playerData.out_pet == -1)
                        {
                            cppb.increase_damage += 30 * skillParam.Value;
                        }
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Runs after the percent step, so this attack is not scaled by percent_attack_add. It adds 0.1
    /// * value * the main total, truncated; for example, a warrior with a value of 3 and
    /// total_power 250 gains 75 attack.
    /// </summary>
    private void CalulateMainPropertyAttackIncrease(Dictionary<string, int> talent, CalcPlayerPorpertyBean cppb)
    {
        if (talent.ContainsKey(TalengConstant.LEADER_TRAINING))//统御训练
        {
            int value = talent[TalengConstant.LEADER_TRAINING];
            switch (cppb.occupation_id)
            {
                case (int)PlayerPropertiesConstants.Occupation.WARRIOR://战士
                    {
                        cppb.attack += (int)(0.1f * value * cppb.total_power);
                        break;
                    }
                case (int)PlayerPropertiesConstants.Occupation.HUNTER://猎人
                    {
                        cppb.attack += (int)(0.1f * value * cppb.total_agile);
                        break;
                    }
                case (int)PlayerPropertiesConstants.Occupation.MAGICIAN://法师
                    {
                        cppb.attack += (int)(0.1f * value * cppb.total_magic);
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Adds extra main stat as 2 * value * level. Because this is extra_* and not a total, it flows
    /// into the totals and then into the HP, armor, shield and attack derived from them.
    /// </summary>
    private void CalculateMainPropertyAdditionByOccupation(CalcPlayerPorpertyBean cppb, int value)
    {
        switch (cppb.occupation_id)
        {
            case (int)PlayerPropertiesConstants.Occupation.WARRIOR://战士
                {
                    cppb.extra_power += 2 * value * cppb.level;
                    break;
                }
            case (int)PlayerPropertiesConstants.Occupation.HUNTER://猎人
                {
                    cppb.extra_agile += 2 * value * cppb.level;
                    break;
                }
            case (int)PlayerPropertiesConstants.Occupation.MAGICIAN://法师
                {
                    cppb.extra_magic += 2 * value * cppb.level;
                    break;
                }
        }
    }

    /// <summary>
    /// 计算玩家套装变化所产生的属性加减
    /// </summary>
    /// <param name="equipmentArray"></param>
    private void CalculatePlayerEquipmentAddition(EquipmentContainer[] equipmentArray, CalcPlayerPorpertyBean cppb)
    {
        // Empty equipment slots are null and are skipped.
        for (int i = 0; i < equipmentArray.Length; i++)
        {
            EquipmentContainer ec = equipmentArray[i];
            if (ec != null)
            {
                Equipment equip = ec.GetEquipment();
                // The first addition must exist. It counts twice: once as the intensive bonus
                // computed from its value, and once at face value in the loop below.
                Addition firstAddition = equip.additions[0];
                if (equip.intensive_level > 0)
                {
                    ActivePropertyAddition(firstAddition.id, ForgeManager.Instance.GetIntensiveAddPoint(equip.intensive_level, firstAddition.value), cppb);
                }

                for (int j = 0; j < equip.additions.Count; j++)
                {
                    Addition addi = equip.additions[j];
                    ActivePropertyAddition(addi.id, addi.value, cppb);
                }

                if (equip.increase != null)
                {
                    // Only the first feature returned by ForgeManager is turned into an addition.
                    int[] features = ForgeManager.Instance.GetEquipmentFeatures(equip);
                    Addition addi = ForgeManager.Instance.GetEquipmentFreaturesAddition(equip, features[0]);
                    ActivePropertyAddition(addi.id, addi.value, cppb);
                }

                if (equip.special_skill != 0)
                {
                    // Non-zero special skill ids are collected for the SpecialSkillManager steps
                    // that run later in the recalculation.
                    cppb.special_skills.Add(equip.special_skill);
                }
            }
        }
    }

    private void ActivePropertyAddition(int id, int value, CalcPlayerPorpertyBean cppb)
    {
        // Ids that match no case add nothing.
        switch (id)
        {
            case (int)PlayerPropertiesConstants.DetailPropertyType.POWER:
                {
                    cppb.extra_power += value;
                    break;
                }
            case (int)PlayerPropertiesConstants.DetailPropertyType.AGILE:
                {
                    cppb.extra_agile += value;
                    break;
                }
            case (int)PlayerPropertiesConstants.DetailPropertyType.MAGIC:
                {
                    cppb.extra_magic += value;
                    break;
                }
            case (int)PlayerPropertiesConstants.DetailPropertyType.LIFE:
                {
                    cppb.max_hp += value;
                    break;
                }
            case (int)PlayerPropertiesConstants.DetailPropertyType.ARMOR:
                {
                    cppb.armor += value;
                    break;
                }
            case (int)PlayerPropertiesConstants.DetailPropertyType.SHIELD:
                {
                    cppb.max_shield += value;
                    break;
                }
            case (int)PlayerPropertiesConstants.DetailPropertyType.ATTACK:
                {
                    cppb.attack += value;
                    break;
                }
            case (int)PlayerPropertiesConstants.DetailPropertyType.DEFENCE:
                {
                    cppb.defence += value;
                    break;
                }
            case (int)PlayerPropertiesConstants.DetailPropertyType.HIT:
                {
                    cppb.hit += value;
                    break;
                }
            case (int)PlayerPropertiesConstants.DetailPropertyType.AVOID:
                {
                    cppb.avoid += value;
                    break;
                }
            case (int)PlayerPropertiesConstants.DetailPropertyType.CRITICAL:
                {
                    cppb.critical += value;
                    break;
                }
            case (int)PlayerPropertiesConstants.DetailPropertyType.CRITICAL_DAMAGE:
                {
                    cppb.critical_damage += value;
                    break;
                }
        }
    }

    private void CalculatePlayerADByAP(CalcPlayerPorpertyBean cppb)
    {
        // Each point of total power gives 5 max HP, each point of agile gives 1 armor, and each
        // point of magic gives 3 shield; the occupation's main stat also adds 1 attack per point.
        // For example, a warrior with total_power 100 gains 500 HP and 100 attack.
        cppb.max_hp += cppb.total_power * 5;
        cppb.armor += cppb.total_agile;
        cppb.max_shield += cppb.total_magic * 3;
        switch (cppb.occupation_id)
        {
            case (int)PlayerPropertiesConstants.Occupation.WARRIOR://战士
                {
                    cppb.attack += cppb.total_power;
                    break;
                }
            case (int)PlayerPropertiesConstants.Occupation.HUNTER://猎人
                {
                    cppb.attack += cppb.total_agile;
                    break;
                }
            case (int)PlayerPropertiesConstants.Occupation.MAGICIAN://法师
                {
                    cppb.attack += cppb.total_magic;
                    break;
                }
        }
    }

    private void CalculateWingsAddition(CalcPlayerPorpertyBean cppb, WingsData wings)
    {
        // Each wing stat is converted through WingsManager. Hit, avoid and critical share one
        // conversion.
        cppb.attack += WingsManager.Instance.GetWingsAttack(wings.attack);
        cppb.armor += WingsManager.Instance.GetWingsArmor(wings.armor);
        cppb.max_hp += WingsManager.Instance.GetWingsHp(wings.hp);
        cppb.max_shield += WingsManager.Instance.GetWingsShield(wings.shield);
        cppb.hit += WingsManager.Instance.GetWingsHitAvoidCritical(wings.hit);
        cppb.avoid += WingsManager.Instance.GetWingsHitAvoidCritical(wings.avoid);
        cppb.critical += WingsManager.Instance.GetWingsHitAvoidCritical(wings.critical);
    }

    private void CalculatePercentAddition(CalcPlayerPorpertyBean cppb)
    {
        // Each percent is a fraction applied to the value gathered so far, and the cast truncates
        // toward zero. For example, 1000 attack with 0.05 percent_attack_add becomes 1050, and 999
        // HP with 0.05 gains only 49.
        cppb.max_hp += (int)(cppb.max_hp * cppb.percent_life_add);
        cppb.armor += (int)(cppb.armor * cppb.percent_armor_add);
        cppb.max_shield += (int)(cppb.max_shield * cppb.percent_shield_add);
        cppb.attack += (int)(cppb.attack * cppb.percent_attack_add);
    }

    private void UpgradeAllSkillLevel(CalcPlayerPorpertyBean cppb, int upLevel)
    {
        // Results go into a new dictionary because assigning into cppb.skills while enumerating it
        // would throw InvalidOperationException.
        Dictionary<string, int> upgradedDicion = new Dictionary<string, int>();
        foreach (var skillParam in cppb.skills)
        {
            int totalLevel = cppb.skills[skillParam.Key] + upLevel;
            upgradedDicion.Add(skillParam.Key, totalLevel);
            if (OnSkillLevelChanged != null)
            {
                // skillParam.Value is still the level before the raise, so listeners receive the
                // old level and the increment separately.
                OnSkillLevelChanged(skillParam.Key, skillParam.Value, upLevel);
            }
        }
        cppb.skills = upgradedDicion;
    }

    private void UpgradeOneSkillLevel(Dictionary<string, int> skills, string skillId, int upLevel)
    {
        // A skill id that is not present is ignored.
        if (skills.ContainsKey(skillId))
        {
            skills[skillId] = skills[skillId] + upLevel;
        }
    }
    private void CopySkills(Dictionary<string, int> src, Dictionary<string, int> dest)
    {
        foreach (var skillParam in src)
        {
            // Dictionary.Add throws ArgumentException if the destination already holds a key from
            // the source.
            dest.Add(skillParam.Key, skillParam.Value);
        }
    }

    public void CalculateVipAddition(CalcPlayerPorpertyBean cppb, int vipLevel)
    {
        // VIP levels 1 to 5 add 10, 20, 40, 60 and 80 to both damage values. Any other level adds
        // nothing.
        switch (vipLevel)
        {
            case 1:
                {
                    cppb.increase_damage += 10;
                    cppb.decrease_damage += 10;
                    break;
                }
            case 2:
                {
                    cppb.increase_damage += 20;
                    cppb.decrease_damage += 20;
                    break;
                }
            case 3:
                {
                    cppb.increase_damage += 40;
                    cppb.decrease_damage += 40;
                    break;
                }
            case 4:
                {
                    cppb.increase_damage += 60;
                    cppb.decrease_damage += 60;
                    break;
                }
            case 5:
                {
                    cppb.increase_damage += 80;
                    cppb.decrease_damage += 80;
                    break;
                }
        }
    }

    private void UpdateCookedPlayerProperties(CookedPlayerProperties cooked, CalcPlayerPorpertyBean cppb)
    {
        cooked.total_power = cppb.total_power;
        cooked.total_agile = cppb.total_agile;
        cooked.total_magic = cppb.total_magic;
        cooked.extra_power = cppb.extra_power;
        cooked.extra_agile = cppb.extra_agile;
        cooked.extra_magic = cppb.extra_magic;
        cooked.max_hp = cppb.max_hp;
        cooked.max_shield = cppb.max_shield;
        cooked.armor = cppb.armor;
        cooked.attack = cppb.attack;
        cooked.defence = cppb.defence;
        cooked.hit = cppb.hit;
        cooked.avoid = cppb.avoid;
        cooked.critical = cppb.critical;
        cooked.critical_damage = cppb.critical_damage;
        cooked.ignore_attack = cppb.ignore_attack;
        cooked.ignore_armor = cppb.ignore_armor;
        // The skills dictionary is assigned by reference, so the cooked properties hold the bean's
        // own dictionary.
        cooked.skills = cppb.skills;
        cooked.special_skills = cppb.special_skills;
        cooked.increase_damage = cppb.increase_damage;
        cooked.decrease_damage = cppb.decrease_damage;
    }

    /// <summary>
    /// 将玩家的五点力量属性转化为敏捷
    /// </summary>
    /// <param name="playerData"></param>
    private void Exchange5PowerToAgile(PlayerData playerData)
    {
        BasePlayerProperties bpp = playerData.GetBaseProperties();
        // The same floor of 2 per level as in CheckIsCanExchange. If the stat is already at or
        // below the floor, points is zero or negative, so calling this without the check can move
        // points in reverse.
        int powerLeft = bpp.base_power - playerData.GetPlayerInfo().level * 2;
        int points = Math.Min(5, powerLeft);
        bpp.base_power -= points;
        bpp.base_agile += points;
    }

    /// <summary>
    /// 将玩家的五点力量属性转化为智力
    /// </summary>
    /// <param name="playerData"></param>
    private void Exchange5PowerToMagic(PlayerData playerData)
    {
        BasePlayerProperties bpp = playerData.GetBaseProperties();
        int powerLeft = bpp.base_power - playerData.GetPlayerInfo().level * 2;
        // Same floor and cap as Exchange5PowerToAgile, with magic as the target. For example, at
        // level 10 a power of 22 moves only 2 points.
        int points = Math.Min(5, powerLeft);
        bpp.base_power -= points;
        bpp.base_magic += points;
    }

    /// <summary>
    /// 将玩家的五点敏捷属性转化为力量
    /// </summary>
    /// <param name="playerData"></param>
    private void Exchange5AgileToPower(PlayerData playerData)
    {
        BasePlayerProperties bpp = playerData.GetBaseProperties();
        int agileLeft = bpp.base_agile - playerData.GetPlayerInfo().level * 2;
        int points = Math.Min(5, agileLeft);
        bpp.base_agile -= points;
        bpp.base_power += points;
    }

    /// <summary>
    /// 将玩家的五点敏捷属性转化为智力
    /// </summary>
    /// <param name="playerData"></param>
    private void Exchange5AgileToMagic(PlayerData playerData)
    {
        BasePlayerProperties bpp = playerData.GetBaseProperties();
        int agileLeft = bpp.base_agile - playerData.GetPlayerInfo().level * 2;
        int points = Math.Min(5, agileLeft);
        bpp.base_agile -= points;
        bpp.base_magic += points;
    }

    /// <summary>
    /// 将玩家的五点智力属性转化为敏捷
    /// </summary>
    /// <param name="playerData"></param>
    private void Exchange5MagicToAgile(PlayerData playerData)
    {
        BasePlayerProperties bpp = playerData.GetBaseProperties();
        int magicLeft = bpp.base_magic - playerData.GetPlayerInfo().level * 2;
        int points = Math.Min(5, magicLeft);
        bpp.base_magic -= points;
        bpp.base_agile += points;
    }

    /// <summary>
    /// 将玩家的五点智力属性转化为力量
    /// </summary>
    /// <param name="playerData"></param>
    private void Exchange5MagicToPower(PlayerData playerData)
    {
        BasePlayerProperties bpp = playerData.GetBaseProperties();
        int magicLeft = bpp.base_magic - playerData.GetPlayerInfo().level * 2;
        int points = Math.Min(5, magicLeft);
        bpp.base_magic -= points;
        bpp.base_power += points;
    }
    #endregion
}
