namespace Assets.Scripts.Constants
{
    /// <summary>
    /// 攻击附带的技能效果（DamageInfo.skill_type 存进存档），None 必须为 0。
    /// </summary>
    public enum SKillType
    {
        None = 0,
        ZhongJi,    //重击
        Destroy     //破盾
    }
}
