/// <summary>
/// 翅膀各项的升级等级，新建时全为 0。以 JSON 存进 PlayerData.wings_content。
/// </summary>
public class WingsData
{
    public WingsData()
    {
    }

    /// <summary>
    /// Each property is an upgrade count for one stat; nothing here caps it or turns it into a
    /// bonus.
    /// </summary>
    public int attack { get; set; }

    public int armor { get; set; }

    public int hp { get; set; }

    public int shield { get; set; }

    public int hit { get; set; }

    public int avoid { get; set; }

    public int critical { get; set; }
}
