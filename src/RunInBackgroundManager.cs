/*
 * Computes background play rewards and handles the daily sign-in. CalculateBackgroundGift caps an
 * attack count by the remaining daily play time and turns it into kill counts per monster quality.
 * It then pays experience, coin, diamonds, two materials and equipment drops through other
 * managers. SignInManager compares the day numbers of the current and last sign-in to tell apart
 * "already signed", "continued streak" and "reset". On a continued streak it also checks the
 * elapsed play time. A successful sign-in resets the daily counts, doubles them inside a fixed day
 * window, and pays diamonds and VIP points.
 */
using Assets.Scripts.Constants;
using System;
using System.Text;
using UnityEngine;

public class RunInBackgroundManager//运行在非游戏界面时的管理类
{
    #region singleton
    private static RunInBackgroundManager _runInBackgroundManager;//单例
    public static RunInBackgroundManager Instance
    {
        get
        {
            if (_runInBackgroundManager == null)
            {
                _runInBackgroundManager = new RunInBackgroundManager();
            }
            return _runInBackgroundManager;
        }
    }
    #endregion

    #region private param
    private StringBuilder _sb = new StringBuilder();
    #endregion

    #region public param
    /// <summary>
    /// Each read clears the shared builder before returning it, so text from an earlier read is
    /// lost.
    /// </summary>
    public StringBuilder SB
    {
        get
        {
            _sb.Remove(0, _sb.Length);
            return _sb;
        }
    }
    private int _speedUpCount;
    public int SpeedUpCount
    {
        get { return _speedUpCount; }
        set { _speedUpCount = value; }
    }
    #endregion

    /// <summary>
    /// 计算后台挂机收益
    /// </summary>
    public void CalculateBackgroundGift(PlayerData playerData, int attackCount)
    {
        // Integer division gives how many whole attacks the remaining daily time can pay for. Only
        // that many are charged and rewarded.
        int remainAttackCount = playerData.GetDailyData().remain_play_time / DailyDataManager.Instance.GetAttackTime(playerData.speed);
        attackCount = Mathf.Min(attackCount, remainAttackCount);
        DailyDataManager.Instance.DecreasePlayerReaminGameTime(playerData, attackCount * DailyDataManager.Instance.GetAttackTime(playerData.speed));
        //计算平均击杀数
        int averageKillNumber = OffLineManager.Instance.CalculateAverageMonsterKillNumber(attackCount);
        //计算玩家将这些怪打掉所对应的关卡等级
        int monsterLevel = OffLineManager.Instance.GetOfflineMonsterLevel(playerData);
        // Rounds the monster level down to a multiple of 5, with 1 as the minimum. For example, 23
        // gives 20, and 3 gives 0, which is raised to 1.
        int equipmentLevel = Mathf.Max(monsterLevel / 5 * 5, 1);
        //计算各个品质怪物击杀数量
        int purpleKillNumber = averageKillNumber / 30;
        // The split is one thirtieth purple, 40% blue, 30% green, and white takes the remainder.
        // For example, 300 kills give 10 purple, 120 blue, 90 green and 80 white.
        int blueKillNumber = (int)(averageKillNumber * 0.4f);
        int greenKillNumber = (int)(averageKillNumber * 0.3f);
        int whiteKillNumber = averageKillNumber - purpleKillNumber - blueKillNumber - greenKillNumber;
        int vipLevel = playerData.GetPlayerInfo().vip_level;
        //计算怪物掉落的经验值
        int totalExp = purpleKillNumber * TrophiesManager.Instance.GetMonsterDropExp(monsterLevel, (int)MonsterQuality.MonsterQuality_Purple);
        totalExp += blueKillNumber * TrophiesManager.Instance.GetMonsterDropExp(monsterLevel, (int)MonsterQuality.MonsterQuality_Blue);
        totalExp += greenKillNumber * TrophiesManager.Instance.GetMonsterDropExp(monsterLevel, (int)MonsterQuality.MonsterQuality_Green);
        totalExp += whiteKillNumber * TrophiesManager.Instance.GetMonsterDropExp(monsterLevel, (int)MonsterQuality.MonsterQuality_White);
        //vip影响
        totalExp += (int)(totalExp * PlayerInfoManager.Instance.GetVipCoinAndExpAdd(vipLevel) / 100.0f);
        PlayerInfoManager.Instance.ChangePlayerExp(playerData, totalExp);
        //计算怪物掉落的金币
        int totalCoin = purpleKillNumber * TrophiesManager.Instance.GetMonsterDropCoinNumber(monsterLevel, (int)MonsterQuality.MonsterQuality_Purple);
        totalCoin += blueKillNumber * TrophiesManager.Instance.GetMonsterDropCoinNumber(monsterLevel, (int)MonsterQuality.MonsterQuality_Blue);
        totalCoin += greenKillNumber * TrophiesManager.Instance.GetMonsterDropCoinNumber(monsterLevel, (int)MonsterQuality.MonsterQuality_Green);
        totalCoin += whiteKillNumber * TrophiesManager.Instance.GetMonsterDropCoinNumber(monsterLevel, (int)MonsterQuality.MonsterQuality_White);
        //vip对金币的影响
        totalCoin += (int)(totalCoin * PlayerInfoManager.Instance.GetVipCoinAndExpAdd(vipLevel) / 100.0f);
        PlayerInfoManager.Instance.ChangePlayerCoin(playerData, totalCoin);
        //计算钻石
        int diamondDrop = purpleKillNumber / 7;
        if (diamondDrop > 0)
        {
            PlayerInfoManager.Instance.ChangePlayerDiamond(playerData, diamondDrop);
        }
        //计算材料掉落
        int sugarCount = (int)(purpleKillNumber * 0.2f);
        if (sugarCount > 0)
        {
            MaterialInfo mi = new MaterialInfo("105", sugarCount);
            BagMaterialManager.Instance.GetOneMaterial(playerData, mi);
        }
        int meatCount = purpleKillNumber - sugarCount;
        if (meatCount > 0)
        {
            MaterialInfo mi = new MaterialInfo("104", meatCount);
            BagMaterialManager.Instance.GetOneMaterial(playerData, mi);
        }
        //计算装备的掉落

        OffLineManager.Instance.CalculateEquipmentDrop(playerData, SB, equipmentLevel, purpleKillNumber, blueKillNumber, greenKillNumber, whiteKillNumber);
    }
}

