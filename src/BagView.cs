/*
 * Owns the bag window. It finds the title text and the equipment and material pages, and starts
 * both pages so that their singletons exist. InitViewData fills the pages after OwnStart. The
 * expansion button checks the saved equipment capacity against a limit and asks for confirmation.
 * The confirm callback reloads the data, recomputes the cost, and only spends diamonds, grows the
 * bag and saves when the player has enough.
 */
using UnityEngine;
using UnityEngine.UI;

public class BagView : MonoBehaviour
{
    //静态字段
    private static BagView _bagView;

    private CanvasGroup _canvasGroup;

    /// <summary>
    /// This is a shared title: each page writes its own capacity text into it through
    /// UpdateBagCapacity.
    /// </summary>
    private Text        _bagTitleText;
    private Transform   _equipmentView;                 //装备页背包视图
    private Transform   _materialView;                  //材料页背包视图



    //静态 get 属性
    public static BagView Instance
    {
        get { return _bagView; }
    }

    //初始化方法
    public void OwnStart()
    {
        //获取实例
        GetInstance();
        //初始化装备背包，材料背包
        _equipmentView.GetComponent<BagEquipmentView>().OwnStart();
        // InitViewData reaches the pages through their Instance properties, and these OwnStart
        // calls are what set them, so they must run first.
        _materialView.GetComponent<BagMaterialView>().OwnStart();
    }

    /// <summary>
    /// 初始化玩家背包视图
    /// </summary>
    /// <param name="playerData">玩家信息存储对象</param>
    public void InitViewData(PlayerData playerData)
    {
        //1.初始化装备背包的格子
        BagEquipmentView.Instance.InitEquipmentItems(playerData);
        //2.初始化材料背包的格子
        BagMaterialView.Instance.InitMaterialItems(playerData);
    }

    public void SetIsShow(bool isOn)
    {
        if (isOn)
        {
            // Alpha and blocksRaycasts change together, so a hidden window neither shows nor takes
            // clicks.
            _canvasGroup.alpha = 1.0f;
            _canvasGroup.blocksRaycasts = true;
        }
        else
        {
            _canvasGroup.alpha = 0.0f;
            _canvasGroup.blocksRaycasts = false;
        }
    }

    public void UpdateBagCapacity(string capacityText)
    {
        _bagTitleText.text = capacityText;
    }

    //获取实例
    private void GetInstance()
    {
        _bagView = this;

        //初始化 CanvasGroup字段
        _canvasGroup = GetComponent<CanvasGroup>();

        //初始化 Gameobject component组件
        Transform background = transform.Find("Background");
        // The paths must match the prefab: Background/Header/WindowText, plus Background/Items
        // holding both scroll rects.
        _bagTitleText = background.Find("Header/WindowText").GetComponent<Text>();

        Transform items = background.Find("Items");
        _equipmentView = items.Find("EquipmentScrollRect");
        _materialView = items.Find("MaterialScrollRect");
    }

    public void OnBreakUpButtonClicked()
    {
        BreakUpView.Instance.Show();
    }

    public void OnExpansionButtonClicked()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();
        // The check uses the saved capacity, so it reflects earlier expansions that were saved.
        int bagCapacity = playerData.GetPlayerInfo().bag_capacity;
        if (bagCapacity < Constant.BAG_EQUIP_LIMIT_CAPACITY)
        {
            // The cost is computed from the current capacity, so it can differ between expansions.
            int diamondCost = BagEquipmentManager.Instance.GetBagExpansionCostDiamond(bagCapacity);
            string content = "花费<color=#9F79EE>" + diamondCost + "钻石</color>可以增加" +
                "5格<color=#999900>装备容量</color>";
            // ExpansionBagCapacity runs only if the player confirms the window.
            GameManager.Instance.ShowOptionWindow("背包扩充", content, MainSceneUIRoot.Instance.transform, ExpansionBagCapacity);
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "背包容量已达上限", MainSceneUIRoot.Instance.transform, null);
        }
    }

    private void ExpansionBagCapacity()
    {
        // Data is reloaded here instead of reusing the button handler's copy, so the cost and the
        // diamond check use the state at the moment of confirming.
        PlayerData playerData = DataManager.Instance.LoadJonData();

        PlayerInfo playerInfo = playerData.GetPlayerInfo();
        int diamondCost = BagEquipmentManager.Instance.GetBagExpansionCostDiamond(playerInfo.bag_capacity);

        // If diamonds are short, nothing is changed or saved.
        if (playerInfo.diamond >= diamondCost)
        {
            PlayerInfoManager.Instance.ChangePlayerDiamond(playerData, -diamondCost);
            BagEquipmentManager.Instance.ExpansionBagCapacity(playerData);
            // Saving comes after both changes, so the diamond cost and the larger bag are written
            // together.
            DataManager.Instance.SaveJsonData(playerData);

            GameManager.Instance.ShowOptionWindow("提示", "扩充成功", MainSceneUIRoot.Instance.transform, null);
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "钻石不足", MainSceneUIRoot.Instance.transform, null);
        }
    }
}
