using UnityEngine;
using System.Collections.Generic;

public class TalentManager
{
	//原型实例
	private static TalentManager _talentManager;

	/// <summary>
	/// 获取天赋管理器实例
	/// </summary>
	/// <value> The instance.</value>
	public static TalentManager Instance {
		get {
			if (_talentManager == null) {
				_talentManager = new TalentManager ();
			}
			return _talentManager;
		}
	}

	/// <summary>
	/// 初始化天赋
	/// </summary>
	/// <param name="playerData">Player data.</param>
	public void InitTalent (PlayerData playerData, int occupationId)
	{
		CookedPlayerProperties cpp = playerData.GetCookedProperties ();
		switch (occupationId) {
		case 1: //战士——千军辟易
			// Talents live in the cooked properties, unlike skills which are kept in base
			// properties.
			cpp.talent.Add ("61", 1);
			break;
		case 2: //刺客——知己知彼
			cpp.talent.Add ("62", 1);
			break;
		case 3: //魔术师——疯魔
			cpp.talent.Add ("63", 1);
			break;
		}
	}

	/// <summary>
	/// 游戏角色习得天赋
	/// </summary>
	/// <param name="playerData">Player data.</param>
	public void StudyTalent (PlayerData playerData, string id)
	{
		//设计器天赋字典
		Dictionary<string, int> talents = playerData.GetCookedProperties ().talent;
		//检测天赋字典中是否存在该天赋
		if (talents.ContainsKey (id)) {
			//检感应则等级+1
			if (talents [id] < GetMaxTalentLevel (playerData.GetPlayerInfo ().star)) {
				// Talent level cap equals the star, so a star-0 character can never raise an
				// existing talent.
				talents [id]++;
				//重新计算玩家天赋算后属性
				PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties (playerData);

				//学习天赋事件
				if (OnStudyTalent != null) {
					OnStudyTalent (id, talents [id]);
				}
			} else {
				//Service --- 感应等级已达上限
			}
		} else {
			//天赋数量小于最大等级天赋等级数量
			if (talents.Count < GetMaxTalentNumberByStar (playerData.GetPlayerInfo ().star)) {
				// The number of talents allowed is star/4 + 2, so star 0 to 3 allows 2 talents and
				// star 8 allows 4.
				talents.Add (id, 1);
				//重新计算玩家天赋算后属性
				PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties (playerData);
				//学习天赋事件
				if (OnStudyTalent != null) {
					OnStudyTalent (id, talents [id]);
				}
			} else {
				//Service --- 天赋数量已达上限
			}
		}
	}

	/// <summary>
	/// 删除天赋
	/// </summary>
	/// <param name="playerData">Player data.</param>
	/// <param name="id">Identifier.</param>
	public void RemoveTalent (PlayerData playerData, string id)
	{
		Dictionary<string, int> talents = playerData.GetCookedProperties ().talent;
		talents.Remove (id);
		//重新计算玩家天赋算后属性
		PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties (playerData);
		//遗忘天赋事件
		if (OnRemoveTalent != null) {
			OnRemoveTalent (id);
		}
	}

	/// <summary>
	/// 计算阴险的攻击增幅
	/// </summary>
	/// <returns>The sinister attack.</returns>
	/// <param name="player">Player.</param>
	public int CalculateSinisterAttack (BattlePlayer player)
	{
		// The dictionary indexer throws KeyNotFoundException if talent 66 is absent; the 10% is
		// truncated before multiplying by the level.
		return player.talent [Constant.TALENT_ID_SINISTER] * (int)(0.1f * player.attack);
	}

	/// <summary>
	/// 计算疯狂增幅
	/// </summary>
	/// <returns>The crazy damage.</returns>
	/// <param name="player">Player.</param>
	public int CalculateCrazyDamage (BattlePlayer player)
	{
		// Same rule for talent 67; 2% of current hp is truncated first, so hp below 50 contributes
		// 0.
		return player.talent [Constant.TALENT_ID_CRAZY] * (int)(0.02f * player.present_hp);
	}

	/// <summary>
	/// 获取   删除一项已学天赋   需要钻石数量
	/// </summary>
	/// <returns>The remove talent diamond cost.</returns>
	/// <param name="talentLevel">Talent level.</param>
	public int GetRemoveTalentDiamondCost (int talentLevel)
	{
		// Ten diamonds per level: level 3 costs 30.
		return talentLevel * 10;
	}

	/// <summary>
	/// 获取 遗忘后 保留天赋的数量
	/// </summary>
	/// <returns>The retain talent number.</returns>
	/// <param name="vipLevel">Vip level.</param>
	/// <param name="skillLevel">Skill level.</param>
	public int GetRetainTalentNumber (int vipLevel, int skillLevel)
	{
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
	/// 检测玩家天赋是否可以升级
	/// </summary>
	public bool CkeckIsPlayerTalentCanStuty (PlayerData playerData, string id)
	{
		Dictionary<string, int> talents = playerData.GetCookedProperties ().talent;
		//检测技能字典中是否存在该天赋
		if (talents.ContainsKey (id)) {
			//检感应则等级+1
			if (talents [id] < GetMaxTalentLevel (playerData.GetPlayerInfo ().star)) {
				return true;
			} else {
			}
		} else {
			//天赋数量小于最大等级天赋等级数量
			if (talents.Count < GetMaxTalentNumberByStar (playerData.GetPlayerInfo ().star)) {
				return true;
			} else {
			}
		}
		return false;
	}

	/// <summary>
	/// 获取星级对应最大天赋数量
	/// </summary>
	/// <returns>The max talent number by star.</returns>
	/// <param name="star">Star.</param>
	private int GetMaxTalentNumberByStar (int star)
	{
		return star / 4 + 2;
	}

	/// <summary>
	/// 根据角色星级获取最大天赋等级
	/// </summary>
	/// <returns>The max talent level.</returns>
	/// <param name="star">Star.</param>
	private int GetMaxTalentLevel (int star)
	{
		return star;
	}

	/* -----------事件-------------*/
	//学习天赋事件
	public delegate void StudyTalentDele (string id,int level);

	public event StudyTalentDele OnStudyTalent;
	//遗忘天赋事件
	public delegate void RemoveTalentDele (string id);

	public event RemoveTalentDele OnRemoveTalent;

}
