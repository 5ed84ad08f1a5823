/*
 * Turns the up-to-three monsters of the current battle (slots no1, no2 and no3 of the player's
 * battle info) into rewards. These are basic exp, coin and diamond, plus material, equipment, pet,
 * feather or fire drops chosen by LevelManager's current level type. Each All method rolls per
 * monster, credits the player through the bag and player-info managers, and sends one battle
 * message. Many rules first lower the quality of a monster with ismuted set by one, unless the
 * quality is 5. Integer Random.Range excludes its upper bound, which is why upper limits get +1.
 */
using Assets.Scripts.Constants;
using UnityEngine;

public class TrophiesManager
{
    /// <summary>
    /// Shared instance, created on the first access of Instance.
    /// </summary>
    private static TrophiesManager _trophiesManager;

    public TrophiesManager()
    { }

    public static TrophiesManager Instance
    {
        get
        {
            if (_trophiesManager == null)
            {
                _trophiesManager = new TrophiesManager();
            }
            return _trophiesManager;
        }
    }

    /// <summary>
    /// 怪物掉落材料
    /// </summary>
    /// <param name="playerData"></param>
    public void AllMonsterDropMaterial(PlayerData playerData)
    {
        // One slot per battle monster, in order. A slot stays null when that monster is absent or
        // drops nothing. The message is sent only if at least one slot is non-null.
        MaterialInfo[] materialArr = new MaterialInfo[3];
        materialArr[0] = MonsterDropMaterial(playerData, playerData.GetBattleInfo().no1_battle_monster);
        materialArr[1] = MonsterDropMaterial(playerData, playerData.GetBattleInfo().no2_battle_monster);
        materialArr[2] = MonsterDropMaterial(playerData, playerData.GetBattleInfo().no3_battle_monster);
        if(materialArr[0] != null || materialArr[1] != null || materialArr[2]!=null)
        {
            string result = BattleInfoManager.Instance.CreateGetMaterialText(materialArr);
            BattleInfoManager.Instance.SendOneMessage(result);
        }
    }

    /// <summary>
    /// 怪物掉落装备
    /// </summary>
    /// <param name="playerData"></param>
    public void AllMonsterDropEquipment(PlayerData playerData)
    {
        // MonsterDropEquipment has already stored or broken up each piece. This array only feeds
        // the message text, which also takes the player's occupatin_id.
        Equipment[] equipmentArr = new Equipment[3];
        equipmentArr[0] = MonsterDropEquipment(playerData, playerData.GetBattleInfo().no1_battle_monster);
        equipmentArr[1] = MonsterDropEquipment(playerData, playerData.GetBattleInfo().no2_battle_monster);
        equipmentArr[2] = MonsterDropEquipment(playerData, playerData.GetBattleInfo().no3_battle_monster);
        if (equipmentArr[0] != null || equipmentArr[1] != null || equipmentArr[2] != null)
        {
            string result = BattleInfoManager.Instance.CreateGetEquipmentText(equipmentArr, playerData.GetPlayerInfo().occupatin_id);
            BattleInfoManager.Instance.SendOneMessage(result);
        }
    }

    /// <summary>
    /// 怪物掉落宠物
    /// </summary>
    /// <param name="playerData"></param>
    public void AllMonsterDropPet(PlayerData playerData)
    {
        // Only the second monster slot can yield a pet, and only in Nest levels. The pet is
        // wrapped in a container before being given to the player.
        PetData pet = MonsterDropPet(playerData, playerData.GetBattleInfo().no2_battle_monster);
        if(pet != null)
        {
            PetManager.Instance.GetOnePet(playerData, new PetDataContainer(pet));
            string result = "◆获得<color=#FF50FF>宠物</color>";
            BattleInfoManager.Instance.SendOneMessage(result);
        }
    }

