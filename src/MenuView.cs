/*
 * Controls the main menu panel. OwnStart registers this as the static Instance and starts every
 * child MenuItemView; InitViewData passes player data to each; SetIsShow toggles visibility and
 * input.
 */
using UnityEngine;

public class MenuView : MonoBehaviour
{
    private static MenuView _menuView;
    CanvasGroup _canvasGroup;
    MenuItemView[] _mivArr;

    public static MenuView Instance { get { return _menuView; } }

    public void OwnStart()
    {
        GetInstance();

        for (int i = 0; i < _mivArr.Length; i++)
            _mivArr[i].OwnStart();      
    }

    public void InitViewData(PlayerData playerData)
    {
        for (int i = 0; i < _mivArr.Length; i++)
            _mivArr[i].InitViewData(playerData);        
    }

    public void SetIsShow(bool isOn)
    {
        if (isOn)
        {
            _canvasGroup.alpha = 1.0f;
            // Turning off blocksRaycasts together with alpha stops the hidden menu from catching
            // clicks.
            _canvasGroup.blocksRaycasts = true;
        }
        else
        {
            _canvasGroup.alpha = 0.0f;
            _canvasGroup.blocksRaycasts = false;
        }
    }

    private void GetInstance()
    {
        _menuView = this;
        _canvasGroup = transform.GetComponent<CanvasGroup>();
        // The child items are collected only here, so calling InitViewData before OwnStart finds a
        // null array.
        _mivArr = transform.GetComponentsInChildren<MenuItemView>();
    }
}
