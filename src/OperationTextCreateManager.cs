/*
 * Builds the rich-text strings that the game's menus and dialogs show: cost prompts, stat lines,
 * level labels and counters, with colored values wrapped in <color=...> tags. Each builder method
 * clears one shared StringBuilder, appends fixed text and the caller's values, and returns the
 * result through ToString. Some methods also read figures from the ForgeManager,
 * PlayerPropertiesManager and EquipmentCreateManager singletons. Callers reach the class through
 * the lazily created Instance. Because every method clears the buffer first, no call order is
 * needed, but one call must finish before another starts on the same instance.
 */
using UnityEngine;
using System.Text;

public class OperationTextCreateManager
{
    /// <summary>
    /// Backing field for Instance. It stays null until the first read of Instance.
    /// </summary>
    static OperationTextCreateManager _operationTextCreateManager;

    /// <summary>
    /// The single buffer reused by every builder method. Each method empties it before appending,
    /// so text never carries over between calls. ToString hands back a new string, so later calls
    /// do not alter strings already returned.
    /// </summary>
    StringBuilder _stringBuilder = new StringBuilder();

    /// <summary>
    /// Public, so code can also create separate instances outside Instance, each with its own
    /// buffer.
    /// </summary>
    public OperationTextCreateManager()
    {
    }

    public static OperationTextCreateManager Instance {
        get {
            // The first read creates the instance with a plain null check. Every later read
            // returns that same object.
            if (_operationTextCreateManager == null) {
                _operationTextCreateManager = new OperationTextCreateManager();
            }
            return _operationTextCreateManager;
        }
    }

    /// <summary>
    /// 版本信息
    /// </summary>
    /// <returns>The version text.</returns>
    public string CreateVersionText(string version)
    {
        // Remove(0, Length) empties the buffer but keeps its capacity. For example, version
        // "1.2.3" yields "v1.2.3".
        _stringBuilder.Remove(0, _stringBuilder.Length);

        _stringBuilder.Append("v");
        _stringBuilder.Append(version);

        return _stringBuilder.ToString();
    }

    /// <summary>
    /// 佣兽技能升级
    /// </summary>
    /// <returns>The mercenary skill up text.</returns>
    public string CreateMercenarySkillUpText(string intro, int coinCost, int matCost)
    {
        _stringBuilder.Remove(0, _stringBuilder.Length);

        // The intro comes first, followed by two line breaks. Both costs are then wrapped in
        // #999900 color tags. For example, coinCost 500 and matCost 3 give
        // "...<color=#999900>500金币</color>和<color=#999900>3肉</color>...". The "5" in the closing
        // sentence is fixed text, not a parameter.
        _stringBuilder.Append(intro);                   
        _stringBuilder.Append("\n\n佣兽说你给我<color=#999900>");                   
        _stringBuilder.Append(coinCost);                   
        _stringBuilder.Append("金币</color>和<color=#999900>");                   
        _stringBuilder.Append(matCost);                   
        _stringBuilder.Append("肉</color>我就升级此技能，并增加5点全属性");

        return _stringBuilder.ToString();
    }

    /// <summary>
    /// 佣兽见面
    /// </summary>
    /// <returns>The mercenary lock text.</returns>
    /// <param name="type">Type.</param>
    /// <param name="diamondCost">Diamond cost.</param>
    public string CreateMercenaryLockText(int type, int diamondCost)
    {
        _stringBuilder.Remove(0, _stringBuilder.Length);

        _stringBuilder.Append("佣兽说：我是");              
        // Types 0, 1 and 2 each append a type phrase in its own color. Any other value appends
        // nothing, so "我是" runs straight into the "加成" clause that follows.
        switch (type) {
        case 0:
            _stringBuilder.Append("<color=#FF0066>力量型</color>佣兽，我能为你提供<color=#FF0066>力量</color>");
            break;
        case 1:
            _stringBuilder.Append("<color=#999900>敏捷型</color>佣兽，我能为你提供<color=#999900>敏捷</color>");
            break;
        case 2:
            _stringBuilder.Append("<color=#9F79EE>智力型</color>佣兽，我能为你提供<color=#9F79EE>智力</color>");
            break;
        }
        // This part is appended for every type, so the diamond cost always shows in #9F79EE.
        _stringBuilder.Append("加成，如果你给我<color=#9F79EE>");                   
        _stringBuilder.Append(diamondCost);                   
        _stringBuilder.Append("钻石</color>，我就跟着你干了。");

        return _stringBuilder.ToString();
    }

