/*
 * Runs the idle battle loop from Unity's per-frame Update. Each frame DoBattle counts down a
 * timer, and when it runs out it loads the saved player data, spends one of the day's remaining
 * plays, advances the battle one step and saves. Alongside the timer it works through a queue of
 * extra background steps at one per frame, capped by the shared SpeedUpCount at 1800; past the
 * cap, the steps still queued go to a gift calculation instead. A step either fights a full turn
 * or, after one side is wiped out, ticks a rebirth or search wait whose end restarts the battle.
 * OwnStart must run first, since it sets the static Instance and the CanvasGroup.
 */
using Assets.Scripts.Constants;
using UnityEngine;

public class BattleView : MonoBehaviour
{
    /// <summary>
    /// Pending background steps. DoBattle runs one per frame while this is positive, and
    /// DoBattleDirectly adds one.
    /// </summary>
    private int _backgroundAttackCount;
    /// <summary>
    /// Seconds left until the next timed step. It drops by Time.deltaTime each frame and is
    /// refilled from _attackTime.
    /// </summary>
    private float _presentAttackTime;
    /// <summary>
    /// Steps still to wait before ReStartBattle. While this is positive, SwitchBattleDuration only
    /// counts it down and does not fight.
    /// </summary>
    private int _waitCount;
    /// <summary>
    /// Chooses what a wait step does: search shows search text and restores HP, rebirth only shows
    /// rebirth text.
    /// </summary>
    private BattleWaitType _waitType;
    private CanvasGroup _canvasGroup;
    /// <summary>
    /// Set by GetInstance during OwnStart, so Instance returns null until then.
    /// </summary>
    private static BattleView _battleView;
    /// <summary>
    /// Seconds between timed steps, overwritten by InitViewData and by speed-change events.
    /// </summary>
    public float _attackTime = 1.0f;

    public static BattleView Instance
    {
        get
        {
            return _battleView;
        }
    }

    public int BackgroundAttackCount
    {
        get
        {
            return _backgroundAttackCount;
        }
        set
        {
            _backgroundAttackCount = value;
        }
    }

    /// <summary>
    /// Sets the instance and subscribes to speed changes, then starts the child views found by
    /// name; a missing child makes Find return null and the chained call throw.
    /// </summary>
    public void OwnStart()
    {
        GetInstance();
        AddListener();
        transform.Find("BattleInfoView").GetComponent<BattleInfoView>().OwnStart();
        transform.Find("BattleActionView").GetComponent<BattleActionView>().OwnStart();
    }

    /// <summary>
    /// Unity calls this every frame, so the battle advances only while this component is enabled
    /// and its object is active.
    /// </summary>
    private void Update()
    {
        DoBattle();
    }

    /// <summary>
    /// Posts the enter-level line before the meet-monster line. The level name comes from the
    /// normal-level config here, while ReStartBattle uses the special-level config keyed by level
    /// type.
    /// </summary>
    public void InitViewData(PlayerData playerData)
    {
        var configLevel = ConfigDataManager.Instance.GetConfigNormalLevel(playerData.GetBattleInfo().GetLevelData().level_id);
        BattleInfoView.Instance.InitMapProgress(playerData.GetBattleInfo().GetLevelData(),configLevel.name);
        BattleActionView.Instance.InitViewData(playerData.GetPlayerInfo().name, playerData.GetBattleInfo());
        ShowEnterLevelText(playerData,configLevel.name);
        ShowMeetMonsterText(playerData);
        // The initial interval comes from GetTargetBattleSpeed; later speed events skip this
        // conversion.
        _attackTime = PlayerInfoManager.Instance.GetTargetBattleSpeed(playerData.speed);
    }

    private void GetInstance()
    {
        _battleView = this;
        _canvasGroup = transform.GetComponent<CanvasGroup>();
    }

    private void AddListener()
    {
        PlayerInfoManager.Instance.OnPlayerSpeedChanged += OnPlayerSpeedChanged;
    }

    private void OnPlayerSpeedChanged(float speed)
    {
        // The event value is stored as-is, without the GetTargetBattleSpeed conversion used in
        // InitViewData.
        _attackTime = speed;
    }

