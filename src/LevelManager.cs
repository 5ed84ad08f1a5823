/*
 * Tracks which level a player is fighting and applies level rules to the player's data through one
 * lazily created instance. The ChangeTo methods only load a level config into the battle info.
 * UnlockMap reads the current type and id from PresentLevelType and PresentId, and
 * IfEnterNextTower advances the floors held in GemLevel and MazeLevel, so these properties must
 * match the level entered. After a fight, both methods compare monster_index with the monster
 * count to decide whether the level was cleared. Daily entry counters are checked, read and
 * decremented per type.
 */
using Assets.Scripts.Constants;
using System;
using UnityEngine;

/// <summary>
/// 关卡管理类
/// </summary>
public class LevelManager{
    /// <summary>
    /// Level kind currently in play; UnlockMap and IfEnterNextTower branch on it.
    /// </summary>
    private LevelType _presentLevelType;
    /// <summary>
    /// Id of the current level; an unlock step happens only when it equals the player's furthest
    /// unlocked level of that kind.
    /// </summary>
    private int _presentId;
    /// <summary>
    /// Current gem tower floor, raised by IfEnterNextTower; ChangeToGemStone does not update it.
    /// </summary>
    private int _gemLevel;
    /// <summary>
    /// Current maze floor, raised by IfEnterNextTower; ChangeToMaze does not update it.
    /// </summary>
    private int _mazeLevel;
    private bool _continueMode;

    private static LevelManager _levelManager;

    public static LevelManager Instance {
        get {
            if(_levelManager == null) {
                _levelManager = new LevelManager();
            }
            return _levelManager;
        }
    }
     
    /// <summary>
    /// None of the ChangeTo methods set this, so it has to be assigned when a level is entered for
    /// UnlockMap and IfEnterNextTower to pick the right branch.
    /// </summary>
    public LevelType PresentLevelType {
        get {
            return _presentLevelType;
        }

        set {
            _presentLevelType = value;
        }
    }

    public int GemLevel {
        get {
            return _gemLevel;
        }

        set {
            _gemLevel = value;
        }
    }

    public int MazeLevel {
        get {
            return _mazeLevel;
        }

        set {
            _mazeLevel = value;
        }
    }

    public int PresentId {
        get {
            return _presentId;
        }

        set {
            _presentId = value;
        }
    }

    public bool ContinueMode {
        get {
            return _continueMode;
        }

        set {
            _continueMode = value;
        }
    }

    /// <summary>
    /// 进入下一个塔楼
    /// </summary>
    public void IfEnterNextTower(PlayerData playerData) {
        // Any other level type leaves both the floor counters and the battle data unchanged.
        switch(_presentLevelType) {
            case LevelType.GemStone:
                // A floor counts as cleared once monster_index has reached the monster count. With
                // 5 monsters, index 5 loads floor _gemLevel + 1, while index 4 leaves the battle
                // as it is.
                LevelData levelData = playerData.GetBattleInfo().GetLevelData();
                if(levelData.monster_index >= levelData.monsters.Count) {
                    _gemLevel++;
                    // The next floor's config replaces the battle's level data under the raised
                    // floor number.
                    ConfigBaseLevel configBase = ConfigDataManager.Instance.GetConfigGemStone(_gemLevel);
                    playerData.GetBattleInfo().SetLevelData(_gemLevel, configBase, LevelType.GemStone);
                }
                break;
            case LevelType.Maze:
                LevelData mazeLevelData = playerData.GetBattleInfo().GetLevelData();
                // Same cleared test as the gem tower; it advances _mazeLevel and loads the next
                // maze config.
                if(mazeLevelData.monster_index >= mazeLevelData.monsters.Count) {
                    _mazeLevel++;
                    ConfigBaseLevel configBase = ConfigDataManager.Instance.GetConfigMaze(_mazeLevel);
                    playerData.GetBattleInfo().SetLevelData(_mazeLevel, configBase, LevelType.Maze);
                }
                break;
        }

    }

    /// <summary>
    /// 获取CD烈焰燃怒的经验值
    /// </summary>
    /// <returns></returns>
    public int GetFireFieldExpCost() {
        // Fixed costs that depend on neither the player nor the level.
        return 1000000;
    }