    /// <summary>
    /// （已）强化视图信息
    /// </summary>
    /// <returns>The instensive view text.</returns>
    /// <param name="star">人物星级.</param>
    /// <param name="type">强化类型.</param>
    /// <param name="baseValue">装备本身的强化加成</param>
    public string CreateInstensiveViewText(int star, int type, int baseValue, int presentIntensiveLevel, int coinCost, int MatCost)
    {
        // point is the enhancement bonus at the current level, computed once. The current-value
        // line adds it to baseValue and shows it separately in the suffix.
        int point = ForgeManager.Instance.GetIntensiveAddPoint(presentIntensiveLevel, baseValue);

        int targetLevel = presentIntensiveLevel + 1;
        // The cap depends on the character's star rating, not on the equipment. It decides below
        // whether the next-level block appears.
        int maxIntensiveLevel = ForgeManager.Instance.GetEquipmentMaxIntensiveLevel(star);
        _stringBuilder.Remove(0, _stringBuilder.Length);
		// The header renders as "已强化(current/max)". The current level sits in a #9F79EE tag nested
		// inside the outer #999900 tag.
		_stringBuilder.Append("已强化<color=#999900>(<color=#9F79EE>");
		_stringBuilder.Append(presentIntensiveLevel);
		_stringBuilder.Append("</color>/");
		_stringBuilder.Append(maxIntensiveLevel);
		_stringBuilder.Append(")</color>\n   当前：<color=#999900>");
		_stringBuilder.Append(PlayerPropertiesManager.Instance.GetPropertyName(type));
		_stringBuilder.Append("+");
		// The displayed total is the base value plus the bonus. For example, baseValue 20 with
		// point 6 shows "+26".
		_stringBuilder.Append(baseValue + point);
		_stringBuilder.Append("</color>");
        // At level 0 the "(强化+...)" suffix is left out, so an unenhanced item shows only its
        // total.
        if (presentIntensiveLevel > 0) {
			_stringBuilder.Append("<color=#9F79EE>(强化+");
			_stringBuilder.Append(point);
			_stringBuilder.Append(")</color>");
        }
        // The next-level preview and the costs appear only while the level is below the cap. At or
        // above the cap, neither shows, and coinCost and MatCost go unused.
        if (presentIntensiveLevel < maxIntensiveLevel) {
            // The next bonus is recomputed from scratch for targetLevel from the same baseValue;
            // it is not added to point. For example, if GetIntensiveAddPoint returns 8 for the
            // next level, the line shows "+28(强化+8)".
            int nextPoint = ForgeManager.Instance.GetIntensiveAddPoint(targetLevel, baseValue);
			_stringBuilder.Append("\n下一级：<color=#999900>");
			_stringBuilder.Append(PlayerPropertiesManager.Instance.GetPropertyName(type));
			_stringBuilder.Append("+");
			_stringBuilder.Append(baseValue + nextPoint);
			_stringBuilder.Append("</color><color=#9F79EE>(强化+");
			_stringBuilder.Append(nextPoint);
			_stringBuilder.Append(")</color>\n强化需要<color=#999900>金币");
			_stringBuilder.Append(coinCost);
			_stringBuilder.Append(" 魔石x");
			_stringBuilder.Append(MatCost);
			_stringBuilder.Append("</color>");
        }

		// The star-rating hint is appended in every case, whether or not the cap has been reached.
		_stringBuilder.Append("\n\n(提升人物星级可以提高装备可强化等级)");

		return _stringBuilder.ToString();
    }

    /// <summary>
    /// 每日签到奖励创建
    /// </summary>
    /// <returns>The total present text.</returns>
    /// <param name="continuedDays">Continued days.</param>
    /// <param name="diamond">Diamond.</param>
    public string CreateSignInRewardsText(int continuedDays, int diamond, int vipPoint, int present, int target)
    {
        // Builds the sign-in reward text that includes VIP points and progress. present and target
        // print as "（present/target）", for example 3 and 10 give "（3/10）". Nothing checks that
        // present does not exceed target.
        _stringBuilder.Remove(0, _stringBuilder.Length);

        _stringBuilder.Append("连续签到:");
        _stringBuilder.Append(continuedDays);
        _stringBuilder.Append("天,您获得了:");
        _stringBuilder.Append("\n<color=#9F79EE>钻石x");
        _stringBuilder.Append(diamond);
        _stringBuilder.Append("</color>，<color=#FF50FF>Vip点数x");
        _stringBuilder.Append(vipPoint);
        _stringBuilder.Append("</color> 进度：（");     
        _stringBuilder.Append(present);     
        _stringBuilder.Append("/");     
        _stringBuilder.Append(target);     
        _stringBuilder.Append(")");     

        return _stringBuilder.ToString();
    }

