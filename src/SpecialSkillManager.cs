/*
 * Keeps one shared, lazily created instance that maps numeric special-skill ids to property
 * changes, description text, equipment names, slot positions and battle damage. Two calculation
 * methods walk the special_skills list of a CalcPlayerPorpertyBean and apply the ids they handle.
 * They remove ids 8 and 3 from the list afterwards, so a later pass over the same bean does not
 * apply them again. Id 10 is applied but kept in the list. OccupationId must be set before
 * CalculateBombAndBeeDamage, which picks the main attribute from it.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 特殊技能管理器
/// </summary>
public class SpecialSkillManager
{
	//原型实例
	private static SpecialSkillManager _specialSkillManager;

	/// <summary>
	/// 获取技能管理器实例
	/// </summary>
	/// <value> The instance. </value>
	public static SpecialSkillManager Instance {
		get {
			if (_specialSkillManager == null) {
				_specialSkillManager = new SpecialSkillManager ();
			}
			return _specialSkillManager;
		}
	}

	/// <summary>
	/// Holds 0 until OccupationId is set, and it can only be written from outside.
	/// </summary>
	private int _occupationId;

	/// <summary>
	/// 设置OccupationId.
	/// </summary>
	/// <value>The occupation identifier.</value>
	public int OccupationId {
		set { _occupationId = value;}
	}

	/// <summary>
	/// 计算乘法类特殊技能数据
	/// </summary>
	/// <param name="cppb">Cppb.</param>
	/// <param name="bpp">Bpp.</param>
	public void CalculateSpecialSkillPercentAddition (CalcPlayerPorpertyBean cppb, BasePlayerProperties bpp)
	{
		// Handled ids are collected and removed after the loop, because removing them while
		// indexing would shift later elements and skip them.
		List<int> specialSkills = new List<int> ();
		for (int i = 0; i < cppb.special_skills.Count; i++) {
			int specialSkill = cppb.special_skills [i];
			switch (specialSkill) {
			case 8:
				specialSkills.Add (8);
				// Lowers the attack multiplier by 0.5 and adds 300 to critical damage.
				cppb.percent_attack_add -= 0.5f;
				cppb.critical_damage += 300;
				break;
			}
		}
		for (int i = 0; i < specialSkills.Count; i++) {
			cppb.special_skills.Remove (specialSkills [i]);
		}
	}

	/// <summary>
	/// 计算其他类型特殊技能属性
	/// </summary>
	/// <param name="cppb">Cppb.</param>
	public void CalculateSpecialSkillAddition (CalcPlayerPorpertyBean cppb)
	{
		List<int> specialSkills = new List<int> ();
		for (int i = 0; i < cppb.special_skills.Count; i++) {
			int specialSkill = cppb.special_skills [i];
			switch (specialSkill) {
			case 3:
				// The bonus depends on the gap between max HP and max shield: 0 gives 360, 1–5
				// gives 240, 6–10 gives 120, and anything larger gives nothing. For example, HP
				// 100 and shield 96 leave a gap of 4, giving 240. Id 3 is removed from the list
				// even when no bonus applies.
				int dValueABS = Mathf.Abs (cppb.max_hp - cppb.max_shield);
				if (dValueABS == 0) {
					cppb.increase_damage += 360;
					cppb.decrease_damage += 360;
				} else if (dValueABS <= 5) {
					cppb.increase_damage += 240;
					cppb.decrease_damage += 240;
				} else if (dValueABS <= 10) {
					cppb.increase_damage += 120;
					cppb.decrease_damage += 120;
				} else {
				}
				specialSkills.Add (3);
				break;
			case 10:
				// Moves all shield into HP. If id 10 comes before id 3 in the list, id 3 then sees
				// a shield of 0 and the gap equals the full HP.
				cppb.max_hp = cppb.max_hp + cppb.max_shield;
				cppb.max_shield = 0;
				break;
			}
		}
		for (int i = 0; i < specialSkills.Count; i++) {
			cppb.special_skills.Remove (specialSkills [i]);
		}
	}

	/// <summary>
	/// 获取特殊技能描述
	/// </summary>
	/// <returns>The special skill introduction.</returns>
	/// <param name="id">Identifier.</param>
	public string GetSpecialSkillIntroduction (int id)
	{
		switch (id) {
		case 1:
			return "当护盾值被完全摧毁时会产生爆炸，对全体敌人造成主属性x2的伤害";
		case 2:
			return "战斗结束后回复所有护盾值";
		case 3:
			return "最大生命、护盾差值10以内提高12%伤害加深、减免；5以内:24%；等于0:36%";
		case 7:
			return "当护盾值大于80%时，攻击附加主属性x2伤害";
		case 8:
			return "减少50%攻击力，增加300%暴击伤害";
		case 9:
			return "在无护盾的情况下攻击附加最大护盾值10%的伤害";
		case 10:
			return "所有护盾值加到生命值上";
		default:
			// Ids without a description return an empty string.
			return string.Empty;
		}
	}

	/// <summary>
	/// 获取特殊技能对应的装备名字
	/// </summary>
	/// <returns>The special equipment name.</returns>
	/// <param name="specialSkill">Special skill.</param>
	public string GetSpecialEquipmentName (int specialSkill)
	{
		switch (specialSkill) {
		case 1:
			return "炸弹";
		case 2:
			return "充电器";
		case 3:
			return "正负零";
		case 7:
			return "蜜蜂";
		case 8:
			return "螺丝";
		case 9:
			return "开关";
		case 10:
			return "皇帝的新装";
		default:
			return string.Empty;
		}
	}

	/// <summary>
	/// 获取特殊技能对应的装备位置ID
	/// </summary>
	/// <returns>The special equipment identifier.</returns>
	/// <param name="specialSkill">Special skill.</param>
	public int GetPositionBySpecialSkill (int specialSkill)
	{
		switch (specialSkill) {
		case 1:
			return 6;
		case 2:
			return 5;
		case 3:
			return 5;
		case 7:
			return 6;
		case 8:
			return 4;
		case 9:
			return 7;
		case 10:
			return 6;
		default:
			// Unknown ids map to position 0.
			return 0;
		}
	}

	/// <summary>
	/// 计算开关的伤害
	/// </summary>
	/// <returns>The switch damage.</returns>
	/// <param name="player">Player.</param>
	public int CalculateSwitchDamage (BattlePlayer player)
	{
		// Ten percent of max shield, truncated, so a shield of 95 deals 9.
		return (int)(player.max_shield * 0.1f);
	}

	/// <summary>
	/// 计算蜜蜂和炸弹伤害
	/// </summary>
	/// <returns>The bomb and bee damage.</returns>
	/// <param name="player">Player.</param>
	public int CalculateBombAndBeeDamage (BattlePlayer player)
	{
		// Uses power, agile or magic for occupations 1, 2 or 3, doubled. Any other value,
		// including the unset default of 0, gives 0 damage.
		switch (_occupationId) {
		case 1:
			return player.power * 2;
		case 2:
			return player.agile * 2;
		case 3:
			return player.magic * 2;
		default:
			return 0;
		}
	}

	/// <summary>
	/// 计算文化
	/// </summary>
	/// <param name="d">D.</param>
	/// <param name="cppb">Cppb.</param>
	private void CalculateCultureAddition (int d, CalcPlayerPorpertyBean cppb)
	{
		// Adds 25 to each main attribute when d is zero or more, and does nothing otherwise.
		if (d >= 0) {
			cppb.extra_power += 25;
			cppb.extra_agile += 25;
			cppb.extra_magic += 25;
		}
	}
}