    /// <summary>
    /// 获取CD烈焰燃怒的钻石值
    /// </summary>
    /// <returns></returns>
    public int GetFireFieldDiamondCost() {
        return 50;
    }

    /// <summary>
    /// 解锁地图
    /// </summary>
    /// <param name="playerData"></param>
    public void UnlockMap(PlayerData playerData) {
        // Only these five kinds can unlock further levels; other types, such as GemStone and Maze,
        // fall through with no change.
        switch(_presentLevelType) {
            case LevelType.Temple:
                UnlockTemple(playerData);
                break;
            case LevelType.Dungeun:
                UnlockDungeun(playerData);
                break;
            case LevelType.Altar:
                UnlockAltar(playerData);
                break;
            case LevelType.Nest:
                UnlockNest(playerData);
                break;
            case LevelType.Challenge:
                UnlockChallenge(playerData);
                break;
        }
    }

    #region 修改关卡的部分

    /// <summary>
    /// 进入普通怪物列表
    /// </summary>
    /// <param name="playerData"></param>
    /// <param name="id"></param>
    public void ChangeToNormalLevel(PlayerData playerData, int id) {
        ConfigNormalLevel configNormalLevel = ConfigDataManager.Instance.GetConfigNormalLevel(id);
        // Unlike the other ChangeTo methods, a normal level also records its id as the player's
        // present_nest.
        playerData.GetPlayerInfo().present_nest = id;
        // SetLevelData receives the id, its config and the type; none of the ChangeTo methods
        // change PresentLevelType or PresentId.
        playerData.GetBattleInfo().SetLevelData(id, configNormalLevel, LevelType.Normal);
    }

    /// <summary>
    /// 进入神殿(这样切换比较方便)
    /// </summary>
    /// <param name="id"></param>
    public void ChangeToTempleLevel(PlayerData playerData, int id) {
        ConfigBaseLevel configBase = ConfigDataManager.Instance.GetConfigTempleLevel(id);
        playerData.GetBattleInfo().SetLevelData(id, configBase, LevelType.Temple);
    }

    /// <summary>
    /// 进入CD烈焰广场
    /// </summary>
    /// <param name="playerData"></param>
    public void ChangeToFireFieldLevel(PlayerData playerData) {
        ConfigBaseLevel configBase = ConfigDataManager.Instance.GetConfigFirePlaza();
        // The fire field has a single config, so its level id is always 1.
        playerData.GetBattleInfo().SetLevelData(1, configBase, LevelType.FireField);
    }

    /// <summary>
    /// 进入地牢
    /// </summary>
    /// <param name="playerData"></param>
    public void ChangeToDungeunLevel(PlayerData playerData, int id) {
        ConfigBaseLevel configBase = ConfigDataManager.Instance.GetConfigDungeunLevel(id);
        playerData.GetBattleInfo().SetLevelData(id, configBase, LevelType.Dungeun);
    }

    /// <summary>
    /// 进入祭坛
    /// </summary>
    /// <param name="playerData"></param>
    public void ChangeToAltarLevel(PlayerData playerData, int id) {
        ConfigBaseLevel configBase = ConfigDataManager.Instance.GetConfigAltarLevel(id);
        playerData.GetBattleInfo().SetLevelData(id, configBase, LevelType.Altar);
    }

    /// <summary>
    /// 进入异教徒巢穴
    /// </summary>
    /// <param name="playerData"></param>
    public void ChangeToNestLevel(PlayerData playerData, int id) {
        ConfigBaseLevel configBase = ConfigDataManager.Instance.GetConfigNestLevel(id);
        playerData.GetBattleInfo().SetLevelData(id, configBase, LevelType.Nest);
    }

    /// <summary>
    /// 进入宝石塔
    /// </summary>
    /// <param name="playerData"></param>
    public void ChangeToGemStone(PlayerData playerData, int id) {
        // Loads only the given floor; GemLevel must hold the same id for IfEnterNextTower to
        // continue from it.
        ConfigBaseLevel configBase = ConfigDataManager.Instance.GetConfigGemStone(id);
        playerData.GetBattleInfo().SetLevelData(id, configBase, LevelType.GemStone);
    }