    public string CreateSignInRewardsText(int continuedDays, int diamond)
    {
        // This shorter overload produces exactly the first part of the longer overload's text,
        // ending right after the diamond count.
        _stringBuilder.Remove(0, _stringBuilder.Length);

        _stringBuilder.Append("连续签到:");
        _stringBuilder.Append(continuedDays);
        _stringBuilder.Append("天,您获得了:");
        _stringBuilder.Append("\n<color=#9F79EE>钻石x");
        _stringBuilder.Append(diamond);
        _stringBuilder.Append("</color>");

        return _stringBuilder.ToString();
    }

    public string CreateRebirthText(int fireCost, int coinCost, int propertyUpgrade)
    {
        _stringBuilder.Remove(0, _stringBuilder.Length);

        // fireCost is shown in #FF50FF and coinCost and propertyUpgrade in #999900. The "5级" pet
        // and mercenary cap increase is fixed text, not a parameter.
        _stringBuilder.Append("<color=#FFC000>来自深渊的声音</color>:\n你给我<color=#FF50FF>");
        _stringBuilder.Append(fireCost);        
        _stringBuilder.Append("火种</color>和<color=#999900>");        
        _stringBuilder.Append(coinCost);        
        _stringBuilder.Append("金币</color>，我可以让你转生，从而变得更强。\n\n本次转生属性上限提高<color=#999900>");        
        _stringBuilder.Append(propertyUpgrade);        
        _stringBuilder.Append("点</color>\n佣兽、宠物等级上限提高<color=#999900>5级</color>");        

        return _stringBuilder.ToString();
    }

    public string CreateBuyMarketGiftText(string giftName, int price, int time)
    {
        _stringBuilder.Remove(0, _stringBuilder.Length);

        // The price is shown in diamonds, then the gift name, then today's remaining purchase
        // count in #FFC000.
        _stringBuilder.Append("<color=#FFC000>来自天堂的声音</color>:\n你给我<color=#9F79EE>");
        _stringBuilder.Append(price);
        _stringBuilder.Append("钻石</color>\n我就卖给你");
        _stringBuilder.Append(giftName);
        _stringBuilder.Append("今天还剩<color=#FFC000>");
        _stringBuilder.Append(time);
        _stringBuilder.Append("</color>次");

        return _stringBuilder.ToString();
    }

    public string CreateBuyBattleSpeedText(string giftName, int price, int presentLevel)
    {
        _stringBuilder.Remove(0, _stringBuilder.Length);

        // Same opening as the gift purchase. It ends with the current level, for example
        // presentLevel 2 gives "当前为：<color=#FFC000>2级</color>".
        _stringBuilder.Append("<color=#FFC000>来自天堂的声音</color>:\n你给我<color=#9F79EE>");
        _stringBuilder.Append(price);
        _stringBuilder.Append("钻石</color>\n我就提升一级你的");
        _stringBuilder.Append(giftName);
        _stringBuilder.Append("\n当前为：<color=#FFC000>");
        _stringBuilder.Append(presentLevel);
        _stringBuilder.Append("级</color>");

        return _stringBuilder.ToString();
    }

    public string CreateBuyOfflineTimeText(string giftName, int price, int presentHour)
    {
        _stringBuilder.Remove(0, _stringBuilder.Length);

        // Shows the price, the gift name and the current maximum offline time in whole hours,
        // taken from presentHour.
        _stringBuilder.Append("<color=#FFC000>来自天堂的声音</color>:\n你给我<color=#9F79EE>");
        _stringBuilder.Append(price);
        _stringBuilder.Append("钻石</color>\n我就卖给你");
        _stringBuilder.Append(giftName);
        _stringBuilder.Append("\n你的当前最大离线时间为：<color=#FFC000>");
        _stringBuilder.Append(presentHour);
        _stringBuilder.Append("小时</color>");

        return _stringBuilder.ToString();
    }

    public string CreateBuyAllPropertyText(int costCoin, int costExp, int propertyLimit, int presentTotal)
    {
        _stringBuilder.Remove(0, _stringBuilder.Length);

        // The coin and experience costs, the property cap and the current total are all
        // caller-supplied. The "5点" gain and the rule that prices rise every 10 levels are fixed
        // text, not computed here.
        _stringBuilder.Append("<color=#FFC000>友善的属性商人</color>:\n你给我<color=#999900>");
        _stringBuilder.Append(costCoin);
        _stringBuilder.Append("金币</color>和<color=#999900>");
        _stringBuilder.Append(costExp);
        _stringBuilder.Append("经验</color>\n我就为你提升<Color=#FFC000FF>5点全属性</color>\n\n（你的基础属性上限为:<color=#FFC000>");
        _stringBuilder.Append(propertyLimit);
        _stringBuilder.Append("</color>，目前已达到<color=#999900>");
        _stringBuilder.Append(presentTotal);
        _stringBuilder.Append("</color>，提高等级和星级可以增加基础属性上限，价格每10级涨一次）");

        return _stringBuilder.ToString();
    }