    public void DoBattle()
    {
        // While play is disabled both branches stop, and the timer does not count down.
        if (!GameManager.Instance.IsCanPlay)
        {
            return;
        }
        if (_backgroundAttackCount > 0)
        {
            // Example: with 5 steps queued and SpeedUpCount at 1798, two frames each run a step,
            // leaving 3 queued and SpeedUpCount at 1800. The next frame hands those 3 to
            // CalculateBackgroundGift and resets both counters.
            if (RunInBackgroundManager.Instance.SpeedUpCount < 1800)
            {
                BackGroundDoBattle();
                // The count is decremented even when BackGroundDoBattle returned early because no
                // plays were left.
                _backgroundAttackCount--;
                RunInBackgroundManager.Instance.SpeedUpCount++;
            }
            else
            {
                var playerData = DataManager.Instance.LoadJonData();
                RunInBackgroundManager.Instance.CalculateBackgroundGift(playerData, _backgroundAttackCount);
                DataManager.Instance.SaveJsonData(playerData);
                ResetBackgroundData();
            }
        }
        {
            // This timed block is not an else of the background branch, so one frame can run both
            // a background step and a timed step.
            _presentAttackTime -= Time.deltaTime;
            if (_presentAttackTime <= 0)
            {
                var playerData = DataManager.Instance.LoadJonData();
                if (playerData.GetDailyData().remain_play_time <= 0)
                {
                    // Returns before refilling the timer, so the timer stays at or below zero and
                    // a step fires on the first frame after play is enabled again.
                    GameManager.Instance.IsCanPlay = false;
                    GameManager.Instance.ShowOptionWindow("提示", "今日打怪数已用完，请明日签到后再战",MainSceneUIRoot.Instance.transform, null);
                    return;
                }
                DailyDataManager.Instance.DecreasePlayerRemainTimeInBattle(playerData);
                SwitchBattleDuration(playerData);
                DataManager.Instance.SaveJsonData(playerData);
                // Refills with the full interval and drops any overshoot from a long frame.
                _presentAttackTime = _attackTime;
            }
        }
    }

    /// <summary>
    /// Only queues a step; DoBattle runs it on a later frame.
    /// </summary>
    public void DoBattleDirectly()
    {
        _backgroundAttackCount++;
    }

    public void ResetBackgroundData()
    {
        // Also runs after the gift handoff, so the 1800 cap starts counting again from zero.
        RunInBackgroundManager.Instance.SpeedUpCount = 0;
        _backgroundAttackCount = 0;
    }

    /// <summary>
    /// Hides through alpha and raycast blocking rather than deactivating the object, so Update
    /// keeps running the battle while the view is hidden.
    /// </summary>
    public void SetIsShow(bool isOn)
    {
        if (isOn)
        {
            _canvasGroup.alpha = 1;
            _canvasGroup.blocksRaycasts = true;
        }
        else
        {
            _canvasGroup.alpha = 0;
            _canvasGroup.blocksRaycasts = false;
        }
    }

    /// <summary>
    /// Does the same step as DoBattle's timer branch but leaves the timer alone. When no plays
    /// remain it disables play, and DoBattle's early return then stops both branches from the next
    /// frame.
    /// </summary>
    private void BackGroundDoBattle()
    {
        var playerData = DataManager.Instance.LoadJonData();
        if (playerData.GetDailyData().remain_play_time <= 0)
        {
            GameManager.Instance.IsCanPlay = false;
            GameManager.Instance.ShowOptionWindow("提示", "今日打怪数已用完，请明日签到后再战", MainSceneUIRoot.Instance.transform, null);
            return;
        }
        DailyDataManager.Instance.DecreasePlayerRemainTimeInBattle(playerData);
        SwitchBattleDuration(playerData);
        DataManager.Instance.SaveJsonData(playerData);
    }

