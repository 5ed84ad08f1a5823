/// <summary>
/// 佣兵界面显示用的属性，不存档。
/// </summary>
public class MercenaryViewInfo
{
    /// <summary>
    /// Leaves every stat at 0; callers fill them in before display.
    /// </summary>
    public MercenaryViewInfo()
    {
    }

    public int power { get; set; }
    public int agile { get; set; }
    public int magic { get; set; }
    /// <summary>
    /// The extra_ values are separate fields beside power, agile and magic, and nothing here adds
    /// them together.
    /// </summary>
    public int extra_power { get; set; }
    public int extra_agile { get; set; }
    public int extra_magic { get; set; }
    public int max_hp { get; set; }
    public int armor { get; set; }
    public int max_shield { get; set; }
    public int attack { get; set; }
    public int defence { get; set; }
    public int hit { get; set; }
    public int avoid { get; set; }
    public int critical { get; set; }
    public int critical_damage { get; set; }
}