    /// <summary>
    /// 怪物掉落翎毛
    /// </summary>
    /// <param name="playerData"></param>
    public void AllMonsterDropFeather(PlayerData playerData)
    {
        // Level types other than Maze and FireField drop neither feathers nor fire.
        switch(LevelManager.Instance.PresentLevelType)
        {
            case LevelType.Maze:
                // Feathers are summed over all three slots, with absent monsters counting 0. The
                // message is sent even when the total is 0.
                int feather = MonsterDropFeather(playerData.GetBattleInfo().no1_battle_monster);
                feather += MonsterDropFeather(playerData.GetBattleInfo().no2_battle_monster);
                feather += MonsterDropFeather(playerData.GetBattleInfo().no3_battle_monster);
                PlayerInfoManager.Instance.ChangePlayerFeather(playerData, feather);
                string inputText = "◆获得<color=#FF50FF>翎x" + feather+"</color>";
                BattleInfoManager.Instance.SendOneMessage(inputText);
                break;
            case LevelType.FireField:
                // Fire comes only from the second slot. A zero result ends the method without
                // sending a message.
                int fire = MonsterDropFire(playerData.GetBattleInfo().no2_battle_monster);
                if (fire == 0) return;
                PlayerInfoManager.Instance.ChangePlayerFire(playerData, fire);
                string input = "◆获得<color=#FF50FF>火种x" + fire + "</color>";
                BattleInfoManager.Instance.SendOneMessage(input);
                break;
        }
    }

    /// <summary>
    /// 怪物掉落翎毛
    /// </summary>
    /// <param name="monster"></param>
    /// <returns></returns>
    private int MonsterDropFeather(BattleMonster monster)
    {
        if (monster == null) return 0;
        // Integer Random.Range excludes the max, so the roll spans level/3 through level/2. For
        // example, level 30 gives 10..15, and times quality 4 that is 40..60.
        int bs = Random.Range(monster.level / 3, monster.level / 2 + 1);
        return bs * monster.quality;
    }

    /// <summary>
    /// 怪物掉落火种
    /// </summary>
    /// <param name="monster"></param>
    /// <returns></returns>
    private int MonsterDropFire(BattleMonster monster)
    {
        if (monster == null) return 0;
        //减去怪物自身的骚累加成
        int monsterQuality = monster.ismuted && monster.quality < 5 ? monster.quality - 1 : monster.quality;
        // Example: quality 4 with ismuted counts as 3 here and drops nothing, while quality 5
        // stays 5 even with ismuted and gives 120.
        switch(monsterQuality)
        {
            case 4:
                return 100;
            case 5:
                return 120;
            default:
                return 0;
        }
    }

    /// <summary>
    /// 怪物掉落一只宠物
    /// </summary>
    /// <param name="playerData"></param>
    /// <param name="monster"></param>
    /// <returns></returns>
    private PetData MonsterDropPet(PlayerData playerData, BattleMonster monster)
    {
        if (monster == null) return null;
        PetData pet = null;
        // Only Nest levels create a pet; Normal and every other type return null.
        switch (LevelManager.Instance.PresentLevelType)
        {
            case LevelType.Normal:
                break;
            case LevelType.Nest:
                pet = CreateOnePetFromMonster(monster, playerData.GetPlayerInfo().rebirth);
                break;
        }
        return pet;
    }

    /// <summary>
    /// 怪物掉落装备
    /// </summary>
    /// <param name="playerData"></param>
    /// <param name="monster"></param>
    /// <returns></returns>
    private Equipment MonsterDropEquipment(PlayerData playerData, BattleMonster monster)
    {
        if (monster == null) return null;
        // EquipmentCreateManager decides whether a piece drops at all. A piece below the pick-up
        // quality or pick-up level setting is broken up rather than stored. It is still returned,
        // so the message includes it.
        Equipment equipment = EquipmentCreateManager.Instance.GetOneEquipmentFromMonster(monster, playerData);
        if (equipment != null)
        {
            if(equipment.quality<playerData.GetPickUpSetting().pick_up_quality ||
                equipment.level < playerData.GetPickUpSetting().pick_up_level)
            {
                BagEquipmentManager.Instance.BreakUpOneEquipment(playerData, equipment);
            }
            else
            {
                BagEquipmentManager.Instance.GetOneNewEquipment(playerData, new EquipmentContainer(equipment));
            }
        }
        return equipment;
    }

