/*
 * Drives one gift entry in the property store. A click picks a confirmation dialog by _giftType,
 * showing the costs and limits for buying all properties, adding one property, exchanging one
 * property for another, or buying a book. The dialog's confirm callback reloads player data and
 * rechecks every condition itself, so the values shown in the dialog are not reused. Only after
 * the limit and cost checks pass does the callback apply the change, take the cost, recompute
 * derived properties where properties change, and save.
 */
using Assets.Scripts.Constants;
using UnityEngine;
using UnityEngine.UI;

public class PropertyGiftItemView : MonoBehaviour
{
    private Text _giftName;

    /// <summary>
    /// Public so it can be set per item in the Unity inspector; it picks the dialog in
    /// OnItemClicked and is passed to the managers when buying one property or exchanging.
    /// </summary>
    public PropertyGift _giftType;

    public void OwnStart()
    {
        // Only the label is looked up; its text becomes the dialog title for every option window
        // this item opens.
        _giftName = transform.Find("Text").GetComponent<Text>();
    }

    public void OnItemClicked()
    {
        // Loaded here only to fill in the dialog text; each confirm callback loads the data again.
        var playerData = DataManager.Instance.LoadJonData();
        switch (_giftType)
        {
            case PropertyGift.AllProperty:
            {
                ShowBuyAllPropertyView(playerData);
            }
            break;
            case PropertyGift.Power:
            {
                // The rich-text string only labels the gift in the dialog; which property is
                // raised is decided later from _giftType.
                ShowAddSinglePropertyView(playerData, "<color=#FF0066>5力量</color>");
            }
            break;
            case PropertyGift.Agile:
            {
                ShowAddSinglePropertyView(playerData, "<color=#999900>5敏捷</color>");
            }
            break;
            case PropertyGift.Magic:
            {
                ShowAddSinglePropertyView(playerData, "<color=#9F79EE>5智力</color>");
            }
            break;
            case PropertyGift.P2A:
            {
                // The first string labels the source property and the second the destination,
                // matching how ShowExchangePropertyView names them.
                ShowExchangePropertyView(playerData, "<color=#FF0066>5力量</color>", "<color=#999900>5敏捷</color>");
            }
            break;
            case PropertyGift.P2M:
            {
                ShowExchangePropertyView(playerData, "<color=#FF0066>5力量</color>", "<color=#9F79EE>5智力</color>");
            }
            break;
            case PropertyGift.A2P:
            {
                ShowExchangePropertyView(playerData, "<color=#999900>5敏捷</color>", "<color=#FF0066>5力量</color>");
            }
            break;
            case PropertyGift.A2M:
            {
                ShowExchangePropertyView(playerData, "<color=#999900>5敏捷</color>", "<color=#9F79EE>5智力</color>");
            }
            break;
            case PropertyGift.M2P:
            {
                ShowExchangePropertyView(playerData, "<color=#9F79EE>5智力</color>", "<color=#FF0066>5力量</color>");
            }
            break;
            case PropertyGift.M2A:
            {
                ShowExchangePropertyView(playerData, "<color=#9F79EE>5智力</color>", "<color=#999900>5敏捷</color>");
            }
            break;
            case PropertyGift.Book:
            {
                ShowBuyBookView(playerData);
            }
            break;
        }
    }

    /// <summary>
    /// Costs come from PlayerPropertiesManager by player level, so the dialog matches the player's
    /// level at click time.
    /// </summary>
    private void ShowBuyAllPropertyView(PlayerData playerData)
    {
        var playerInfo = playerData.GetPlayerInfo();

        var costCoin = PlayerPropertiesManager.Instance.GetBuyPropertyCostCoin(playerInfo.level);
        var costExp = PlayerPropertiesManager.Instance.GetBuyPropertyCoseExp(playerInfo.level);
        // The limit depends on level, star and rebirth; it and the current total are only shown
        // here, while the limit check itself happens in BuyAllProperty.
        var baseMax = PlayerInfoManager.Instance.GetCharactorBasePropertyLimit(playerInfo.level, playerInfo.star, playerInfo.rebirth);
        var currentTotal = PlayerPropertiesManager.Instance.CalculatePresentTotalProperty(playerData);

        var tip = OperationTextCreateManager.Instance.CreateBuyAllPropertyText(costCoin, costExp, baseMax, currentTotal);

        // Passing BuyAllProperty as the callback defers the purchase to the dialog; the plain
        // notice windows in this file pass null instead.
        GameManager.Instance.ShowOptionWindow(_giftName.text, tip, MainSceneUIRoot.Instance.transform, BuyAllProperty);
    }