    /// <summary>
    /// Called when a wait ends. A monster_index of 0 means a new level was entered, a dead player
    /// restarts through InitBattleData, and otherwise the next monster group comes up if any
    /// remain; if none remain the level counts as passed.
    /// </summary>
    private void ReStartBattle(PlayerData playerData)
    {
        var levelData = playerData.GetBattleInfo().GetLevelData();
        if (levelData.monster_index == 0)
        {
            switch (levelData.type)
            {
                case Assets.Scripts.Constants.LevelType.GemStone:
                    // For GemStone and Maze levels above level 1, the data is set up as a
                    // continuation without a death; at level 1, and for every other level type, it
                    // is set up as a level change.
                    if (LevelManager.Instance.GemLevel > 1)
                    {
                        BattleManager.Instance.InitBattleDataWhenPlayerNoneDead(playerData);
                    }
                    else
                    {
                        BattleManager.Instance.InitBattleDataWhenChangeLevel(playerData);
                    }
                    break;
                case Assets.Scripts.Constants.LevelType.Maze:
                    if (LevelManager.Instance.MazeLevel > 1)
                    {
                        BattleManager.Instance.InitBattleDataWhenPlayerNoneDead(playerData);
                    }
                    else
                    {
                        BattleManager.Instance.InitBattleDataWhenChangeLevel(playerData);
                    }
                    break;
                default:
                    BattleManager.Instance.InitBattleDataWhenChangeLevel(playerData);
                    break;
            }
            BattleActionView.Instance.RefreshAllFrameData(playerData.GetBattleInfo());
            // The config is read after BattleManager has set up the data, so the name belongs to
            // the level now in playerData.
            var configLevel = ConfigDataManager.Instance.GetConfigSpecialLevel(playerData.GetBattleInfo().GetLevelData().level_id, playerData.GetBattleInfo().GetLevelData().type);
            BattleInfoView.Instance.InitMapProgress(playerData.GetBattleInfo().GetLevelData(), configLevel.name);
            ShowEnterLevelText(playerData, configLevel.name);
            ShowMeetMonsterText(playerData);
        }
        else if (playerData.GetBattleInfo().battle_player.is_dead)
        {
            BattleManager.Instance.InitBattleData(playerData);
            BattleActionView.Instance.RefreshAllFrameData(playerData.GetBattleInfo());
            var configLevel = ConfigDataManager.Instance.GetConfigSpecialLevel(playerData.GetBattleInfo().GetLevelData().level_id, playerData.GetBattleInfo().GetLevelData().type);
            BattleInfoView.Instance.InitMapProgress(playerData.GetBattleInfo().GetLevelData(), configLevel.name);
            ShowEnterLevelText(playerData, configLevel.name);
            ShowMeetMonsterText(playerData);
        }
        else
        {
            // When monster_index is below the monster count, more groups remain in this level, so
            // only the progress and frames refresh and no enter-level line is posted.
            if (levelData.monster_index < levelData.monsters.Count)
            {
                BattleManager.Instance.InitBattleDataWhenPlayerNoneDead(playerData);
                BattleInfoView.Instance.ShowMapProgressInfo(levelData);
                BattleActionView.Instance.RefreshAllFrameDataWhenPlayerNoneDeath(playerData.GetBattleInfo());
            }
            else
            {
                // The pass-level mission is counted before InitBattleData replaces the level data.
                MissionManager.Instance.RefreshPassLevelMission(playerData.GetMissionData());
                BattleManager.Instance.InitBattleData(playerData);
                var configLevel = ConfigDataManager.Instance.GetConfigSpecialLevel( playerData.GetBattleInfo().GetLevelData().level_id, playerData.GetBattleInfo().GetLevelData().type);
                BattleActionView.Instance.RefreshAllFrameData(playerData.GetBattleInfo());
                BattleInfoView.Instance.InitMapProgress(playerData.GetBattleInfo().GetLevelData(), configLevel.name);
                ShowEnterLevelText(playerData, configLevel.name);
            }
            // Shown for both the next group and the passed level, after any enter-level line.
            ShowMeetMonsterText(playerData);
        }
    }

    /// <summary>
    /// Runs both BattleManager phases of one turn back to back; SwitchBattleDuration then resolves
    /// the outcome through this class's BattleTurnOver.
    /// </summary>
    private void BattleTurnStart(PlayerData playerData)
    {
        BattleManager.Instance.BattleTurnStart(playerData);
        BattleManager.Instance.BattleTurnOver(playerData);
    }

