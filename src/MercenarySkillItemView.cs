/*
 * Shows one skill slot of the mercenary currently selected in MercenaryView, locked until the
 * mercenary's star reaches _requireStar. A click reloads player data and shows the skill's
 * details. If the skill can level up, the dialog's confirm runs MercenarySkillUp, which checks
 * everything again and then pays coins and meat material.
 */
using UnityEngine;

public class MercenarySkillItemView : BaseSkillItem
{
    /// <summary>
    /// Position of this slot in mercenary.skills, used to read and raise the skill's level.
    /// </summary>
    public int _index;

    public void InitViewData(MercenaryInfo mercenary, string id, int level)
    {
        if (mercenary.star >= _requireStar)
        {
            UnLockItemData();

            // An empty id leaves the slot unlocked but shows no skill.
            if (id != string.Empty)
            {
                var material = ConfigDataManager.Instance.GetConfigMaterial(id);
                UpdateSkillItem(material, level, 0);
            }
        }
        else
            LockItem();
    }

    protected override void OnSkillClicked()
    {
        int present = MercenaryView.Instance.Present;
        var playerData = DataManager.Instance.LoadJonData();
        var mercenary = playerData.GetMercenaryInfo()[present];

        if (mercenary.star < _requireStar)
        {
            string showStr = "解锁需要佣兽星级达到<color=#999900>" + _requireStar + "</color>星";
            GameManager.Instance.ShowOptionWindow("提示", showStr, MainSceneUIRoot.Instance.transform, null);
        }
        else
        {
            // An unlocked slot with an empty _id ignores clicks.
            if (_id != string.Empty)
            {
                int skillLevel = mercenary.skills[_index];

                if (MercenaryManager.Instance.CheckIsSkillCanLevelUp(skillLevel, mercenary.level, mercenary.star))
                {
                    ConfigMaterial configMaterial = ConfigDataManager.Instance.GetConfigMaterial(_id);
                    int coinCost = MercenaryManager.Instance.GetCoinCostWhenSkillUp(skillLevel);
                    int matCost = MercenaryManager.Instance.GetMatCostWhenSkillUp();
                    string showStr = OperationTextCreateManager.Instance.CreateMercenarySkillUpText(configMaterial.introduction, coinCost, matCost);

                    // MercenarySkillUp runs only if the player confirms this dialog.
                    GameManager.Instance.ShowOptionWindow(configMaterial.name, showStr, MainSceneUIRoot.Instance.transform, MercenarySkillUp);
                }
                else
                {
                    var configMaterial = ConfigDataManager.Instance.GetConfigMaterial(_id);
                    string showStr = configMaterial.introduction + "\n\n当前不可升级";
                    GameManager.Instance.ShowOptionWindow(configMaterial.name, showStr, MainSceneUIRoot.Instance.transform, null);
                }
            }
        }     
    }

    private void MercenarySkillUp()
    {
        // Reloads the data and checks again, because the data may have changed while the dialog
        // was open.
        int present = MercenaryView.Instance.Present;
        var playerData = DataManager.Instance.LoadJonData();
        var mercenary = playerData.GetMercenaryInfo()[present];
        int skillLevel = mercenary.skills[_index];

        if (MercenaryManager.Instance.CheckIsSkillCanLevelUp(skillLevel, mercenary.level, mercenary.star))
        {
            int coinCost = MercenaryManager.Instance.GetCoinCostWhenSkillUp(skillLevel);
            int matCost = MercenaryManager.Instance.GetMatCostWhenSkillUp();
            var materialToDe = new MaterialInfo(Constant.MATERIAL_ID_MEAT, matCost);

            // Both coins and material are checked before either is deducted, so a shortfall never
            // leaves a partial payment.
            if (playerData.GetPlayerInfo().coin >= coinCost && BagMaterialManager.Instance.CheckIsRequireMaterialEnough(playerData, materialToDe))
            {
                PlayerInfoManager.Instance.ChangePlayerCoin(playerData, -coinCost);
                BagMaterialManager.Instance.DecreaseMaterialNumber(playerData, materialToDe);
                // After the raise, missions and player properties are refreshed before the save,
                // and the slot and the view's properties are redrawn with the new level.
                mercenary.skills[_index] += 1;

                MissionManager.Instance.RefreshMercenaryMission(playerData.GetMissionData());
                PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);
                DataManager.Instance.SaveJsonData(playerData);

                var configMaterial = ConfigDataManager.Instance.GetConfigMaterial(_id);
                UpdateSkillItem(configMaterial, mercenary.skills[_index], 0);
                MercenaryView.Instance.UpdateProperties(mercenary);
            }
            else
                GameManager.Instance.ShowOptionWindow("提示", "金币或材料不足", MainSceneUIRoot.Instance.transform, null);
        }
    }
}
