/*
 * Drives one purchasable entry in the market. The entry's kind comes from the serialized _type
 * field. A click loads the player data, builds a preview text with the price and the remaining
 * daily count, and opens an option window with the matching buy method as its confirm callback.
 * Each buy method reloads the data and checks the daily stock or level limit again. It then checks
 * that diamonds cover the price, deducts them, grants the goods, saves, and reports the result.
 * Occupation entries instead offer, for 500 diamonds, a change of occupation that swaps two base
 * stats. OwnStart must run before any click, because _giftName supplies the window title and the
 * preview texts.
 */
using Assets.Scripts.Constants;
using UnityEngine;
using UnityEngine.UI;

public class MarketGiftItemView : MonoBehaviour
{
    /// <summary>
    /// Public, so Unity serializes it and each item's kind is set on the object. It selects the
    /// branch in OnItemClicked and the target occupation in OnChangeOccupation.
    /// </summary>
    public MarketGift _type;
    /// <summary>
    /// Label found under the child "Text" in OwnStart and null before it. Its text is the window
    /// title and the item name in preview texts.
    /// </summary>
    private Text _giftName;

    public void OwnStart()
    {
        _giftName = transform.Find("Text").GetComponent<Text>();
    }

    /// <summary>
    /// Loads the player data only to build the preview; nothing here changes or saves it. Buying
    /// happens in the callback passed to the option window.
    /// </summary>
    public void OnItemClicked()
    {
        var playerData = DataManager.Instance.LoadJonData();
        switch (_type)
        {
            case MarketGift.Coin:
                ShowCoinGiftView(playerData);
                break;
            case MarketGift.Quartz:
                ShowQuartzGiftView(playerData);
                break;
            case MarketGift.GetInTime:
                ShowGetInTimeView(playerData);
                break;
            case MarketGift.OffLineTime:
                ShowOfflineTimeView(playerData);
                break;
            case MarketGift.BattleSpeed:
                ShowBattleSpeedGiftView(playerData);
                break;
            case MarketGift.Meat:
                ShowMeatGiftView(playerData);
                break;
            case MarketGift.Candy:
                ShowCandyGiftView(playerData);
                break;
            // Choosing the current occupation only shows a notice. Any other known occupation
            // opens the change offer with the pair of base stats to be swapped. An occupation id
            // that matches none of the three constants does nothing.
            case MarketGift.Warriar:
                {
                    switch (playerData.GetPlayerInfo().occupatin_id)
                    {
                        case Constant.OCCUPATION_ID_WARRIOR:
                            GameManager.Instance.ShowOptionWindow("提示",
                                                                  "你已经是战士了",
                                                                  MainSceneUIRoot.Instance.transform);
                            break;
                        case Constant.OCCUPATION_ID_RANGER:
                            // The second argument opens with "</color>", which closes the colour
                            // tag that ShowChangeOccupationView leaves open after the occupation
                            // name.
                            ShowChangeOccupationView("战士", "</color>\n并交换<color=#FF0066>基础力量</color>和<color=#999900>" +
                                    "基础敏捷</color>");
                            break;
                        case Constant.OCCUPATION_ID_MAGICIAN:
                            ShowChangeOccupationView("战士", "</color>\n并交换<color=#FF0066>基础力量</color>和<color=#9F79EE>" +
                                    "基础智力</color>");
                            break;
                    }
                }
                break;
            case MarketGift.Ranger:
                {
                    switch (playerData.GetPlayerInfo().occupatin_id)
                    {
                        case Constant.OCCUPATION_ID_WARRIOR:
                            ShowChangeOccupationView("游侠", "</color>\n并交换<color=#FF0066>基础力量</color>和<color=#999900>" +
                                    "基础敏捷</color>");
                            break;
                        case Constant.OCCUPATION_ID_RANGER:
                            GameManager.Instance.ShowOptionWindow("提示",
                                                                  "你已经是游侠了",
                                                                  MainSceneUIRoot.Instance.transform);
                            break;
                        case Constant.OCCUPATION_ID_MAGICIAN:
                            ShowChangeOccupationView("游侠", "</color>\n并交换<color=#9F79EE>基础智力</color>和<color=#999900>" +
                                    "基础敏捷</color>");
                            break;
                    }
                }
                break;
            case MarketGift.Magican:
                {
                    switch (playerData.GetPlayerInfo().occupatin_id)
                    {
                        case Constant.OCCUPATION_ID_WARRIOR:
                            ShowChangeOccupationView("法师", "</color>\n并交换<color=#FF0066>基础力量</color>和<color=#9F79EE>" +
                                    "基础智力</color>");
                            break;
                        case Constant.OCCUPATION_ID_RANGER:
                            ShowChangeOccupationView("法师", "</color>\n并交换<color=#9F79EE>基础智力</color>和<color=#999900>" +
                                    "基础敏捷</color>");
                            break;
                        case Constant.OCCUPATION_ID_MAGICIAN:
                            GameManager.Instance.ShowOptionWindow("提示",
                                                                  "你已经是法师了",
                                                                  MainSceneUIRoot.Instance.transform);
                            break;
                    }
                }
                break;
        }
    }

