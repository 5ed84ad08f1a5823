/*
 * Shows a learned talent and lets the player remove it for diamonds, getting back some copies of
 * its book depending on VIP and talent level. OwnStart must run before Show, and Show before the
 * remove button, since the handlers read the stored _id. Removal is two-step: the button hides
 * this window and opens a confirmation whose callback performs the change.
 */
using Assets.Scripts.Constants;
using UnityEngine;
using UnityEngine.UI;

public class TalentRemoveView : MonoBehaviour
{

    private string _id;

    private Text _title;
    private Text _content;

    private CanvasGroup _canvasGroup;

    private Button _removeButton;

    #region 单例
    private static TalentRemoveView _talentRemoveView;

    public static TalentRemoveView Instance
    {
        get
        {
            return _talentRemoveView;
        }
    }
    #endregion

    public void OwnStart()
    {
        GetInstance();
        AddListener();
    }

    public void Show(string id)
    {
        _id = id;
        ConfigMaterial confgiMaterial = ConfigDataManager.Instance.GetConfigMaterial(_id);
        _title.text = confgiMaterial.name;
        _content.text = confgiMaterial.introduction;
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
        _talentRemoveView = this;

        _canvasGroup = transform.GetComponent<CanvasGroup>();
        Transform window = transform.Find("Window");
        _title = window.Find("Header/WindowText").GetComponent<Text>();
        Transform content = window.Find("Content");
        _content = content.Find("WindowText").GetComponent<Text>();

        _removeButton = content.Find("RemoveButton").GetComponent<Button>();
    }

    private void AddListener()
    {
        _removeButton.onClick.AddListener(OnRemoveButtonClicked);
    }

    private void OnRemoveButtonClicked()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();
        int vipLevel = playerData.GetPlayerInfo().vip_level;
        // The level is read from the cooked properties' talent dictionary; a talent that is not
        // learned throws here before any prompt appears.
        int level = playerData.GetCookedProperties().talent[_id];
        int retainNumber = TalentManager.Instance.GetRetainTalentNumber(vipLevel, level);
        int diamondCost = TalentManager.Instance.GetRemoveTalentDiamondCost(level);
        // Hiding first leaves _id set, which RemoveTalent relies on when the confirmation callback
        // runs.
        Hide();
        GameManager.Instance.ShowOptionWindow("提示", OperationTextCreateManager.Instance.CreateRemoveTalentText(diamondCost, _title.text, retainNumber), MainSceneUIRoot.Instance.transform, RemoveTalent);
    }

    private void RemoveTalent()
    {
        // Recomputes level, refund and cost from freshly loaded data instead of reusing the
        // prompt's numbers.
        PlayerData playerData = DataManager.Instance.LoadJonData();
        int vipLevel = playerData.GetPlayerInfo().vip_level;
        int level = playerData.GetCookedProperties().talent[_id];
        int retainNumber = TalentManager.Instance.GetRetainTalentNumber(vipLevel, level);
        int diamondCost = TalentManager.Instance.GetRemoveTalentDiamondCost(level);
        // Insufficient diamonds leave the data unchanged and unsaved and only show a message.
        if (playerData.GetPlayerInfo().diamond >= diamondCost)
        {
            PlayerInfoManager.Instance.ChangePlayerDiamond(playerData, -diamondCost);
            // Refunded copies are added before RemoveTalent runs, and the charge, refund and
            // removal go out in one save.
            if (retainNumber > 0)
            {
                MaterialInfo materialInfo = new MaterialInfo(_id, retainNumber);
                BagMaterialManager.Instance.GetOneMaterial(playerData, materialInfo);
            }
            TalentManager.Instance.RemoveTalent(playerData, _id);
            DataManager.Instance.SaveJsonData(playerData);
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "钻石不足", MainSceneUIRoot.Instance.transform);
        }
    }
}
