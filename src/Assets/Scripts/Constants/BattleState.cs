namespace Assets.Scripts.Constants
{
    /// <summary>
    /// 战斗单位状态（BattleBean.state 存进存档），Normal 必须为 0。
    /// </summary>
    public enum BattleState
    {
        Normal = 0,
        Dizzy       //眩晕
    }
}
