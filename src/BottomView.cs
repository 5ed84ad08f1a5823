/*
 * Holds a static handle to the bottom bar so other code can switch to the battle tab by turning
 * its BattleToggle on; OwnStart must run first to find the toggle.
 */
using UnityEngine;
using UnityEngine.UI;

public class BottomView : MonoBehaviour
{
    private Toggle _battleToggle;

    private static BottomView _bottomView;

    public static BottomView Instance
    {
        get
        {
            return _bottomView;
        }
    }

    public void OwnStart()
    {
        GetInstance();
    }

    public void ChangeToBattleView()
    {
        _battleToggle.isOn = true;
    }

    private void GetInstance()
    {
        _bottomView = this;
        _battleToggle = transform.Find("BattleToggle").GetComponent<Toggle>();
    }
}
