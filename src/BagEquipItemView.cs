/*
 * One slot in the bag grid. It draws an item's icon, quality tint, level, lock overlay and
 * intensify label, and on click opens the details panel at its bag index. OwnStart caches the
 * widgets and wires the button, so it must run before any update. ResetItem turns a slot back into
 * an empty one at the end of the grid.
 */
using Assets.Scripts.Constants;
using Assets.Scripts.Constants.ItemScriptInterface;
using Assets.Scripts.Constants.UIScriptInterface;
using UnityEngine;
using UnityEngine.UI;

public class BagEquipItemView : MonoBehaviour
{
    private Image _icon;
    private Image _quality;
    private Text _intensiveLevel;
    private Text _level;
    private CanvasGroup _iconCanvasGroup;
    private CanvasGroup _lockCanvasGroup;

    public void OwnStart()
    {
        Transform icon = transform.Find("Icon");
        _icon = icon.GetComponent<Image>();
        _quality = icon.Find("Quality").GetComponent<Image>();

        _iconCanvasGroup = icon.GetComponent<CanvasGroup>();
        _lockCanvasGroup = icon.Find("Lock").GetComponent<CanvasGroup>();

        _intensiveLevel = icon.Find("IntensiveLevel").GetComponent<Text>();
        _level = icon.Find("Level").GetComponent<Text>();

        Button button = transform.GetComponent<Button>();
        button.onClick.AddListener(OnButtonClicked);
    }
    public void UpdateItem(int occupationId, Equipment equipment)
    {
        string iconName = EquipmentCreateManager.Instance.GetEquipmentIcon(occupationId, equipment.position);
        _icon.sprite = Resources.Load<UnityEngine.U2D.SpriteAtlas>("Atlas/IconAtlas").GetSprite(iconName);
        _quality.color = EquipmentCreateManager.Instance.GetEquipmentColor(equipment.quality);

        // Shows LV followed by the number. For example, level 12 gives LV12.
        _level.text = "LV" + equipment.level;

        UpdateItemLockInfo(equipment.is_lock);

        UpdateIntensiveLevel(equipment.intensive_level);

        _iconCanvasGroup.alpha = 1;
        
    }
    public void UpdateItemLockInfo(bool isLock)
    {
        if (isLock == true)
        {
            _lockCanvasGroup.alpha = 1;
        }
        else
        {
            _lockCanvasGroup.alpha = 0;
        }
    }
    /// <summary>
    /// Called by BagEquipmentView when an item leaves the bag. Detaching first makes the re-parent
    /// put this slot last in the grid, so the filled slots after it move up by one. Hiding the Icon
    /// group also hides the quality, lock and labels, since they sit under Icon.
    /// </summary>
    public void ResetItem()
    {
        transform.SetParent(null);
        transform.SetParent(BagEquipmentView.Instance.Grid);
        _iconCanvasGroup.alpha = 0;
    }
    private void UpdateIntensiveLevel(int intensiveLevel)
    {
        if (intensiveLevel > 0)
        {
            _intensiveLevel.text = OperationTextCreateManager.Instance.GetIntensiveLevelText(intensiveLevel);
        }
        else
        {
            _intensiveLevel.text = string.Empty;
        }
    }
    private void OnButtonClicked()
    {
        // Empty slots are not in the view's list and return -1, so clicking them does nothing.
        int index = BagEquipmentView.Instance.GetEquipItemIndex(this);
        if (index != -1)
        {
            PlayerData playerData = DataManager.Instance.LoadJonData();
            BagEquipmentDetailsView.Instance.Show(playerData, index);
        }
    }
}
