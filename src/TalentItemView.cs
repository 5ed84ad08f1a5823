/*
 * Drives one talent slot. It finds its icon, lock overlay and level text under fixed child names,
 * and subscribes to star changes and its own Button click. A slot unlocks once the player's star
 * reaches _requireStar. UpdateTalentItem fills it from a config material and level, and
 * RemoveTalent empties it. TalentListView uses Id to find empty slots and calls these methods when
 * talents are studied or removed.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Constants;

public class TalentItemView : MonoBehaviour {
    /// <summary>
    /// The star the player needs before this slot is usable.
    /// </summary>
    public int _requireStar;
    /// <summary>
    /// An empty string means the slot holds no talent.
    /// </summary>
    private string _id = String.Empty;
    private Image _icon;
    private Text _levelText;
    private CanvasGroup _iconCanvasGroup, _lockCanvasGroup;

    public string Id {
        get { return _id; }
    }

    #region get instance and addlistener
    public void OwnStart() {
        GetInstance();
        AddListener();
    }

    /// <summary>
    /// Expects the children Icon (with Image and CanvasGroup), Icon/LevelText and Lock (with
    /// CanvasGroup).
    /// </summary>
    private void GetInstance() {
        var iconRoot = transform.Find("Icon");
        _icon = iconRoot.GetComponent<Image>();
        _iconCanvasGroup = iconRoot.GetComponent<CanvasGroup>();
        _lockCanvasGroup = transform.Find("Lock").GetComponent<CanvasGroup>();
        _levelText = iconRoot.Find("LevelText").GetComponent<Text>();
    }

    private void AddListener() {
        PlayerInfoManager.Instance.OnPlayerStarChanged += OnPlayerStarLevelChanged;
        transform.GetComponent<Button>().onClick.AddListener(OnTalentClicked);
    }
    #endregion

    #region init view data
    public void InitViewData(PlayerData playerData, string id, int level) {
        // A slot that is still locked ignores the id and level it is given.
        if (playerData.GetPlayerInfo().star >= _requireStar) {
            UnLockItemData();
            if (id != String.Empty) {
                UpdateTalentItem(ConfigDataManager.Instance.GetConfigMaterial(id), level);
            }
        }
    }
    #endregion

    #region view method
    public void UpdateTalentItem(ConfigMaterial configMaterial, int level) {
        _id = configMaterial.id;
        // Loads the icon atlas from Resources on each call and picks the sprite by the config's
        // icon name.
        _icon.sprite = Resources.Load<UnityEngine.U2D.SpriteAtlas>("Atlas/IconAtlas").GetSprite(configMaterial.icon);
        // Uses the same level text builder as skills, with 0 passed as the second value.
        _levelText.text = OperationTextCreateManager.Instance.CreateSkillTalentLevelText(level, 0);
        // The icon is shown by alpha, and RemoveTalent reverses this.
        _iconCanvasGroup.alpha = 1;
    }

    private void OnPlayerStarLevelChanged(PlayerData playerData) {
        // Only ever unlocks, because nothing here raises the lock alpha again.
        if (playerData.GetPlayerInfo().star >= _requireStar) {
            UnLockItemData();
        }
    }

    /// <summary>
    /// Changes only the level text, keeping the current id and icon.
    /// </summary>
    public void UpdateTalentItem(int level) {
        _levelText.text = OperationTextCreateManager.Instance.CreateSkillTalentLevelText(level, 0);
    }

    public void RemoveTalent() {
        // Resetting the id lets TalentListView's empty-slot search reuse this slot.
        _id = String.Empty;
        _iconCanvasGroup.alpha = 0;
    }

    public void UnLockItemData() {
        _lockCanvasGroup.alpha = 0;
    }
    #endregion

    #region button click
    private void OnTalentClicked() {
        // Reloads the saved player data on each click to check the current star.
        PlayerData playerData = DataManager.Instance.LoadJonData();
        if (playerData.GetPlayerInfo().star < _requireStar) {
            GameManager.Instance.ShowOptionWindow("提示", OperationTextCreateManager.Instance.CreateSkillSlotLockText(_requireStar), MainSceneUIRoot.Instance.transform);
            return;
        }
        if (_id != String.Empty) {
            TalentRemoveView.Instance.Show(_id);
        } else {
            GameManager.Instance.ShowOptionWindow("提示", "可以通过特定道具获得天赋", MainSceneUIRoot.Instance.transform);
        }
    }
    #endregion
}
