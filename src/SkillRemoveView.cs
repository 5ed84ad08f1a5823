/*
 * Handles an already-learned skill of either the player or a pet, offering removal for diamonds or
 * an upgrade for one copy of the Constant.MATERIAL_ID_NO_WORD_BOOK material. Show records the id
 * and the SkillRemoveType in shared fields that every later handler branches on, so it must run
 * before any button is used. Each button first hides this window and opens a confirmation with a
 * callback. That callback reloads PlayerData, rechecks cost or eligibility, then applies the
 * change and saves. Remove and upgrade each have a player and a pet version reading levels from
 * different stores.
 */
using Assets.Scripts.Constants;
using UnityEngine;
using UnityEngine.UI;

public class SkillRemoveView : MonoBehaviour
{

    private string _id;
    /// <summary>
    /// Chooses which store holds the level, base-property skills or pet skills, and which callback
    /// the confirmation window receives.
    /// </summary>
    private SkillRemoveType _type;

    private Text _title;
    private Text _content;

    private CanvasGroup _canvasGroup;

    private Button _removeButton;
    private Button _upgradeButton;

    #region 单例
    private static SkillRemoveView _skillRemoveView;

    public static SkillRemoveView Instance
    {
        get
        {
            return _skillRemoveView;
        }
    }
    #endregion

    public void OwnStart()
    {
        GetInstance();
        AddListener();
    }

    public void Show(string id, SkillRemoveType type)
    {
        _id = id;
        _type = type;
        ConfigMaterial confgiMaterial = ConfigDataManager.Instance.GetConfigMaterial(_id);
        _title.text = confgiMaterial.name;
        // Stays null for any SkillRemoveType other than Pet or Player, leaving the content text
        // null.
        string content = null;
        switch (type)
        {
            case SkillRemoveType.Pet:
                // Pet skills get an extra line about the skill bar shared by all pets.
                content = confgiMaterial.introduction + "\n\n所有宠物通用技能栏，高星级宠物能激活更多技能。";
                break;
            case SkillRemoveType.Player:
                content = confgiMaterial.introduction;
                break;
        }
        _content.text = content;
        _canvasGroup.alpha = 1;
        _canvasGroup.blocksRaycasts = true;
    }

    public void Hide()
    {
        _canvasGroup.alpha = 0;
        _canvasGroup.blocksRaycasts = false;
    }

    private void GetInstance()
    {
        _skillRemoveView = this;

        _canvasGroup = transform.GetComponent<CanvasGroup>();
        Transform window = transform.Find("Window");
        _title = window.Find("Header/WindowText").GetComponent<Text>();
        Transform content = window.Find("Content");
        _content = content.Find("WindowText").GetComponent<Text>();

        _removeButton = content.Find("RemoveButton").GetComponent<Button>();
        _upgradeButton = content.Find("UpgradeButton").GetComponent<Button>();
    }

    private void AddListener()
    {
        _removeButton.onClick.AddListener(OnRemoveButtonClicked);
        _upgradeButton.onClick.AddListener(OnUpgradeButtonClicked);
    }

