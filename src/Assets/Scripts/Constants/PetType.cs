namespace Assets.Scripts.Constants
{
    /// <summary>
    /// 宠物类型，顺序同 Constant.MERCENARY_TYPE_*（PetData.type 存进存档）。
    /// </summary>
    public enum PetType
    {
        Power = 0,
        Agile = 1,
        Magic = 2
    }
}
