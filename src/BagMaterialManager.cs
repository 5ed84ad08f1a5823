/*
 * Tracks a player's materials and currencies as counts keyed by id in PlayerData.GetItems().
 * GetOneMaterial adds to an existing count, or creates a new entry while the number of distinct
 * ids is below BAG_MATERIAL_CAPACITY. DecreaseMaterialNumber subtracts and drops the entry once it
 * reaches zero. CheckIsRequireMaterialEnough is the read-only test a caller can run before
 * spending. Changes raise events, and several paths overwrite the caller's MaterialInfo.number
 * before raising them, so the object passed in does not keep its original amount. Two lookups turn
 * a quality level into a Unity Color or into an opening rich-text color tag.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// 包裹和材料管理
/// </summary>
public class BagMaterialManager {
    private static BagMaterialManager _bagMaterialManager;

    /// <summary>
    /// 减少某种材料
    /// </summary>
    /// <param name="playerData"></param>
    /// <param name="matInfo"></param>
    public void DecreaseMaterialNumber(PlayerData playerData, MaterialInfo matInfo) {
        // The id must already be in the items; nothing here checks for it before reading the
        // count.
        int remain = playerData.GetItems()[matInfo.id] - matInfo.number;
        playerData.GetItems()[matInfo.id] = remain;
        // A count that reaches zero or goes negative removes the entry entirely, so later lookups
        // see the material as absent rather than zero.
        if (remain <= 0) {
            playerData.GetItems().Remove(matInfo.id);
            if (OnRemoveMaterial != null) {
                OnRemoveMaterial(playerData, matInfo);
            }
        } else {
            if (OnDecreaseMaterial != null) {
                // The caller's MaterialInfo is overwritten with the remaining count only when this
                // event has listeners; in the removal branch it keeps the amount that was
                // subtracted.
                matInfo.number = remain;
                OnDecreaseMaterial(matInfo);
            }
        }
    }

    /// <summary>
    /// 检查一种材货币种是否足够
    /// </summary>
    /// <param name="playerData"></param>
    /// <param name="matInfo"></param>
    /// <returns></returns>
    public bool CheckIsRequireMaterialEnough(PlayerData playerData, MaterialInfo matInfo) {
        // A missing id counts as not enough, even when the required number is zero or less.
        if (playerData.GetItems().ContainsKey(matInfo.id) && playerData.GetItems()[matInfo.id] >= matInfo.number) {
            return true;
        }
        return false;
    }




    #region 包裹材料/货币的更变事件

    /// <summary>
    /// 拿到一种已有的材料/货币时发出的事件
    /// </summary>
    /// <param name="matInfo"></param>
    public delegate void GetMaterialWhenHasDele(PlayerData playerData, MaterialInfo matInfo);
    public event GetMaterialWhenHasDele OnGetMaterialWhenHas;

    /// <summary>
    /// 拿到一种背包里没有的材料/货币时发出的事件
    /// </summary>
    /// <param name="matInfo"></param>
    public delegate void GetMaterialWhenNoneDele(PlayerData playerData, MaterialInfo matInfo);
    public event GetMaterialWhenNoneDele OnGetMaterialWhenNone;

    /// <summary>
    /// 消耗材料/货币时发出的事件
    /// </summary>
    /// <param name="matInfo"></param>
    public delegate void DecreaseMaterialDele(MaterialInfo matInfo);
    public event DecreaseMaterialDele OnDecreaseMaterial;

    /// <summary>
    /// 当某种材料数量小于1时发出的事件
    /// </summary>
    /// <param name="matInfo"></param>
    public delegate void RemoveMaterialDele(PlayerData playerData, MaterialInfo matInfo);
    public event RemoveMaterialDele OnRemoveMaterial;

    #endregion

    public static BagMaterialManager Instance {
        get {
            if (_bagMaterialManager == null) {
                _bagMaterialManager = new BagMaterialManager();
            }
            return _bagMaterialManager;
        }
    }

    /// <summary>
    /// 通过材料ID拿到一个材料(会根据背包里原有的材料执行操作)
    /// </summary>
    /// <param name="matId"></param>
    public void GetOneMaterial(PlayerData playerData, MaterialInfo matInfo) {
        // An id already held is never blocked by the capacity limit; only a new id needs a free
        // slot. When no slot is left the material is dropped without any event.
        if (playerData.GetItems().ContainsKey(matInfo.id)) {
            GetMaterialWhenHas(playerData, matInfo);
        } else {
            if (playerData.GetItems().Count < Constant.BAG_MATERIAL_CAPACITY) {
                GetMaterialWhenNone(playerData, matInfo);
            }
        }
    }

    /// <summary>
    /// 根据品质拿到材料/货币的颜色
    /// </summary>
    /// <param name="quality"></param>
    /// <returns></returns>
    public Color GetMaterialColor(int quality) {
        // Quality 1 and any value outside 2 to 6 fall through to white.
        switch (quality) {
            case 2:
                return Color.green;
            case 3:
                return new Color(0f, 0.4f, 1f);
            case 4:
                return new Color(0.824f, 0f, 0.824f);
            case 5:
                return new Color(1f, 0.4f, 0f);
            case 6:
                return new Color(1f, 0.32f, 1f);
            default:
                return Color.white;
        }
    }

    /// <summary>
    /// 根据材料品质拿到颜色文本
    /// </summary>
    /// <param name="quality"></param>
    /// <returns></returns>
    public string GetMaterialTextColor(int quality) {
        // Returns only an opening tag; callers must append the closing </color>, as
        // BattleInfoManager does after each name.
        switch (quality) {
            case 2:
                return "<color=#999900>";
            case 3:
                return "<color=#9F79EE>";
            case 4:
                return "<color=#d200d2>";
            case 5:
                return "<color=#FF6400>";
            case 6:
                return "<color=#FF50FF>";
            default:
                return "<color=white>";
        }
    }



    /// <summary>
    /// 当拿到某种已有的材料时调用
    /// </summary>
    /// <param name="psesonData"></param>
    /// <param name="matInfo"></param>
    private void GetMaterialWhenHas(PlayerData playerData, MaterialInfo matInfo) {
        // Example: holding 10 and receiving 3 stores 13, and matInfo.number then becomes 13.
        // Listeners and the caller therefore see the new total, not the amount received.
        playerData.GetItems()[matInfo.id] += matInfo.number;
        matInfo.number = playerData.GetItems()[matInfo.id];
        if (OnGetMaterialWhenHas != null) {
            OnGetMaterialWhenHas(playerData, matInfo);
        }
    }

    /// <summary>
    /// 当拿到背包里没有的材料时调用
    /// </summary>
    /// <param name="psesonData"></param>
    /// <param name="matInfo"></param>
    private void GetMaterialWhenNone(PlayerData playerData, MaterialInfo matInfo) {
        // Only reached when the id is absent, so Add never meets an existing key; the received
        // amount is also the new total that listeners see.
        playerData.GetItems().Add(matInfo.id, matInfo.number);
        if (OnGetMaterialWhenNone != null) {
            OnGetMaterialWhenNone(playerData, matInfo);
        }
    }

    /// <summary>
    /// 材料是否需添加进配置文件
    /// </summary>
    /// <param name="matDic"></param>
    /// <param name="matArr"></param>
    /// <returns></returns>
    private bool CheckIsNeedConfigData(Dictionary<string, int> matDic, MaterialInfo[] matArr) {
        // Returns true at the first id missing from matDic; an empty array returns false.
        for (int i = 0; i < matArr.Length; i++) {
            if (!matDic.ContainsKey(matArr[i].id)) {
                return true;
            }
        }
        return false;
    }
}