    /// <summary>
    /// 怪物掉落材料
    /// </summary>
    /// <param name="playerData"></param>
    /// <param name="monster"></param>
    /// <returns></returns>
    private MaterialInfo MonsterDropMaterial(PlayerData playerData, BattleMonster monster)
    {
        if (monster == null) return null;
        MaterialInfo material = null;
        // Each level type listed here has its own table. Types not listed, such as Maze or
        // GemStone, give no material.
        switch (LevelManager.Instance.PresentLevelType)
        {
            case LevelType.Normal:
                material = NormalMonsterDropMaterial(monster);
                break;
            case LevelType.Temple:
                material = TempleMonsterDropMaterial(monster);
                break;
            case LevelType.Dungeun:
                material = DungeunMonsterDropMaterial(monster, playerData);
                break;
            case LevelType.Altar:
                material = AltarMonsterDropMaterial(monster);
                break;
            case LevelType.Nest:
                material = NestMonsterDropMaterial(monster);
                break;
            default:
                break;
        }

        if(material != null)
        {
            // number is saved before GetOneMaterial and written back after it. The returned object
            // therefore keeps the dropped count for the message, even if the bag call changes it.
            int ConstNumber = material.number;
            BagMaterialManager.Instance.GetOneMaterial(playerData, material);
            material.number = ConstNumber;
        }
        return material;
    }

    /// <summary>
    /// 普通关卡的掉落材料规则
    /// </summary>
    /// <param name="monster"></param>
    /// <returns></returns>
    private MaterialInfo NormalMonsterDropMaterial(BattleMonster monster)
    {
        MaterialInfo material = null;
        // Uses the raw quality, not the adjusted one. Quality 4 with ismuted drops nothing, while
        // quality 5 drops whether or not ismuted is set.
        switch (monster.quality)
        {
            case 4:
                if (monster.ismuted) break;
                // Range(1, 11) yields 1..10. Rolls 9 and 10 (20%) give one "105"; the other rolls
                // give one "104".
                int purpleRoll = Random.Range(1, 11);
                if (purpleRoll > 8)
                {
                    material = new MaterialInfo("105", 1);
                }
                else
                {
                    material = new MaterialInfo("104", 1);
                }
                break;
            case 5:
                // Rolls 6..10 (50%) give one "105"; rolls 1..5 give two "104".
                int orangeRoll = Random.Range(1, 11);
                if (orangeRoll > 5)
                {
                    material = new MaterialInfo("105", 1);
                }
                else
                {
                    material = new MaterialInfo("104", 2);
                }
                break;
            default: break;
        }
        return material;
    }

