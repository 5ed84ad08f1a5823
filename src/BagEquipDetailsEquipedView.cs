/*
 * Shows the equipment worn in the slot being compared, next to the bag item in the details panel.
 * OwnStart caches the child widgets, the original parent and the static Instance, then initializes
 * the icon, the addition rows and the special-skill row. Show either fills all of these and makes
 * the panel visible and clickable, or, for an empty slot, hides it and moves it under the details
 * view. Rows are reparented into the vertical layout when used and onto this view's transform when
 * not.
 */
using UnityEngine;
using UnityEngine.UI;

public class BagEquipDetailsEquipedView : MonoBehaviour
{
    private Text _title;
    private Text _level;
    private Text _position;

    private AdditionItemView[] _additionArr;
    private SpecialSkillItemView _spcialSkillView;

    private BagEquipDetailsItemView _item;

    private CanvasGroup _canvasGroup;
    private Transform _verticalLayout;

    /// <summary>
    /// This is the parent at OwnStart time, and Show returns the panel here whenever there is
    /// equipment to display.
    /// </summary>
    private Transform _parent;

    private static BagEquipDetailsEquipedView _bagEquipDetailsEquipedView;
    public static BagEquipDetailsEquipedView Instance
    {
        get
        {
            return _bagEquipDetailsEquipedView;
        }
    }

    public void OwnStart()
    {
        // Fills every field the following initializations use, so it has to come first.
        GetInstance();
        _item.OwnStart();
        for (int index = 0; index < _additionArr.Length; index++)
        {
            _additionArr[index].OwnStart();
        }
        _spcialSkillView.OwnStart();
    }

    public void Show(int occupationId, Equipment equiped)
    {
        if (equiped != null)
        {
            _title.text = OperationTextCreateManager.Instance.CreateEquipmentNameText(equiped, occupationId, "(已装备)");
            _level.text = OperationTextCreateManager.Instance.CreateEquipmentLevelText(equiped.level);
            _position.text = EquipmentCreateManager.Instance.GetEquipmentPositionText(equiped.position);

            UpdateAdditions(equiped);
            UpdateSpecialSkill(equiped.special_skill);

            _item.UpdateItem(occupationId, equiped);

            _canvasGroup.alpha = 1;
            _canvasGroup.blocksRaycasts = true;

            // Brings the panel back after an empty-slot call has moved it under the details view.
            transform.SetParent(_parent);

        }
        else
        {
            _canvasGroup.alpha = 0;
            _canvasGroup.blocksRaycasts = false;

            // With no equipment the panel is invisible and ignores clicks, and it is taken out of
            // its original parent.
            transform.SetParent(BagEquipmentDetailsView.Instance.transform);
        }
    }
    private void GetInstance()
    {
        _bagEquipDetailsEquipedView = this;
        _parent = transform.parent;
        
        _canvasGroup = transform.GetComponent<CanvasGroup>();
        _title = transform.Find("Header/WindowText").GetComponent<Text>();

        Transform basic = transform.Find("BasicInfo");
        _level = basic.Find("Level").GetComponent<Text>();
        _position = basic.Find("Position").GetComponent<Text>();
        _item = basic.Find("BagEquipmentItem").GetComponent<BagEquipDetailsItemView>();

        _verticalLayout = transform.Find("VerticalLayout");
        // Each AdditionItemView under the layout is one row slot, so their count caps how many
        // addition lines can appear.
        _additionArr = _verticalLayout.GetComponentsInChildren<AdditionItemView>();
        _spcialSkillView = _verticalLayout.Find("SpecialSkill").GetComponent<SpecialSkillItemView>();
    }
    /// <summary>
    /// Fills the slots in order. Slot 0 shows intensify text built from additions[0] when
    /// intensive_level is above zero, the next slots show the remaining additions, one extra slot
    /// shows a forge feature when increase is set, and the rest are hidden. Example with four
    /// additions, intensive level 2, increase set and six slots: slot 0 is intensify text, slots 1
    /// to 3 are plain additions, slot 4 is the feature and slot 5 is hidden.
    /// </summary>
    private void UpdateAdditions(Equipment equipment)
    {
        for (int index = 0; index < _additionArr.Length; index++)
        {
            AdditionItemView addition = _additionArr[index];
            if (index == 0 && equipment.intensive_level > 0)
            {
                Addition intensiveAdd = equipment.additions[0];
                string text = OperationTextCreateManager.Instance.CreateIntensiveAdditionText(intensiveAdd,equipment.intensive_level);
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
                // Only the first key returned by GetEquipmentFeatures is displayed.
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
        // A special_skill of 0 means there is no skill row. Any other value is passed to the row
        // to render.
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
}
