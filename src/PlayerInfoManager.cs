/*
 * Applies player-facing state changes to a PlayerData: levelling, rebirth and star counters,
 * currency changes, VIP progression, attack speed and equipment swaps. Each change edits
 * PlayerInfo or PlayerData in place, then raises a matching event if it has subscribers. Level-up,
 * VIP and equipment changes also call PlayerPropertiesManager, so derived stats are refreshed
 * before listeners run. The remaining methods are lookup tables and formulas for costs, limits and
 * rewards; the cumulative thresholds in GetVipUpRequireExp drive both VIP level-ups and the VIP
 * point cap.
 */
using System;
using Assets.Scripts.Constants;
using UnityEngine;

public class PlayerInfoManager
{
    #region 单例类实现

    /// <summary>
    /// Backing field for the lazily created instance; Instance creates it on first read and returns
    /// that same object on every later read.
    /// </summary>
    private static PlayerInfoManager _playerInfoManager;

    /// <summary>
    /// 角色干预管理类单例实现
    /// </summary>
    public static PlayerInfoManager Instance
    {
        get
        {
            if (_playerInfoManager == null)
            {
                _playerInfoManager = new PlayerInfoManager();
            }
            return _playerInfoManager;
        }
    }

    #endregion

    #region 变量

    /// <summary>
    /// 玩家经验改变代理
    /// </summary>
    public delegate void PlayerExpChangeDele(PlayerInfo playerInfo);
    /// <summary>
    /// 玩家元宝改变代理
    /// </summary>
    public delegate void PlayerCoinChangeDele(PlayerInfo playerInfo);
    /// <summary>
    /// 玩家钻石改变代理
    /// </summary>
    public delegate void PlayerDiamondChangeDele(PlayerInfo playerInfo);
    /// <summary>
    /// 玩家装备改变代理
    /// </summary>
    public delegate void PlayerEquipmentChangeDele(int occupationId, Equipment equipment);
    /// <summary>
    /// 玩家等级改变代理
    /// </summary>
    public delegate void PlayerLevelChangedDele(PlayerData playerData);
    /// <summary>
    /// 玩家VIP改变代理
    /// </summary>
    public delegate void PlayerVipChangeDele(PlayerInfo playerInfo);
    /// <summary>
    /// 玩家星级改变代理
    /// </summary>
    public delegate void PlayerStarChangedDele(PlayerData playerData);
    /// <summary>
    /// 玩家攻击速度改变代理
    /// </summary>
    public delegate void PlayerSpeedChangeDele(float speed);
    /// <summary>
    /// 玩家羽毛事件改变
    /// </summary>
    public delegate void PlayerFeatherChangeDele(int number);
    /// <summary>
    /// 玩家火焰改变事件
    /// </summary>
    public delegate void PlayerFireChangeDele(int number);
    /// <summary>
    /// 玩家转生改变事件
    /// </summary>
    public delegate void PlayerRebirthDele(PlayerData playerData);

    /// <summary>
    /// 角色经验改变事件
    /// </summary>
    public event PlayerExpChangeDele OnPlayerExpChanged;
    /// <summary>
    /// 角色元宝改变事件
    /// </summary>
    public event PlayerCoinChangeDele OnPlayerCoinChanged;
    /// <summary>
    /// 玩家钻石改变事件
    /// </summary>
    public event PlayerDiamondChangeDele OnPlayerDiamondChanged;
    /// <summary>
    /// 玩家装备改变事件
    /// </summary>
    public event PlayerEquipmentChangeDele OnPlayerEquipmentChanged;
    /// <summary>
    /// 玩家等级改变事件
    /// </summary>
    public event PlayerLevelChangedDele OnPlayerLevelChanged;
    /// <summary>
    /// 玩家VIP改变事件
    /// </summary>
    public event PlayerVipChangeDele OnPlayerVipChanged;
    /// <summary>
    /// 玩家星级改变事件
    /// </summary>
    public event PlayerStarChangedDele OnPlayerStarChanged;
    /// <summary>
    /// 玩家攻击速度改变事件
    /// </summary>
    public event PlayerSpeedChangeDele OnPlayerSpeedChanged;
    /// <summary>
    /// 玩家羽毛改变事件
    /// </summary>
    public event PlayerFeatherChangeDele OnPlayerFeatherChanged;
    /// <summary>
    /// 玩家火焰改变事件
    /// </summary>
    public event PlayerFireChangeDele OnPlayerFireChanged;
    /// <summary>
    /// 玩家转生事件
    /// </summary>
    public event PlayerRebirthDele OnPlayerRebirthed; 

    #endregion

    #region 角色属性相关

