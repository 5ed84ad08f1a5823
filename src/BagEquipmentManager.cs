/*
 * Manages a player's equipment bag. It adds and removes equipment containers in the list kept on
 * PlayerData, toggles the lock flag of one piece, and turns equipment into magic-stone material
 * through BagMaterialManager. It also raises bag capacity in steps of five, with a diamond price
 * that grows with each step. Each change raises its event only after the data has been updated, so
 * listeners read the new state. An add that fails the capacity check raises no event. The single
 * instance is created on the first access of Instance.
 */
using Assets.Scripts.Constants;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BagEquipmentManager {
    private static BagEquipmentManager _bagEquipmentManager;

    #region 包裹装备更变事件

    /// <summary>
    /// Raised only after the container has been added to the list; listeners get the inner
    /// Equipment, not the container.
    /// </summary>
    public delegate void GetOneEquipmentDele(PlayerData playerData, Equipment equipment);
    public event GetOneEquipmentDele OnGetNewEquipment;

    public delegate void RemoveOneEquipmentDele(PlayerData playerData, int index);
    public event RemoveOneEquipmentDele OnRemoveOneEquipment;

    public delegate void LockOneEquipmentDele(int index, bool isLock);
    public event LockOneEquipmentDele OnEquipmentLocked;

    public delegate void ExpansionBagDele(PlayerData playerData);
    public event ExpansionBagDele OnBagExpanted;
    #endregion

    public static BagEquipmentManager Instance {
        get {
            if (_bagEquipmentManager == null) {
                _bagEquipmentManager = new BagEquipmentManager();
            }
            return _bagEquipmentManager;
        }
    }

    /// <summary>
    /// 拿到一件新装备
    /// </summary>
    /// <param name="equipment"></param>
    public void GetOneNewEquipment(PlayerData playerData,EquipmentContainer equipment) {
        // A missing list is created here so the count check below can run; RemoveOneEquipment and
        // LockOneEquipment index the list directly and expect it to exist already.
        if (playerData.GetBagEquipment() == null) {
            playerData.SetBagEquipment(new List<EquipmentContainer>());
        }
        List<EquipmentContainer> bagList = playerData.GetBagEquipment();
        // When the bag is full the equipment is dropped with no event, so the only sign of failure
        // is an unchanged list count.
        if (bagList.Count < playerData.GetPlayerInfo().bag_capacity) {
            bagList.Add(equipment);
            if (OnGetNewEquipment != null) {
                OnGetNewEquipment(playerData, equipment.GetEquipment());
            }
        }
    }

    /// <summary>
    /// 卸下一件装备
    /// </summary>
    /// <param name="index"></param>
    public void RemoveOneEquipment(PlayerData playerData, int index) {
        // The index must be within the current list; the element is looked up by position, removed
        // by value, and listeners receive the original index.
        EquipmentContainer equipment = playerData.GetBagEquipment()[index];
        playerData.GetBagEquipment().Remove(equipment);
        if (OnRemoveOneEquipment != null) {
            OnRemoveOneEquipment(playerData, index);
        }
    }

    /// <summary>
    /// 锁定某件装备
    /// </summary>
    /// <param name="index"></param>
    public void LockOneEquipment(PlayerData playerData, int index) {
        Equipment equipment = playerData.GetBagEquipment()[index].GetEquipment();
        // This toggles rather than sets, so two calls restore the original state; listeners
        // receive the new value.
        equipment.is_lock = !equipment.is_lock;
        if (OnEquipmentLocked != null) {
            OnEquipmentLocked(index, equipment.is_lock);
        }
    }

    /// <summary>
    /// 分解一件装备
    /// </summary>
    /// <param name="equipment"></param>
    public void BreakUpOneEquipment(PlayerData playerData, Equipment equipment) {
        MaterialInfo matInfo = new MaterialInfo();
        matInfo.id = Constant.MATERIAL_ID_MAGIC_STONE;
        // Only grants the material; the equipment is not removed from the bag list here.
        matInfo.number = EquipmentCreateManager.Instance.GetMaterialNumberWhenBreakUp(equipment);
        BagMaterialManager.Instance.GetOneMaterial(playerData, matInfo);
    }

    /// <summary>
    /// 分解某品质的装备一定数量的碎片
    /// </summary>
    /// <param name="playerData"></param>
    /// <param name="quality"></param>
    /// <param name="number"></param>
    public void BreakUpEquipmentsWithQualityAndNumber(PlayerData playerData, int quality, int number) {
        MaterialInfo matInfo = new MaterialInfo();
        matInfo.id = Constant.MATERIAL_ID_MAGIC_STONE;
        // The stone count is quality times number; for example, quality 3 and number 4 give 12
        // stones.
        matInfo.number = quality * number;
        BagMaterialManager.Instance.GetOneMaterial(playerData, matInfo);
    }

    /// <summary>
    /// 扩展一次包裹容量
    /// </summary>
    public void ExpansionBagCapacity(PlayerData playerData) {
        // The step of five matches the divisor in GetBagExpansionCostDiamond, so each expansion
        // raises the next price by 20.
        playerData.GetPlayerInfo().bag_capacity += 5;
        if (OnBagExpanted != null) {
            OnBagExpanted(playerData);
        }
    }

    /// <summary>
    /// 包裹扩展所需要的钻石数量
    /// </summary>
    /// <param name="capacity"></param>
    /// <returns></returns>
    public int GetBagExpansionCostDiamond(int capacity) {
        // Example: at the basic capacity times is 1 and the cost is 20; at basic + 5 it is 2 and
        // the cost is 40. Integer division rounds any capacity between steps down to the lower
        // step.
        int times = (capacity - Constant.BAG_EQUIP_BASIC_CAPACITY) / 5 + 1;
        return times * 20;
    }
}
