/*
 * Lists the player's missions and pays out their rewards. Each MissionItemView is set to one
 * MissionType and reads the matching field of MissionData, both for its text and for submission.
 * MissionView finds the items under the page content, including inactive ones, starts them, and
 * refreshes all of them from the save when shown. Clicking an item asks MissionManager whether the
 * mission can be submitted; if it can, the item marks it -1, grants the reward and saves.
 */
using Assets.Scripts.Constants;
using UnityEngine;
using UnityEngine.UI;

public class MissionItemView : MonoBehaviour
{
    /// <summary>
    /// Public so each item's type can be set on the component; it selects the MissionData field
    /// this item reads.
    /// </summary>
    public MissionType _type;
    private Text _missionContent;

    public void OwnStart()
    {
        _missionContent = transform.Find("Text").GetComponent<Text>();
    }

    /// <summary>
    /// A type without a case leaves the text unchanged.
    /// </summary>
    public void UpdateMission(MissionData missionData)
    {
        switch (_type)
        {
            case MissionType.PassLevel: _missionContent.text = MissionManager.Instance.GetMissionIntroduction(missionData.level, MissionType.PassLevel); break;
            case MissionType.KillBoss: _missionContent.text = MissionManager.Instance.GetMissionIntroduction(missionData.boss, MissionType.KillBoss); break;
            case MissionType.UpgradeMercenary: _missionContent.text = MissionManager.Instance.GetMissionIntroduction(missionData.mercenary, MissionType.UpgradeMercenary); break;
            case MissionType.UpgradeSkill: _missionContent.text = MissionManager.Instance.GetMissionIntroduction(missionData.skill, MissionType.UpgradeSkill); break;
            case MissionType.BuyCoin: _missionContent.text = MissionManager.Instance.GetMissionIntroduction(missionData.coin, MissionType.BuyCoin); break;
            case MissionType.ExchangeProperty: _missionContent.text = MissionManager.Instance.GetMissionIntroduction(missionData.property, MissionType.ExchangeProperty); break;
            case MissionType.Intensive: _missionContent.text = MissionManager.Instance.GetMissionIntroduction(missionData.intensive, MissionType.Intensive); break;
            case MissionType.PetRebirth: _missionContent.text = MissionManager.Instance.GetMissionIntroduction(missionData.pet, MissionType.PetRebirth); break;
        }

    }

    /// <summary>
    /// Each branch passes its own MissionData field to CheckIsMissionCanSubmit. On success that
    /// field is set to -1 before the reward and the save, so a later click passes -1 instead of the
    /// old value. The rewards are 10000 coins for the level, boss, coin and intensive missions, 50
    /// meat for the mercenary mission, 50 quartz for the skill and property missions and 200 candy
    /// for pet rebirth. The text is refreshed whether or not anything was submitted.
    /// </summary>
    public void OnItemClicked()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();
        MissionData missionDate = playerData.GetMissionData();
        switch (_type)
        {
            case MissionType.PassLevel:
                if (MissionManager.Instance.CheckIsMissionCanSubmit(missionDate.level, _type))
                {
                    missionDate.level = -1;
                    PlayerInfoManager.Instance.ChangePlayerCoin(playerData, 10000);
                    DataManager.Instance.SaveJsonData(playerData);
                }
                break;
            case MissionType.KillBoss:
                if (MissionManager.Instance.CheckIsMissionCanSubmit(missionDate.boss, _type))
                {
                    missionDate.boss = -1;
                    PlayerInfoManager.Instance.ChangePlayerCoin(playerData, 10000);
                    DataManager.Instance.SaveJsonData(playerData);
                }
                break;
            case MissionType.UpgradeMercenary:
                if (MissionManager.Instance.CheckIsMissionCanSubmit(missionDate.mercenary, _type))
                {
                    missionDate.mercenary = -1;
                    BagMaterialManager.Instance.GetOneMaterial(playerData, new MaterialInfo(Constant.MATERIAL_ID_MEAT, 50));
                    DataManager.Instance.SaveJsonData(playerData);
                }
                break;
            case MissionType.UpgradeSkill:
                if (MissionManager.Instance.CheckIsMissionCanSubmit(missionDate.skill, _type))
                {
                    missionDate.skill = -1;
                    BagMaterialManager.Instance.GetOneMaterial(playerData, new MaterialInfo(Constant.MATERIAL_ID_QUARTZ, 50));
                    DataManager.Instance.SaveJsonData(playerData);
                }
                break;
            case MissionType.BuyCoin:
                if (MissionManager.Instance.CheckIsMissionCanSubmit(missionDate.coin, _type))
                {
                    missionDate.coin = -1;
                    PlayerInfoManager.Instance.ChangePlayerCoin(playerData, 10000);
                    DataManager.Instance.SaveJsonData(playerData);
                }
                break;
            case MissionType.ExchangeProperty:
                if (MissionManager.Instance.CheckIsMissionCanSubmit(missionDate.property, _type))
                {
                    missionDate.property = -1;
                    BagMaterialManager.Instance.GetOneMaterial(playerData, new MaterialInfo(Constant.MATERIAL_ID_QUARTZ, 50));
                    DataManager.Instance.SaveJsonData(playerData);
                }
                break;
            case MissionType.Intensive:
                if (MissionManager.Instance.CheckIsMissionCanSubmit(missionDate.intensive, _type))
                {
                    missionDate.intensive = -1;
                    PlayerInfoManager.Instance.ChangePlayerCoin(playerData, 10000);
                    DataManager.Instance.SaveJsonData(playerData);
                }
                break;
            case MissionType.PetRebirth:
                if (MissionManager.Instance.CheckIsMissionCanSubmit(missionDate.pet, _type))
                {
                    missionDate.pet = -1;
                    MaterialInfo materialInfo = new MaterialInfo(Constant.MATERIAL_ID_CANDY, 200);
                    BagMaterialManager.Instance.GetOneMaterial(playerData, materialInfo);
                    DataManager.Instance.SaveJsonData(playerData);
                }
                break;
        }
        UpdateMission(missionDate);
    }
}
public class MissionView : PageGridView
{
    /// <summary>
    /// Filled by GetInstance, and the OwnStart loop reads it.
    /// </summary>
    private MissionItemView[] _items;

    private static MissionView _misionView;
    public static MissionView Instance { get { return _misionView; } }

    /// <summary>
    /// The base setup runs first; the loop then starts each item, so _items must already be filled
    /// by GetInstance at that point.
    /// </summary>
    public override void OwnStart()
    {

        base.OwnStart();
        for (int i = 0; i < _items.Length; i++)
        {
            _items[i].OwnStart();
        }
    }

    /// <summary>
    /// The view is shown first, then every item is refreshed from the same MissionData.
    /// </summary>
    public void ShowMission(PlayerData playerData)
    {
        Show();
        UpdateMissionData(playerData);
    }

    /// <summary>
    /// The static instance is set before the base lookup. The true argument includes inactive
    /// items, so hidden items are still started and refreshed.
    /// </summary>
    protected override void GetInstance()
    {
        _misionView = this;
        base.GetInstance();
        _items = _content.GetComponentsInChildren<MissionItemView>(true);
    }

    private void UpdateMissionData(PlayerData playerData)
    {
        for (int i = 0; i < _items.Length; i++)
        {
            _items[i].UpdateMission(playerData.GetMissionData());
        }
    }
}