public class SignInManager
{
    #region singleton
    private static SignInManager _signInManager;

    public static SignInManager Instance
    {
        get
        {
            if (_signInManager == null)
            {
                _signInManager = new SignInManager();
            }
            return _signInManager;
        }
    }
    #endregion

    #region 成员变量
    private bool _isSignIn;

    public bool IsSignIn
    {
        get { return _isSignIn; }
        set { _isSignIn = value; }
    }
    #endregion

    #region public method

    /// <summary>
    /// Only a difference of zero days counts as already signed. A player who has never signed in
    /// gets 1, so this returns false.
    /// </summary>
    public bool CheckHasSignIn(PlayerData playerData, int time)
    {
        int dayDif = GetSignInContinuedDays(time, playerData);
        if (dayDif == 0)//已经签到过了
        {
            return true;
        }
        return false;
    }
    /// <summary>
    /// 进行签到，考虑是否是第一次
    /// </summary>
    /// <param name="playerData"></param>
    /// <param name="time"></param>
    public void SignIn(PlayerData playerData, int time)
    {
        // A difference of 1, including a first sign-in, continues the streak, and a larger
        // difference resets it to 1. A zero or negative difference changes nothing.
        int dayDif = GetSignInContinuedDays(time, playerData);
        if (dayDif == 1)//连续签到
        {
            // A player already flagged speed_up has the flag cleared and the streak continued
            // without the time check.
            if (playerData.GetPlayerInfo().speed_up)//是否是加速玩家
            {
                playerData.GetPlayerInfo().speed_up = false;
                playerData.GetDailyData().sign_in_continued_days += 1;
                playerData.GetDailyData().last_sign_in_time = time;
                OnSignInSuccess(playerData, time);
            }
            else//不是加速玩家
            {
                if (CheckIsAttackTimeNormal(playerData, time))
                {
                    playerData.GetDailyData().sign_in_continued_days += 1;
                    playerData.GetDailyData().last_sign_in_time = time;
                    OnSignInSuccess(playerData, time);
                }
                else
                {
                    // On a failed check, the time is still recorded and the flag is set, so the
                    // streak stays as it was and no reward is paid.
                    playerData.GetDailyData().last_sign_in_time = time;
                    playerData.GetPlayerInfo().speed_up = true;
                    GameManager.Instance.ShowOptionWindow("签到失败", "发现你是加速玩家，因此本次签到无效", MainSceneUIRoot.Instance.transform, null);
                }
            }
        }
        else if (dayDif > 1)
        {
            playerData.GetDailyData().sign_in_continued_days = 1;
            playerData.GetDailyData().last_sign_in_time = time;
            OnSignInSuccess(playerData, time);
        }
    }

