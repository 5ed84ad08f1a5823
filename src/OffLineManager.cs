/// <summary>
/// Turns the time a player was away into rewards. It caps the offline span and spends part of the
/// player's remaining daily play time. It then estimates kills by running real battle turns in a
/// loop, and from those kills grants experience, coins, diamonds, materials and equipment to the
/// given PlayerData. GetOfflineGifts drives the whole flow and builds one rich-text summary in a
/// StringBuilder that the helpers append to. Kill estimation switches off the game, battle-info and
/// battle triggers while it simulates and switches them back afterwards. Equipment counts come from
/// the purple-monster count, are split by level tier, and are then filtered through the player's
/// pick-up quality and level settings.
/// </summary>
public class OffLineManager {
    #region Single
    private static OffLineManager _offLineManager;
    public OffLineManager() { }

    /// <summary>
    /// Lazily creates the shared instance on the first read; later reads return that same object.
    /// </summary>
    public static OffLineManager Instance
    {
        get
        {
            if (_offLineManager == null)
            {
                _offLineManager = new OffLineManager();
            }
            return _offLineManager;
        }
    }
    #endregion

    /// <summary>
    /// Applies every reward to playerData as it goes and returns only the summary text. time and
    /// off_line_time are treated as seconds, since ShowOfflineTimeDetails splits their difference
    /// by 86400, 3600 and 60.
    /// </summary>
    public string GetOfflineGifts(PlayerData playerData, int time)
    {
        var sb = new System.Text.StringBuilder();
        var dailyData = playerData.GetDailyData();
        var wantPlayTime = time - dailyData.off_line_time;

        ShowOfflineTimeDetails(wantPlayTime, sb);

        sb.Append("\n获得了:");
        // max_off_line is in hours, so a cap of 8 allows at most 28800 seconds however long the
        // player was away.
        var actualOfflineTime = System.Math.Min(wantPlayTime, playerData.GetPlayerInfo().max_off_line * 3600);
        // Each counted offline second is worth ten units of remaining play time, never more than
        // what is left for the day. That amount is deducted on the next line before any kills are
        // simulated.
        var actualRemainPlayTime = System.Math.Min(actualOfflineTime * 10, dailyData.remain_play_time);
        DailyDataManager.Instance.DecreasePlayerReaminGameTime(playerData, actualRemainPlayTime);

        // Integer division, so leftover time shorter than one attack is dropped; attack time
        // depends on the player's speed.
        var attackCount = actualRemainPlayTime / DailyDataManager.Instance.GetAttackTime(playerData.speed);

        var averageMonsterKillNumber = CalculateAverageMonsterKillNumber(attackCount);
        var level = GetOfflineMonsterLevel(playerData);
        // Rounds the monster level down to a multiple of 5 with a floor of 1: level 23 gives 20,
        // level 3 gives 0 and then 1.
        var equipmentLevel = System.Math.Max((level / 5) * 5, 1);
        // With 300 average kills: purple 300/30 = 10, blue 120, green 90, and white takes the
        // remainder of 80, so the four always add up to the kill count.
        var purpleMonster = averageMonsterKillNumber / 30;
        var blueMonster = (int)(averageMonsterKillNumber * 0.4f);
        var greenMonster = (int)(averageMonsterKillNumber * 0.3f);
        var whiteMonster = averageMonsterKillNumber - purpleMonster - blueMonster - greenMonster;

        var vipLevel = playerData.GetPlayerInfo().vip_level;

        //计算经验
        var exp = purpleMonster * TrophiesManager.Instance.GetMonsterDropExp(level, (int)Assets.Scripts.Constants.MonsterQuality.MonsterQuality_Purple);
        exp += blueMonster * TrophiesManager.Instance.GetMonsterDropExp(level, (int)Assets.Scripts.Constants.MonsterQuality.MonsterQuality_Blue);
        exp += greenMonster * TrophiesManager.Instance.GetMonsterDropExp(level, (int)Assets.Scripts.Constants.MonsterQuality.MonsterQuality_Green);
        exp += whiteMonster * TrophiesManager.Instance.GetMonsterDropExp(level, (int)Assets.Scripts.Constants.MonsterQuality.MonsterQuality_White);
        // VIP bonus as a percentage of the summed experience: 1000 exp with a 10 bonus becomes
        // 1100. Coins get the same treatment below.
        exp += (int)(exp * PlayerInfoManager.Instance.GetVipCoinAndExpAdd(vipLevel) / 100f);

        //计算金币
        var coin = purpleMonster * TrophiesManager.Instance.GetMonsterDropCoinNumber(level, (int)Assets.Scripts.Constants.MonsterQuality.MonsterQuality_Purple);
        coin += blueMonster * TrophiesManager.Instance.GetMonsterDropCoinNumber(level, (int)Assets.Scripts.Constants.MonsterQuality.MonsterQuality_Blue);
        coin += greenMonster * TrophiesManager.Instance.GetMonsterDropCoinNumber(level, (int)Assets.Scripts.Constants.MonsterQuality.MonsterQuality_Green);
        coin += whiteMonster * TrophiesManager.Instance.GetMonsterDropCoinNumber(level, (int)Assets.Scripts.Constants.MonsterQuality.MonsterQuality_White);
        coin += (int)(coin * PlayerInfoManager.Instance.GetVipCoinAndExpAdd(vipLevel) / 100f);

        //钻石
        var diamond = purpleMonster / 7;

        //加经验
        PlayerInfoManager.Instance.ChangePlayerExp(playerData, exp);
        sb.Append("<color=#999900>");
        sb.Append(exp);
        sb.Append("经验 ");

        //加金币
        PlayerInfoManager.Instance.ChangePlayerCoin(playerData, coin);
        sb.Append(coin);
        sb.Append("金币</color> ");

        //加钻石
        if (diamond > 0)
        {
            PlayerInfoManager.Instance.ChangePlayerDiamond(playerData, diamond);
            sb.Append("<color=#9F79EE>");
            sb.Append(diamond);
            sb.Append("钻石</color> ");
        }

        //加糖
        var sugarCount = (int)(purpleMonster * 0.2f);
        if (sugarCount > 0)
        {
            var sugarMaterial = new MaterialInfo("105", sugarCount);
            BagMaterialManager.Instance.GetOneMaterial(playerData, sugarMaterial);
            sb.Append("<color=#999900>");
            sb.Append(sugarCount);
            sb.Append("糖</color> ");
        }

        //加肉
        var meatCount = purpleMonster - sugarCount;
        if (meatCount > 0)
        {
            var meatMaterial = new MaterialInfo("104", meatCount);
            BagMaterialManager.Instance.GetOneMaterial(playerData, meatMaterial);
            sb.Append("<color=#999900>");
            sb.Append(meatCount);
            sb.Append("肉</color> ");
        }

        // Equipment is granted after the other rewards so its text lands after them in the
        // summary.
        CalculateEquipmentDrop(playerData, sb, equipmentLevel, purpleMonster, blueMonster, greenMonster, whiteMonster);
        sb.Append("\n您的离线时间上限为:<color=#FFC000>");
        sb.Append(playerData.GetPlayerInfo().max_off_line);
        sb.Append("</color>小时");

        return sb.ToString();
    }