    private void OnRemoveButtonClicked()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();
        // VIP level and skill level together decide how many copies come back; the level alone
        // decides the diamond price.
        int vipLevel = playerData.GetPlayerInfo().vip_level;
        int level = 0;
        switch (_type)
        {
            case SkillRemoveType.Player:
                // Indexing assumes the skill is learned; an id not in the dictionary throws before
                // any window opens.
                level = playerData.GetBaseProperties().skills[_id];
                break;
            case SkillRemoveType.Pet:
                level = playerData.GetPetSkills()[_id];
                break;
        }
        int retainNumber = SkillManager.Instance.GetRetainSkillNumber(vipLevel, level);
        int diamondCost = SkillManager.Instance.GetRemoveSkillDiamondCost(level);
        // Hides first; _id and _type keep their values for the confirmation callback.
        Hide();
        // Both branches show the same text; only the callback passed to ShowOptionWindow differs.
        switch (_type)
        {
            case SkillRemoveType.Player:
                GameManager.Instance.ShowOptionWindow("提示",OperationTextCreateManager.Instance.CreateRemoveSkillText(diamondCost,_title.text,retainNumber), MainSceneUIRoot.Instance.transform, RemovePlayerSkill);
                break;
            case SkillRemoveType.Pet:
                GameManager.Instance.ShowOptionWindow("提示", OperationTextCreateManager.Instance.CreateRemoveSkillText(diamondCost, _title.text, retainNumber), MainSceneUIRoot.Instance.transform,RemovePetSkill);
                break;
        }
    }

    private void OnUpgradeButtonClicked()
    {
        Hide();
        // The upgrade price is fixed text here: one copy of the book, whatever the current level.
        string content = "升级<color=#999900>" + _title.text + "</color>需要花费<color=#FFC000>无字天书x1</color>";
        switch (_type)
        {
            case SkillRemoveType.Player:
                GameManager.Instance.ShowOptionWindow("提示", content, MainSceneUIRoot.Instance.transform, UpgradePlayerSkill);
                break;
            case SkillRemoveType.Pet:
                GameManager.Instance.ShowOptionWindow("提示", content,MainSceneUIRoot.Instance.transform, UpgradePetSkill);
                break;
        }
    }

    private void RemovePlayerSkill()
    {
        // Values are recomputed from freshly loaded data rather than reused from the prompt, so
        // the charge matches the saved state when the player confirms.
        PlayerData playerData = DataManager.Instance.LoadJonData();
        int vipLevel = playerData.GetPlayerInfo().vip_level;
        int level = playerData.GetBaseProperties().skills[_id];
        int retainNumber = SkillManager.Instance.GetRetainSkillNumber(vipLevel, level);
        int diamondCost = SkillManager.Instance.GetRemoveSkillDiamondCost(level);
        // Affordable when diamond is at least the cost; for example, 50 diamonds against a cost of
        // 50 succeeds.
        if (playerData.GetPlayerInfo().diamond >= diamondCost)
        {
            PlayerInfoManager.Instance.ChangePlayerDiamond(playerData, -diamondCost);
            // A retain count of zero gives nothing back; otherwise that many copies of the skill's
            // own book return to the bag before the skill is removed.
            if (retainNumber > 0)
            {
                MaterialInfo materialInfo = new MaterialInfo(_id, retainNumber);
                BagMaterialManager.Instance.GetOneMaterial(playerData, materialInfo);
            }
            // All edits happen on the same loaded object, so one save persists the charge, refund
            // and removal together.
            SkillManager.Instance.RemoveSkill(playerData, _id);
            DataManager.Instance.SaveJsonData(playerData);
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "钻石不足", MainSceneUIRoot.Instance.transform);
        }
    }

    private void RemovePetSkill()
    {
        // Same flow as RemovePlayerSkill, but the level comes from the pet skill dictionary and
        // PetManager performs the removal.
        PlayerData playerData = DataManager.Instance.LoadJonData();
        int vipLevel = playerData.GetPlayerInfo().vip_level;
        int level = playerData.GetPetSkills()[_id];
        int retainNumber = SkillManager.Instance.GetRetainSkillNumber(vipLevel, level);
        int diamondCost = SkillManager.Instance.GetRemoveSkillDiamondCost(level);
        if (playerData.GetPlayerInfo().diamond >= diamondCost)
        {
            PlayerInfoManager.Instance.ChangePlayerDiamond(playerData, -diamondCost);
            if (retainNumber > 0)
            {
                MaterialInfo materialInfo = new MaterialInfo(_id, retainNumber);
                BagMaterialManager.Instance.GetOneMaterial(playerData, materialInfo);
            }
            PetManager.Instance.RemovePetSkill(playerData, _id);
            DataManager.Instance.SaveJsonData(playerData);
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "钻石不足", MainSceneUIRoot.Instance.transform);
        }
    }

    private void UpgradePlayerSkill()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();
        // A failed learnability check is reported to the player as the skill having reached its
        // level cap.
        if (SkillManager.Instance.CkeckIsPlayerSkillCanStuty(playerData, _id))
        {
            string requireMaterialID = Constant.MATERIAL_ID_NO_WORD_BOOK;
            MaterialInfo requireMaterialInfo = new MaterialInfo(requireMaterialID, 1);
            if (BagMaterialManager.Instance.CheckIsRequireMaterialEnough(playerData, requireMaterialInfo))
            {
                // Spends the book before studying; this player path also refreshes skill missions,
                // which the pet path does not.
                BagMaterialManager.Instance.DecreaseMaterialNumber(playerData, requireMaterialInfo);
                MissionManager.Instance.RefreshSkillMission(playerData.GetMissionData());
                SkillManager.Instance.StudySkill(playerData, _id);
                DataManager.Instance.SaveJsonData(playerData);
            }
            else
            {
                GameManager.Instance.ShowOptionWindow("提示", "材料不足", MainSceneUIRoot.Instance.transform);
            }
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "当前技能等级已达上限", MainSceneUIRoot.Instance.transform);
        }
        
    }

    private void UpgradePetSkill()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();
        // Unlike the player path, a failed check here shows a generic cannot-upgrade message.
        if (PetManager.Instance.CheckPetSkillIsCanStudy(playerData, _id))
        {
            string requireMaterialID = Constant.MATERIAL_ID_NO_WORD_BOOK;
            MaterialInfo requireMaterialInfo = new MaterialInfo(requireMaterialID, 1);
            if (BagMaterialManager.Instance.CheckIsRequireMaterialEnough(playerData, requireMaterialInfo))
            {
                BagMaterialManager.Instance.DecreaseMaterialNumber(playerData, requireMaterialInfo);
                PetManager.Instance.PetStudySkill(playerData, _id);
                DataManager.Instance.SaveJsonData(playerData);
            }
            else
            {
                GameManager.Instance.ShowOptionWindow("提示", "材料不足", MainSceneUIRoot.Instance.transform);
            }
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "该技能目前无法升级", MainSceneUIRoot.Instance.transform);
        }
    }
}