    /// <summary>
    /// 进入翎之魔宫
    /// </summary>
    /// <param name="playerData"></param>
    public void ChangeToMaze(PlayerData playerData, int id) {
        // Loads only the given floor; MazeLevel must hold the same id for IfEnterNextTower to
        // continue from it.
        ConfigBaseLevel configBase = ConfigDataManager.Instance.GetConfigMaze(id);
        playerData.GetBattleInfo().SetLevelData(id, configBase, LevelType.Maze);
    }

    #endregion

    #region 进入时间设置

    /// <summary>
    /// 减少玩家可进入每日副本的次数
    /// </summary>
    /// <param name="type"></param>
    public void DecreasePlayerFubenGetInTime(PlayerData playerData, LevelType type) {
        // The count is not checked here, so calling this at 0 leaves -1;
        // CheckIsRemainFubenGetInTime is the matching test. Types without a counter change
        // nothing.
        switch(type) {
            case LevelType.Temple:
                playerData.GetDailyData().temple_time--;
                break;
            case LevelType.Dungeun:
                playerData.GetDailyData().dungeun_time--;
                break;
            case LevelType.Altar:
                playerData.GetDailyData().altar_time--;
                break;
            case LevelType.Nest:
                playerData.GetDailyData().nest_time--;
                break;
            case LevelType.GemStone:
                playerData.GetDailyData().gem_time--;
                break;
            case LevelType.Maze:
                playerData.GetDailyData().maze_time--;
                break;
            case LevelType.Challenge:
                playerData.GetDailyData().challenge--;
                break;
        }
    }

    /// <summary>
    /// 检测是否可以进入相应每日副本
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public bool CheckIsRemainFubenGetInTime(PlayerData playerData, LevelType type) {
        // A counter of 0 or below means no entries are left; types without a counter always give
        // false.
        switch(type) {
            case LevelType.Temple:
                return playerData.GetDailyData().temple_time > 0;
            case LevelType.Dungeun:
                return playerData.GetDailyData().dungeun_time > 0;
            case LevelType.Altar:
                return playerData.GetDailyData().altar_time > 0;
            case LevelType.Nest:
                return playerData.GetDailyData().nest_time > 0;
            case LevelType.GemStone:
                return playerData.GetDailyData().gem_time > 0;
            case LevelType.Maze:
                return playerData.GetDailyData().maze_time > 0;
            case LevelType.Challenge:
                return playerData.GetDailyData().challenge > 0;
        }
        return false;
    }

    /// <summary>
    /// 获取副本进入次数
    /// </summary>
    /// <returns></returns>
    public int GetLevelGetInTime(PlayerData playerData, LevelType type) {
        // Types without a daily counter (Normal, FireField and the like) give 0.
        switch(type) {
            case LevelType.Temple:
                return playerData.GetDailyData().temple_time;
            case LevelType.Dungeun:
                return playerData.GetDailyData().dungeun_time;
            case LevelType.Altar:
                return playerData.GetDailyData().altar_time;
            case LevelType.Nest:
                return playerData.GetDailyData().nest_time;
            case LevelType.GemStone:
                return playerData.GetDailyData().gem_time;
            case LevelType.Maze:
                return playerData.GetDailyData().maze_time;
            case LevelType.Challenge:
                return playerData.GetDailyData().challenge;
        }
        return 0;
    }
    #endregion