    /// <summary>
    /// Concatenates a fixed 500-diamond offer, the occupation name inside an open colour tag, and
    /// exchangePorperty, which must start by closing that tag. Confirming runs OnChangeOccupation,
    /// which charges the same 500.
    /// </summary>
    private void ShowChangeOccupationView(string occupationName,string exchangePorperty)
    {
        string content = "<color=#FFC000>来自天堂的声音</color>:\n你给我<color=#9F79EE>500钻石</color>" +
                             "我就让你转职为：<color=#FFC000>" + occupationName + exchangePorperty;
        GameManager.Instance.ShowOptionWindow(_giftName.text,
                                              content,
                                              MainSceneUIRoot.Instance.transform,
                                              OnChangeOccupation);
    }

    /// <summary>
    /// Candy, meat, coin, quartz and get-in previews share one pattern. Each reads the price from
    /// DailyDataManager and the remaining daily count from the matching daily-data field, then
    /// formats them through CreateBuyMarketGiftText. The preview opens even when the count is 0;
    /// the buy callback rejects it then.
    /// </summary>
    private void ShowCandyGiftView(PlayerData playerData)
    {
        var price = DailyDataManager.Instance.GetCandyPrice();
        var todayTime = playerData.GetDailyData().candy;
        var content = OperationTextCreateManager.Instance.CreateBuyMarketGiftText(_giftName.text, price, todayTime);
        GameManager.Instance.ShowOptionWindow(_giftName.text, content,
                                              MainSceneUIRoot.Instance.transform,
                                              OnBuyCandy);
    }

    private void ShowMeatGiftView(PlayerData playerData)
    {
        var price = DailyDataManager.Instance.GetMeatPrice();
        var todayTime = playerData.GetDailyData().meat;
        var content = OperationTextCreateManager.Instance.CreateBuyMarketGiftText(_giftName.text, price, todayTime);
        GameManager.Instance.ShowOptionWindow(_giftName.text, content,
                                              MainSceneUIRoot.Instance.transform,
                                              OnBuyMeat);
    }
    /// <summary>
    /// The preview is offered only below LIMIT_BATTLE_SPEED_LEVEL. The price depends on the current
    /// speed level, so it rises or changes with each purchase.
    /// </summary>
    private void ShowBattleSpeedGiftView(PlayerData playerData)
    {
        if (playerData.speed < Constant.LIMIT_BATTLE_SPEED_LEVEL)
        {
            var price = DailyDataManager.Instance.GetBattleSpeedPrice(playerData.speed);
            var content = OperationTextCreateManager.Instance.CreateBuyBattleSpeedText(_giftName.text, price, playerData.speed);
            GameManager.Instance.ShowOptionWindow(_giftName.text, content,
                                                  MainSceneUIRoot.Instance.transform,
                                                  OnBuyBattleSpeed);
        }
        else
        {
            // At the limit, a notice showing the level cap is shown and no buy callback is
            // attached.
            var str = "你的战斗速度已达上限:<color=#FFC000>" + Constant.LIMIT_BATTLE_SPEED_LEVEL + "级</color>";
            GameManager.Instance.ShowOptionWindow("提示",
                                                  str,
                                                  MainSceneUIRoot.Instance.transform);
        }
    }