    /// <summary>
    /// 神殿掉落材料规则
    /// </summary>
    /// <param name="monster"></param>
    /// <returns></returns>
    private MaterialInfo TempleMonsterDropMaterial(BattleMonster monster)
    {
        MaterialInfo material = null;
        string[] materialArr = null;
        int[] rateArr = null;
        string materialId = null;
        //减去怪物自身的骚累加成
        int monsterQuality = monster.ismuted && monster.quality < 5 ? monster.quality - 1 : monster.quality;
        // There are four level bands: up to 30, up to 50, up to 70, and above 70. Each band picks
        // an id list and a matching cumulative rate table out of 1000. Adjusted quality 3 always
        // yields "104", and any quality other than 3, 4 or 5 returns null.
        if(monster.level <= 30)
        {
            switch (monsterQuality)
            {
                case 3:
                    materialArr = new string[] { "104" };
                    rateArr = new int[] { 1000 };
                    break;
                case 4:
                    materialArr = new string[] { "10", "12", "9", "11", "13", "1", "5", "6" };
                    // The rates are cumulative thresholds. Here each of the eight ids gets 125 out
                    // of 1000, which is 12.5%.
                    rateArr = new int[] { 125, 250, 375, 500, 625, 750, 875, 1000 };
                    break;
                case 5:
                    materialArr = new string[] { "10", "12", "9", "11", "13", "1", "5", "6" };
                    // Quality 5 shifts weight toward the later ids: the first four get 10% each
                    // and the last four 15% each.
                    rateArr = new int[] { 100, 200, 300, 400, 550, 700, 850, 1000 };
                    break;
                default:
                    return null;
            }
        }
        else if(monster.level <= 50)
        {
            switch (monsterQuality)
            {
                case 3:
                    materialArr = new string[] { "104" };
                    rateArr = new int[] { 1000 };
                    break;
                case 4:
                    materialArr = new string[] { "10", "12", "9", "11", "13", "1", "5", "6", "3", "2" };
                    rateArr = new int[] { 100, 200, 300, 400, 500, 600, 700, 800, 900, 1000 };
                    break;
                case 5:
                    materialArr = new string[] { "10", "12", "9", "11", "13", "1", "5", "6", "3", "2"};
                    // The first five ids get 5% each and the last five 15% each.
                    rateArr = new int[] { 50, 100, 150, 200, 250, 400, 550, 700, 850, 1000 };
                    break;
                default:
                    return null;
            }
        }
        else if (monster.level <= 70)
        {
            switch (monsterQuality)
            {
                case 3:
                    materialArr = new string[] { "104" };
                    rateArr = new int[] { 1000 };
                    break;
                case 4:
                    materialArr = new string[] { "10", "12", "9", "11", "13", "1", "5", "6", "3", "2", "16", "15", "8" };
                    // The first eleven ids get 7.5% each, then "15" gets 8.5% and "8" gets 9%.
                    rateArr = new int[] { 75, 150, 225, 300, 375, 450, 525, 600, 675, 750, 825, 910, 1000 };
                    break;
                case 5:
                    materialArr = new string[] { "10", "12", "9", "11", "13", "1", "5", "6", "3", "2", "16", "15", "8"};
                    rateArr = new int[] { 50, 100, 150, 200, 250, 300, 375, 475, 575, 675, 775, 900, 1000 };
                    break;
                default:
                    return null;
            }
        }
        else
        {
            switch (monsterQuality)
            {
                case 3:
                    materialArr = new string[] { "104" };
                    rateArr = new int[] { 1000 };
                    break;
                case 4:
                    materialArr = new string[] { "10", "12", "9", "11", "13", "1", "5", "6", "3", "2", "16", "15", "8","14" };
                    // Thirteen ids get 7% each and "14" gets 9%.
                    rateArr = new int[] { 70, 140, 210, 280, 350, 420, 490, 560, 630, 700, 770, 840, 910,1000 };
                    break;
                case 5:
                    materialArr = new string[] { "10", "12", "9", "11", "13", "1", "5", "6", "3", "2", "16", "15", "8", "14" };
                    rateArr = new int[] { 50, 100, 150, 200, 250, 300, 350, 440, 530, 620, 710, 800, 890,1000};
                    break;
                default:
                    return null;
            }
        }
        // In every branch materialArr and rateArr have equal lengths, so the returned index always
        // falls inside the id list.
        materialId = materialArr[CalculateIndexOfMaterialId(rateArr)];
        if(materialId != null)
        {
            material = new MaterialInfo();
            material.id = materialId;
            //计算获得数量
            switch(materialId)
            {
                case "104":
                    // The count uses the raw quality, so an ismuted quality-4 monster counts as 4
                    // here. For example, quality 3 at level 40 gives 3*(1+5)=18 up to 3*(2+5)=21.
                    int numMin = monster.quality * (1 + monster.level / 8);
                    int numMax = monster.quality * (2 + monster.level / 8);
                    material.number = Random.Range(numMin, numMax + 1);
                    break;
                default:
                    material.number = 1;
                    break;
            }
        }
        return material;
    }