    public string CreateBuySinglePropertyText(int costExp, int costMat, int propertyLimit, int presentTotal, string gift)
    {
        _stringBuilder.Remove(0, _stringBuilder.Length);

        // gift is inserted as given with no color tag of its own, so any markup it needs must come
        // from the caller.
        _stringBuilder.Append("<color=#FFC000>阴险的属性商人</color>:\n你给我<color=#999900>");
        _stringBuilder.Append(costExp);
        _stringBuilder.Append("经验</color>和<color=#999900>");
        _stringBuilder.Append(costMat);
        _stringBuilder.Append("石英</color>\n我就为你提升");
        _stringBuilder.Append(gift);
        _stringBuilder.Append("\n\n（你的基础属性上限为:<color=#FFC000>");
        _stringBuilder.Append(propertyLimit);
        _stringBuilder.Append("</color>，目前已达到<color=#999900>");
        _stringBuilder.Append(presentTotal);
        _stringBuilder.Append("</color>，提高等级和星级可以增加基础属性上限，价格每10级涨一次）");

        return _stringBuilder.ToString();
    }

    public string CreateExchangePropertyText(int costCoin, int costMat, string src, string dest)
    {
        _stringBuilder.Remove(0, _stringBuilder.Length);

        // src and dest are the property names to convert from and to. The "人物等级x2" floor is fixed
        // text; this method does not check it.
        _stringBuilder.Append("<color=#FFC000>冷漠的属性商人</color>:\n你给我<color=#999900>");
        _stringBuilder.Append(costCoin);
        _stringBuilder.Append("金币</color>和<color=#999900>");
        _stringBuilder.Append(costMat);
        _stringBuilder.Append("石英</color>\n我就为你把");
        _stringBuilder.Append(src);
        _stringBuilder.Append("转换为");
        _stringBuilder.Append(dest);
        _stringBuilder.Append("\n\n（基础属性最低不能低于<color=#999900>人物等级x2</color>）");

        return _stringBuilder.ToString();
    }

    public string CreateBuyBookText(int limitTime, int costMat)
    {
        _stringBuilder.Remove(0, _stringBuilder.Length);

        // costMat is shown before limitTime, the reverse of the parameter order. limitTime is the
        // number of books left today.
        _stringBuilder.Append("<color=#FFC000>神秘的属性商人</color>:\n你给我<color=#999900>");
        _stringBuilder.Append(costMat);
        _stringBuilder.Append("石英</color>\n我卖你一本<color=#FFC000>无字天书</color>。今天还剩<color=#999900>");
        _stringBuilder.Append(limitTime);
        _stringBuilder.Append("</color>本\n\n（购买后会放入背包，可以任意指定一个技能升一级）");

        return _stringBuilder.ToString();
    }

    public string CreateNormalLevelText(ConfigNormalLevel configLevel)
    {
        _stringBuilder.Remove(0, _stringBuilder.Length);

        // Renders as name followed by a level range. For example, min_level 10 and level 20 give
        // "name<color=#999900>(LV10~LV20)</color>".
        _stringBuilder.Append(configLevel.name);
        _stringBuilder.Append("<color=#999900>(LV");
        _stringBuilder.Append(configLevel.min_level);
        _stringBuilder.Append("~LV");
        _stringBuilder.Append(configLevel.level);
        _stringBuilder.Append(")</color>");

        return _stringBuilder.ToString();
    }

    public string CreateSpecialLevelText(ConfigBaseLevel configLevel)
    {
        _stringBuilder.Remove(0, _stringBuilder.Length);

        // Same layout as the normal-level label but with a single level, for example
        // "name<color=#999900>(LV30)</color>".
        _stringBuilder.Append(configLevel.name);
        _stringBuilder.Append("<color=#999900>(LV");
        _stringBuilder.Append(configLevel.level);
        _stringBuilder.Append(")</color>");

        return _stringBuilder.ToString();
    }

    public string CreateSpecialLevelIntroductionText(string intro, int time, int commonTime)
    {
        _stringBuilder.Remove(0, _stringBuilder.Length);

        // Shows the level's own remaining count and the shared count side by side, both in
        // #999900.
        _stringBuilder.Append(intro);
        _stringBuilder.Append("\n今日剩余次数:<color=#999900>");
        _stringBuilder.Append(time);
        _stringBuilder.Append("</color>通用次数：<color=#999900>");
        _stringBuilder.Append(commonTime);
        _stringBuilder.Append("</color>");

        return _stringBuilder.ToString();
    }