    private void ShowCoinGiftView(PlayerData playerData)
    {
        var price = DailyDataManager.Instance.GetCoinPrice();
        var todayTime = playerData.GetDailyData().coin;
        var content = OperationTextCreateManager.Instance.CreateBuyMarketGiftText(_giftName.text, price, todayTime);
        GameManager.Instance.ShowOptionWindow(_giftName.text, content,
                                              MainSceneUIRoot.Instance.transform,
                                              OnBuyCoin);
    }
    private void ShowQuartzGiftView(PlayerData playerData)
    {
        var price = DailyDataManager.Instance.GetQuartzPrice();
        var todayTime = playerData.GetDailyData().quartz;
        var content = OperationTextCreateManager.Instance.CreateBuyMarketGiftText(_giftName.text, price, todayTime);
        GameManager.Instance.ShowOptionWindow(_giftName.text, content,
                                              MainSceneUIRoot.Instance.transform,
                                              OnBuyQuartz);
    }
    private void ShowGetInTimeView(PlayerData playerData)
    {
        var price = DailyDataManager.Instance.GetGetInTimePrice();
        var todayTime = playerData.GetDailyData().get_in;
        var content = OperationTextCreateManager.Instance.CreateBuyMarketGiftText(_giftName.text, price, todayTime);
        GameManager.Instance.ShowOptionWindow(_giftName.text, content,
                                              MainSceneUIRoot.Instance.transform,
                                              OnBuyGetInTime);
    }
    /// <summary>
    /// max_off_line is both the current offline allowance and the input to the diamond cost. The
    /// limit notice shows MAX_OFFLINE_TIME as hours.
    /// </summary>
    private void ShowOfflineTimeView(PlayerData playerData)
    {
        var time = playerData.GetPlayerInfo().max_off_line;
        if (time < Constant.MAX_OFFLINE_TIME)
        {
            var price = PlayerInfoManager.Instance.GetOfflineTimeDiamondCost(time);
            var content = OperationTextCreateManager.Instance.CreateBuyOfflineTimeText(_giftName.text, price, time);
            GameManager.Instance.ShowOptionWindow(_giftName.text, content,
                                                  MainSceneUIRoot.Instance.transform,
                                                  OnBuyOfflineTime);
        }
        else
        {
            var str = "你的离线时间已达上限:<color=#FFC000>" + Constant.MAX_OFFLINE_TIME + "小时</color>";
            GameManager.Instance.ShowOptionWindow("提示",
                                                  str,
                                                  MainSceneUIRoot.Instance.transform);
        }
    }

