/*
 * Shows a skill-book material with its owned count and lets the player spend one copy to teach the
 * skill to the player or to a pet. OwnStart caches child components, stores the singleton and
 * wires both buttons. Show then fills the window for one id and must precede any click, since the
 * handlers use the stored _id and _skillName. Each click reloads PlayerData, rechecks eligibility
 * and stock, applies the change and saves, then refreshes the counts or hides when the item is
 * gone.
 */
using Assets.Scripts.Constants;
using UnityEngine;
using UnityEngine.UI;

public class SkillMaterialView : MonoBehaviour
{
    /// <summary>
    /// Set only by Show; both click handlers and RefreshView act on this id.
    /// </summary>
    private string _id;

    private Text _title;
    private Text _content;

    private CanvasGroup _canvasGroup;

    private Button _playerStudyButton;
    private Button _petStutyButton;

    private string _skillName;


    #region 单例
    private static SkillMaterialView _skillMatView;

    public static SkillMaterialView Instance
    {
        get
        {
            return _skillMatView;
        }
    }
    #endregion

    public void OwnStart()
    {
        GetInstance();
        AddListener();
    }

    public void Show(PlayerData playerData, string id)
    {
        _id = id;
        ConfigMaterial confgiMaterial = ConfigDataManager.Instance.GetConfigMaterial(id);
        _skillName = confgiMaterial.name;
        // Indexing the item dictionary assumes the player owns this id; an id missing from
        // GetItems throws KeyNotFoundException.
        _title.text = OperationTextCreateManager.Instance.CreateSkillMaterialViewTitleText(_skillName, playerData.GetItems()[id]);
        _content.text = confgiMaterial.introduction;
        // Each button is enabled only while its manager reports the skill can still be learned,
        // yet clicks recheck this against freshly loaded data.
        _playerStudyButton.interactable = SkillManager.Instance.CkeckIsPlayerSkillCanStuty(playerData, id);
        _petStutyButton.interactable = PetManager.Instance.CheckPetSkillIsCanStudy(playerData, id);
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
        _skillMatView = this;

        _canvasGroup = transform.GetComponent<CanvasGroup>();
        Transform window = transform.Find("Window");
        _title = window.Find("Header/WindowText").GetComponent<Text>();
        Transform content = window.Find("Content");
        _content = content.Find("WindowText").GetComponent<Text>();

        _playerStudyButton = content.Find("PlayerStudyBtn").GetComponent<Button>();
        _petStutyButton = content.Find("PetStudyBtn").GetComponent<Button>();
    }

    private void AddListener()
    {
        _playerStudyButton.onClick.AddListener(OnPlayerStudyButtonClicked);
        _petStutyButton.onClick.AddListener(OnPetStudyButtonClicked);
    }
    /// <summary>
    /// 玩家学习技能
    /// </summary>
    private void OnPlayerStudyButtonClicked()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();
        if (SkillManager.Instance.CkeckIsPlayerSkillCanStuty(playerData, _id))
        {
            // The cost is the skill book itself: one copy of the same id as the skill being
            // learned.
            MaterialInfo material = new MaterialInfo();
            material.id = _id;
            material.number = 1;
            if (BagMaterialManager.Instance.CheckIsRequireMaterialEnough(playerData, material))
            {
                BagMaterialManager.Instance.DecreaseMaterialNumber(playerData, material);
                // Mission progress is refreshed before StudySkill runs; the pet path makes no such
                // call.
                MissionManager.Instance.RefreshSkillMission(playerData.GetMissionData());
                SkillManager.Instance.StudySkill(playerData, _id);
                DataManager.Instance.SaveJsonData(playerData);
                // If the item key is gone after spending, RefreshView's dictionary lookup would
                // throw, so the window hides instead.
                if (playerData.GetItems().ContainsKey(_id))
                {
                    RefreshView(playerData);
                }
                else
                {
                    Hide();
                }
            }
        }
    }

    /// <summary>
    /// 宠物学习技能
    /// </summary>
    private void OnPetStudyButtonClicked()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();
        if (PetManager.Instance.CheckPetSkillIsCanStudy(playerData, _id))
        {
            MaterialInfo material = new MaterialInfo();
            material.id = _id;
            material.number = 1;
            if (BagMaterialManager.Instance.CheckIsRequireMaterialEnough(playerData, material))
            {
                BagMaterialManager.Instance.DecreaseMaterialNumber(playerData, material);
                PetManager.Instance.PetStudySkill(playerData, _id);
                DataManager.Instance.SaveJsonData(playerData);
                if (playerData.GetItems().ContainsKey(_id))
                {
                    RefreshView(playerData);
                }
                else
                {
                    Hide();
                }
            }
        }
    }

    /// <summary>
    /// Both study buttons are refreshed, as in Show.
    /// </summary>
    private void RefreshView(PlayerData playerData)
    {
        // Reuses the name cached by Show instead of looking up the config again, so only the count
        // part of the title is new.
        _title.text = OperationTextCreateManager.Instance.CreateSkillMaterialViewTitleText(_skillName, playerData.GetItems()[_id]);
        _playerStudyButton.interactable = SkillManager.Instance.CkeckIsPlayerSkillCanStuty(playerData, _id);
        _petStutyButton.interactable = PetManager.Instance.CheckPetSkillIsCanStudy(playerData, _id);
    }
}
