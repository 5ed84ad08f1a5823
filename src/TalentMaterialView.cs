/*
 * Shows a talent-book material with its owned count and lets the player spend one copy to learn
 * the talent. OwnStart must run first to store the singleton, cache components by child path and
 * wire the button. Show then sets _id and _talentName, which the click handler and RefreshView
 * depend on. A click reloads PlayerData, rechecks learnability and stock, spends one copy, studies
 * the talent and saves, then refreshes or hides.
 */
using Assets.Scripts.Constants;
using UnityEngine;
using UnityEngine.UI;

public class TalentMaterialView : MonoBehaviour
{
    private string _id;

    private Text _title;
    private Text _content;

    private CanvasGroup _canvasGroup;

    private Button _playerStudyButton;

    private string _talentName;


    #region 单例
    private static TalentMaterialView _talentMatView;

    public static TalentMaterialView Instance
    {
        get
        {
            return _talentMatView;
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
        _talentName = confgiMaterial.name;
        // The title is the name followed by the owned count in coloured rich text; an id absent
        // from GetItems throws here.
        _title.text = _talentName + "<color=#999900>x" + playerData.GetItems()[id] + "</color>";
        _content.text = confgiMaterial.introduction;
        _playerStudyButton.interactable = TalentManager.Instance.CkeckIsPlayerTalentCanStuty(playerData, id);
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
        _talentMatView = this;

        _canvasGroup = transform.GetComponent<CanvasGroup>();
        Transform window = transform.Find("Window");
        _title = window.Find("Header/WindowText").GetComponent<Text>();
        Transform content = window.Find("Content");
        _content = content.Find("WindowText").GetComponent<Text>();

        _playerStudyButton = content.Find("PlayerStudyBtn").GetComponent<Button>();
    }

    private void AddListener()
    {
        _playerStudyButton.onClick.AddListener(OnStudyButtonClicked);
    }
    /// <summary>
    /// 玩家学习天赋
    /// </summary>
    private void OnStudyButtonClicked()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();
        if (TalentManager.Instance.CkeckIsPlayerTalentCanStuty(playerData, _id))
        {
            // The cost is one copy of the same id being learned.
            MaterialInfo material = new MaterialInfo();
            material.id = _id;
            material.number = 1;
            if (BagMaterialManager.Instance.CheckIsRequireMaterialEnough(playerData, material))
            {
                BagMaterialManager.Instance.DecreaseMaterialNumber(playerData, material);
                TalentManager.Instance.StudyTalent(playerData, _id);
                DataManager.Instance.SaveJsonData(playerData);
                // Once the spent key is gone RefreshView's lookup would throw, so the window hides
                // instead.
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

    private void RefreshView(PlayerData playerData)
    {
        // Rebuilds the title in the same format as Show from the cached name, so only the count
        // changes.
        _title.text = _talentName + "<color=#999900>x" + playerData.GetItems()[_id] + "</color>";
        _playerStudyButton.interactable = TalentManager.Instance.CkeckIsPlayerTalentCanStuty(playerData, _id);
    }
}
