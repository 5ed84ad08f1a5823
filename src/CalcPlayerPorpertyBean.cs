/*
 * Holds the player's working values. The constructor stores the occupation and level and creates
 * empty skills and special_skills, so callers can add to either without a null check. Every other
 * total starts at zero.
 */
using System.Collections.Generic;

/// <summary>
/// 计算玩家属性时的中间结果，不存档。
/// </summary>
public class CalcPlayerPorpertyBean : CalcPropertyBean
{
    public CalcPlayerPorpertyBean(int occupationId, int level)
    {
        this.occupation_id = occupationId;
        this.level = level;
        skills = new Dictionary<string, int>();
        special_skills = new List<int>();
        // 基础命中（千分比）和基础暴击伤害，宠物和佣兵的计算里也是这两个值
        hit = 1000;
        critical_damage = 100;
    }

    public int occupation_id { get; set; }
    public int level { get; set; }
    public int total_power { get; set; }
    public int total_agile { get; set; }
    public int total_magic { get; set; }
    public int increase_damage { get; set; }
    public int decrease_damage { get; set; }
    public float percent_attack_add { get; set; }

    public Dictionary<string, int> skills { get; set; }
    public List<int> special_skills { get; set; }
}
