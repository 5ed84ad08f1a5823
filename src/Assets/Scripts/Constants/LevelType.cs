namespace Assets.Scripts.Constants
{
    /// <summary>
    /// 关卡类型。LevelData.type 以整数存进存档，所以顺序不能再改。
    /// </summary>
    public enum LevelType
    {
        /// <summary>
        /// Normal is 0, the stored value of an unset type. Append new types only.
        /// </summary>
        Normal,     //野外
        Temple,     //神庙
        Dungeun,    //地牢
        Altar,      //祭坛
        Nest,       //巢穴
        GemStone,   //宝石塔
        Maze,       //迷宫
        Challenge,  //挑战
        FireField   //火焰广场
    }
}