    /// <summary>
    /// 地宫掉落材料规则
    /// </summary>
    /// <param name="monster"></param>
    /// <param name="playerData"></param>
    /// <returns></returns>
    private MaterialInfo DungeunMonsterDropMaterial(BattleMonster monster, PlayerData playerData)
    {
        MaterialInfo material = null;
        // Unlike the other rules, this lowers the quality for ismuted even at 5. Only quality 4
        // without ismuted, or quality 5 with ismuted, reaches the talent branch.
        int monsterQuality =  monster.ismuted? monster.quality - 1 : monster.quality;
        switch (monsterQuality)
        {
            case 4:
                // The player's talent_rate works as a countdown. Each qualifying kill subtracts
                // 10; when it reaches 0 or below, a talent drops and the counter is rerolled. For
                // example, a value of 30 drops on the third such kill.
                playerData.talent_rate -= 10;
                if(playerData.talent_rate <= 0)
                {
                    playerData.talent_rate = PlayerInfoManager.Instance.RollTalentDropRate();
                    string talentId = GetDungeunMonsterDropTalentId(monster.level);
                    material = new MaterialInfo(talentId,1);
                }
                break;
            default:
                break;
        }
        return material;
    }

    /// <summary>
    /// 获得地宫的掉落天赋ID
    /// </summary>
    /// <param name="monsterlevel"></param>
    /// <returns></returns>
    private string GetDungeunMonsterDropTalentId(int monsterlevel)
    {
        string[] talentArr = null;
        string result = null;
        // Higher levels widen the candidate list, and the last two bands share the same eight ids.
        if(monsterlevel <= 30)
        {
            talentArr = new string[] { "62","61","64", "63" };
        }
        else if(monsterlevel <= 50)
        {
            talentArr = new string[] { "62", "61", "64", "63","65","66" };
        }
        else if(monsterlevel <= 70)
        {
            talentArr = new string[] { "62", "61", "64", "63", "65", "66","67","68" };
        }
        else
        {
            talentArr = new string[] { "62", "61", "64", "63", "65", "66", "67", "68" };
        }
        // Range(0, Length) covers every index with equal odds, because the integer max is
        // excluded.
        int _tatgetIndex = Random.Range(0, talentArr.Length);
        result = talentArr[_tatgetIndex];
        return result;
    }


    /// <summary>
    /// 神坛掉落材料规则
    /// </summary>
    /// <param name="monster"></param>
    /// <returns></returns>
    private MaterialInfo AltarMonsterDropMaterial(BattleMonster monster)
    {
        MaterialInfo material = null;
        //减去怪物自身的骚累加成
        int monsterQuality = monster.ismuted && monster.quality < 5 ? monster.quality - 1 : monster.quality;
        // levelBs rises by one every 10 levels. For example, level 45 with adjusted quality 4
        // gives 40..45 of "102".
        int levelBs = monster.level/10;
        switch (monsterQuality)
        {
            case 4:
                material = new MaterialInfo("102", Random.Range(20 + 5 * levelBs, 25 + 5 * levelBs + 1));
                break;
            case 5:
                material = new MaterialInfo("102", Random.Range(25 + 5 * levelBs, 30 + 5 * levelBs + 1));
                break;
            default: break;
        }
        return material;
    }

    /// <summary>
    /// 雀巢掉落材料规则
    /// </summary>
    /// <param name="monster"></param>
    /// <returns></returns>
    private MaterialInfo NestMonsterDropMaterial(BattleMonster monster)
    {
        MaterialInfo material = null;
        //减去怪物自身的骚累加成
        int monsterQuality = monster.ismuted && monster.quality < 5 ? monster.quality - 1 : monster.quality;
        // Same scheme as the altar rule, but with "105" and ranges 5 lower. For example, level 45
        // with quality 5 gives 40..45.
        int levelBs = monster.level / 10;
        switch (monsterQuality)
        {
            case 4:
                material = new MaterialInfo("105", Random.Range(15 + 5 * levelBs, 20 + 5 * levelBs + 1));
                break;
            case 5:
                material = new MaterialInfo("105", Random.Range(20 + 5 * levelBs, 25 + 5 * levelBs + 1));
                break;
            default: break;
        }
        return material;
    }

