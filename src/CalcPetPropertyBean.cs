/*
 * Holds pet-only working values on top of the shared totals. The constructor sets nothing, so
 * skills starts null and hit and critical_damage start at 0.
 */
using System.Collections.Generic;

/// <summary>
/// 计算宠物属性时的中间结果，不存档。
/// </summary>
public class CalcPetPropertyBean : CalcPropertyBean
{
    public CalcPetPropertyBean()
    {
    }

    public int level { get; set; }
    public int base_power { get; set; }
    public int base_agile { get; set; }
    public int base_magic { get; set; }
    public int total_power { get; set; }
    public int total_agile { get; set; }
    public int total_magic { get; set; }

    public Dictionary<string, int> skills { get; set; }
}