    private void ShowAddSinglePropertyView(PlayerData playerData, string gift)
    {
        var playerInfo = playerData.GetPlayerInfo();

        var costExp = PlayerPropertiesManager.Instance.GetBuySinglePropertyCostExp(playerInfo.level);
        var costMat = PlayerPropertiesManager.Instance.GetBuySinglePropertyCostMat(playerInfo.level);
        var baseMax = PlayerInfoManager.Instance.GetCharactorBasePropertyLimit(playerInfo.level, playerInfo.star, playerInfo.rebirth);
        var currentTotal = PlayerPropertiesManager.Instance.CalculatePresentTotalProperty(playerData);

        var tip = OperationTextCreateManager.Instance.CreateBuySinglePropertyText(costExp, costMat, baseMax, currentTotal, gift);

        GameManager.Instance.ShowOptionWindow(_giftName.text, tip, MainSceneUIRoot.Instance.transform, BuySingleProperty);
    }

    /// <summary>
    /// Exchange shows only coin and material costs; no property limit appears in its text.
    /// </summary>
    private void ShowExchangePropertyView(PlayerData playerData, string src, string dest)
    {
        var playerInfo = playerData.GetPlayerInfo();

        var costCoin = PlayerPropertiesManager.Instance.GetExchangePropertyCostCoin(playerInfo.level);
        var costMat = PlayerPropertiesManager.Instance.GetExchangePropertyCostMat(playerInfo.level);

        var tip = OperationTextCreateManager.Instance.CreateExchangePropertyText(costCoin, costMat, src, dest);

        GameManager.Instance.ShowOptionWindow(_giftName.text, tip, MainSceneUIRoot.Instance.transform, ExchangeProperty);
    }

    private void ShowBuyBookView(PlayerData playerData)
    {
        var book = playerData.GetDailyData().book;
        // The book's material cost does not depend on level.
        var costMat = PlayerPropertiesManager.Instance.GetBuyBookMatCost();
        var tip = OperationTextCreateManager.Instance.CreateBuyBookText(book, costMat);

        GameManager.Instance.ShowOptionWindow(_giftName.text, tip, MainSceneUIRoot.Instance.transform, BuyBook);
    }