    public string CreateGemStoneIntroductionText(string intro, int time)
    {
		// Built by string concatenation instead of the shared buffer, so it leaves that buffer
		// untouched. time is turned into text by the concatenation. For example, time 2 gives
		// "intro\n今日剩余次数:<color=#999900>2</color>（通用次数不可用）".
		return intro + "\n今日剩余次数:<color=#999900>" + time + "</color>（通用次数不可用）";
    }
   
    public string CreateMazeIntroductionText(string intro, int time)
    {
        // Produces exactly the same format as the gem-stone text and also does not use the shared
        // buffer.
        return intro + "\n今日剩余次数:<color=#999900>" + time + "</color>（通用次数不可用）";
    }
    
	public string CreateChallengeIntroductionText(string intro, int time)
    {
		// Identical output format to the gem-stone and maze texts.
		return intro + "\n今日剩余次数:<color=#999900>" + time + "</color>（通用次数不可用）";
    }


    public string CreateIntensiveAdditionText(Addition addition, int intensiveLevel)
    {
        // The bonus is computed from the addition's own value before the buffer is cleared. It is
        // computed for every id, even those that produce no text.
        int point = ForgeManager.Instance.GetIntensiveAddPoint(intensiveLevel, addition.value);
        _stringBuilder.Remove(0, _stringBuilder.Length);

        // Only ids 4 to 7 produce text. Any other id leaves the buffer empty, so the method
        // returns an empty string.
        switch (addition.id) {
        case 4:
            _stringBuilder.Append("生命+");
            // For example, value 100 with point 15 gives "生命+115<color=#9F79EE>(强化+15)</color>".
            _stringBuilder.Append(addition.value + point);
            _stringBuilder.Append("<color=#9F79EE>(强化+");
            _stringBuilder.Append(point);
            _stringBuilder.Append(")</color>");
            break;
        case 5:
            _stringBuilder.Append("护甲+");
            _stringBuilder.Append(addition.value + point);
            _stringBuilder.Append("<color=#9F79EE>(强化+");
            _stringBuilder.Append(point);
            _stringBuilder.Append(")</color>");
            break;
        case 6:
            _stringBuilder.Append("护盾+");
            _stringBuilder.Append(addition.value + point);
            _stringBuilder.Append("<color=#9F79EE>(强化+");
            _stringBuilder.Append(point);
            _stringBuilder.Append(")</color>");
            break;
        case 7:
            _stringBuilder.Append("攻击+");
            _stringBuilder.Append(addition.value + point);
            _stringBuilder.Append("<color=#9F79EE>(强化+");
            _stringBuilder.Append(point);
            _stringBuilder.Append(")</color>");
            break;
        }

        return _stringBuilder.ToString();
    }

    /// <summary>
    /// 装备属性文本
    /// </summary>
    /// <returns>The addition text.</returns>
    /// <param name="add">Add.</param>
    public string CreateAdditionText(Addition add)
    {
        _stringBuilder.Remove(0, _stringBuilder.Length);

        // Ids 1 to 3 are wrapped in their own attribute colors; ids 4 to 12 are plain. Any id
        // outside 1 to 12 returns string.Empty right away, leaving the buffer empty.
        switch (add.id) {
        case 1:
            _stringBuilder.Append("<color=#FF0066>力量+");
            _stringBuilder.Append(add.value);
            _stringBuilder.Append("</color>");
            break;
        case 2:
            _stringBuilder.Append("<color=#999900>敏捷+");
            _stringBuilder.Append(add.value);
            _stringBuilder.Append("</color>");
            break;
        case 3:
            _stringBuilder.Append("<color=#9F79EE>智力+");
            _stringBuilder.Append(add.value);
            _stringBuilder.Append("</color>");
            break;
        case 4:
            _stringBuilder.Append("生命+");
            _stringBuilder.Append(add.value);
            break;
        case 5:
            _stringBuilder.Append("护甲+");
            _stringBuilder.Append(add.value);
            break;
        case 6:
            _stringBuilder.Append("护盾+");
            _stringBuilder.Append(add.value);
            break;
        case 7:
            _stringBuilder.Append("攻击+");
            _stringBuilder.Append(add.value);
            break;
        case 8:
            _stringBuilder.Append("防御+");
            _stringBuilder.Append(add.value);
            break;
        case 9:
            _stringBuilder.Append("命中率+");
            // Ids 9 to 11 store values in tenths of a percent and print one decimal. For example,
            // 125 becomes 12.5 and prints "12.5%", and 5 prints "0.5%". The format uses the
            // current culture's decimal separator.
            _stringBuilder.Append((add.value/10.0f).ToString("0.0"));
            _stringBuilder.Append("%");
            break;
        case 10:
            _stringBuilder.Append("闪避率+");
            _stringBuilder.Append((add.value/10.0f).ToString("0.0"));
            _stringBuilder.Append("%");
            break;
        case 11:
            _stringBuilder.Append("暴击率+");
            _stringBuilder.Append((add.value/10.0f).ToString("0.0"));
            _stringBuilder.Append("%");
            break;
        case 12:
            _stringBuilder.Append("暴击伤害+");
            // Crit damage is stored as a whole percent and printed as-is. For example, 150 prints
            // "150%".
            _stringBuilder.Append(add.value);
            _stringBuilder.Append("%");
            break;
        default:
            return string.Empty;
        }
   
        return _stringBuilder.ToString();
    }

