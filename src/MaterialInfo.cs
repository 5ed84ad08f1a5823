/// <summary>
/// 一种材料及其数量。
/// </summary>
public class MaterialInfo
{
    /// <summary>
    /// Leaves id null and number 0.
    /// </summary>
    public MaterialInfo()
    {
    }

    /// <summary>
    /// Stores both arguments without checking them.
    /// </summary>
    public MaterialInfo(string id, int number)
    {
        this.id = id;
        this.number = number;
    }

    public string id { get; set; }

    public int number { get; set; }
}