    /// <summary>
    /// 获取副本的简介
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    public string GetLevelIntroduction(LevelType type) {
        // Returns display text whose drop list uses rich-text colour tags; unlisted types give an
        // empty string.
        switch(type) {
            case LevelType.Temple:
                return "这里的怪物很有战斗技巧，是个提升自己的技能的好地方" +
                    "\n\n掉落:<color=#999900>技能、肉</color>";
            case LevelType.Dungeun:
                return "这里的怪物都装备精良，看来可以搞到好装备" +
                  "\n\n掉落:<color=#999900>装备、天赋</color>";
            case LevelType.Altar:
                return "这里是进行某种仪式的祭坛，怪物们说：如果你能打败我们，我们为你举行仪式。(首次通关可以提升星级)" +
                    "\n掉落:<color=#999900>石英、红装</color>";
            case LevelType.Nest:
                return "这里是怪物的巢穴，说不定可以抓幼崽回去当宠物养" +
                    "\n\n掉落:<color=#999900>宠物、糖</color>";
            case LevelType.GemStone:
                return "这里的怪都是宝石构成的，要是能打败他们就发财了！" +
                   "\n\n掉落：<color=#999900>金币</color>";
            case LevelType.Maze:
                return "这里的出口在哪里？感觉进来以后完全走不出去了。" +
                   "\n\n掉落：<color=#999900>翎</color>";
            case LevelType.Challenge:
                return "介绍";
        }
        return string.Empty;
    }

    /// <summary>
    /// 解锁神殿
    /// </summary>
    /// <param name="playerData"></param>
    private void UnlockTemple(PlayerData playerData) {
        // Progress moves only when the player fights the furthest unlocked temple and every
        // monster is defeated. With TempleUnlockLevel 3 and _presentId 3, a clear raises it to 4,
        // while clearing level 2 again changes nothing.
        UnlockLevelData unlockInfo = playerData.GetUnlockLevelInfo();
        if(unlockInfo.TempleUnlockLevel == _presentId) {
            LevelData levelData = playerData.GetBattleInfo().GetLevelData();
            if(levelData.monster_index >= levelData.monsters.Count) {
                unlockInfo.TempleUnlockLevel++;
            }
        }
    }

    /// <summary>
    /// 解锁地牢
    /// </summary>
    /// <param name="playerData"></param>
    private void UnlockDungeun(PlayerData playerData) {
        // Same rule as UnlockTemple, applied to dungeon progress.
        UnlockLevelData unlockInfo = playerData.GetUnlockLevelInfo();
        if(unlockInfo.DunGeunUnlockLevel == _presentId) {
            LevelData levelData = playerData.GetBattleInfo().GetLevelData();
            if(levelData.monster_index >= levelData.monsters.Count) {
                unlockInfo.DunGeunUnlockLevel++;
            }
        }
    }

    /// <summary>
    /// 解锁祭坛
    /// </summary>
    /// <param name="playerData"></param>
    private void UnlockAltar(PlayerData playerData) {
        UnlockLevelData unlockInfo = playerData.GetUnlockLevelInfo();
        // Same rule as UnlockTemple, applied to altar progress.
        if(unlockInfo.AltarUnlockLevel == _presentId) {
            LevelData levelData = playerData.GetBattleInfo().GetLevelData();
            if(levelData.monster_index >= levelData.monsters.Count) {
                unlockInfo.AltarUnlockLevel++;
                // The star rise sits inside the same test as the unlock, so it happens once per
                // altar level: after the increment, _presentId no longer equals AltarUnlockLevel.
                PlayerInfoManager.Instance.PlayerStarLevelUp(playerData);
            }
        }
    }

    /// <summary>
    /// 解锁异教徒巢穴
    /// </summary>
    /// <param name="playerData"></param>
    private void UnlockNest(PlayerData playerData) {
        // Same rule as UnlockTemple, applied to nest progress.
        UnlockLevelData unlockInfo = playerData.GetUnlockLevelInfo();
        if(unlockInfo.NestUnlockLevel == _presentId) {
            LevelData levelData = playerData.GetBattleInfo().GetLevelData();
            if(levelData.monster_index >= levelData.monsters.Count) {
                unlockInfo.NestUnlockLevel++;
            }
        }
    }

    /// <summary>
    /// 解锁日常挑战
    /// </summary>
    /// <param name="playerData"></param>
    private void UnlockChallenge(PlayerData playerData) {
        // Same rule as UnlockTemple, applied to challenge progress.
        UnlockLevelData unlockInfo = playerData.GetUnlockLevelInfo();
        if(unlockInfo.ChallengeUnlockLevel == _presentId) {
            LevelData levelData = playerData.GetBattleInfo().GetLevelData();
            if(levelData.monster_index >= levelData.monsters.Count) {
                unlockInfo.ChallengeUnlockLevel++;
            }
        }
    }
}
