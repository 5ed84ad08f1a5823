/*
 * Keeps one shared, lazily created instance that manages a player's skill levels and turns them
 * into stat bonuses and battle numbers. Learning and removing a skill change the skills dictionary
 * in the base properties. Each change then asks PlayerPropertiesManager to recompute the cooked
 * properties before OnStudySkill or OnRemoveSkill is raised, so handlers read values that are
 * already updated. CalculateSkillExtraPropertyAddition adds each recognised skill's bonuses to a
 * CalcPropertyBean through private level formulas, and most of them share the stepped curve that
 * MyCalcFunc exposes. Star and level limit both how many skills a player holds and how high each
 * can go.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 技能管理器
/// </summary>
public class SkillManager
{
	
	//原型实例
	private static SkillManager _skillManager;

	/// <summary>
	/// 获取技能管理器实例
	/// </summary>
	/// <value> The instance. </value>
	public static SkillManager Instance {
		// The instance is created on first access, and every later access returns that same
		// object.
		get {
			if (_skillManager == null) {
				_skillManager = new SkillManager ();
			}
			return _skillManager;
		}
	}

	/// <summary>
	/// 初始化游戏角色技能
	/// </summary>
	/// <param name="playerData">Player data.</param>
	public void InitPlayerSkill (PlayerData playerData, int occupationId)
	{
		BasePlayerProperties bpp = playerData.GetBaseProperties ();
		// Occupations other than 1 to 3 get no starting skill. Dictionary.Add throws if the id is
		// already present, so this expects a player with no starting skill yet.
		switch (occupationId) {
		case 1: //战士——烈焰斩
			bpp.skills.Add ("12", 1);
			break;
		case 2: //刺客——背刺
			bpp.skills.Add ("13", 1);
			break;
		case 3: //魔术师——偷取生命
			bpp.skills.Add ("11", 1);
			break;
		}
	}

	/// <summary>
	/// 游戏角色学习技能
	/// </summary>
	/// <param name="playerData">Player data.</param>
	public void StudySkill (PlayerData playerData, string id)
	{
		//设计器技能字典
		Dictionary<string, int> skills = playerData.GetBaseProperties ().skills;
		//检测技能字典中是否存在该技能
		if (skills.ContainsKey (id)) {
			//检感应则等级+1
			if (skills [id] < GetMaxSkillLevel (playerData.GetPlayerInfo ().star, playerData.GetPlayerInfo ().level)) {
				// The level cap is min(star*20, level*2). For example, star 2 and level 15 give
				// min(40, 30) = 30, so a skill at 29 rises to 30 and a skill at 30 is left
				// unchanged with no event. The event then passes the new base level and add, which
				// is the cooked level minus the base level after the recompute.
				skills [id]++;
				//重新计算玩家技算后属性
				PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties (playerData);

				//学习技能事件
				if (OnStudySkill != null) {
					//获得等级增加量
					int add = playerData.GetCookedProperties ().skills [id] - skills [id];
					//skills[id]增加后比playerData.GetCookedProperties().skills[id]小后，学习技能
					OnStudySkill (id, skills [id], add);
				}
			} else {
				//需要满足升级条件
			}
		} else {
			//技能数量小于最大等级技能等级数量
			if (skills.Count < GetMaxSkillNumberByStar (playerData.GetPlayerInfo ().star)) {
				// A new skill needs a free slot, and there are 3 + star/3 slots (integer
				// division), so star 5 gives 4. A new skill starts at level 1.
				skills.Add (id, 1);
				//重新计算玩家技算后属性
				PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties (playerData);

				//学习技能事件
				if (OnStudySkill != null) {
					//获得等级增加量
					int add = playerData.GetCookedProperties ().skills [id] - skills [id];
					//skills[id]增加后比playerData.GetCookedProperties().skills[id]小后，学习技能
					OnStudySkill (id, skills [id], add);
				}
			} else {
				//技能数量已达上限
			}
		}
	}

	/// <summary>
	/// 删除技能
	/// </summary>
	/// <param name="playerData">Player data.</param>
	/// <param name="id">Identifier.</param>
	public void RemoveSkill (PlayerData playerData, string id)
	{
		Dictionary<string, int> skills = playerData.GetBaseProperties ().skills;
		// Removing an id that is not present changes nothing, but the recompute and OnRemoveSkill
		// still run.
		skills.Remove (id);
		//重新计算玩家技算后属性
		PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties (playerData);
		//删除技能事件
		if (OnRemoveSkill != null) {
			OnRemoveSkill (id);
		}
	}

	/// <summary>
	/// 获取删除技能的钻石花费
	/// </summary>
	/// <returns>The remove skill diamond cost.</returns>
	/// <param name="skillLevel">Skill level.</param>
	public int GetRemoveSkillDiamondCost (int skillLevel)
	{
		// The cost grows by one per level, so a level 10 skill costs 15.
		return 5 + skillLevel;
	}

	/// <summary>
	/// 保留技能个数
	/// </summary>
	/// <returns>The retain skill number.</returns>
	/// <param name="vipLevel">Vip level.</param>
	/// <param name="skillLevel">Skill level.</param>
	public int GetRetainSkillNumber (int vipLevel, int skillLevel)
	{
		// VIP 2 to 5 keep 25%, 50%, 75% or all of the level, rounded up, and any other VIP level
		// keeps 0. For example, level 7 at VIP 3 gives ceil(3.5) = 4.
		switch (vipLevel) {
		case 2:
			return (int)Mathf.Ceil (skillLevel * 0.25f);
		case 3:
			return (int)Mathf.Ceil (skillLevel * 0.5f);
		case 4:
			return (int)Mathf.Ceil (skillLevel * 0.75f);
		case 5:
			return skillLevel;
		default:
			return 0;
		}
	}

	/// <summary>
	/// Only adds to cpb and resets nothing, so the caller must pass a bean whose skill-related
	/// fields hold the intended starting values. Ids that match no Constant case are ignored.
	/// </summary>
	public void CalculateSkillExtraPropertyAddition (Dictionary<string, int> skills, CalcPropertyBean cpb)
	{
		//处理固定技能
		foreach (KeyValuePair<string, int> kvp in skills) {
			int skillLevel = kvp.Value;
			switch (kvp.Key) {
			case Constant.SKILL_ID_IGNORE_ARMOR:
				//无视力量防御
				cpb.ignore_armor += GetIgnoreArmor (skillLevel);
				break;
			case Constant.SKILL_ID_ADD_ATTACK:
				cpb.attack += GetAttackAdd (skillLevel);
				cpb.hit += GetHitAdd (skillLevel);
				break;
			case Constant.SKILL_ID_CRITICAL:
				cpb.critical += GetCriticalAdd (skillLevel);
				cpb.critical_damage += GetCriticalDamageAdd (skillLevel);
				break;
			case Constant.SKILL_ID_AVOID:
				cpb.avoid += GetAvoidAdd (skillLevel);
				break;
			case Constant.SKILL_ID_ADD_LIFE:
				cpb.max_hp += GetHpAdd (skillLevel);
				cpb.percent_life_add += GetPercentHpAdd (skillLevel);
				break;
			case Constant.SKILL_ID_ADD_ARMOR:
				cpb.armor += GetArmorAdd (skillLevel);
				cpb.percent_armor_add += GetPercentArmorAdd (skillLevel);
				break;
			case Constant.SKILL_ID_ADD_SHIELD:
				cpb.max_shield += GetShieldAdd (skillLevel);
				cpb.percent_shield_add += GetPercentShieldAdd (skillLevel);
				break;
			case Constant.SKILL_ID_ADD_PROPERTY:
				// A single value is added to all three main attributes.
				int add = GetPropertyAdd (skillLevel);
				cpb.extra_agile += add;
				cpb.extra_power += add;
				cpb.extra_magic += add;
				break;
			case Constant.SKILL_ID_IGNORE_ATTACK:
				cpb.ignore_attack += GetIgnoreAttackAdd (skillLevel);
				break;
			default:
				break;
			}
		}
	}

	/* --------计算战斗时技能附加的数值---------*/

	/// <summary>
	/// 计算偷取血条时——生命偷取的数值
	/// </summary>
	/// <returns>The steal life.</returns>
	/// <param name="damage">Damage.</param>
	/// <param name="skillLevel">Skill level.</param>
	public int CalculateStealLife (int damage, int skillLevel)
	{
		// Steals 5% plus 0.1% per level of the damage, truncated toward zero. For example, damage
		// 200 at level 10 gives 200 × 0.06 = 12.
		return (int)(damage * (skillLevel * 0.001f + 0.05f));
	}

	/// <summary>
	/// 计算眩晕时
	/// </summary>
	/// <returns>The dizzy chance.</returns>
	/// <param name="skillLevel">Skill level.</param>
	public int CalculateDizzyChance (int skillLevel)
	{
		// Integer division drops the half, so level 5 gives 15/2 = 7, plus 50, which is 57.
		return skillLevel * 3 / 2 + 50;
	}

	/// <summary>
	/// 计算叠加状态的系数
	/// </summary>
	/// <returns>The coefficient.</returns>
	public int MyCalcFunc (int lv)
	{
		// With t = lv/10 and u = lv%10, the result is 5t(t+1) + u(t+1). Levels 1–9 add 1 each,
		// 10–19 add 2 each, 20–29 add 3 each, and so on. For example, lv 19 gives 28, lv 20 gives
		// 30, and lv 23 gives 30 + 9 = 39.
		return  (1 + (lv / 10)) * (lv / 10) * 5 + (lv % 10) * (1 + (lv / 10));
	}

	/// <summary>
	/// 计算反噬时
	/// </summary>
	/// <returns>The purify.</returns>
	public int CalculatePurify (int lv)
	{
		// Seven times the stepped curve, so lv 23 gives 273.
		return 7 * MyCalcFunc (lv);
	}

	/// <summary>
	/// 计算火焰燃烧时
	/// </summary>
	/// <returns>The burning.</returns>
	public int CalculateBurning (int lv)
	{
		// Five times the stepped curve, so lv 23 gives 195.
		return 5 * MyCalcFunc (lv);
	}

	/// <summary>
	/// 检测玩家技能是否可以升级
	/// </summary>
	public bool CkeckIsPlayerSkillCanStuty (PlayerData playerData, string id)
	{
		// Repeats the two checks in StudySkill without changing anything. It must stay in step
		// with StudySkill, or this check will disagree with what StudySkill actually allows.
		Dictionary<string, int> skills = playerData.GetBaseProperties ().skills;
		//检测技能字典中是否存在该技能
		if (skills.ContainsKey (id)) {
			//检感应则等级+1
			if (skills [id] < GetMaxSkillLevel (playerData.GetPlayerInfo ().star, playerData.GetPlayerInfo ().level)) {
				return true;
			} else {
			}
		} else {
			//技能数量小于最大等级技能等级数量
			if (skills.Count < GetMaxSkillNumberByStar (playerData.GetPlayerInfo ().star)) {
				return true;
			} else {
			}
		}
		return false;
	}

	/// <summary>
	/// 获取星级对应最大技能数量
	/// </summary>
	/// <returns>The max skill number by star.</returns>
	/// <param name="star">Star.</param>
	private int GetMaxSkillNumberByStar (int star)
	{
		return 3 + star / 3;
	}

	/// <summary>
	/// 根据角色星级和等级获取最大技能等级
	/// </summary>
	/// <returns>The max skill level.</returns>
	/// <param name="star">Star.</param>
	/// <param name="level">Level.</param>
	private int GetMaxSkillLevel (int star, int level)
	{
		return Mathf.Min (star * 20, level * 2);
	}

	private int GetIgnoreArmor (int lv)
	{
		// Writes out the same formula as MyCalcFunc instead of calling it. The private bonus
		// methods that use this curve each repeat it, so changing the curve means editing each of
		// them.
		return 2 * ((1 + (lv / 10)) * (lv / 10) * 5 + (lv % 10) * (1 + (lv / 10)));
	}

	private int GetAttackAdd (int lv)
	{
		return 4 * ((1 + (lv / 10)) * (lv / 10) * 5 + (lv % 10) * (1 + (lv / 10)));
	}

	private int GetHitAdd (int lv)
	{
		return lv * 2;
	}

	private int GetCriticalAdd (int lv)
	{
		// Has a flat base of 50 plus one per level.
		return lv + 50;
	}

	private int GetCriticalDamageAdd (int lv)
	{
		return lv + 50;
	}

	private int GetAvoidAdd (int lv)
	{
		// Has a base of 50 plus three per level, so level 10 gives 80.
		return 3 * lv + 50;
	}

	private int GetHpAdd (int lv)
	{
		return 10 * ((1 + (lv / 10)) * (lv / 10) * 5 + (lv % 10) * (1 + (lv / 10)));
	}

	private float GetPercentHpAdd (int lv)
	{
		// Returns a fraction rather than a whole percent, so level 20 gives 0.02.
		return 0.001f * lv;
	}

	private int GetArmorAdd (int lv)
	{
		return 2 * ((1 + (lv / 10)) * (lv / 10) * 5 + (lv % 10) * (1 + (lv / 10)));
	}

	private float GetPercentArmorAdd (int lv)
	{
		return 0.0015f * lv;
	}

	private int GetShieldAdd (int lv)
	{
		return 6 * ((1 + (lv / 10)) * (lv / 10) * 5 + (lv % 10) * (1 + (lv / 10)));
	}

	private float GetPercentShieldAdd (int lv)
	{
		return 0.002f * lv;
	}

	private int GetPropertyAdd (int lv)
	{
		return ((1 + (lv / 10)) * (lv / 10) * 5 + (lv % 10) * (1 + (lv / 10)));
	}

	private int GetIgnoreAttackAdd (int lv)
	{
		return 2 * ((1 + (lv / 10)) * (lv / 10) * 5 + (lv % 10) * (1 + (lv / 10)));
	}

	/* -----------事件-------------*/
	//学习技能事件
	public delegate void StudySkillDele (string id, int level, int add);

	/// <summary>
	/// Raised only after a level actually changes and the cooked properties have been recomputed.
	/// </summary>
	public event StudySkillDele OnStudySkill;
	//删除技能事件
	public delegate void RemoveSkillDele (string id);

	public event RemoveSkillDele OnRemoveSkill;
}
