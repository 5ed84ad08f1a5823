/// <summary>
/// 玩家信息，以 JSON 存进 PlayerData.player_info_content。
/// </summary>
public class PlayerInfo
{
    /// <summary>
    /// Leaves every property at its default, so level, star and present_nest are 0 here rather than
    /// the new-player value of 1.
    /// </summary>
    public PlayerInfo()
    {
    }

    // 新玩家的默认值，其余为 0、false 或 null
    public PlayerInfo(bool isOwn)
    {
        // The isOwn value is never read; calling this overload is what applies the new-player
        // values.
        bag_capacity = Constant.BAG_EQUIP_BASIC_CAPACITY;
        // 第一个野外关卡
        present_nest = 1;
        level = 1;
        star = 1;
    }

    public string name { get; set; }

    public string IMEI { get; set; }

    // 职业 1 战士 2 猎人 3 法师
    public int occupatin_id { get; set; }

    public int level { get; set; }

    public int star { get; set; }

    // 转生次数
    public int rebirth { get; set; }

    public int present_exp { get; set; }

    /// <summary>
    /// Nothing here computes require_exp, so a new player has 0 until other code sets it.
    /// </summary>
    public int require_exp { get; set; }

    public int coin { get; set; }

    public int diamond { get; set; }

    public int feather { get; set; }

    public int fire { get; set; }

    public int vip_level { get; set; }

    public int vip_point { get; set; }

    // 背包容量
    public int bag_capacity { get; set; }

    // 离线时间上限（小时）
    public int max_off_line { get; set; }

    // 当前所在的野外关卡 id
    public int present_nest { get; set; }

    // 签到时被判定为加速玩家
    public bool speed_up { get; set; }
}