    /// <summary>
    /// 锻炼增幅建议
    /// </summary>
    /// <returns>The forge increase text.</returns>
    public string CreateForgeIncreaseText(string features,int coinCost, int matCost, string increaseText)
    {		
        _stringBuilder.Remove(0,_stringBuilder.Length);
        // features is colored #FF50FF and both costs #999900. increaseText is appended last,
        // unformatted, after a line break.
        _stringBuilder.Append("为装备添加增幅，可以使装备特征更加突出。\n当前装备特征：<color=#FF50FF>");         
        _stringBuilder.Append(features);         
        _stringBuilder.Append("</color>突出。\n花费：<color=#999900>");         
        _stringBuilder.Append(coinCost);         
        _stringBuilder.Append("金币</color>和<color=#999900>");         
        _stringBuilder.Append(matCost);         
        _stringBuilder.Append("魔石</color>可添加增幅：\n");         
        _stringBuilder.Append(increaseText);         

        return _stringBuilder.ToString();
    }
    
    public string CreateEquipmentIncreaseText(Addition add)
    {
        _stringBuilder.Remove(0, _stringBuilder.Length);    
        // The opening tag is always appended and always closed further down, so the whole line is
        // one color with no per-id colors. An unknown id yields just "<color=#FF50FF>增幅：</color>".
        _stringBuilder.Append("<color=#FF50FF>增幅：");
        
        switch (add.id) {
        case 1:
            _stringBuilder.Append("力量+");
            _stringBuilder.Append(add.value);
            break;
        case 2:
            _stringBuilder.Append("敏捷+");
            _stringBuilder.Append(add.value);
            break;
        case 3:
            _stringBuilder.Append("智力+");
            _stringBuilder.Append(add.value);
            break;
        case 4:
            _stringBuilder.Append("生命+");
            _stringBuilder.Append(add.value);
            break;
        case 5:
            _stringBuilder.Append("护甲+");
            _stringBuilder.Append(add.value);
            break;
        case 6:
            _stringBuilder.Append("护盾+");
            _stringBuilder.Append(add.value);
            break;
        case 7:
            _stringBuilder.Append("攻击+");
            _stringBuilder.Append(add.value);
            break;
        case 8:
            _stringBuilder.Append("防御+");
            _stringBuilder.Append(add.value);
            break;
        case 9:
            _stringBuilder.Append("命中率+");
            // Uses the same tenths-of-a-percent rule as CreateAdditionText. For example, 30 prints
            // "3.0%".
            _stringBuilder.Append((add.value / 10.0f).ToString("0.0"));
            _stringBuilder.Append("%");
            break;
        case 10:
            _stringBuilder.Append("闪避率+");
            _stringBuilder.Append((add.value / 10.0f).ToString("0.0"));
            _stringBuilder.Append("%");
            break;
        case 11:
            _stringBuilder.Append("暴击率+");
            _stringBuilder.Append((add.value / 10.0f).ToString("0.0"));
            _stringBuilder.Append("%");
            break;
        case 12:
            _stringBuilder.Append("暴击伤害+");
            _stringBuilder.Append(add.value);
            _stringBuilder.Append("%");
            break;
        }
        
        // Closes the tag opened before the switch for every id, including ids the switch does not
        // handle.
        _stringBuilder.Append("</color>");
        return _stringBuilder.ToString();
    }

	/// <summary>
	/// 装备文本等级
	/// </summary>
	/// <returns>The equipment level text.</returns>
	/// <param name="level">Level.</param>
	public string CreateEquipmentLevelText(int level)
	{
        _stringBuilder.Remove(0, _stringBuilder.Length);

		// For example, level 15 gives "LV15".
		_stringBuilder.Append("LV");
		_stringBuilder.Append(level);
        return _stringBuilder.ToString();
	}

