/// <summary>
/// 计算属性时的中间结果，不存档。
/// </summary>
public class CalcPropertyBean
{
    /// <summary>
    /// Holds the flat totals used by both the player and pet calculations. Each starts at 0 unless
    /// a subclass constructor sets it, as the player one does for hit and critical_damage.
    /// </summary>
    public int attack { get; set; }
    public int armor { get; set; }
    public int defence { get; set; }
    public int max_hp { get; set; }
    public int max_shield { get; set; }
    public int hit { get; set; }
    public int avoid { get; set; }
    public int critical { get; set; }
    public int critical_damage { get; set; }
    public int ignore_armor { get; set; }
    public int ignore_attack { get; set; }
    public int extra_power { get; set; }
    public int extra_agile { get; set; }
    public int extra_magic { get; set; }

    // 百分比加成
    public float percent_life_add { get; set; }
    /// <summary>
    /// These two percentage adds are floats, like percent_life_add, while the totals above are
    /// ints.
    /// </summary>
    public float percent_armor_add { get; set; }
    public float percent_shield_add { get; set; }
}