    /// <summary>
    /// 根据怪物信息创造一只宠物
    /// </summary>
    /// <param name="monster"></param>
    /// <param name="playerRebirth"></param>
    /// <returns></returns>
    private PetData CreateOnePetFromMonster(BattleMonster monster, int playerRebirth)
    {
        PetData pet = null;
        int monsterQuality = monster.ismuted && monster.quality < 5 ? monster.quality - 1 : monster.quality;
        int _stage = 0;
        int _quality = 0;
        // Pet quality starts at 1 (2 for adjusted quality 5), adds the player's rebirth, and is
        // capped at 6. Stage is level/14 (plus 1 for quality 5) plus rebirth, capped at 10, and
        // RollOnePet receives stage+1. Other qualities give no pet. Example: quality 5, level 42,
        // rebirth 1 gives quality 3 and stage 3+1+1=5, passed as 6.
        switch (monsterQuality)
        {
            case 4:
                _quality = 1;
                _quality = System.Math.Min(_quality + playerRebirth, 6);
                _stage = monster.level / 14;
                _stage = System.Math.Min(_stage + playerRebirth, 10);
                pet = PetManager.Instance.RollOnePet(_quality, _stage + 1);
                break;
            case 5:
                _quality = 2;
                _quality = System.Math.Min(_quality + playerRebirth, 6);
                _stage = monster.level / 14 + 1;
                _stage = System.Math.Min(_stage + playerRebirth, 10);
                pet = PetManager.Instance.RollOnePet(_quality, _stage + 1);
                break;
        }
        return pet;
    }

    /// <summary>
    /// 计算获得材料的ID索引
    /// </summary>
    /// <param name="rateArr"></param>
    /// <returns></returns>
    private int CalculateIndexOfMaterialId(int[] rateArr)
    {
        // Draws 1..1000 and returns the first index whose cumulative threshold is at least the
        // roll. For example, with 125, 250, 375 and so on, a roll of 251 picks index 2. The final
        // return is reached only if the last threshold is below the roll.
        int dropRate = Random.Range(1, 1001);
        for (int i = 0; i < rateArr.Length; i++)
        {
            if (dropRate <= rateArr[i]) return i;
        }
        return rateArr.Length-1;
    }

    /// <summary>
    /// 获得当前怪物的基础掉落
    /// </summary>
    public void GetAllMonsterBasicDrop(PlayerData playerData)
    {
        BattleMonster monster1 = playerData.GetBattleInfo().no1_battle_monster;
        BattleMonster monster2 = playerData.GetBattleInfo().no2_battle_monster;
        BattleMonster monster3 = playerData.GetBattleInfo().no3_battle_monster;
        //经验，金币，金刚石
        int[] drop = new int[3];
        // Each present monster adds into the same drop array, so the totals cover the whole battle
        // before bonuses.
        if (monster1 != null)
            CalculateMonsterBasicDropInfo(monster1, drop, playerData.GetPlayerInfo().level, LevelManager.Instance.PresentLevelType);
        if (monster2 != null)
            CalculateMonsterBasicDropInfo(monster2, drop, playerData.GetPlayerInfo().level, LevelManager.Instance.PresentLevelType);
        if (monster3 != null)
            CalculateMonsterBasicDropInfo(monster3, drop, playerData.GetPlayerInfo().level, LevelManager.Instance.PresentLevelType);

        // The vip bonus must be applied before GetBasicTrophy credits the player and before the
        // message is built, so both use the boosted values. Diamonds get no bonus. Example: 101
        // exp with a 15 bonus adds ceiling(1515/100)=16, for 117.
        CalculateBasicTrophyAdd(playerData,drop);
        GetBasicTrophy(playerData, drop);

        //播报文本
        string text = BattleInfoManager.Instance.CreateBasicDropInfo(drop);
        BattleInfoManager.Instance.SendOneMessage(text);
    }