    public void ShowOfflineTimeDetails(int time, System.Text.StringBuilder sb)
    {
        // Splits seconds into days, hours, minutes and seconds: 90061 gives 1 day, 1 hour, 1
        // minute and 1 second.
        var day = time / 86400;
        var hour = (time - day * 86400) / 3600;
        var minute = (time - day * 86400 - hour * 3600) / 60;
        var second = time - day * 86400 - hour * 3600 - minute * 60;

        sb.Append("您离线了:<color=#999900>");
        sb.Append(day);
        sb.Append("天");
        sb.Append(hour);
        sb.Append("小时");
        sb.Append(minute);
        sb.Append("分");
        sb.Append(second);
        sb.Append("秒</color>");
    }

    public int GetOfflineMonsterLevel(PlayerData playerData)
    {
        int nest = playerData.GetPlayerInfo().present_nest;
        ConfigNormalLevel cnl = ConfigDataManager.Instance.GetConfigNormalLevel(nest);
        // Uses the integer midpoint of the current nest's min_level and level, so 10 and 15 give
        // 12.
        var level = (cnl.min_level + cnl.level) / 2;
        return level;
    }

    /// <summary>
    /// Runs 20 independent simulated fights and averages their kill estimates.
    /// </summary>
    public int CalculateAverageMonsterKillNumber(int attackCount)
    {
        var monsterKillNumberTotal = 0;
        // These three flags stay off for all 20 runs and are restored only after the loop. An
        // exception inside a run would leave them off.
        GameManager.Instance.IsCanPlay = false;
        BattleInfoManager.Instance.IsTrigger = false;
        BattleManager.Instance.IsTrigger = false;
        for (int i = 0; i < 20; i++)
        {
            monsterKillNumberTotal += CalculateMonsterKillNumber(attackCount);
        }
        BattleInfoManager.Instance.IsTrigger = true;
        BattleManager.Instance.IsTrigger = true;
        GameManager.Instance.IsCanPlay = true;
        // Integer average; runs that end in a loss contribute 0 and pull it down.
        monsterKillNumberTotal = monsterKillNumberTotal / 20;
        return monsterKillNumberTotal;
    }

