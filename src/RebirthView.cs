/*
 * Rebirth panel. InitViewData fills the cost text for the player's current rebirth count and the
 * fire count, and a subscription to OnPlayerFireChanged keeps the fire count current afterwards.
 * Rebirth spends fire and coin, then refreshes the text for the new count; the get button hands
 * off to FireFieldView to earn more fire.
 */
using UnityEngine;
using UnityEngine.UI;

public class RebirthView : MonoBehaviour
{
    private static RebirthView _rebirthView;
    public static RebirthView Instance
    {
        get { return _rebirthView; }
    }

    private Text _contentText;
    private Text _fireNumber;
    private Button _getButton;
    private Button _rebirthButton;

    public void OwnStart()
    {
        GetInstance();
        AddListener();
    }

    /// <summary>
    /// Must be called with current data before the text is meaningful. Costs and the property gain
    /// all depend on rebirth, so the text goes stale after each rebirth unless this runs again.
    /// </summary>
    public void InitViewData(PlayerData playerData)
    {
        var rebirth = playerData.GetPlayerInfo().rebirth;
        var costFire = PlayerInfoManager.Instance.GetRequireFireWhenRebirth(rebirth);
        var costCoin = PlayerInfoManager.Instance.GetRequireCoinWhenRebirth(rebirth);
        var propertyUpgrade = PlayerInfoManager.Instance.GetPropertyUpgradeWhenRebrith(rebirth);
        var content = OperationTextCreateManager.Instance.CreateRebirthText(costFire, costCoin, propertyUpgrade);
        _contentText.text = content;

        UpdateFireNumber(playerData.GetPlayerInfo().fire);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }
    public void Hide()
    {
        gameObject.SetActive(false);
    }

    private void GetInstance()
    {
        _rebirthView = this;

        var content         = transform.Find("Window/Content");
        _contentText        = content.Find("WindowText").GetComponent<Text>();
        _fireNumber         = content.Find("FireNumber").GetComponent<Text>();
        _getButton          = content.Find("GetButton").GetComponent<Button>();
        _rebirthButton      = content.Find("RebirthButton").GetComponent<Button>();
    }

    private void AddListener()
    {
        // The fire label updates whenever this event is raised, including while the panel is
        // inactive.
        PlayerInfoManager.Instance.OnPlayerFireChanged += UpdateFireNumber;
        _getButton.onClick.AddListener(OnGetButtonClicked);
        _rebirthButton.onClick.AddListener(OnRebirthButtonClicked);
        transform.Find("Mask").GetComponent<Button>().onClick.AddListener(Hide);
    }

    private void UpdateFireNumber(int number)
    {
        var content = "当前拥有<color=#FF50FF>" + number + "火种</color>";
        _fireNumber.text = content;
    }

    private void OnGetButtonClicked()
    {
        FireFieldView.Instance.Show();
        Hide();
    }

    private void OnRebirthButtonClicked()
    {
        var playerData = DataManager.Instance.LoadJonData();
        int rebirth = playerData.GetPlayerInfo().rebirth;
        var costFire = PlayerInfoManager.Instance.GetRequireFireWhenRebirth(rebirth);
        var costCoin = PlayerInfoManager.Instance.GetRequireCoinWhenRebirth(rebirth);

        // Both must cover their costs. Example: with fire 150, coin 500 and costs of 120 and 400,
        // rebirth proceeds and leaves fire 30 and coin 100.
        if (playerData.GetPlayerInfo().fire >= costFire && playerData.GetPlayerInfo().coin >= costCoin)
        {
            PlayerInfoManager.Instance.ChangePlayerCoin(playerData, -costCoin);
            PlayerInfoManager.Instance.ChangePlayerFire(playerData, -costFire);
            // Costs were computed from the rebirth count before PlayerRebirth changes it, so the
            // old count's prices are the ones charged.
            PlayerInfoManager.Instance.PlayerRebirth(playerData);

            DataManager.Instance.SaveJsonData(playerData);

            // Refreshes the text for the new rebirth count's costs before hiding, so the next Show
            // is current.
            InitViewData(playerData);
            Hide();
            GameManager.Instance.ShowOptionWindow("转生成功", "部分副本怪物变强，前几次转生会影响副本掉落", MainSceneUIRoot.Instance.transform, null);
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "火种或金币不足", MainSceneUIRoot.Instance.transform, null);
        }
    }
}
