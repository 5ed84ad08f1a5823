/*
 * One equipment slot button. OwnStart caches its child widgets by name, UpdateItem draws an
 * equipment's icon, quality colour and levels, and a click opens the details view for this slot,
 * which moves the selection arrow here.
 */
using UnityEngine;
using UnityEngine.UI;


public class CharaEquipItemView : MonoBehaviour
{
    private Image _icon;
    private Image _quality;
    private Text _intensiveLevel;
    private Text _level;
    private CanvasGroup _iconCanvasGroup;
    private CanvasGroup _arrowCanvasGroup;

    /// <summary>
    /// Slot index set in the scene. EquipmentListView uses it as the dictionary key, and clicks use
    /// it to index the suit equipment.
    /// </summary>
    public int _position;

    public void OwnStart()
    {
        var iconTransform = transform.Find("Icon");
        _icon = iconTransform.GetComponent<Image>();
        _quality = iconTransform.Find("Quality").GetComponent<Image>();
        _iconCanvasGroup = iconTransform.GetComponent<CanvasGroup>();
        _intensiveLevel = iconTransform.Find("IntensiveLevel").GetComponent<Text>();
        _level = iconTransform.Find("Level").GetComponent<Text>();
        _arrowCanvasGroup = iconTransform.Find("Arrow").GetComponent<CanvasGroup>();
        var button = transform.GetComponent<Button>();
        button.onClick.AddListener(OnButtonClicked);
    }

    public void UpdateItem(int occupationId,Equipment equipment)
    {
        // A null equipment leaves the previous icon and texts in place; nothing is cleared.
        if (equipment != null)
        {
            var icon = EquipmentCreateManager.Instance.GetEquipmentIcon(occupationId, equipment.position);
            // Loads the icon atlas from Resources on every update and picks the sprite by the name
            // the manager returns.
            _icon.sprite = Resources.Load<UnityEngine.U2D.SpriteAtlas>("Atlas/IconAtlas").GetSprite(icon);
            _quality.color = EquipmentCreateManager.Instance.GetEquipmentColor(equipment.quality);
            UpdateIntensiveLevel(equipment.intensive_level);
            _level.text = "LV" + equipment.level;
            _iconCanvasGroup.alpha = 1;
        }
    }

    public void HideArrow()
    {
        _arrowCanvasGroup.alpha = 0;
    }

    public void ShowArrow()
    {
        _arrowCanvasGroup.alpha = 1;
    }

    public void UpdateIntensiveLevel(int intensiveLevel)
    {
        // Zero or below shows no text; for example, 3 shows "+3".
        if (intensiveLevel > 0)
        {
            _intensiveLevel.text = "+" + intensiveLevel;
        }
        else
        {
            _intensiveLevel.text = string.Empty;
        }
    }



    private void OnButtonClicked()
    {
        var playerData = DataManager.Instance.LoadJonData();
        // Any exception from an empty slot or missing equipment is swallowed, so clicking an empty
        // slot does nothing.
        try
        {
            var equipment = playerData.GetSuitEquipment()[_position].GetEquipment();
            CharactorEquipmentDetaisView.Instance.Show(equipment, playerData.GetPlayerInfo().occupatin_id,this);
        }
        catch
        {
        }
    }


}