    public void OnSignInSuccess(PlayerData playerData, int time)
    {
        GameManager.Instance.IsCanPlay = true;
        DailyDataManager.Instance.ResetTimes(playerData);
        if (CheckIsActivity(time))//活动期内
        {
            DoubleTimes(playerData.GetDailyData());
        }
        // Gives 5 diamonds per streak day, capped at 25, plus the VIP bonus. For example, day 3
        // pays 15, and day 7 or later pays 25.
        int diamond = Math.Min(playerData.GetDailyData().sign_in_continued_days * 5, 25)+PlayerInfoManager.Instance.GetVipDiamondSignInAdd(playerData.GetPlayerInfo().vip_level);
        PlayerInfoManager.Instance.ChangePlayerDiamond(playerData, diamond);
        int vipPoint = 10;
        PlayerInfoManager.Instance.ChangePlayerVipPoint(playerData, vipPoint);
        // Read after the 10 points are added, so the text shows the new balance.
        int existVipPoint = playerData.GetPlayerInfo().vip_point;
        int level = playerData.GetPlayerInfo().vip_level + 1;
        int requireVipPoint = PlayerInfoManager.Instance.GetVipUpRequireExp(level);
        // A return of -1 means the next VIP rank does not exist, so the vip points are paid as
        // diamonds and the text shows them folded into the diamond figure.
        if (requireVipPoint == -1)
        {
            PlayerInfoManager.Instance.ChangePlayerDiamond(playerData, vipPoint);
            diamond += vipPoint;
            string content = OperationTextCreateManager.Instance.CreateSignInRewardsText(playerData.GetDailyData().sign_in_continued_days, diamond);
            GameManager.Instance.ShowOptionWindow("签到成功", content, MainSceneUIRoot.Instance.transform,null);
        }
        else
        {
            string content = OperationTextCreateManager.Instance.CreateSignInRewardsText(playerData.GetDailyData().sign_in_continued_days, diamond, vipPoint, existVipPoint, requireVipPoint);
            GameManager.Instance.ShowOptionWindow("签到成功", content, MainSceneUIRoot.Instance.transform,null);
        }
    }

    private bool CheckIsAttackTimeNormal(PlayerData playerData, int time)
    {
        // Used play time is divided by 10. The check passes only when the current time is later
        // than the last sign-in time plus that count minus 300. For example, 600 used units give
        // 60, so with a last time of 100000 the current time must exceed 99760.
        int appCount = (DailyDataManager.Instance.MaxAttackTime() - playerData.GetDailyData().remain_play_time) / 10;//当时离线带走次数应该调用的次数
        int normalTime = playerData.GetDailyData().last_sign_in_time + appCount  - 300;
        int dif = time - normalTime;
        return dif > 0;
    }
    /// <summary>
    /// 检查是否是活动期间
    /// </summary>
    /// <returns></returns>
    private bool CheckIsActivity(int time)
    {
        // Shifts the timestamp by 28800 seconds (eight hours) before dividing into 86400-second
        // days. The window is day numbers 17577 to 17583 inclusive, which is seven days.
        int days = (time + 28800) / 86400;
        if (days <= 17583 && days > 17576)
        {
            return true;
        }
        return false;
    }

    public bool CheckIsCanGetNewYearGift(int signInTime)
    {
        int days = (signInTime + 28800) / 86400;
        // Same day numbering as CheckIsActivity, but the window starts one day earlier, covering
        // 17576 to 17583, which is eight days.
        if (days <= 17583 && days > 17575)
        {
            return true;
        }
        return false;
    }
    private void DoubleTimes(DailyData daily)
    {
        daily.common_time *= 2;
        daily.dungeun_time *= 2;
        daily.altar_time *= 2;
        daily.gem_time *= 2;
        daily.maze_time *= 2;
        daily.challenge *= 2;
        daily.nest_time *= 2;
        daily.temple_time *= 2;
    }
    #endregion

    #region private method
    private int GetSignInContinuedDays(int time, PlayerData playerData)
    {
        if (playerData.GetDailyData().last_sign_in_time != 0)
        {
            // Both times are converted into shifted day numbers, and those are subtracted. For
            // example, a time of 90000 gives day 1 and a last time of 3000 gives day 0, so the
            // difference is 1.
            int dif = (time + 28800) / 86400 - (playerData.GetDailyData().last_sign_in_time + 28800) / 86400;
            return dif;
        }
        // A last sign-in time of 0 means the player has never signed in, and it is treated as a
        // one-day gap.
        return 1;
    }
    #endregion
}