    /// <summary>
    /// 玩家升级
    /// </summary>
    public void PlayerLevelUp(PlayerData playerData)
    {
        PlayerInfo playerInfo = playerData.GetPlayerInfo();
        // Only one level is gained per call, even if present_exp covers several; the surplus stays
        // in present_exp. For example, level 1 with 1000 exp against 840 required becomes level 2
        // with 160 exp and a new requirement of 1080.
        if (playerInfo.present_exp >= playerInfo.require_exp)
        {
            playerInfo.level++;
            playerInfo.present_exp -= playerInfo.require_exp;
            // The requirement is recomputed for the new level before properties and listeners see
            // the change.
            playerInfo.require_exp = GetLevelUpRequireExp(playerInfo.level);
            //计算经验池上限
            PlayerPropertiesManager.Instance.UpdatePlayerPropertiesWhenLevelUp(playerData);

            if (OnPlayerLevelChanged != null)
            {
                OnPlayerLevelChanged(playerData);
            }
            //检查外挂
            if (playerData.days <= 10 && playerInfo.level >= 50 && playerInfo.vip_level < 3)
            {
                DataManager.Instance.DeleteAllJsonData();
                Application.Quit();
            }
        }
    }

    /// <summary>
    /// 玩家转生
    /// </summary>
    public void PlayerRebirth(PlayerData playerData)
    {
        PlayerInfo playerInfo = playerData.GetPlayerInfo();
        // Only increments the counter; no cost or requirement is checked here.
        playerInfo.rebirth++;
        if (OnPlayerRebirthed != null)
        {
            OnPlayerRebirthed(playerData);
        }
    }

    /// <summary>
    /// 玩家突破
    /// </summary>
    public void PlayerStarLevelUp(PlayerData playerData)
    {
        PlayerInfo playerInfo = playerData.GetPlayerInfo();
        playerInfo.star++;
        if (OnPlayerStarChanged != null)
        {
            OnPlayerStarChanged(playerData);
        }
    }

    /// <summary>
    /// 添加玩家经验
    /// </summary>
    public void ChangePlayerExp(PlayerData playerData, int exp)
    {
        // The amount is added as given, so a negative value subtracts and nothing bounds the
        // result; this method does not level up, because PlayerLevelUp does that.
        playerData.GetPlayerInfo().present_exp += exp;
        if (OnPlayerExpChanged != null)
        {
            OnPlayerExpChanged(playerData.GetPlayerInfo());
        }
    }

    /// <summary>
    /// 添加玩家元宝
    /// </summary>
    public void ChangePlayerCoin(PlayerData playerData, int coin)
    {
        playerData.GetPlayerInfo().coin += coin;
        if (OnPlayerCoinChanged != null)
        {
            OnPlayerCoinChanged(playerData.GetPlayerInfo());
        }
    }

    /// <summary>
    /// 添加玩家羽毛
    /// </summary>
    public void ChangePlayerFeather(PlayerData playerData, int feather)
    {
        // Unlike coin and diamond, the feather and fire events receive the new total rather than
        // PlayerInfo.
        playerData.GetPlayerInfo().feather += feather;
        if (OnPlayerFeatherChanged != null)
        {
            OnPlayerFeatherChanged(playerData.GetPlayerInfo().feather);
        }
    }

    /// <summary>
    /// 添加玩家火焰值
    /// </summary>
    public void ChangePlayerFire(PlayerData playerData, int fire)
    {
        playerData.GetPlayerInfo().fire += fire;
        if (OnPlayerFireChanged != null)
        {
            OnPlayerFireChanged(playerData.GetPlayerInfo().fire);
        }
    }

    /// <summary>
    /// 添加玩家钻石
    /// </summary>
    public void ChangePlayerDiamond(PlayerData playerData, int diamond)
    {
        playerData.GetPlayerInfo().diamond += diamond;
        if (OnPlayerDiamondChanged != null)
        {
            OnPlayerDiamondChanged(playerData.GetPlayerInfo());
        }
    }

