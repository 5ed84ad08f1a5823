/*
 * Breaks up bag equipment by quality. Each button under Window/Content carries a quality in
 * BindProperty, which OwnStart captures per button. A click removes every unlocked bag item at or
 * below that quality. Their total yield is granted as material 101, the data is saved, and the
 * window is hidden.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BreakUpView : MonoBehaviour
{
    private CanvasGroup _canvasGroup;

    //静态字段
    private static BreakUpView _breakUpView;

    //静态 get方法
    public static BreakUpView Instance
    {
        get { return _breakUpView; }
    }

    public void OwnStart()
    {
        //获取实例
        GetInstance();
        AddListener();
    }

    public void Show()
    {
        _canvasGroup.alpha = 1.0f;
        _canvasGroup.blocksRaycasts = true;
    }

    public void Hide()
    {
        _canvasGroup.alpha = 0.0f;
        _canvasGroup.blocksRaycasts = false;
    }

    private void GetInstance()
    {
        _breakUpView = this;

        _canvasGroup = GetComponent<CanvasGroup>();
    }

    private void AddListener()
    {
        //注意这里获取按钮的时候调用的是GetComponentsInChildren子物体组件获取方法
        Button[] buttonList = transform.Find("Window/Content").GetComponentsInChildren<Button>();
        for (int i = 0; i < buttonList.Length; i++)
        {
            Button button = buttonList[i];
            // quality is a new local on each pass, so each lambda keeps its own button's value.
            int quality = button.GetComponent<BindProperty>().intProperty;
            buttonList[i].onClick.AddListener(() => { OnBreakUpButtonClicked(quality); });
        }
    }

    private void OnBreakUpButtonClicked(int quality)
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();

        int number = 0;
        //遍历出所有品质小于等于指定品质的装备
        List<EquipmentContainer> breakUpList = new List<EquipmentContainer>();
        // Matches are collected first, so removing items does not shift the list while it is being
        // scanned.
        for (int i = 0; i < playerData.GetBagEquipment().Count; i++)
        {
            EquipmentContainer ec = playerData.GetBagEquipment()[i];
            if (ec.GetEquipment().quality <= quality && ec.GetEquipment().is_lock == false)
            {
                breakUpList.Add(ec);
            }
        }

        //粉碎遍历出来的装备
        for (int j = 0; j < breakUpList.Count; j++)
        {
            EquipmentContainer breakUpContainer = breakUpList[j];
            // The index is looked up again for each item, because every removal shifts the items
            // after it.
            int index = playerData.GetBagEquipment().IndexOf(breakUpContainer);

            // The yield is read before the item is removed.
            number += EquipmentCreateManager.Instance.GetMaterialNumberWhenBreakUp(breakUpContainer.GetEquipment());
            BagEquipmentManager.Instance.RemoveOneEquipment(playerData, index);
        }

        //使用此方法 粉碎给予指定数量的材料
        if (number > 0)
        {
            // The material is granted and the data saved only when the total yield is above zero.
            MaterialInfo temp = new MaterialInfo("101", number);
            BagMaterialManager.Instance.GetOneMaterial(playerData, temp);

            DataManager.Instance.SaveJsonData(playerData);
        }

        //隐藏 此脚本绑定的界面
        Hide();
    }
}
