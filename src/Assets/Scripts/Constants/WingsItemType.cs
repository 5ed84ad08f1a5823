namespace Assets.Scripts.Constants
{
    /// <summary>
    /// 翅膀的升级项，与 WingsData 的字段一一对应。
    /// </summary>
    public enum WingsItemType
    {
        Attack,
        Armor,
        Hp,
        Shield,
        Hit,
        Avoid,
        Critical
    }
}
