/*
 * Keeps fixed daily limits and shop prices and applies them to a player's DailyData. ResetTimes
 * refills play time, every area counter, the shop limits and the cloud-save counts after sign-in,
 * and InitNewMapTime refills a single area when it unlocks. Each attack in battle subtracts a
 * speed-dependent cost from the remaining play time.
 */
using Assets.Scripts.Constants;

/// <summary>
/// 每日数据：游戏时间、各副本的进入次数、商城的每日限购和价格。
/// 时间的单位是 0.1 秒。
/// </summary>
public class DailyDataManager
{
    private static DailyDataManager _dailyDataManager;
    /// <summary>
    /// Lazily created; it keeps no per-player state, so one instance serves every PlayerData passed
    /// in.
    /// </summary>
    public static DailyDataManager Instance
    {
        get
        {
            if (_dailyDataManager == null)
            {
                _dailyDataManager = new DailyDataManager();
            }
            return _dailyDataManager;
        }
    }

    private const int MAX_ATTACK_TIME = 12000;      //每天的游戏时间（20 分钟）

    //每天各副本的进入次数
    private const int TEMPLE_TIME = 3;
    private const int DUNGEUN_TIME = 3;
    private const int ALTAR_TIME = 3;
    private const int NEST_TIME = 3;
    private const int GEM_TIME = 3;
    private const int MAZE_TIME = 3;
    private const int CHALLENGE_TIME = 1;

    //商城每天的限购次数
    private const int BOOK_TIME = 5;
    private const int COIN_TIME = 5;
    private const int MEAT_TIME = 5;
    private const int CANDY_TIME = 5;
    private const int QUARTZ_TIME = 5;
    private const int GET_IN_TIME = 3;

    /// <summary>
    /// 一次攻击消耗的游戏时间，与 PlayerInfoManager.GetTargetBattleSpeed 一致：速度 0..5 为 1.0..0.5 秒
    /// </summary>
    public int GetAttackTime(int speed)
    {
        // Values are in tenths of a second: speed 3 costs 7, so the 12000-tenth daily budget
        // covers about 1714 attacks, against 1200 at speed 0.
        switch (speed)
        {
            case 1: return 9;
            case 2: return 8;
            case 3: return 7;
            case 4: return 6;
            case 5: return 5;
        }
        // Speed 0 and any value outside 1 to 5 use the slowest cost of 10.
        return 10;
    }

    public int MaxAttackTime()
    {
        return MAX_ATTACK_TIME;
    }

    public int GetMazeMaxTime()
    {
        return MAZE_TIME;
    }

    /// <summary>
    /// 战斗中每攻击一次扣除游戏时间
    /// </summary>
    public void DecreasePlayerRemainTimeInBattle(PlayerData playerData)
    {
        // The cost uses the speed stored on the player at the moment of each attack.
        DecreasePlayerReaminGameTime(playerData, GetAttackTime(playerData.speed));
    }

    /// <summary>
    /// 扣除游戏时间，最少扣到 0
    /// </summary>
    public void DecreasePlayerReaminGameTime(PlayerData playerData, int time)
    {
        DailyData dailyData = playerData.GetDailyData();
        // The result is clamped, so a cost larger than what is left ends at exactly 0 instead of a
        // negative value.
        dailyData.remain_play_time -= time;
        if (dailyData.remain_play_time < 0)
        {
            dailyData.remain_play_time = 0;
        }
    }

    /// <summary>
    /// 签到成功后重置当天的次数
    /// </summary>
    public void ResetTimes(PlayerData playerData)
    {
        DailyData dailyData = playerData.GetDailyData();
        dailyData.remain_play_time = MaxAttackTime();
        // The general counter is not a constant but depends on the current VIP level, so a VIP
        // change takes effect at the next reset.
        dailyData.common_time = PlayerInfoManager.Instance.GetVipDailyCommonTime(playerData.GetPlayerInfo().vip_level);

        dailyData.temple_time = TEMPLE_TIME;
        dailyData.dungeun_time = DUNGEUN_TIME;
        dailyData.altar_time = ALTAR_TIME;
        dailyData.nest_time = NEST_TIME;
        dailyData.gem_time = GEM_TIME;
        dailyData.maze_time = GetMazeMaxTime();
        dailyData.challenge = CHALLENGE_TIME;

        dailyData.book = BOOK_TIME;
        dailyData.coin = COIN_TIME;
        dailyData.meat = MEAT_TIME;
        dailyData.candy = CANDY_TIME;
        dailyData.quartz = QUARTZ_TIME;
        dailyData.get_in = GET_IN_TIME;

        //云存档每天上传、下载各一次
        dailyData.up = 1;
        dailyData.down = 1;

        // Daily missions are reset together with the counters.
        MissionManager.Instance.ResetDailyMission(playerData.GetMissionData());
    }

    /// <summary>
    /// 新解锁的副本当天就可以进入
    /// </summary>
    public void InitNewMapTime(PlayerData playerData, MenuOperationType type)
    {
        DailyData dailyData = playerData.GetDailyData();
        // Types without a case leave the daily data unchanged.
        switch (type)
        {
            case MenuOperationType.Temple:
                dailyData.temple_time = TEMPLE_TIME;
                break;
            case MenuOperationType.Dungeun:
                dailyData.dungeun_time = DUNGEUN_TIME;
                break;
            case MenuOperationType.Altar:
                dailyData.altar_time = ALTAR_TIME;
                break;
            case MenuOperationType.Nest:
                dailyData.nest_time = NEST_TIME;
                break;
            case MenuOperationType.GemStone:
                dailyData.gem_time = GEM_TIME;
                break;
            case MenuOperationType.Maze:
                dailyData.maze_time = GetMazeMaxTime();
                break;
            case MenuOperationType.Challenge:
                dailyData.challenge = CHALLENGE_TIME;
                break;
        }
    }

    //商城价格（钻石）
    public int GetCoinPrice()
    {
        return 20;
    }

    public int GetQuartzPrice()
    {
        return 20;
    }

    public int GetMeatPrice()
    {
        return 20;
    }

    public int GetCandyPrice()
    {
        return 20;
    }

    public int GetGetInTimePrice()
    {
        return 50;
    }

    /// <summary>
    /// 提升到下一级战斗速度的价格：0 级升 1 级 100，之后每级多 100
    /// </summary>
    public int GetBattleSpeedPrice(int speed)
    {
        // Buying every step from 0 to 5 costs 100 + 200 + 300 + 400 + 500 = 1500.
        return (speed + 1) * 100;
    }
}