    private void BuyAllProperty()
    {
        var playerData = DataManager.Instance.LoadJonData();
        var playerInfo = playerData.GetPlayerInfo();

        // The limit is checked before costs, so a capped player is told so even when they could
        // afford the purchase, and nothing is spent.
        if(!PlayerPropertiesManager.Instance.CheckIsCanBuyAllProerpty(playerData))
        {
            GameManager.Instance.ShowOptionWindow("提示", "目前已达属性上限", MainSceneUIRoot.Instance.transform, null);
            return;
        }

        var costCoin = PlayerPropertiesManager.Instance.GetBuyPropertyCostCoin(playerInfo.level);
        var costExp = PlayerPropertiesManager.Instance.GetBuyPropertyCoseExp(playerInfo.level);

        // Both coin and experience must cover the cost; if either falls short, nothing changes and
        // nothing is saved.
        if (playerInfo.coin >= costCoin && playerInfo.present_exp >= costExp)
        {
            PlayerPropertiesManager.Instance.BuyAllProperty(playerData);

            PlayerInfoManager.Instance.ChangePlayerCoin(playerData, -costCoin);
            PlayerInfoManager.Instance.ChangePlayerExp(playerData, -costExp);

            // Runs after the raw properties change, so the derived values saved next match them.
            PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);

            DataManager.Instance.SaveJsonData(playerData);
            GameManager.Instance.ShowOptionWindow("提示", "购买成功", MainSceneUIRoot.Instance.transform, null);
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "金币或经验不足", MainSceneUIRoot.Instance.transform, null);
        }
    }

    private void BuySingleProperty()
    {
        var playerData = DataManager.Instance.LoadJonData();
        var playerInfo = playerData.GetPlayerInfo();

        // The single-property purchase uses the same limit check as the all-properties one.
        if (!PlayerPropertiesManager.Instance.CheckIsCanBuyAllProerpty(playerData))
        {
            GameManager.Instance.ShowOptionWindow("提示", "目前已达属性上限", MainSceneUIRoot.Instance.transform, null);
            return;
        }

        var costExp = PlayerPropertiesManager.Instance.GetBuySinglePropertyCostExp(playerInfo.level);
        var costMatNum = PlayerPropertiesManager.Instance.GetBuySinglePropertyCostMat(playerInfo.level);
        // The material cost is always quartz; only its count depends on level.
        var costMatInfo = new MaterialInfo(Constant.MATERIAL_ID_QUARTZ, costMatNum);

        if (playerInfo.present_exp >= costExp && BagMaterialManager.Instance.CheckIsRequireMaterialEnough(playerData, costMatInfo))
        {
            // Which property rises is decided by _giftType here, not by the label string shown in
            // the dialog.
            PlayerPropertiesManager.Instance.BuySingleProperty(playerData, _giftType);

            PlayerInfoManager.Instance.ChangePlayerExp(playerData, -costExp);
            BagMaterialManager.Instance.DecreaseMaterialNumber(playerData, costMatInfo);

            PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);

            DataManager.Instance.SaveJsonData(playerData);
            GameManager.Instance.ShowOptionWindow("提示", "购买成功", MainSceneUIRoot.Instance.transform, null);
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "经验或材料不足", MainSceneUIRoot.Instance.transform, null);
        }
    }

    private void ExchangeProperty()
    {
        var playerData = DataManager.Instance.LoadJonData();

        // CheckIsCanExchange takes _giftType, so whether an exchange is allowed depends on which
        // direction this item offers.
        if(!PlayerPropertiesManager.Instance.CheckIsCanExchange(playerData, _giftType))
        {
            GameManager.Instance.ShowOptionWindow("提示", "目前已经不能再继续转换了", MainSceneUIRoot.Instance.transform, null);
            return;
        }

        var playerInfo = playerData.GetPlayerInfo();

        var costCoin = PlayerPropertiesManager.Instance.GetExchangePropertyCostCoin(playerInfo.level);
        var costMatNum = PlayerPropertiesManager.Instance.GetExchangePropertyCostMat(playerInfo.level);
        var costMatInfo = new MaterialInfo(Constant.MATERIAL_ID_QUARTZ, costMatNum);

        if (playerInfo.coin >= costCoin && BagMaterialManager.Instance.CheckIsRequireMaterialEnough(playerData, costMatInfo))
        {
            PlayerPropertiesManager.Instance.ExchangeProperty(playerData, _giftType);

            // Material and coin are taken only after CheckIsRequireMaterialEnough and the coin
            // comparison have passed.
            BagMaterialManager.Instance.DecreaseMaterialNumber(playerData, costMatInfo);

            PlayerInfoManager.Instance.ChangePlayerCoin(playerData, -costCoin);
            PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);
            // The exchange mission is refreshed only after a successful exchange and before the
            // save, so its progress is stored with the rest.
            MissionManager.Instance.RefreshExchangePorpertyMission(playerData.GetMissionData());

            DataManager.Instance.SaveJsonData(playerData);
            GameManager.Instance.ShowOptionWindow("提示", "转换成功", MainSceneUIRoot.Instance.transform, null);
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "金币或材料不足", MainSceneUIRoot.Instance.transform, null);
        }
    }

    private void BuyBook()
    {
        var playerData = DataManager.Instance.LoadJonData();
        var book = playerData.GetDailyData().book;

        // book is a daily stock count; 0 or less means sold out and ends the purchase before any
        // material check.
        if(book <= 0)
        {
            GameManager.Instance.ShowOptionWindow("提示", "今天已售完", MainSceneUIRoot.Instance.transform, null);
            return;
        }

        var costMatNum = PlayerPropertiesManager.Instance.GetBuyBookMatCost();
        var costMatInfo = new MaterialInfo(Constant.MATERIAL_ID_QUARTZ, costMatNum);

        if(BagMaterialManager.Instance.CheckIsRequireMaterialEnough(playerData, costMatInfo))
        {
            // Example: with book 3 and enough quartz, book drops to 2, the quartz cost is removed
            // and one MATERIAL_ID_NO_WORD_BOOK is added to the bag, all in one save.
            playerData.GetDailyData().book--;

            BagMaterialManager.Instance.DecreaseMaterialNumber(playerData, costMatInfo);
            var newBookInfo = new MaterialInfo(Constant.MATERIAL_ID_NO_WORD_BOOK, 1);
            BagMaterialManager.Instance.GetOneMaterial(playerData, newBookInfo);

            DataManager.Instance.SaveJsonData(playerData);
            GameManager.Instance.ShowOptionWindow("提示", "购买成功", MainSceneUIRoot.Instance.transform, null);
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "材料不足", MainSceneUIRoot.Instance.transform, null);
        }
    }
}
