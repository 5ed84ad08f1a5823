/*
 * Builds the battle log lines shown to the player and passes them to listeners. Most builder
 * methods clear one shared StringBuilder, append fixed text with Unity rich-text color tags around
 * names and numbers, and return ToString. ToString yields a new string, so earlier results stay
 * valid, but the builder's contents change on every call. Item and monster colors come from
 * EquipmentCreateManager, BagMaterialManager and MonsterCreateManager as opening tags, and these
 * methods close them. SendOneMessage is the only path to OnSendMessage and is gated by IsTrigger,
 * which the constructor sets to true.
 */
using Assets.Scripts.Constants;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// 战斗信息管理器
/// </summary>
public class BattleInfoManager {
    private static BattleInfoManager _battleInfoManager;
    /// <summary>
    /// Reused by most builder methods; each clears it first so text never carries over from one
    /// call to the next.
    /// </summary>
    private StringBuilder _stringBuilder = new StringBuilder();
    /// <summary>
    /// When false, SendOneMessage discards messages; building text is unaffected.
    /// </summary>
    private bool _isTrigger;

    /// <summary>
    /// 构造方法
    /// </summary>
    public BattleInfoManager() {
        _isTrigger = true;
    }

    #region 事件
    public delegate void SendMessageDele(string content);
    /// <summary>
    /// 接收一条消息
    /// </summary>
    public event SendMessageDele OnSendMessage;

    #endregion

    #region 单例
    public static BattleInfoManager Instance {
        get {
            if (_battleInfoManager == null) {
                _battleInfoManager = new BattleInfoManager();
            }
            return _battleInfoManager;
        }
    }

    #endregion

    public bool IsTrigger {
        get {
            return _isTrigger;
        }

        set {
            _isTrigger = value;
        }
    }

    /// <summary>
    /// 发送一条文本
    /// </summary>
    /// <param name="content"></param>
    public void SendOneMessage(string content) {
        // Messages are discarded, not queued, while IsTrigger is false or no one is subscribed.
        if (OnSendMessage != null && _isTrigger) {
            OnSendMessage(content);
        }
    }

    /// <summary>
    /// 创建一条获得装备的文本
    /// </summary>
    /// <param name="equipmentArr"></param>
    /// <returns></returns>
    public string CreateGetEquipmentText(Equipment[] equipmentArr, int occupationId) {
        // Remove over the full length empties the builder while keeping its buffer for reuse.
        _stringBuilder.Remove(0, _stringBuilder.Length);
        _stringBuilder.Append("◆获得装备:");
        // Null entries are skipped, so a partly filled array works; an empty or all-null array
        // yields just the header.
        for (int i = 0; i < equipmentArr.Length; i++) {
            Equipment equip = equipmentArr[i];
            if (equip != null) {
                _stringBuilder.Append(" ");
                // The opening tag from GetEquipmentTextColor is closed right after the name, so
                // every item carries its own color.
                _stringBuilder.Append(EquipmentCreateManager.Instance.GetEquipmentTextColor(equip.quality));
                _stringBuilder.Append(EquipmentCreateManager.Instance.GetEquipmentName(equip, occupationId));
                _stringBuilder.Append("</color>");
            }
        }
        return _stringBuilder.ToString();
    }

    /// <summary>
    /// 创建一条获得材料的文本
    /// </summary>
    /// <param name="matArr"></param>
    /// <returns></returns>
    public string CreateGetMaterialText(MaterialInfo[] matArr) {
        _stringBuilder.Remove(0, _stringBuilder.Length);
        _stringBuilder.Append("◆获得材料:");
        for (int i = 0; i < matArr.Length; i++) {
            MaterialInfo info = matArr[i];
            if (info != null) {
                // Each id needs a config entry, since its quality and name are read without a
                // check.
                ConfigMaterial confMat = ConfigDataManager.Instance.GetConfigMaterial(info.id);
                _stringBuilder.Append(" ");
                _stringBuilder.Append(BagMaterialManager.Instance.GetMaterialTextColor(confMat.quality));
                _stringBuilder.Append(confMat.name);
                _stringBuilder.Append("x");
                // Each entry renders as colored name, then "x" and the count; a count of 5 ends in
                // x5.
                _stringBuilder.Append(info.number);
                _stringBuilder.Append("</color>");
            }
        }
        return _stringBuilder.ToString();
    }

