/// <summary>
/// 各区域已解锁的最高关卡 id。以 JSON 存进 PlayerData.unlock_content。
/// </summary>
public class UnlockLevelData
{
    // 新玩家也用这个构造：每个区域先解锁第一关（ConfigDataManager 的 id 编号）
    public UnlockLevelData()
    {
        // The five starting ids go up by 100 per region, from 101 to 501, in the order the
        // properties are declared below.
        TempleUnlockLevel = 101;
        DunGeunUnlockLevel = 201;
        AltarUnlockLevel = 301;
        NestUnlockLevel = 401;
        ChallengeUnlockLevel = 501;
    }

    /// <summary>
    /// The setters accept any int; nothing here keeps a value inside its region's block of ids.
    /// </summary>
    public int TempleUnlockLevel { get; set; }

    public int DunGeunUnlockLevel { get; set; }

    public int AltarUnlockLevel { get; set; }

    public int NestUnlockLevel { get; set; }

    public int ChallengeUnlockLevel { get; set; }
}
