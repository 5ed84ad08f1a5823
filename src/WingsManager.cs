/// <summary>
/// 翅膀管理类
/// </summary>
public class WingsManager
{
    /// <summary>
    /// Shared instance, created on the first access of Instance.
    /// </summary>
    private static WingsManager _wingsManager;
    public WingsManager() { }
    public static WingsManager Instance
    {
        get
        {
            if (_wingsManager == null)
            {
                _wingsManager = new WingsManager();
            }
            return _wingsManager;
        }
    }


    /// <summary>
    /// Attack, armor, HP and shield all scale one SkillManager curve, by 2, 1, 5 and 3
    /// respectively. Hit, avoid and critical equal the level itself.
    /// </summary>
    public int GetWingsAttack(int lv)
    {
        return 2 * SkillManager.Instance.MyCalcFunc(lv);
    }
    public int GetWingsArmor(int lv)
    {
        return SkillManager.Instance.MyCalcFunc(lv);
    }
    public int GetWingsHp(int lv)
    {
        return 5 * SkillManager.Instance.MyCalcFunc(lv);
    }
    public int GetWingsShield(int lv)
    {
        return 3 * SkillManager.Instance.MyCalcFunc(lv);
    }
    public int GetWingsHitAvoidCritical(int lv)
    {
        return lv;
    }

    public int GetFeatherCost(int lv)
    {
        // The cost steps up every 10 levels: levels 0-9 cost 50, levels 10-19 cost 100, and level
        // 25 costs 150.
        return (lv / 10 + 1) * 50;
    }
}