    /// <summary>
    /// 生成一条变异名称文本
    /// </summary>
    /// <param name="monster"></param>
    /// <returns></returns>
    public string CreateMonsterMutedText(BattleMonster monster) {
        _stringBuilder.Remove(0, _stringBuilder.Length);
        // The mutation marker has a fixed color of its own, placed before the quality-colored
        // name.
        _stringBuilder.Append("(<color=#d200d2>变异</color>)");
        _stringBuilder.Append(MonsterCreateManager.Instance.GetMonsterColorText(monster.quality));
        _stringBuilder.Append(monster.name);
        _stringBuilder.Append("LV");
        _stringBuilder.Append(monster.level);
        _stringBuilder.Append("</color>");
        return _stringBuilder.ToString();
    }

    /// <summary>
    /// 创建一条普通文本
    /// </summary>
    /// <param name="monster"></param>
    /// <returns></returns>
    public string CreateMonsterNormalName(BattleMonster monster) {
        _stringBuilder.Remove(0, _stringBuilder.Length);
        _stringBuilder.Append(MonsterCreateManager.Instance.GetMonsterColorText(monster.quality));
        _stringBuilder.Append(monster.name);
        _stringBuilder.Append("LV");
        _stringBuilder.Append(monster.level);
        _stringBuilder.Append("</color>");
        return _stringBuilder.ToString();
    }

    /// <summary>
    /// 生成一条进度文本
    /// </summary>
    /// <param name="present"></param>
    /// <param name="max"></param>
    /// <returns></returns>
    public string CreateOneProgressText(int present, int max) {
        // Uses plain concatenation and leaves the shared builder untouched; 3 and 10 give 3/10.
        return present + "/" + max;
    }

    /// <summary>
    /// 生成一条寻怪文本
    /// </summary>
    /// <param name="monster"></param>
    /// <returns></returns>
    public string CreateOneSearchText(int waitCount) {
        _stringBuilder.Remove(0, _stringBuilder.Length);
        _stringBuilder.Append("◆寻怪中<color=#999900>");
        // The displayed value is one above the count, so a waitCount of 0 shows 1.
        _stringBuilder.Append((waitCount + 1));
        _stringBuilder.Append("</color>");
        return _stringBuilder.ToString();
    }

    /// <summary>
    /// 生成一条遭遇怪物文本
    /// </summary>
    /// <param name="monsters"></param>
    /// <returns></returns>
    public string CreateOneMeetMonsterText(BattleMonster monster1, BattleMonster monster2, BattleMonster monster3) {
        _stringBuilder.Remove(0, _stringBuilder.Length);
        _stringBuilder.Append("◆<color=#999900>你</color>遇到了 <color=#999900>");
        if(monster1 != null) {
            _stringBuilder.Append(monster1.name);
        }
        // Separators are appended whether or not a slot is null, so with only monster1 set its
        // name is followed by two spaces.
        _stringBuilder.Append(" ");
        if (monster2 != null) {
            _stringBuilder.Append(monster2.name);
        }
        _stringBuilder.Append(" ");
        if (monster3 != null) {
            _stringBuilder.Append(monster3.name);
        }
        _stringBuilder.Append("</color>");
        return _stringBuilder.ToString();
    }

    /// <summary>
    /// 生成一条进入副本的文本
    /// </summary>
    /// <param name="monsters"></param>
    /// <returns></returns>
    public string CreateOneEnterLevelText(string levelName) {
        _stringBuilder.Remove(0, _stringBuilder.Length);
        _stringBuilder.Append("◆<color=#999900>你</color>来到了<color=#999900>");
        _stringBuilder.Append(levelName);
        _stringBuilder.Append("</color>");
        return _stringBuilder.ToString();
    }

    /// <summary>
    /// 生成一条副本进度文本
    /// </summary>
    /// <param name="levelName"></param>
    /// <param name="present"></param>
    /// <param name="total"></param>
    /// <returns></returns>
    public string CreateLevelProgressText(string levelName,int present,int total) {
        // No tags are added, so the result can be embedded in other colored text; "X", 2 and 5
        // give X(2/5).
        _stringBuilder.Remove(0, _stringBuilder.Length);
        _stringBuilder.Append(levelName);
        _stringBuilder.Append("(");
        _stringBuilder.Append(present);
        _stringBuilder.Append("/");
        _stringBuilder.Append(total);
        _stringBuilder.Append(")");
        return _stringBuilder.ToString();
    }

