/*
 * Shows the details panel for one equipped item and runs its two forge actions. Show records the
 * slot, moves the selection arrow from the previous item to the clicked one, and fills in the
 * name, addition rows and special skill; equipment-change events for the same slot redraw it. The
 * intensify and upgrade buttons open a confirm window whose callback reloads the saved data,
 * checks the costs again, spends coin and material, changes the equipment, recalculates properties
 * and saves. Every handler reads the equipment through _position, so Show must run before either
 * button is used.
 */
using UnityEngine;
using UnityEngine.UI;



public class CharactorEquipmentDetaisView : MonoBehaviour
{
    /// <summary>
    /// Slot of the equipment on show. Each handler loads fresh player data and indexes the suit by
    /// this slot instead of keeping an equipment object.
    /// </summary>
    private int _position;
    private Text _equipmentName;
    private Button _intensiveButton;
    private Button _upgradeButton;
    private CanvasGroup _contentCanvasGroup;
    /// <summary>
    /// Addition rows found under the layout at startup. Their count caps how many rows can be
    /// shown, and row 0 is the one tied to the intensive level.
    /// </summary>
    private AdditionItemView[] _additionArr;
    private SpecialSkillItemView _spcialSkillView;
    private Transform _verticalLayout;
    /// <summary>
    /// Item whose arrow is lit, so the next Show can turn it off.
    /// </summary>
    private CharaEquipItemView _presentItem;

    private static CharactorEquipmentDetaisView _charaEquipDetailsView;

    public static CharactorEquipmentDetaisView Instance
    {
        get
        {
            return _charaEquipDetailsView;
        }
    }

    public void OwnStart()
    {
        GetInstance();
        AddListener();
        for (int i = 0; i < _additionArr.Length; i++)
        {
            _additionArr[i].OwnStart();
        }
        _spcialSkillView.OwnStart();
    }

    /// <summary>
    /// The public overload also moves the arrow, stores the slot and makes the panel visible and
    /// clickable.
    /// </summary>
    public void Show(Equipment equipment, int occupationId,CharaEquipItemView item)
    {
        if (_presentItem != null)
        {
            _presentItem.HideArrow();
        }
        _equipmentName.text = OperationTextCreateManager.Instance.CreateEquipmentNameText(equipment, occupationId, string.Empty);
        item.ShowArrow();
        _presentItem = item;
        _position = equipment.position;
        UpdateAdditions(equipment);
        UpdateSpecialSkill(equipment.special_skill);
        _contentCanvasGroup.alpha = 1;
        _contentCanvasGroup.blocksRaycasts = true;
    }

    /// <summary>
    /// Redraws content only, leaving the arrow, the slot and the visibility unchanged.
    /// </summary>
    private void Show(Equipment equipment, int occupationId)
    {
        _equipmentName.text = OperationTextCreateManager.Instance.CreateEquipmentNameText(equipment, occupationId, string.Empty);
        UpdateAdditions(equipment);
        UpdateSpecialSkill(equipment.special_skill);
    }

    /// <summary>
    /// Hiding keeps _position and the lit arrow as they are.
    /// </summary>
    public void Hide()
    {
        _contentCanvasGroup.alpha = 0;
        _contentCanvasGroup.blocksRaycasts = false;
    }

    private void GetInstance()
    {
        _charaEquipDetailsView = this;
        var content = transform.Find("Content");
        _contentCanvasGroup = content.GetComponent<CanvasGroup>();
        _intensiveButton = content.Find("IntensiveBtn").GetComponent<Button>();
        _upgradeButton = content.Find("UpgradeBtn").GetComponent<Button>();
        _equipmentName = content.Find("Name").GetComponent<Text>();
        _verticalLayout = content.Find("VerticalLayout");
        _additionArr = _verticalLayout.GetComponentsInChildren<AdditionItemView>();
        _spcialSkillView = _verticalLayout.Find("SpecialSkill").GetComponent<SpecialSkillItemView>();
    }

    private void AddListener()
    {
        PlayerInfoManager.Instance.OnPlayerEquipmentChanged += OnPlayerEquipmentChanged;
        _intensiveButton.onClick.AddListener(OnIntensiveButtonClicked);
        _upgradeButton.onClick.AddListener(OnUpgradeButtonClicked);
    }

    /// <summary>
    /// Redraws only when the changed slot is the one on show; events for other slots are ignored.
    /// </summary>
    private void OnPlayerEquipmentChanged(int occupationId, Equipment equipment)
    {
        if (equipment.position == _position)
        {
            Show(equipment, occupationId);
        }
    }