	/// <summary>
	/// 获得强化等级文字
	/// </summary>
	/// <returns>The intensive level text.</returns>
	/// <param name="intensiveLevel">Intensive level.</param>
	public string GetIntensiveLevelText(int intensiveLevel)
	{
        _stringBuilder.Remove(0, _stringBuilder.Length);

        // The sign is always "+", so level 0 gives "+0".
        _stringBuilder.Append("+");
        _stringBuilder.Append(intensiveLevel);
        return _stringBuilder.ToString();
	}

    /// <summary>
    /// 装备名称显示转换
    /// </summary>
    /// <returns>The name text.</returns>
    public string CreateEquipmentNameText(Equipment equipment, int occupationId, string lastText)
    {
        _stringBuilder.Remove(0, _stringBuilder.Length);
        
		// The name depends on both the equipment and the occupation id. lastText is appended right
		// after it with no separator.
		_stringBuilder.Append(EquipmentCreateManager.Instance.GetEquipmentName(equipment, occupationId));
        _stringBuilder.Append(lastText);
        return _stringBuilder.ToString();
    }
        
    public string CreateRemoveSkillText(int diamondCost, string skillName, int matNumber)
    {
        _stringBuilder.Remove(0, _stringBuilder.Length);
        
        // diamondCost is colored #9F79EE, and the skill name and kept book count #999900. For
        // example, matNumber 2 shows "技能书x2".
        _stringBuilder.Append("花费<color=#9F79EE>");
        _stringBuilder.Append(diamondCost);
        _stringBuilder.Append("钻石</color>以删除技能<color=#999900>");
        _stringBuilder.Append(skillName);
        _stringBuilder.Append("</color>\n删除后可以保留<color=#999900>技能书x");
        _stringBuilder.Append(matNumber);
        _stringBuilder.Append("</color>");
        return _stringBuilder.ToString();
    }

	public string CreateRemoveTalentText(int diamondCost, string talentName, int matNumber)
	{
        _stringBuilder.Remove(0, _stringBuilder.Length);

        // Same layout as the skill-removal text, with talent wording and a talent-book count.
        _stringBuilder.Append("花费<color=#9F79EE>");
        _stringBuilder.Append(diamondCost);
        _stringBuilder.Append("钻石</color>以删除天赋<color=#999900>");
        _stringBuilder.Append(talentName);
        _stringBuilder.Append("</color>\n删除后可以保留<color=#999900>天赋书x");
        _stringBuilder.Append(matNumber);
        _stringBuilder.Append("</color>");
        return _stringBuilder.ToString();
	}

	/// <summary>
	/// 人物等级经验显示
	/// </summary>
	/// <returns>The charactor exp text.</returns>
	/// <param name="present">Present.</param>
	/// <param name="max">Max.</param>
	public string CreateCharactorExpText(int present,int max)
	{
        _stringBuilder.Remove(0, _stringBuilder.Length);

        // For example, 350 and 1000 give "350/1000", with no color tags.
        _stringBuilder.Append(present);
        _stringBuilder.Append("/");
        _stringBuilder.Append(max);
        return _stringBuilder.ToString();
	}

    /// <summary>
    /// 创建技能材料武器标题
    /// </summary>
    /// <returns>The skill material view title text.</returns>
    /// <param name="name">Name.</param>
    /// <param name="number">Number.</param>
    public string CreateSkillMaterialViewTitleText(string name, int number)
    {
        _stringBuilder.Remove(0, _stringBuilder.Length);

        // The name is uncolored and the count is in #999900. For example, number 4 gives
        // "name<color=#999900>x4</color>".
        _stringBuilder.Append(name);
        _stringBuilder.Append("<color=#999900>x");
        _stringBuilder.Append(number);
        _stringBuilder.Append("</color>");

        return _stringBuilder.ToString();
    }