    private int CalculateMonsterKillNumber(int attackCount)
    {
        // Works on the PlayerData returned by DataManager.LoadJonData, not on the object
        // GetOfflineGifts received, and attaches a fresh battle for the current nest to it.
        var playerData = DataManager.Instance.LoadJonData();
        var playerInfo = playerData.GetPlayerInfo();
        var present_nest = playerInfo.present_nest;
        var configNormalLevel = ConfigDataManager.Instance.GetConfigNormalLevel(present_nest);
        playerData.SetBattleInfo(new BattleInfoContainer(playerData, present_nest, configNormalLevel, Assets.Scripts.Constants.LevelType.Normal, true));

        GameManager.Instance.IsCanPlay = false;
        BattleInfoManager.Instance.IsTrigger = false;
        // Sets the flags off again; this method does not restore them, so its caller in this class
        // turns them back on.
        BattleManager.Instance.IsTrigger = false;
        int turnCount = 0;
        while (true)
        {
            // Each pass runs one battle turn, then checks for a turn cap, a cleared wave or a
            // defeated player.
            BattleManager.Instance.BattleTurnStart(playerData);
            turnCount++;
            // Stops endless fights: after 121 turns the loop exits and that count is used as if
            // the monsters had died.
            if (turnCount > 120)
            {
                break;
            }
            if (CheckIsMonsterDead(playerData.GetBattleInfo()))
            {
                break;
            }
            else if (CheckIsPlayerDead(playerData.GetBattleInfo()))
            {
                // A lost fight yields no kills for this run.
                return 0;
            }
        }

        // Turns per wave are floored at 5, grown by 40% and extended by 3 turns of revive time.
        // For example, 10 turns become 10 + 4 + 3 = 17, and 340 attacks give 340 / 17 = 20 waves ×
        // 3 = 60 kills. The division happens before the multiplication.
        turnCount = System.Math.Max(turnCount, 5);
        turnCount += (int)(turnCount * 0.4f);
        turnCount += 3;//复活时间

        return attackCount / turnCount * 3;
    }

    private bool CheckIsPlayerDead(BattleInfoContainer battleInfo)
    {
        // The player side counts as lost only when the player is dead and the mercenary and pet
        // are each dead or absent.
        if (battleInfo.battle_player.is_dead
            && battleInfo.IsMercenaryDeadOrNull()
            && battleInfo.IsPetDeadOrNull())
        {
            return true;
        }
        return false;
    }