    /// <summary>
    /// Only row 0 changes, because the intensive level applies to the first addition only.
    /// </summary>
    private void UpdateViewWhenIntensived(Equipment equipment)
    {
        var additionView = _additionArr[0];
        var addition = equipment.additions[0];
        var content = OperationTextCreateManager.Instance.CreateIntensiveAdditionText(addition, equipment.intensive_level);
        additionView.UpdateContent(content);
    }

    /// <summary>
    /// Row 0 shows the first addition with its intensive level when that level is above 0. Rows
    /// below the addition count show plain additions, and one further row shows the increase when
    /// present. Any rows left over are hidden and moved under this transform, out of the layout.
    /// Example: with 3 additions, an increase and 5 rows, rows 0–2 show additions, row 3 shows the
    /// increase and row 4 is hidden.
    /// </summary>
    private void UpdateAdditions(Equipment equipment)
    {
        for (int i = 0; i < _additionArr.Length; i++)
        {
            var additionView = _additionArr[i];
            if (i == 0 && equipment.intensive_level > 0)
            {
                var addition = equipment.additions[0];
                var content = OperationTextCreateManager.Instance.CreateIntensiveAdditionText(addition, equipment.intensive_level);
                additionView.UpdateContent(content);
                additionView.SetParent(_verticalLayout);
            }
            else if (i < equipment.additions.Count)
            {
                var addition = equipment.additions[i];
                var content = OperationTextCreateManager.Instance.CreateAdditionText(addition);
                additionView.UpdateContent(content);
                additionView.SetParent(_verticalLayout);
            }
            else if (equipment.increase != null && i < equipment.additions.Count + 1)
            {
                // The increase text is rebuilt from the equipment's first feature, not read from
                // equipment.increase.
                var feature = ForgeManager.Instance.GetEquipmentFeatures(equipment)[0];
                var addition = ForgeManager.Instance.GetEquipmentFreaturesAddition(equipment, feature);
                var content = OperationTextCreateManager.Instance.CreateEquipmentIncreaseText(addition);
                additionView.UpdateContent(content);
                additionView.SetParent(_verticalLayout);
            }
            else
            {
                additionView.Hide();
                additionView.SetParent(transform);
            }
        }
    }

    private void UpdateSpecialSkill(int specialSkill)
    {
        // A skill id of 0 means no skill, so the view is hidden and moved out of the layout.
        if (specialSkill == 0)
        {
            _spcialSkillView.Hide();
            _spcialSkillView.SetParent(transform);
        }
        else
        {
            _spcialSkillView.UpdateContent(specialSkill);
            _spcialSkillView.SetParent(_verticalLayout);
        }

    }

    /// <summary>
    /// Builds the preview for the next intensive level (the coin cost uses intensive_level + 1) and
    /// leaves the change itself to ForgeEquipment through the confirm window.
    /// </summary>
    private void OnIntensiveButtonClicked()
    {
        var playerData = DataManager.Instance.LoadJonData();
        var equipment = playerData.GetSuitEquipment()[_position].GetEquipment();
        var addition = equipment.additions[0];
        var costCoin = ForgeManager.Instance.GetEquipmentIntensiveCoinCost(equipment.intensive_level + 1, equipment.level);
        var costMaterial = ForgeManager.Instance.GetIntensiveMaterialCost(equipment.intensive_level);
        var content = OperationTextCreateManager.Instance.CreateInstensiveViewText(playerData.GetPlayerInfo().star, addition.id, addition.value, equipment.intensive_level, costCoin, costMaterial);
        GameManager.Instance.ShowOptionWindow("强化", content, MainSceneUIRoot.Instance.transform, ForgeEquipment);
    }

