/*
 * Shows the selected bag equipment and carries its actions: equip, lock or unlock, and break up.
 * OwnStart caches the widgets, registers Instance and the button listeners, then initializes the
 * child views. Show records the bag index and fills the texts, rows, icon and button states. Each
 * button handler reloads player data from DataManager, acts through a manager at the stored index,
 * saves, then refreshes or closes the panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class BagEquipDetailsInBagView : MonoBehaviour
{
    /// <summary>
    /// This is the bag index of the shown equipment. Show sets it, and every button handler uses it
    /// to find the item in freshly loaded data.
    /// </summary>
    private int _index;
    private Text _title;
    private Text _level;
    private Text _position;
    private Text _lockText;
    private AdditionItemView[] _additionArr;
    private SpecialSkillItemView _spcialSkillView;
    private Transform _verticalLayout;

    private BagEquipDetailsItemView _item;
    private Button _equipButton;
    private Button _lockButton;
    private Button _breakUpButton;
    
    private Transform _parent;

    private static BagEquipDetailsInBagView _bagEquipDetailsInBagView;
    public static BagEquipDetailsInBagView Instance
    {
        get
        {
            return _bagEquipDetailsInBagView;
        }
    }
    public void OwnStart()
    {
        GetInstance();
        AddListener();
        _item.OwnStart();
        for (int index = 0; index < _additionArr.Length; index++)
        {
            _additionArr[index].OwnStart();
        }
        _spcialSkillView.OwnStart();
    }
    public void Show(PlayerInfo playerInfo,int index,Equipment inBag)
    {
        // Moving the panel away and back makes it the last child of its original parent.
        // BagEquipmentDetailsView.Show updates the equipped panel first, so this panel follows it.
        transform.SetParent(BagEquipmentDetailsView.Instance.transform);
        transform.SetParent(_parent);

        //记录当前的装备背包中的位置
        _index = index;

        _title.text = OperationTextCreateManager.Instance.CreateEquipmentNameText(inBag, playerInfo.occupatin_id, string.Empty);
        _level.text = OperationTextCreateManager.Instance.CreateEquipmentLevelText(inBag.level);
        _position.text = EquipmentCreateManager.Instance.GetEquipmentPositionText(inBag.position);

        UpdateAdditions(inBag);
        UpdateSpecialSkill(inBag.special_skill);

        _item.UpdateItem(playerInfo.occupatin_id, inBag);

        UpdateButtonsState(playerInfo.level, inBag);
    }
    
    private void GetInstance()
    {
        // Captured before anything moves the panel, so Show can put it back here.
        _parent = transform.parent;

        _bagEquipDetailsInBagView = this;
        _title = transform.Find("Header/WindowText").GetComponent<Text>();

        Transform basic = transform.Find("BasicInfo");
        _level = basic.Find("Level").GetComponent<Text>();
        _position = basic.Find("Position").GetComponent<Text>();
        _item = basic.Find("BagEquipmentItem").GetComponent<BagEquipDetailsItemView>();

        _verticalLayout = transform.Find("VerticalLayout");
        _additionArr = _verticalLayout.GetComponentsInChildren<AdditionItemView>();
        _spcialSkillView = _verticalLayout.Find("SpecialSkill").GetComponent<SpecialSkillItemView>();

        Transform buttons = transform.Find("Buttons");
        _equipButton = buttons.Find("EquipBtn").GetComponent<Button>();
        _lockButton = buttons.Find("LockBtn").GetComponent<Button>();
        _lockText = _lockButton.transform.Find("Text").GetComponent<Text>();
        _breakUpButton = buttons.Find("BreakUpBtn").GetComponent<Button>();
    }
    private void AddListener()
    {
        _equipButton.onClick.AddListener(OnEquipButtonClicked);
        _lockButton.onClick.AddListener(OnLockButtonClicked);
        _breakUpButton.onClick.AddListener(OnBreakUpButtonClicked);
    }
    /// <summary>
    /// Builds rows the same way as the equipped panel does: intensify text in slot 0 when
    /// intensive_level is above zero, then the additions, then one forge feature row when increase
    /// is set, with the remaining slots hidden.
    /// </summary>
    private void UpdateAdditions(Equipment equipment)
    {
        for (int index = 0; index < _additionArr.Length; index++)
        {
            AdditionItemView addition = _additionArr[index];
            if (index == 0 && equipment.intensive_level > 0)
            {
                // When the item is intensified, additions[0] appears only through the intensify
                // text and never as a plain row.
                Addition intensiveAdd = equipment.additions[0];
                string text = OperationTextCreateManager.Instance.CreateIntensiveAdditionText(intensiveAdd, equipment.intensive_level);
                addition.UpdateContent(text);
                addition.SetParent(_verticalLayout);
            }
            else if (index < equipment.additions.Count)
            {
                Addition inBag = equipment.additions[index];
                string text = OperationTextCreateManager.Instance.CreateAdditionText(inBag);
                addition.UpdateContent(text);
                addition.SetParent(_verticalLayout);
            }
            else if (equipment.increase != null && index < equipment.additions.Count + 1)
            {
                int key = ForgeManager.Instance.GetEquipmentFeatures(equipment)[0];
                Addition add = ForgeManager.Instance.GetEquipmentFreaturesAddition(equipment, key);
                string text = OperationTextCreateManager.Instance.CreateEquipmentIncreaseText(add);
                addition.UpdateContent(text);
                addition.SetParent(_verticalLayout);
            }
            else
            {
                addition.Hide();
                addition.SetParent(transform);
            }
        }
    }
    private void UpdateSpecialSkill(int specialSkill)
    {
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
    private void UpdateButtonsState(int playerLevel,Equipment equipment)
    {
        // Equip is enabled only when CheckIsCanEquip accepts the player's level against the item's
        // level.
        _equipButton.interactable = EquipmentCreateManager.Instance.CheckIsCanEquip(playerLevel, equipment.level);
        UpdateLockAndBreakUpButtonState(equipment.is_lock);
    }
    /// <summary>
    /// A locked item cannot be broken up, and the lock button's label switches with the lock state.
    /// </summary>
    private void UpdateLockAndBreakUpButtonState(bool isLock)
    {
        if (isLock == true)
        {
            _breakUpButton.interactable = false;
            _lockText.text = "解锁";
        }
        else
        {
            _breakUpButton.interactable = true;
            _lockText.text = "锁定";
        }
    }
    /// <summary>
    /// Works on data freshly loaded from DataManager rather than the data Show received, and
    /// repeats the level check before changing anything.
    /// </summary>
    private void OnEquipButtonClicked()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();

        Equipment equipment = playerData.GetBagEquipment()[_index].GetEquipment();
        if (EquipmentCreateManager.Instance.CheckIsCanEquip(playerData.GetPlayerInfo().level, equipment.level) == true)
        {
            // The worn container for this slot is captured before the replace. Afterwards it is
            // looked up in the bag and shown in the panel, and if the slot was empty the panel
            // closes instead.
            EquipmentContainer suitContainer = playerData.GetSuitEquipment()[equipment.position];
            PlayerInfoManager.Instance.ReplacePlayerEquipment(playerData, _index);

            DataManager.Instance.SaveJsonData(playerData);

            if (suitContainer != null)
            {
                // Its bag position after the replace becomes the index the details panel shows
                // next.
                int removeIndex = playerData.GetBagEquipment().IndexOf(suitContainer);
                BagEquipmentDetailsView.Instance.Show(playerData, removeIndex);
            }
            else
            {
                BagEquipmentDetailsView.Instance.Hide();
            }
        }
    }
    private void OnLockButtonClicked()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();

        BagEquipmentManager.Instance.LockOneEquipment(playerData, _index);

        DataManager.Instance.SaveJsonData(playerData);

        // The lock state is read back after the manager changes it, then pushed to the icon and to
        // the buttons.
        Equipment lockedEqu = playerData.GetBagEquipment()[_index].GetEquipment();
        _item.UpdateItemLockInfo(lockedEqu.is_lock);
        UpdateLockAndBreakUpButtonState(lockedEqu.is_lock);
    }
    private void OnBreakUpButtonClicked()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();

        // Break-up runs while the item is still at _index. Removing it first would shift the list
        // and make _index refer to another item.
        BagEquipmentManager.Instance.BreakUpOneEquipment(playerData, playerData.GetBagEquipment()[_index].GetEquipment());

        BagEquipmentManager.Instance.RemoveOneEquipment(playerData, _index);

        DataManager.Instance.SaveJsonData(playerData);

        // The panel closes because _index no longer refers to the item it showed.
        BagEquipmentDetailsView.Instance.Hide();
    }
}