    private bool CheckIsMonsterDead(BattleInfoContainer battleInfo)
    {
        // A wave counts as cleared when all three monster slots are dead or empty.
        if (battleInfo.IsMonster1DeadOrNull()
            && battleInfo.IsMonster2DeadOrNull()
            && battleInfo.IsMonster3DeadOrNull())
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Picks a drop table by equipment level tier: up to 30, up to 50, up to 70, then above. In
    /// each tier the number of items handed out equals purpleMonster.
    /// </summary>
    public void CalculateEquipmentDrop(PlayerData playerData, System.Text.StringBuilder sb, int equipmentLevel, int purpleMonster, int blueMonster, int greenMonster, int whiteMonster)
    {
        if (equipmentLevel <= 30)
        {
            CalculateEarlyEquipmentDrop(playerData, sb, equipmentLevel, purpleMonster, blueMonster, greenMonster, whiteMonster);
        }
        else if (equipmentLevel <= 50)
        {
            CalculateStartEquipmentDrop(playerData, sb, equipmentLevel, purpleMonster, blueMonster, greenMonster, whiteMonster);
        }
        else if (equipmentLevel <= 70)
        {
            CalculateMidEquipmentDrop(playerData, sb, equipmentLevel, purpleMonster, blueMonster, greenMonster, whiteMonster);
        }
        else
        {
            CalculateLateEquipmentDrop(playerData, sb, equipmentLevel, purpleMonster, blueMonster, greenMonster, whiteMonster);
        }
    }

    private void CalculateEarlyEquipmentDrop(PlayerData playerData, System.Text.StringBuilder sb, int equipmentLevel, int purpleMonster, int blueMonster, int greenMonster, int whiteMonster)
    {
        // Early tier: 2% blue, 8% green, rest white, each rounded down; 100 purple kills give 2, 8
        // and 90.
        var blueEquipment = (int)(purpleMonster * 0.02f);
        var greenEquipment = (int)(purpleMonster * 0.08f);
        var whiteEquipment = purpleMonster - blueEquipment - greenEquipment;
        if (blueEquipment > 0)
        {
            sb.Append("<color=#9F79EE>蓝装" + blueEquipment + "件</color> ");
            ReceiveEquipments(playerData, (int)Assets.Scripts.Constants.EquipmentQuality.EquipmentQuality_Blue, equipmentLevel, blueEquipment);
        }
        if (greenEquipment > 0)
        {
            sb.Append("<color=#999900>绿装" + greenEquipment + "件</color> ");
            ReceiveEquipments(playerData, (int)Assets.Scripts.Constants.EquipmentQuality.EquipmentQuality_Green, equipmentLevel, greenEquipment);
        }
        if (whiteEquipment > 0)
        {
            sb.Append("<color=white>白装" + whiteEquipment + "件</color>");
            ReceiveEquipments(playerData, (int)Assets.Scripts.Constants.EquipmentQuality.EquipmentQuality_White, equipmentLevel, whiteEquipment);
        }
    }

    private void CalculateStartEquipmentDrop(PlayerData playerData, System.Text.StringBuilder sb, int equipmentLevel, int purpleMonster, int blueMonster, int greenMonster, int whiteMonster)
    {
        // Second tier: 2% purple, 5% blue, 15% green, rest white; 100 purple kills give 2, 5, 15
        // and 78.
        var purpleEquipment = (int)(purpleMonster * 0.02f);
        var blueEquipment = (int)(purpleMonster * 0.05f);
        var greenEquipment = (int)(purpleMonster * 0.15f);
        var whiteEquipment = purpleMonster - purpleEquipment - blueEquipment - greenEquipment;
        if (purpleEquipment > 0)
        {
            sb.Append("<color=#d200d2>紫装" + purpleEquipment + "件</color> ");
            ReceiveEquipments(playerData, (int)Assets.Scripts.Constants.EquipmentQuality.EquipmentQuality_Purple, equipmentLevel, purpleEquipment);
        }
        if (blueEquipment > 0)
        {
            sb.Append("<color=#9F79EE>蓝装" + blueEquipment + "件</color> ");
            ReceiveEquipments(playerData, (int)Assets.Scripts.Constants.EquipmentQuality.EquipmentQuality_Blue, equipmentLevel, blueEquipment);
        }
        if (greenEquipment > 0)
        {
            sb.Append("<color=#999900>绿装" + greenEquipment + "件</color> ");
            ReceiveEquipments(playerData, (int)Assets.Scripts.Constants.EquipmentQuality.EquipmentQuality_Green, equipmentLevel, greenEquipment);
        }
        if (whiteEquipment > 0)
        {
            sb.Append("<color=white>白装" + whiteEquipment + "件</color>");
            ReceiveEquipments(playerData, (int)Assets.Scripts.Constants.EquipmentQuality.EquipmentQuality_White, equipmentLevel, whiteEquipment);
        }
    }

    private void CalculateMidEquipmentDrop(PlayerData playerData, System.Text.StringBuilder sb, int equipmentLevel, int purpleMonster, int blueMonster, int greenMonster, int whiteMonster)
    {
        // Mid tier has no white items: 5% purple, 15% blue, rest green.
        var purpleEquipment = (int)(purpleMonster * 0.05f);
        var blueEquipment = (int)(purpleMonster * 0.15f);
        var greenEquipment = purpleMonster - purpleEquipment - blueEquipment;
        if (purpleEquipment > 0)
        {
            sb.Append("<color=#d200d2>紫装" + purpleEquipment + "件</color> ");
            ReceiveEquipments(playerData, (int)Assets.Scripts.Constants.EquipmentQuality.EquipmentQuality_Purple, equipmentLevel, purpleEquipment);
        }
        if (blueEquipment > 0)
        {
            sb.Append("<color=#9F79EE>蓝装" + blueEquipment + "件</color> ");
            ReceiveEquipments(playerData, (int)Assets.Scripts.Constants.EquipmentQuality.EquipmentQuality_Blue, equipmentLevel, blueEquipment);
        }
        if (greenEquipment > 0)
        {
            sb.Append("<color=#999900>绿装" + greenEquipment + "件</color> ");
            ReceiveEquipments(playerData, (int)Assets.Scripts.Constants.EquipmentQuality.EquipmentQuality_Green, equipmentLevel, greenEquipment);
        }
    }

    private void CalculateLateEquipmentDrop(PlayerData playerData, System.Text.StringBuilder sb, int equipmentLevel, int purpleMonster, int blueMonster, int greenMonster, int whiteMonster)
    {
        // Late tier: 15% purple and the rest blue.
        var purpleEquipment = (int)(purpleMonster * 0.15f);
        var blueEquipment = purpleMonster - purpleEquipment;
        if (purpleEquipment > 0)
        {
            sb.Append("<color=#d200d2>紫装" + purpleEquipment + "件</color> ");
            ReceiveEquipments(playerData, (int)Assets.Scripts.Constants.EquipmentQuality.EquipmentQuality_Purple, equipmentLevel, purpleEquipment);
        }
        if (blueEquipment > 0)
        {
            sb.Append("<color=#9F79EE>蓝装" + blueEquipment + "件</color> ");
            ReceiveEquipments(playerData, (int)Assets.Scripts.Constants.EquipmentQuality.EquipmentQuality_Blue, equipmentLevel, blueEquipment);
        }
    }

    /// <summary>
    /// Grants number items of one quality, raising one in five of them to 5 levels higher. Items
    /// below the player's pick-up settings are broken up instead of added.
    /// </summary>
    private void ReceiveEquipments(PlayerData playerData, int quality, int equipmentLevel, int number)
    {
        if (number > 0)
        {
            // Quality below the pick-up threshold: the whole batch is broken up. Zeroing number
            // also makes the one-in-five count below 0, so nothing is created.
            if (quality < playerData.GetPickUpSetting().pick_up_quality)
            {
                BagEquipmentManager.Instance.BreakUpEquipmentsWithQualityAndNumber(playerData, quality, number);
                number = 0;
            }

            // One in five items, rounded down, is generated at equipmentLevel + 5, and the rest at
            // equipmentLevel.
            var higherLevel = equipmentLevel + 5;
            int higherLevelEquipment = number / 5;
            // Even the higher level falls short of the pick-up level, so all items are broken up.
            if (higherLevel < playerData.GetPickUpSetting().pick_up_level)
            {
                BagEquipmentManager.Instance.BreakUpEquipmentsWithQualityAndNumber(playerData, quality, number);
                number = 0;
                higherLevelEquipment = 0;
            }
            else if (equipmentLevel < playerData.GetPickUpSetting().pick_up_level && higherLevel >= playerData.GetPickUpSetting().pick_up_level)
            {
                // Only the base-level items fall short: they are broken up, and the higher-level
                // ones are still created. For example, 12 items at level 20 with a pick-up level
                // of 22 break up 10 items and create 2 at level 25.
                BagEquipmentManager.Instance.BreakUpEquipmentsWithQualityAndNumber(playerData, quality, number - higherLevelEquipment);
                number = 0;
            }

            // Creates the base-level items first, then the higher-level ones, each generated
            // separately and added to the bag.
            for (int i = 0; i < number - higherLevelEquipment; i++)
            {
                var equipmentGeneration = EquipmentCreateManager.Instance.GetOfflineEquipment(quality, equipmentLevel);
                BagEquipmentManager.Instance.GetOneNewEquipment(playerData, new EquipmentContainer(equipmentGeneration));
            }
            for (int i = 0; i < higherLevelEquipment; i++)
            {
                var equipmentGeneration = EquipmentCreateManager.Instance.GetOfflineEquipment(quality, higherLevel);
                BagEquipmentManager.Instance.GetOneNewEquipment(playerData, new EquipmentContainer(equipmentGeneration));
            }
        }
    }
}