    /// <summary>
    /// 改变VIP经验
    /// </summary>
    public void ChangePlayerVipPoint(PlayerData playerData, int point)
    {
        PlayerInfo playerInfo = playerData.GetPlayerInfo();
        // vip_point is cumulative and checked against cumulative thresholds, so it is not reduced
        // when a level is gained.
        playerInfo.vip_point += point;
        //1.根据经验值计算升级后的最高VIP等级，并看是否升级
        int nextRequireExp = GetVipUpRequireExp(playerInfo.vip_level + 1);
        int up = 0;
        // Counts how many thresholds the new total passes, and the -1 returned beyond level 5 ends
        // the loop. For example, VIP 1 at 1100 points passes 500 and 1000 but not 1500, so up = 2.
        while (playerInfo.vip_point >= nextRequireExp && nextRequireExp != -1)
        {
            up++;
            nextRequireExp = GetVipUpRequireExp(playerInfo.vip_level + up + 1);
        }
        //如果升级
        if (up > 0)
        {
            for (int i = 0; i < up; i++)
            {
                // Each level reached adds its own GetAddTimeWhenVipUp amount; in the example,
                // levels 2 and 3 add 1 each.
                playerData.GetDailyData().common_time += GetAddTimeWhenVipUp(playerInfo.vip_level + i + 1);
            }
            playerInfo.vip_level += up;
            // Recomputed once, after all gained levels are applied.
            PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);

            if (OnPlayerVipChanged != null)
            {
                OnPlayerVipChanged(playerInfo);
            }
        }
        //2.看溢出的VIP经验，如果大于经验池，就转化为钻石
        if (playerInfo.vip_point > GetVipUpRequireExp(5))
        {
            int diff = playerInfo.vip_point - GetVipUpRequireExp(5);
            playerInfo.vip_point -= diff;
            ChangePlayerDiamond(playerData, diff);
        }
    }

    /// <summary>
    /// 玩家加速
    /// </summary>
    public void PlayerAttackSpeedUp(PlayerData playerData)
    {
        // speed has no upper bound here; GetTargetBattleSpeed returns 1 for any level above 5.
        playerData.speed++;
        // The value from DailyDataManager is multiplied by 100 before it is passed to GameManager.
        int attackTime = DailyDataManager.Instance.GetAttackTime(playerData.speed) * 100;
        GameManager.Instance.ChangeAndroidAttackSpeed(attackTime);
        if (OnPlayerSpeedChanged != null)
        {
            float speed = PlayerInfoManager.Instance.GetTargetBattleSpeed(playerData.speed);
            OnPlayerSpeedChanged(speed);
        }
    }

    /// <summary>
    /// 更换装备
    /// </summary>
    public void ReplacePlayerEquipment(PlayerData playerData, int index)
    {
        //1.分离下一件和升级后的装备
        EquipmentContainer equipmentNext = playerData.GetBagEquipment()[index];
        // The worn slot is chosen by the new item's position and may be null when nothing is worn
        // there.
        EquipmentContainer equipmentPrev = playerData.GetSuitEquipment()[equipmentNext.GetEquipment().position];
        //2.处理之前的装备
        BagEquipmentManager.Instance.RemoveOneEquipment(playerData, index);
        if (equipmentPrev != null)
        {
            BagEquipmentManager.Instance.GetOneNewEquipment(playerData, equipmentPrev);    
        }
        //3.给会士穿上最新的装备
        playerData.GetSuitEquipment()[equipmentNext.GetEquipment().position] = equipmentNext;
        // Stats are recomputed after the slot changes and before listeners run.
        PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);
        //4.调用代理
        if (OnPlayerEquipmentChanged != null)
        {
            OnPlayerEquipmentChanged(playerData.GetPlayerInfo().occupatin_id, equipmentNext.GetEquipment());
        }
    }

    #endregion

    #region 数据管理工具方法

    /// <summary>
    /// 随机获得红点
    /// </summary>
    public int RollRedDropRate()
    {
        // Unity's integer Random.Range excludes the maximum, so this yields 100 to 659.
        return UnityEngine.Random.Range(100, 660);
    }

    /// <summary>
    /// 随机获得天赋点
    /// </summary>
    public int RollTalentDropRate()
    {
        // Yields 100 to 284, for the same reason.
        return UnityEngine.Random.Range(100, 285);
    }

    /// <summary>
    /// 获得指定加速等级的对应战斗时间
    /// </summary>
    public float GetTargetBattleSpeed(int speedLevel)
    {
        // Each speed level from 1 to 5 lowers the multiplier by 0.1; any other level gives 1.
        switch (speedLevel)
        {
            case 1: return 0.9f;
            case 2: return 0.8f;
            case 3: return 0.7f;
            case 4: return 0.6f;
            case 5: return 0.5f;
        }
        return 1f;
    }

    /// <summary>
    /// 获得角色基础属性上限
    /// </summary>
    public int GetCharactorBasePropertyLimit(int level,int star,int rebirth)
    {
        int rebirthAdd = 0;
        // For example, level 60, star 2 and rebirth 2 give 1500 + 300 + (2000 + 200) = 4000.
        if (rebirth > 0)
        {
            rebirthAdd = 1000*rebirth + 100*(rebirth - 1)*rebirth;
        }
        return level*25 + (1 + star)*star*50 + rebirthAdd;
    }

    /// <summary>
    /// 获得角色职业显示文本
    /// </summary>
    public string GetCharactorOccupationText(int occupationId)
    {
        // Ids 1 to 3 map to the three class labels, and any other id returns string.Empty.
        switch (occupationId)
        {
                case 1: return "职业：战士";
                case 2: return "职业：游侠";
                case 3: return "职业：法师";
        }
        return string.Empty;
    }

    /// <summary>
    /// 获取离线时间的钻石消耗
    /// </summary>
    public int GetOfflineTimeDiamondCost(int present)
    {
        // Computes (present − 3) × 50, so present 4 costs 50 and present 6 costs 150.
        return (present - 4 + 1) * 50;
    }

    /// <summary>
    /// 获得玩家VIP带来的项目加成比例
    /// </summary>
    public int GetVipCoinAndExpAdd(int vipLevel)
    {
        // Gives 5 per VIP level, and 0 for levels outside 1 to 5.
        switch (vipLevel)
        {
                case 1: return 5;
                case 2: return 10;
                case 3: return 15;
                case 4: return 20;
                case 5: return 25;
        }
        return 0;
    }

    /// <summary>
    /// 累加升级到指定VIP等级所需的VIP经验
    /// </summary>
    public int GetVipUpRequireExp(int targetLevel)
    {
        // These are cumulative totals, not per-level steps; -1 beyond level 5 stops the loop in
        // ChangePlayerVipPoint, and the level-5 total is its point cap.
        switch (targetLevel)
        {
                case 1: return 100;
                case 2: return 500;
                case 3: return 1000;
                case 4: return 1500;
                case 5: return 2000;
        }
        return -1;
    }

    /// <summary>
    /// 计算玩家转生后基础属性的提升
    /// </summary>
    public int GetPropertyUpgradeWhenRebrith(int presentRebirth)
    {
        // For example, presentRebirth 2 gives 1400, and GetRequireFireWhenRebirth uses the same
        // formula.
        return 1000 + presentRebirth*200;
    }

    /// <summary>
    /// 获得玩家转生所需要的火焰数
    /// </summary>
    public int GetRequireFireWhenRebirth(int presentRebirth)
    {
        return 1000 + presentRebirth * 200;
    }

    /// <summary>
    /// 获得玩家转生所需要的金币
    /// </summary>
    public int GetRequireCoinWhenRebirth(int presentRebirth)
    {
        // For example, presentRebirth 1 gives 7,000,000.
        return 5000000 + 2000000*presentRebirth;
    }

    /// <summary>
    /// 计算当前等级升级所需要的经验
    /// </summary>
    public int GetLevelUpRequireExp(int presentLevel)
    {
        // The band is presentLevel/5 + 1, so each case covers five levels: 1 is 0–4, 2 is 5–9, 3
        // is 10–14, 4–6 is 15–29, 7–10 is 30–49, 11–14 is 50–69 and 15–20 is 70–99. Level 100 and
        // above gets 900,000,000. For example, level 12 gives 27,600 + 5,000 = 32,600.
        switch (presentLevel / 5 + 1)
        {
            case 1:
                return presentLevel * 240 + 600;
            case 2:
                return presentLevel * 500 + 1200;
            case 3:
                return presentLevel * 2300 + 2500 * (presentLevel - 10);
            case 4:
            case 5:
            case 6:
                return presentLevel * 3300 + 3000 * (presentLevel - 15);
            case 7:
            case 8:
            case 9:
            case 10:
                return 155000 + 8000 * (presentLevel - 20);
            case 11:
            case 12:
            case 13:
            case 14:
                return 600000 + 90000 * (presentLevel - 50);
            case 15:
            case 16:
            case 17:
            case 18:
            case 19:
            case 20:
                return 2400000 + 200000 * (presentLevel - 70);
        }
        return 900000000;
    }

    /// <summary>
    /// 获得对应VIP等级所拥有的除正常时间外的时间
    /// </summary>
    public int GetVipDailyCommonTime(int vipLevel)
    {
        // VIP 0 and 1 get no extra time.
        switch (vipLevel)
        {
            case 2:
                return 1;
            case 3:
                return 2;
            case 4:
                return 3;
            case 5:
                return 5;
        }
        return 0;
    }

    /// <summary>
    /// 获得VIP等级对应的钻石签到福利
    /// </summary>
    public int GetVipDiamondSignInAdd(int vipLevel)
    {
        // For example, VIP 3 gives 15.
        return vipLevel*5;
    }

    /// <summary>
    /// 获得每个VIP等级提升时所增加的可购买次数
    /// </summary>
    private int GetAddTimeWhenVipUp(int presentLevel)
    {
        // The argument is the VIP level just reached: 2 to 4 add 1, 5 adds 2, and any other level
        // adds 0.
        switch (presentLevel)
        {
            case 2:
            case 3:
            case 4:
                return 1;
            case 5:
                return 2;
        }
        return 0;
    }

    #endregion
}