    private void OnUpgradeButtonClicked()
    {
        var playerData = DataManager.Instance.LoadJonData();
        var equipment = playerData.GetSuitEquipment()[_position].GetEquipment();
        // Checks in this order: an increase already present, quality above white, then a feature.
        // features[0] is the property, with 0 meaning no feature, and features[1] feeds both
        // costs.
        if (equipment.increase != null)
        {
            GameManager.Instance.ShowOptionWindow("提示", "当前装备已添加增幅", MainSceneUIRoot.Instance.transform, null);
        }
        else if (equipment.quality > Constant.QUALITY_WHITE)
        {
            var features = ForgeManager.Instance.GetEquipmentFeatures(equipment);
            if (features[0] != 0)
            {
                var costCoin = ForgeManager.Instance.GetIncreaseCoinCost(features[1], equipment.level);
                var costMaterial = ForgeManager.Instance.GetIncreaseMaterialCost(features[1]);
                var propertyName = ForgeManager.Instance.GetPropertyName(features[0]);
                var addition = ForgeManager.Instance.GetEquipmentFreaturesAddition(equipment, features[0]);
                var additionContent = OperationTextCreateManager.Instance.CreateEquipmentIncreaseText(addition);
                var content = OperationTextCreateManager.Instance.CreateForgeIncreaseText(propertyName, costCoin, costMaterial, additionContent);
                GameManager.Instance.ShowOptionWindow("增幅", content, MainSceneUIRoot.Instance.transform, IncreaseEquipment);
            }
            else
            {
                GameManager.Instance.ShowOptionWindow("提示", "当前装备无特征（同种属性条数最多的属性为装备特征，不算第一条，如果条数最多的属性不唯一，则无特征。）",MainSceneUIRoot.Instance.transform,null);
            }
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "只有绿色以上的装备可以添加增幅", MainSceneUIRoot.Instance.transform, null);
        }

    }

    /// <summary>
    /// Recomputes the costs rather than reusing the preview's, so changes made between preview and
    /// confirm are respected. The maximum intensive level depends on the player's star.
    /// </summary>
    private void ForgeEquipment()
    {
        var playerData = DataManager.Instance.LoadJonData();
        var equipment = playerData.GetSuitEquipment()[_position].GetEquipment();
        if (equipment.intensive_level < ForgeManager.Instance.GetEquipmentMaxIntensiveLevel(playerData.GetPlayerInfo().star))
        {
            var costCoin = ForgeManager.Instance.GetEquipmentIntensiveCoinCost(equipment.intensive_level + 1, equipment.level);
            var costMaterial = ForgeManager.Instance.GetIntensiveMaterialCost(equipment.intensive_level);
            // Both forge actions pay in the material with id "101".
            var materialInfo = new MaterialInfo("101", costMaterial);
            // Coin and material are only checked here; nothing is spent unless both are enough.
            if (playerData.GetPlayerInfo().coin >= costCoin && BagMaterialManager.Instance.CheckIsRequireMaterialEnough(playerData, materialInfo))
            {
                PlayerInfoManager.Instance.ChangePlayerCoin(playerData, -costCoin);
                BagMaterialManager.Instance.DecreaseMaterialNumber(playerData, materialInfo);
                MissionManager.Instance.RefreshIntensiveMission(playerData.GetMissionData());
                ForgeManager.Instance.IntensiveOneEquipment(equipment);
                // Properties are recalculated after the change and before saving, so the saved
                // data holds the new totals.
                PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);
                DataManager.Instance.SaveJsonData(playerData);
                // Only row 0 is redrawn after intensifying.
                UpdateViewWhenIntensived(equipment);
            }
            else
            {
                GameManager.Instance.ShowOptionWindow("提示", "金币或材料不足",MainSceneUIRoot.Instance.transform,null);
            }
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "已经不能再强化了",MainSceneUIRoot.Instance.transform,null);
        }
    }

    /// <summary>
    /// Reached from the window opened by OnUpgradeButtonClicked. It reads the features again to
    /// recompute both costs.
    /// </summary>
    private void IncreaseEquipment()
    {

        var playerData = DataManager.Instance.LoadJonData();
        var equipment = playerData.GetSuitEquipment()[_position].GetEquipment();
        var features = ForgeManager.Instance.GetEquipmentFeatures(equipment);
        var costCoin = ForgeManager.Instance.GetIncreaseCoinCost(features[1], equipment.level);
        var costMaterial = ForgeManager.Instance.GetIncreaseMaterialCost(features[1]);
        var materialInfo = new MaterialInfo("101", costMaterial);
        var addition = ForgeManager.Instance.GetEquipmentFreaturesAddition(equipment, features[0]);
        if (playerData.GetPlayerInfo().coin >= costCoin && BagMaterialManager.Instance.CheckIsRequireMaterialEnough(playerData, materialInfo))
        {
            PlayerInfoManager.Instance.ChangePlayerCoin(playerData, -costCoin);
            BagMaterialManager.Instance.DecreaseMaterialNumber(playerData, materialInfo);
            ForgeManager.Instance.UpgradeOneEquipment(equipment, features[0]);
            PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);
            DataManager.Instance.SaveJsonData(playerData);
            // Uses the private Show to redraw the whole panel, because the increase adds a row.
            Show(equipment, playerData.GetPlayerInfo().occupatin_id);
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "金币或材料不足",MainSceneUIRoot.Instance.transform,null);
        }
    }
}
