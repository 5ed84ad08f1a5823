using System.Collections.Generic;

/// <summary>
/// 已领取的礼包码。以 JSON 存进 PlayerData.gift_content。
/// </summary>
public class ReceiveGiftData
{
    public ReceiveGiftData()
    {
    }

    public ReceiveGiftData(bool isOwn)
    {
        package = new List<string>();
    }

    // 已领取的礼包码
    public List<string> package { get; set; }

    // 本版本的更新礼包已领取
    public bool update { get; set; }
}