    /// <summary>
    /// 创建一条重生文本
    /// </summary>
    /// <param name="waitCount"></param>
    /// <returns></returns>
    public string CreateOneRebirthText(int waitCount) {
        _stringBuilder.Remove(0, _stringBuilder.Length);
        _stringBuilder.Append("◆复活中<color=#999900>");
        // Same offset as the search text: a waitCount of 2 shows 3.
        _stringBuilder.Append((waitCount + 1));
        _stringBuilder.Append("</color>");
        return _stringBuilder.ToString();
    }

    /// <summary>
    /// 创建一条基础掉落文本
    /// </summary>
    /// <param name="drop"></param>
    /// <returns></returns>
    public string CreateBasicDropInfo(int[] drop) {
        _stringBuilder.Remove(0, _stringBuilder.Length);
        _stringBuilder.Append("◆获得了<color=#999900>");
        // Needs at least three entries: index 0 is experience, 1 is gold and 2 is diamonds.
        // Diamonds appear only when above zero.
        _stringBuilder.Append(drop[0]);
        _stringBuilder.Append("经验</color>、<color=#999900>");
        _stringBuilder.Append(drop[1]);
        _stringBuilder.Append("金币</color>");
        if (drop[2] > 0) {
            _stringBuilder.Append("、<color=#9F79EE>");
            _stringBuilder.Append(drop[2]);
            _stringBuilder.Append("钻石</color>");
        }
        return _stringBuilder.ToString();
    }

    public string CreateOneAttackInfo(BattleBean attacker, BattleBean defencer, DamageInfo damageInfo,int steal) {
        _stringBuilder.Remove(0, _stringBuilder.Length);
        _stringBuilder.Append("◆");
        // Increase and any unlisted type add nothing, so the line can be just the marker, plus the
        // lifesteal part when steal is positive.
        switch (damageInfo.hurt_type) {
            case HurtType.Increase:
                break;
            case HurtType.Avoid:
                _stringBuilder.Append(attacker.name);
                _stringBuilder.Append("的攻击被");
                _stringBuilder.Append(defencer.name);
                _stringBuilder.Append("闪避了");
                break;
            case HurtType.Decrease:
                _stringBuilder.Append(attacker.name);
                _stringBuilder.Append(GetSkillText(damageInfo.skill_type));
                _stringBuilder.Append("对");
                _stringBuilder.Append(defencer.name);
                _stringBuilder.Append("造成了<color=#999900>");
                // Damage is negated for display, so a damage value of -35 shows as 35.
                _stringBuilder.Append(-damageInfo.damage);
                _stringBuilder.Append("</color>点伤害");
                break;
            case HurtType.Critical:
                _stringBuilder.Append(attacker.name);
                _stringBuilder.Append(GetSkillText(damageInfo.skill_type));
                _stringBuilder.Append("对");
                _stringBuilder.Append(defencer.name);
                _stringBuilder.Append("造成了<color=#9F79EE>");
                _stringBuilder.Append(-damageInfo.damage);
                // A critical hit uses a different number color and adds a marker before the
                // closing word.
                _stringBuilder.Append("</color>(<color=#FF0066>暴击</color>)");
                _stringBuilder.Append("点伤害");
                break;
            default:
                break;
        }
        // Lifesteal text is appended after whichever case ran, including a dodge.
        if (steal > 0) {
            _stringBuilder.Append("并吸血<color=#FF0066>");
            _stringBuilder.Append(steal);
            _stringBuilder.Append("</color>点");
        }
        return _stringBuilder.ToString();
    }

    /// <summary>
    /// Only the two listed skill types give a phrase; any other returns an empty string, so the
    /// attacker's name runs straight into the next word.
    /// </summary>
    private string GetSkillText(SKillType type) {
        switch (type) {
            case SKillType.ZhongJi:
                return "使用<color=#FF0066>重击</color>";
            case SKillType.Destroy:
                return "使用<color=#FF50FF>粉碎</color>";
            default:
                return string.Empty;
        }
    }
}
