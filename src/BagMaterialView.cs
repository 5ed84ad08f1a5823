/*
 * Keeps the material page of the bag: a fixed set of slots under Grid, a map from material id to
 * the slot that shows it, and the capacity title text. InitMaterialItems creates every slot once
 * and fills the first ones from the player's items. After that, BagMaterialManager events only
 * update, fill or empty existing slots, so filled slots stay at the front of Grid. The capacity
 * text is recomputed on each change. SetIsShow writes that text into the shared bag title whenever
 * the page is shown.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 背包界面中材料背包，这里的 OwnStart初始化在背包窗口中调用，见BagView.OwnStart
/// </summary>
public class BagMaterialView : MonoBehaviour
{
    private CanvasGroup _canvasGroup;               //材料背包视图的 CanvasGroup组件
    private Transform   _grid;                      //材料背包视图中材料格子的父级 Transform参数
    /// <summary>
    /// Cached so that SetIsShow can put it in the title without recounting; InitMaterialItems and
    /// UpdateMatCapacity set it.
    /// </summary>
    private string      _capacityText;              //材料视图显示的容量文本

    //静态字段
    private static BagMaterialView _bagMaterialView;
    //存储方式为<材料 Id - 材料格子视图>
    private Dictionary<string, BagMatItemView> _materialDic = new Dictionary<string, BagMatItemView>();  //材料背包视图的格子字典;


    //静态 get 属性 
    public static BagMaterialView Instance
    {
        get { return _bagMaterialView; }
    }

    /// <summary>
    /// BagMatItemView.ResetItem reads this to reattach an emptied slot at the end of the grid.
    /// </summary>
    public Transform Grid   //窗口的Items的父级 Transform组件
    {
        get { return _grid; }
        set { _grid = value; }
    }

    //初始化方法
    public void OwnStart()
    {
        // GetInstance must run first, so that Instance and Grid exist before any manager event
        // arrives.
        GetInstance();
        AddListener();
    }

    public void SetIsShow(bool isOn)
    {
        if (isOn)
        {
            _canvasGroup.alpha = 1.0f;
            _canvasGroup.blocksRaycasts = true;
            // Only the showing page writes the shared bag title, so the cached text is pushed
            // here.
            BagView.Instance.UpdateBagCapacity(_capacityText);
        }
        else
        {
            _canvasGroup.alpha = 0.0f;
            _canvasGroup.blocksRaycasts = false;
        }
    }

    //获取实例
    private void GetInstance()
    {
        // The last OwnStart call sets the singleton.
        _bagMaterialView = this;

        _canvasGroup = GetComponent<CanvasGroup>();
        Grid = transform.Find("Grid");
    }

    private void AddListener()
    {
        // BagMaterialManager.Instance must already exist here, or these subscriptions throw.
        BagMaterialManager.Instance.OnGetMaterialWhenHas    += OnGetMaterialWhenHas;
        BagMaterialManager.Instance.OnGetMaterialWhenNone   += OnGetMaterialWhenNone;
        BagMaterialManager.Instance.OnDecreaseMaterial      += OnDecreaseMaterialNumber;
        BagMaterialManager.Instance.OnRemoveMaterial        += OnRemoveMaterial;
    }

    public void InitMaterialItems(PlayerData playerData)
    {
        List<MaterialInfo> materialList = ConfigDataManager.Instance.GetPlayerMaterialList(playerData.GetItems());

        // All capacity slots are created up front, so a later gain reuses a free slot instead of
        // instantiating one. For example, with a capacity of 30 and 4 materials, this makes 4
        // filled slots followed by 26 blank ones.
        for (int i = 0; i < Constant.BAG_MATERIAL_CAPACITY; i++)
        {
            //当索引小于背包中材料的总数时
            if (i < materialList.Count)
            {
                //获取到materialList中的材料对象
                MaterialInfo matInfo = materialList[i];

                //创建出一个 Item
                GameObject itemObj = GameManager.Instance.CreateOneItemToParent("UI/BagMaterialItem", _grid);

                //获取到 Item 的Script脚本 
                BagMatItemView itemBV = itemObj.GetComponent<BagMatItemView>();
                // OwnStart must come before UpdateItem, because UpdateItem uses the components
                // that OwnStart caches.
                itemBV.OwnStart();
                itemBV.UpdateItem(matInfo);

                //缓存到材料字典中
                _materialDic.Add(matInfo.id, itemBV);
            }
            else
            {
                //创建出一个 Item
                GameObject itemObj = GameManager.Instance.CreateOneItemToParent("UI/BagMaterialItem", _grid);

                //获取到 Item 的Script脚本
                BagMatItemView itemBV = itemObj.GetComponent<BagMatItemView>();
                // Blank slots never go through UpdateItem, so their id stays empty and clicks on
                // them do nothing.
                itemBV.OwnStart();
            }
        }

        _capacityText = GetMaterialCapacityText(materialList.Count, Constant.BAG_MATERIAL_CAPACITY);
    }

    private string GetMaterialCapacityText(int present, int limit)
    {
        // Example: present 4 and limit 30 give 材料(4/30).
        string capacityText = "材料(" + present + "/" + limit + ")";
        return capacityText;
    }

    #region 监听 BagMaterialManager响应事件 ①获取材料时已有
    private void OnGetMaterialWhenHas(PlayerData playerData, MaterialInfo matInfo)
    {
        // The indexer throws if no slot holds this id, so this event must only come for materials
        // the page already shows.
        BagMatItemView matItemView = _materialDic[matInfo.id];
        matItemView.UpdateItemNumberText(matInfo);
    }
    #endregion

    #region 监听 BagMaterialManager响应事件 ②获取材料时没有目标材料
    /// <summary>
    /// This assumes the player's item list already includes the new material and that filled slots
    /// lead Grid. Example: after a fifth material is gained, Count is 5, and child 4, the first
    /// blank slot, receives it.
    /// </summary>
    private void OnGetMaterialWhenNone(PlayerData playerData, MaterialInfo matInfo)
    {
        //按玩家材料数目取出对应位置的格子，用来显示新获得的材料
        Transform trans = _grid.GetChild(playerData.GetItems().Count - 1);
        BagMatItemView itemBV = trans.GetComponent<BagMatItemView>();
        itemBV.UpdateItem(matInfo);

        // Add throws on a duplicate id, so this event must only come for a material that is not
        // yet shown.
        _materialDic.Add(matInfo.id, itemBV);
        UpdateMatCapacity(playerData);
    }
    #endregion

    #region 监听 BagMaterialManager响应事件 ③减少材料的持有数目
    private void OnDecreaseMaterialNumber(MaterialInfo matInfo)
    {
        BagMatItemView matItemView = _materialDic[matInfo.id];
        matItemView.UpdateItemNumberText(matInfo);
    }
    #endregion

    #region 监听 BagMaterialManager响应事件 ④移出目标材料
    private void OnRemoveMaterial(PlayerData playerData, MaterialInfo matInfo)
    {
        // ResetItem moves the slot behind all filled slots. This keeps the Count-1 lookup in
        // OnGetMaterialWhenNone correct after a removal.
        _materialDic[matInfo.id].ResetItem();
        _materialDic.Remove(matInfo.id);

        UpdateMatCapacity(playerData);
    }
    #endregion
    
    /// <summary>
    /// While the page is hidden, blocksRaycasts is false and only the title is skipped;
    /// _capacityText is still refreshed, for when the page is shown.
    /// </summary>
    private void UpdateMatCapacity(PlayerData playerData)
    {
        //当且仅当 材料背包视图 可视显示的时候 才更新 材料背包容量
        _capacityText = GetMaterialCapacityText(playerData.GetItems().Count, Constant.BAG_MATERIAL_CAPACITY);
        // blocksRaycasts serves as the visibility flag, because SetIsShow sets it together with
        // alpha.
        if (_canvasGroup.blocksRaycasts)
        {
            BagView.Instance.UpdateBagCapacity(_capacityText);
        }
    }
}
