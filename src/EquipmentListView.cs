/*
 * Maps slot indices to item views and keeps them in step with equipment-change and intensify
 * events. OwnStart must run before InitViewData, which redraws every slot from saved data and
 * opens the details view on slot 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class EquipmentListView : MonoBehaviour
{
    private static EquipmentListView _equipmentListView;

    /// <summary>
    /// Keyed by each item's _position, so Add throws if two items share a slot.
    /// </summary>
    private Dictionary<int, CharaEquipItemView> _equipDic = new Dictionary<int, CharaEquipItemView>();


    public static EquipmentListView Instance
    {
        get
        {
            return _equipmentListView;
        }
    }

    public void OwnStart()
    {
        GetInstance();
        AddListener();
        ChildrenStart();
        // The details view is started after the item views are registered.
        transform.Find("EquipmentDetailsView").GetComponent<CharactorEquipmentDetaisView>().OwnStart();
    }

    public void InitViewData(PlayerData playerData)
    {
        var equipInfo = playerData.GetSuitEquipment();
        foreach (var item in _equipDic)
        {
            // A null container leaves that item showing whatever it showed before.
            var container = equipInfo[item.Key];
            if (container != null)
            {
                item.Value.UpdateItem(playerData.GetPlayerInfo().occupatin_id, container.GetEquipment());
            }
        }
        // If slot 0 has no equipment, the failure is caught and the details panel is hidden.
        try
        {
            var equipment = playerData.GetSuitEquipment()[0].GetEquipment();
            CharactorEquipmentDetaisView.Instance.Show(equipment, playerData.GetPlayerInfo().occupatin_id, _equipDic[0]);
        }
        catch
        {
            CharactorEquipmentDetaisView.Instance.Hide();
        }

    }

    private void GetInstance()
    {
        _equipmentListView = this;
    }

    private void AddListener()
    {
        PlayerInfoManager.Instance.OnPlayerEquipmentChanged += OnPlayerEquipmentChanged;
        ForgeManager.Instance.OnEquipmentIntensived += OnPlayerEquipmentIntensived;

    }

    private void ChildrenStart()
    {
        var equipmentList = transform.Find("EquipmentList");
        foreach (var item in equipmentList.GetComponentsInChildren<CharaEquipItemView>())
        {
            item.OwnStart();
            _equipDic.Add(item._position, item);
        }
    }



    private void OnPlayerEquipmentChanged(int occupationId,Equipment equipment)
    {
        // The indexer throws for a position that has no item view.
        var item = _equipDic[equipment.position];
        item.UpdateItem(occupationId,equipment);
    }



    private void OnPlayerEquipmentIntensived(Equipment equipment)
    {
        var item = _equipDic[equipment.position];
        item.UpdateIntensiveLevel(equipment.intensive_level);
    }
}