    /// <summary>
    /// 计算奖励值的加成战胜
    /// </summary>
    /// <param name="playerData"></param>
    /// <param name="drop"></param>
    private void CalculateBasicTrophyAdd(PlayerData playerData, int[] drop)
    {
        //经验加成
        int expBs = PlayerInfoManager.Instance.GetVipCoinAndExpAdd(playerData.GetPlayerInfo().vip_level);
        //金币加成
        int coinBs = PlayerInfoManager.Instance.GetVipCoinAndExpAdd(playerData.GetPlayerInfo().vip_level);
        //经验加成额
        drop[0] += (int)System.Math.Ceiling(drop[0] * expBs / 100f);
        //金币加成额
        drop[1] += (int)System.Math.Ceiling(drop[1] * coinBs / 100f);
    }

    /// <summary>
    /// 获得基础掉落奖励
    /// </summary>
    /// <param name="playerData"></param>
    /// <param name="drop"></param>
    private void GetBasicTrophy(PlayerData playerData, int[] drop)
    {
        PlayerInfoManager.Instance.ChangePlayerExp(playerData, drop[0]);
        PlayerInfoManager.Instance.ChangePlayerCoin(playerData, drop[1]);
        PlayerInfoManager.Instance.ChangePlayerDiamond(playerData, drop[2]);
    }

    /// <summary>
    /// 计算单个怪物的基础奖励数
    /// </summary>
    /// <param name="monster"></param>
    /// <param name="drop"></param>
    private void CalculateMonsterBasicDropInfo(BattleMonster monster, int[] drop,int playerLevel, LevelType type)
    {
        // Base exp and coin use the raw level and quality. For example, level 20 with quality 4
        // gives 9+80/3=35 exp and 8+80/4=28 coin.
        int monsterExp = GetMonsterDropExp(monster.level, monster.quality);
        int monsterCoin = GetMonsterDropCoinNumber(monster.level, monster.quality);
        int monsterDiamond = 0;
        switch (monster.quality)
        {
            case 4:
                // Quality 4 has a 1-in-6 diamond chance and none when ismuted. Quality 5 gets 0 or
                // 1 with equal odds, whether or not ismuted is set.
                int diamondRoll = Random.Range(1, 7);
                if (diamondRoll == 1 && !monster.ismuted)
                {
                    monsterDiamond = 1;
                }
                else
                {
                    monsterDiamond = 0;
                }
                break;
            case 5:
                monsterDiamond = Random.Range(0, 2);
                break;
            default:
                monsterDiamond = 0;
                break;
        }
        // In GemStone levels, a fixed amount times GemLevel replaces the formula coin for adjusted
        // quality 4 or 5. Other qualities keep the formula coin.
        switch(type)
        {
            case LevelType.GemStone:
                int monsterQuality = monster.ismuted && monster.quality < 5 ? monster.quality - 1 : monster.quality;
                switch(monsterQuality)
                {
                    case 4:
                        monsterCoin = 5000 * LevelManager.Instance.GemLevel;
                        break;
                    case 5:
                        monsterCoin = 7500 * LevelManager.Instance.GemLevel;
                        break;
                    default:break;
                }
                break;
            default:break;
        }
        drop[0] += monsterExp;
        drop[1] += monsterCoin;
        drop[2] += monsterDiamond;
    }

    public int GetMonsterDropCoinNumber(int level, int quality)
    {
        // Integer division happens after the multiply. For example, level 10 with quality 3 gives
        // 8+30/4=15.
        return 8 + level * quality / 4;
    }

    public int GetMonsterDropExp(int level,int quality)
    {
        // Same shape as coin, with base 9 and divisor 3. For example, level 10 with quality 3
        // gives 19.
        return 9 + level * quality / 3;
    }
}
