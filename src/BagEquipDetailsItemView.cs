/*
 * Draws the equipment icon in the details panels: the sprite by occupation and slot, the quality
 * tint, the lock overlay and the intensify label. OwnStart must cache the child widgets before
 * UpdateItem or UpdateItemLockInfo runs.
 */
using Assets.Scripts.Constants.ItemScriptInterface;
using UnityEngine;
using UnityEngine.UI;

public class BagEquipDetailsItemView : MonoBehaviour
{
    private Image _icon;
    private Image _quality;
    private Text _intensiveLevel;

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
    }
    public void UpdateItem(int occupationId,Equipment equipment)
    {
        string iconName = EquipmentCreateManager.Instance.GetEquipmentIcon(occupationId, equipment.position);
        // The atlas is loaded from Resources on every update, and the sprite is picked by the name
        // EquipmentCreateManager returns.
        _icon.sprite = Resources.Load<UnityEngine.U2D.SpriteAtlas>("Atlas/IconAtlas").GetSprite(iconName);
        _quality.color = EquipmentCreateManager.Instance.GetEquipmentColor(equipment.quality);
        UpdateItemLockInfo(equipment.is_lock);
        UpdateIntensiveLevel(equipment.intensive_level);
        _iconCanvasGroup.alpha = 1;
    }
    /// <summary>
    /// Public so a lock change can refresh only the overlay without redrawing the whole icon.
    /// </summary>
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
    private void UpdateIntensiveLevel(int intensiveLevel)
    {
        // A level of 0 or below shows no label. Above zero, the text comes from
        // GetIntensiveLevelText.
        if (intensiveLevel > 0)
        {
            _intensiveLevel.text = OperationTextCreateManager.Instance.GetIntensiveLevelText(intensiveLevel);
        }
        else
        {
            _intensiveLevel.text = string.Empty;
        }
    }

}