	/// <summary>
	/// 生成基础属性 文本
	/// </summary>
	/// <returns>The charactor base property text.</returns>
	/// <param name="id">Identifier.</param>
	/// <param name="baseValue">Base value.</param>
	public string CreateCharactorBasePropertyText(int id, int baseValue, int add = 0)
	{
        _stringBuilder.Remove(0, _stringBuilder.Length);

        // Ids 1 to 8 print the raw value. Ids 9 to 11 treat it as tenths of a percent with one
        // decimal. Id 12 prints it as a whole percent. Any other id appends no label, so only the
        // add suffix, if any, is returned.
        switch (id) {
        case 1:
            _stringBuilder.Append("力量:");
            _stringBuilder.Append(baseValue);
            break;
        case 2:
            _stringBuilder.Append("敏捷:");
            _stringBuilder.Append(baseValue);
            break;
        case 3:
            _stringBuilder.Append("智力:");
            _stringBuilder.Append(baseValue);
            break;
        case 4:
            _stringBuilder.Append("生命:");
            _stringBuilder.Append(baseValue);
            break;
        case 5:
            _stringBuilder.Append("护甲:");
            _stringBuilder.Append(baseValue);
            break;
        case 6:
            _stringBuilder.Append("护盾:");
            _stringBuilder.Append(baseValue);
            break;
        case 7:
            _stringBuilder.Append("攻击:");
            _stringBuilder.Append(baseValue);
            break;
        case 8:
            _stringBuilder.Append("防御:");
            _stringBuilder.Append(baseValue);
            break;
        case 9:
            _stringBuilder.Append("命中率:");
            _stringBuilder.Append((baseValue / 10.0f).ToString("0.0"));
            _stringBuilder.Append("%");
            break;
        case 10:
            _stringBuilder.Append("闪避率:");
            _stringBuilder.Append((baseValue / 10.0f).ToString("0.0"));
            _stringBuilder.Append("%");
            break;
        case 11:
            _stringBuilder.Append("暴击率:");
            _stringBuilder.Append((baseValue / 10.0f).ToString("0.0"));
            _stringBuilder.Append("%");
            break;
        case 12:
            _stringBuilder.Append("暴击伤害:");
            _stringBuilder.Append(baseValue);
            _stringBuilder.Append("%");
            break;
        case 13:
            _stringBuilder.Append("伤害加深:");
            // Ids 13 and 14 use integer division, which drops the remainder. For example, 37
            // prints "3%", while id 9 with 37 would print "3.7%".
            _stringBuilder.Append(baseValue/10);
            _stringBuilder.Append("%");
            break;
        case 14:
            _stringBuilder.Append("伤害减免:");
            _stringBuilder.Append(baseValue/10);
            _stringBuilder.Append("%");
            break;
        }
        // The bonus is appended only when it is nonzero. For example, id 1, base 50 and add 10
        // give "力量:50<color=#999900>+10</color>".
        if (add != 0) {
            _stringBuilder.Append("<color=#999900>+");
            _stringBuilder.Append(add);
            _stringBuilder.Append("</color>");
        }
      
        return _stringBuilder.ToString();
	}

	/// <summary>
	/// 菜单按钮等级需求文本
	/// </summary>
	/// <returns>The command button level require text.</returns>
	/// <param name="menuName">Menu name.</param>
	/// <param name="unLockLevel">Un lock level.</param>
	public string CreateMenuButtonLevelRequireText(string menuName, int unLockLevel)
	{
        _stringBuilder.Remove(0, _stringBuilder.Length);

        // The menu name and unlock level are both in #999900. For example, level 20 ends with
        // "<color=#999900>20</color>级".
        _stringBuilder.Append("开启<color=#999900>");
        _stringBuilder.Append(menuName);
        _stringBuilder.Append("</color>需要达到<color=#999900>");
        _stringBuilder.Append(unLockLevel);
        _stringBuilder.Append("</color>级");
        return _stringBuilder.ToString();
	}

	/// <summary>
	/// 创建等级显示
	/// </summary>
	/// <returns>The level text.</returns>
	/// <param name="level">Level.</param>
	public string CreateSkillTalentLevelText(int level, int add = 0)
	{
        _stringBuilder.Remove(0, _stringBuilder.Length);

        _stringBuilder.Append("LV");
        _stringBuilder.Append(level);
        // Uses the same nonzero rule as the base-property text. For example, level 5 and add 2
        // give "LV5<color=#999900>+2</color>", and add 0 gives just "LV5".
        if (add != 0) {
            _stringBuilder.Append("<color=#999900>+");
            _stringBuilder.Append(add);
            _stringBuilder.Append("</color>");
        }
        return _stringBuilder.ToString();
	}

	/// <summary>
	/// 创建技能显示解锁框 文字
	/// </summary>
	/// <returns>The skill slot lock text.</returns>
	/// <param name="requireStar">Require star.</param>
	public string CreateSkillSlotLockText(int requireStar)
	{
        _stringBuilder.Remove(0, _stringBuilder.Length);

        // For example, requireStar 3 gives "解锁需要星级达到<color=#999900>3</color>星".
        _stringBuilder.Append("解锁需要星级达到<color=#999900>");
        _stringBuilder.Append(requireStar);
        _stringBuilder.Append("</color>星");
        return _stringBuilder.ToString();
	}
}