    /// <summary>
    /// Reloads the data instead of reusing the preview's copy, so changes made while the window was
    /// open are seen. The stock must be above 0, and diamonds must be at least the price; equal is
    /// enough. For example, 100 diamonds at a price of 100 buys the item and leaves 0. Each
    /// purchase uses one daily unit and grants 5000 coins.
    /// </summary>
    private void OnBuyCoin()
    {
        var playerData = DataManager.Instance.LoadJonData();
        var dailyData = playerData.GetDailyData();
        if (dailyData.coin > 0)
        {
            var price = DailyDataManager.Instance.GetCoinPrice();
            if (playerData.GetPlayerInfo().diamond < price)
            {
                GameManager.Instance.ShowOptionWindow("提示",
                                                      "钻石不足",
                                                      MainSceneUIRoot.Instance.transform);
            }
            else
            {
                dailyData.coin--;
                PlayerInfoManager.Instance.ChangePlayerDiamond(playerData, -price);
                PlayerInfoManager.Instance.ChangePlayerCoin(playerData, 5000);
                // Mission progress is updated on the same playerData before the save, so both land
                // in one write.
                MissionManager.Instance.RefreshBuyCoinMission(playerData.GetMissionData());
                DataManager.Instance.SaveJsonData(playerData);
                GameManager.Instance.ShowOptionWindow("提示",
                                                      "购买成功",
                                                      MainSceneUIRoot.Instance.transform);
            }
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示",
                                                  "今天已经没有了",
                                                  MainSceneUIRoot.Instance.transform);
        }
    }
    /// <summary>
    /// Same flow as OnBuyCoin, but it grants one material entry of 100 quartz through
    /// BagMaterialManager instead of coins.
    /// </summary>
    private void OnBuyQuartz()
    {
        var playerData = DataManager.Instance.LoadJonData();
        var dailyData = playerData.GetDailyData();
        if (dailyData.quartz > 0)
        {
            var price = DailyDataManager.Instance.GetQuartzPrice();
            if (playerData.GetPlayerInfo().diamond < price)
            {
                GameManager.Instance.ShowOptionWindow("提示",
                                                      "钻石不足",
                                                      MainSceneUIRoot.Instance.transform);
            }
            else
            {
                dailyData.quartz--;
                PlayerInfoManager.Instance.ChangePlayerDiamond(playerData, -price);
                var materialInfo = new MaterialInfo(Constant.MATERIAL_ID_QUARTZ, 100);
                BagMaterialManager.Instance.GetOneMaterial(playerData, materialInfo);
                DataManager.Instance.SaveJsonData(playerData);
                GameManager.Instance.ShowOptionWindow("提示",
                                                      "购买成功",
                                                      MainSceneUIRoot.Instance.transform);
            }
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示",
                                                  "今天已经没有了",
                                                  MainSceneUIRoot.Instance.transform);
        }
    }
    /// <summary>
    /// A purchase takes one unit from get_in and adds one to common_time. Unlike coin and quartz,
    /// diamonds are deducted before the counter changes, but both happen before the single save.
    /// </summary>
    private void OnBuyGetInTime()
    {
        var playerData = DataManager.Instance.LoadJonData();
        var dailyData = playerData.GetDailyData();
        if (dailyData.get_in > 0)
        {
            var price = DailyDataManager.Instance.GetGetInTimePrice();
            if (playerData.GetPlayerInfo().diamond < price)
            {
                GameManager.Instance.ShowOptionWindow("提示",
                                                      "钻石不足",
                                                      MainSceneUIRoot.Instance.transform);
            }
            else
            {
                PlayerInfoManager.Instance.ChangePlayerDiamond(playerData, -price);
                dailyData.get_in--;
                dailyData.common_time++;
                DataManager.Instance.SaveJsonData(playerData);
                GameManager.Instance.ShowOptionWindow("提示",
                                                      "购买成功",
                                                      MainSceneUIRoot.Instance.transform);
            }
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示",
                                                  "今天已经没有了",
                                                  MainSceneUIRoot.Instance.transform);
        }
    }
    /// <summary>
    /// Re-checks the cap because the allowance may have grown since the preview. Each purchase
    /// raises max_off_line by exactly 1, so the next price is computed from the new value.
    /// </summary>
    private void OnBuyOfflineTime()
    {
        var playerData = DataManager.Instance.LoadJonData();
        var time = playerData.GetPlayerInfo().max_off_line;
        if (time < Constant.MAX_OFFLINE_TIME)
        {
            var price = PlayerInfoManager.Instance.GetOfflineTimeDiamondCost(time);
            if (playerData.GetPlayerInfo().diamond < price)
            {
                GameManager.Instance.ShowOptionWindow("提示",
                                                      "钻石不足",
                                                      MainSceneUIRoot.Instance.transform);
            }
            else
            {
                PlayerInfoManager.Instance.ChangePlayerDiamond(playerData, -price);
                playerData.GetPlayerInfo().max_off_line++;
                DataManager.Instance.SaveJsonData(playerData);
                GameManager.Instance.ShowOptionWindow("提示",
                                                      "购买成功",
                                                      MainSceneUIRoot.Instance.transform);
            }
        }
    }
    /// <summary>
    /// The speed level is re-checked against LIMIT_BATTLE_SPEED_LEVEL, and the price for the
    /// current level is recomputed before charging. The level increase itself is done by
    /// PlayerAttackSpeedUp.
    /// </summary>
    private void OnBuyBattleSpeed()
    {
        var playerData = DataManager.Instance.LoadJonData();
        if (playerData.speed < Constant.LIMIT_BATTLE_SPEED_LEVEL)
        {
            var price = DailyDataManager.Instance.GetBattleSpeedPrice(playerData.speed);
            if (playerData.GetPlayerInfo().diamond < price)
            {
                GameManager.Instance.ShowOptionWindow("提示",
                                                      "钻石不足",
                                                      MainSceneUIRoot.Instance.transform);
            }
            else
            {
                PlayerInfoManager.Instance.ChangePlayerDiamond(playerData, -price);
                PlayerInfoManager.Instance.PlayerAttackSpeedUp(playerData);
                DataManager.Instance.SaveJsonData(playerData);
                GameManager.Instance.ShowOptionWindow("提示",
                                                      "购买成功",
                                                      MainSceneUIRoot.Instance.transform);
            }
        }
    }
    /// <summary>
    /// Same daily-stock flow as quartz, using the meat counter and granting 100 meat.
    /// </summary>
    private void OnBuyMeat()
    {
        var playerData = DataManager.Instance.LoadJonData();
        if (playerData.GetDailyData().meat > 0)
        {
            var price = DailyDataManager.Instance.GetMeatPrice();
            if (playerData.GetPlayerInfo().diamond < price)
            {
                GameManager.Instance.ShowOptionWindow("提示",
                                                      "钻石不足",
                                                      MainSceneUIRoot.Instance.transform);
            }
            else
            {
                PlayerInfoManager.Instance.ChangePlayerDiamond(playerData, -price);
                playerData.GetDailyData().meat--;
                var materialInfo = new MaterialInfo(Constant.MATERIAL_ID_MEAT, 100);
                BagMaterialManager.Instance.GetOneMaterial(playerData, materialInfo);
                DataManager.Instance.SaveJsonData(playerData);
                GameManager.Instance.ShowOptionWindow("提示",
                                                      "购买成功",
                                                      MainSceneUIRoot.Instance.transform);
            }
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示",
                                                  "今天已经没有了",
                                                  MainSceneUIRoot.Instance.transform);
        }
    }
    /// <summary>
    /// Same daily-stock flow as meat, but a purchase grants 80 candy rather than 100.
    /// </summary>
    private void OnBuyCandy()
    {
        var playerData = DataManager.Instance.LoadJonData();
        if (playerData.GetDailyData().candy > 0)
        {
            var price = DailyDataManager.Instance.GetCandyPrice();
            if (playerData.GetPlayerInfo().diamond < price)
            {
                GameManager.Instance.ShowOptionWindow("提示",
                                                      "钻石不足",
                                                      MainSceneUIRoot.Instance.transform);
            }
            else
            {
                PlayerInfoManager.Instance.ChangePlayerDiamond(playerData, -price);
                playerData.GetDailyData().candy--;
                var materialInfo = new MaterialInfo(Constant.MATERIAL_ID_CANDY, 80);
                BagMaterialManager.Instance.GetOneMaterial(playerData, materialInfo);
                DataManager.Instance.SaveJsonData(playerData);
                GameManager.Instance.ShowOptionWindow("提示",
                                                      "购买成功",
                                                      MainSceneUIRoot.Instance.transform);
            }
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示",
                                                  "今天已经没有了",
                                                  MainSceneUIRoot.Instance.transform);
        }
    }
    /// <summary>
    /// Charges a fixed 500 diamonds, matching the offer text. It then swaps two base stats, chosen
    /// by the pair of current occupation and _type, and switches the occupation. OnItemClicked
    /// never offers the current occupation, so the inner switches have no case for it.
    /// </summary>
    private void OnChangeOccupation()
    {
        var playerData = DataManager.Instance.LoadJonData();
        var price = 500;
        if (playerData.GetPlayerInfo().diamond < price)
        {
            GameManager.Instance.ShowOptionWindow("提示",
                                                  "钻石不足",
                                                  MainSceneUIRoot.Instance.transform);
        }
        else
        {
            PlayerInfoManager.Instance.ChangePlayerDiamond(playerData, -price);
            var baseProperties = playerData.GetBaseProperties();
            // All three base stats are copied into locals before any assignment. Each swap
            // therefore uses the original values; assigning straight from the fields would copy an
            // already overwritten value.
            var power = baseProperties.base_power;
            var agile = baseProperties.base_agile;
            var magic = baseProperties.base_magic;
            switch (playerData.GetPlayerInfo().occupatin_id)
            {
                case Constant.OCCUPATION_ID_WARRIOR:
                    {
                        switch (_type)
                        {
                            case MarketGift.Ranger:
                                // Example: a warrior with power 30 and agile 12 who becomes a
                                // ranger ends with agile 30 and power 12, while magic is
                                // unchanged.
                                baseProperties.base_agile = power;
                                baseProperties.base_power = agile;
                                break;
                            case MarketGift.Magican:
                                baseProperties.base_magic = power;
                                baseProperties.base_power = magic;
                                break;
                        }
                    }
                    break;
                case Constant.OCCUPATION_ID_RANGER:
                    {
                        switch (_type)
                        {
                            case MarketGift.Warriar:
                                baseProperties.base_power = agile;
                                baseProperties.base_agile = power;
                                break;
                            case MarketGift.Magican:
                                baseProperties.base_magic = agile;
                                baseProperties.base_agile = magic;
                                break;
                        }
                    }
                    break;
                case Constant.OCCUPATION_ID_MAGICIAN:
                    {
                        switch (_type)
                        {
                            case MarketGift.Warriar:
                                baseProperties.base_power = magic;
                                baseProperties.base_magic = power;
                                break;
                            case MarketGift.Ranger:
                                baseProperties.base_agile = magic;
                                baseProperties.base_magic = agile;
                                break;
                        }
                    }
                    break;
            }
            // The occupation id is set only after the swap, because the swap switch above keys on
            // the old id.
            switch (_type)
            {
                case MarketGift.Warriar:
                    playerData.GetPlayerInfo().occupatin_id = Constant.OCCUPATION_ID_WARRIOR;
                    break;
                case MarketGift.Ranger:
                    playerData.GetPlayerInfo().occupatin_id = Constant.OCCUPATION_ID_RANGER;
                    break;
                case MarketGift.Magican:
                    playerData.GetPlayerInfo().occupatin_id = Constant.OCCUPATION_ID_MAGICIAN;
                    break;
            }
            // Cooked properties are rebuilt from the swapped base stats and new occupation before
            // saving. The equipment list, skill list and bag icons are then redrawn from the saved
            // data.
            PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);
            DataManager.Instance.SaveJsonData(playerData);
            EquipmentListView.Instance.InitViewData(playerData);
            SkillListView.Instance.InitViewData(playerData);
            BagEquipmentView.Instance.UpdateEquipmentIcon(playerData);
            GameManager.Instance.ShowOptionWindow("提示",
                                                  "转职成功",
                                                  MainSceneUIRoot.Instance.transform);
        }
    }
}
