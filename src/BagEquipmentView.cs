/*
 * Equipment tab of the bag: a grid with one slot per unit of bag capacity, where the leading slots
 * show bag items. _equipItemList holds only the filled slots in bag order, so a list index equals
 * a bag index, and empty slots exist only as grid children. OwnStart registers Instance and
 * subscribes to BagEquipmentManager events, InitEquipmentItems builds the grid, and the add,
 * remove, lock and expand events keep it in step afterwards.
 */
using Assets.Scripts.Constants.UIScriptInterface;
using System.Collections.Generic;
using UnityEngine;

public class BagEquipmentView : MonoBehaviour
{
    private CanvasGroup _canvasGroup;
    private Transform _grid;
    private string _capacityText;

    private static BagEquipmentView _bagEquipmentView;
    public static BagEquipmentView Instance
    {
        get
        {
            return _bagEquipmentView;
        }
    }
    public Transform Grid { get => _grid; set => _grid = value; }

    /// <summary>
    /// Holds the filled slots only, indexed like the bag list.
    /// </summary>
    private List<BagEquipItemView> _equipItemList=new List<BagEquipItemView>(); 
    
    public void OwnStart()
    {
        GetInstance();
        AddListener();
    }
    /// <summary>
    /// blocksRaycasts doubles as the shown flag that UpdateEquipmentCapacity reads.
    /// </summary>
    public void SetIsShow(bool isOn)
    {
        if (isOn == true)
        {
            _canvasGroup.alpha = 1;
            _canvasGroup.blocksRaycasts = true;

            BagView.Instance.UpdateBagCapacity(_capacityText);
        }
        else
        {
            _canvasGroup.alpha = 0;
            _canvasGroup.blocksRaycasts = false;
        }
    }
    private void GetInstance()
    {
        _bagEquipmentView = this;
        _canvasGroup = transform.GetComponent<CanvasGroup>();
        Grid = transform.Find("Grid");
    }
    private void AddListener()
    {
        BagEquipmentManager.Instance.OnGetNewEquipment += OnGetNewEquipment;
        BagEquipmentManager.Instance.OnRemoveOneEquipment += OnRemoveOneEquipment;
        BagEquipmentManager.Instance.OnEquipmentLocked += OnLockOneEquipment;
        BagEquipmentManager.Instance.OnBagExpanted += OnBagExpanted;
    }
    public void InitEquipmentItems(PlayerData playerData)
    {
        // A null bag list is treated as empty, so only empty slots are created.
        List<EquipmentContainer> equipmentContainers = playerData.GetBagEquipment() == null ? new List<EquipmentContainer>() : playerData.GetBagEquipment();

        // Creates one slot per unit of bag_capacity. For example, a capacity of 20 with 3 items
        // gives 3 filled slots and 17 empty ones, and only the 3 filled slots enter
        // _equipItemList.
        for (int index = 0; index < playerData.GetPlayerInfo().bag_capacity; index++)
        {
            if (index < equipmentContainers.Count)
            {
                Equipment equipment = equipmentContainers[index].GetEquipment();
                GameObject itemObj = GameManager.Instance.CreateOneItemToParent("UI/BagEquipmentItem", Grid);
                BagEquipItemView bagEquipItem = itemObj.GetComponent<BagEquipItemView>();
                bagEquipItem.OwnStart();
                bagEquipItem.UpdateItem(playerData.GetPlayerInfo().occupatin_id,equipment);
                _equipItemList.Add(bagEquipItem);
            }
            else
            {
                GameObject itemObj = GameManager.Instance.CreateOneItemToParent("UI/BagEquipmentItem", Grid);
                BagEquipItemView bagEquipItem = itemObj.GetComponent<BagEquipItemView>();
                bagEquipItem.OwnStart();
            }
        }
        _capacityText = GetEquipmentCapacityText(equipmentContainers.Count, playerData.GetPlayerInfo().bag_capacity);
        BagView.Instance.UpdateBagCapacity(_capacityText);
    }
    /// <summary>
    /// Redraws only items whose position is 0, and relies on list and bag indices matching.
    /// </summary>
    public void UpdateEquipmentIcon(PlayerData playerData)
    {
        List<EquipmentContainer> equipmentContainers = playerData.GetBagEquipment();
        for (int index = 0; index < equipmentContainers.Count; index++)
        {
            Equipment equipment = equipmentContainers[index].GetEquipment();
            if (equipment.position == 0)
            {
                _equipItemList[index].UpdateItem(playerData.GetPlayerInfo().occupatin_id, equipment);
            }
        }
    }
    public int GetEquipItemIndex(BagEquipItemView biv)
    {
        return _equipItemList.IndexOf(biv);
    }

    private string GetEquipmentCapacityText(int present,int limit)
    {
        // For 3 items and a limit of 20, the label ends in (3/20).
        string text = "装备(" + present + "/" + limit + ")";
        return text;
    }
    /// <summary>
    /// Expects the new item to be already appended to the bag, so Count - 1 names the first empty
    /// grid child. Appending it to the list keeps list and bag indices aligned.
    /// </summary>
    private void OnGetNewEquipment(PlayerData playerData, Equipment equipment)
    {
        //更新显示信息
        Transform item = Grid.GetChild(playerData.GetBagEquipment().Count-1);
        BagEquipItemView bagEquipItem = item.GetComponent<BagEquipItemView>();
        bagEquipItem.UpdateItem(playerData.GetPlayerInfo().occupatin_id,equipment);

        //存储在容器
        _equipItemList.Add(bagEquipItem);

        UpdateEquipmentCapacity(playerData);
    }
    private void OnRemoveOneEquipment(PlayerData playerData, int index)
    {
        BagEquipItemView bagEquipItem = _equipItemList[index];
        // Removing from the list shifts later items down by one, and ResetItem moves the freed
        // slot to the end of the grid so the grid order matches.
        _equipItemList.Remove(bagEquipItem);

        bagEquipItem.ResetItem();
        UpdateEquipmentCapacity(playerData);
    }
    private void OnLockOneEquipment(int index,bool isLock)
    {
        BagEquipItemView bagEquipItem = _equipItemList[index];
        bagEquipItem.UpdateItemLockInfo(isLock);
    }
    private void OnBagExpanted(PlayerData playerData)
    {
        // Each expansion appends five empty slots, and the label is then rebuilt from bag_capacity
        // in playerData.
        for (int i = 0; i < 5; i++)
        {
            GameObject itemObj = GameManager.Instance.CreateOneItemToParent("UI/BagEquipmentItem", Grid);
            BagEquipItemView bagEquipItem = itemObj.GetComponent<BagEquipItemView>();
            bagEquipItem.OwnStart();
        }
        UpdateEquipmentCapacity(playerData);
    }
    private void UpdateEquipmentCapacity(PlayerData playerData)
    {
        // The capacity label is shared, so it is only rewritten while this tab is the one
        // receiving input; the text is kept for when the tab is shown.
        _capacityText = GetEquipmentCapacityText(playerData.GetBagEquipment().Count, playerData.GetPlayerInfo().bag_capacity);
        if (_canvasGroup.blocksRaycasts == true)
        {
            BagView.Instance.UpdateBagCapacity(_capacityText);
        }
    }

}