    private void BattleTurnOver(PlayerData playerData)
    {
        var battleInfo = playerData.GetBattleInfo();
        // The player side loses only when the player, mercenary and pet are all dead or absent.
        // This check comes first, so if both sides are wiped out together the player-dead outcome
        // is applied.
        if (battleInfo.battle_player.is_dead && battleInfo.IsMercenaryDeadOrNull() && battleInfo.IsPetDeadOrNull())
        {
            BattleManager.Instance.BattleOverWithPlayerDead(playerData);
        }
        //玩家活着，怪物全死
        else if ( battleInfo.IsMonster1DeadOrNull() && battleInfo.IsMonster2DeadOrNull() && battleInfo.IsMonster3DeadOrNull())
        {
            BattleManager.Instance.BattleOverWithMonsterDead(playerData);
        }
    }

    /// <summary>
    /// While a wait is pending, a step only advances it. Otherwise it fights a turn, resolves the
    /// outcome, then starts a wait if either side was wiped out.
    /// </summary>
    private void SwitchBattleDuration(PlayerData playerData)
    {
        if (_waitCount > 0)
        {
            HandleWaitCount(playerData);
        }
        else
        {
            BattleTurnStart(playerData);
            BattleTurnOver(playerData);
            ResetWaitCount(playerData);
        }
    }

    /// <summary>
    /// Uses the same checks in the same order as BattleTurnOver. If neither side is wiped out,
    /// _waitCount stays 0 and the next step fights again.
    /// </summary>
    private void ResetWaitCount(PlayerData playerData)
    {
        var battleInfo = playerData.GetBattleInfo();
        if (battleInfo.battle_player.is_dead && battleInfo.IsMercenaryDeadOrNull() && battleInfo.IsPetDeadOrNull())
        {
            _waitCount = Constant.BATTLE_REBIRTH_COUNT;
            _waitType = BattleWaitType.ReBirth;
        }
        else if (battleInfo.IsMonster1DeadOrNull() && battleInfo.IsMonster2DeadOrNull() && battleInfo.IsMonster3DeadOrNull())
        {
            _waitCount = Constant.BATTLE_SEARCH_COUNT;
            _waitType = BattleWaitType.Search;
        }
    }

    private void HandleWaitCount(PlayerData playerData)
    {
        // Decrements before building the text, so the text shows the count still remaining.
        // Example: a count of 3 shows 2, 1 and 0, and ReStartBattle runs on the step that shows 0.
        _waitCount--;
        string newText = string.Empty;
        switch (_waitType)
        {
            case BattleWaitType.Search:
                // HP is restored on every search step, not only the last.
                BattleManager.Instance.RestoreHpAfterBattle(playerData);
                newText = BattleInfoManager.Instance.CreateOneSearchText(_waitCount);
                break;
            case BattleWaitType.ReBirth:
                newText = BattleInfoManager.Instance.CreateOneRebirthText(_waitCount);
                break;
        }
        BattleInfoView.Instance.ShowOneNewBattleInfo(newText);
        if (_waitCount == 0)
        {
            ReStartBattle(playerData);
        }
    }

    private void OnBattleInited(PlayerData playerData, ConfigData configData)
    {
    }

    private void ShowMeetMonsterText(PlayerData playerData)
    {
        var battleInfo = playerData.GetBattleInfo();
        // Passes all three monster slots; the text builder receives any empty ones as they are.
        string newText = BattleInfoManager.Instance.CreateOneMeetMonsterText(battleInfo.no1_battle_monster, battleInfo.no2_battle_monster, battleInfo.no3_battle_monster);
        BattleInfoView.Instance.ShowOneNewBattleInfo(newText);
    }

    private void ShowEnterLevelText(PlayerData playerData,string levelName)
    {
        var newText = BattleInfoManager.Instance.CreateOneEnterLevelText(levelName);
        BattleInfoView.Instance.ShowOneNewBattleInfo(newText);
    }
}
