/*
 * Root of the character tab. OwnStart stores the instance and starts the player-info and equipment
 * views found under Content, InitViewData passes player data to both, and SetIsShow toggles
 * visibility.
 */
using UnityEngine;

public class CharactorView : MonoBehaviour
{
    private static CharactorView _charactorView;
    private CanvasGroup _canvasGroup;

    public static CharactorView Instance
    {
        get
        {
            return _charactorView;
        }
    }

    public void OwnStart()
    {
        GetInstance();
        ChildrenStart();
    }

    public void InitViewData(PlayerData playerData)
    {
        PlayerInfoView.Instance.InitViewData(playerData);
        EquipmentListView.Instance.InitViewData(playerData);
    }

    /// <summary>
    /// Hides through alpha and raycast blocking, so the object stays active while hidden.
    /// </summary>
    public void SetIsShow(bool isOn)
    {
        if (isOn)
        {
            _canvasGroup.alpha = 1;
            _canvasGroup.blocksRaycasts = true;
        }
        else
        {
            _canvasGroup.alpha = 0;
            _canvasGroup.blocksRaycasts = false;
        }
    }


    private void GetInstance()
    {
        _charactorView = this;
        _canvasGroup = transform.GetComponent<CanvasGroup>();
    }

    private void ChildrenStart()
    {
        var content = transform.Find("Content");
        content.Find("PlayerInfo").GetComponent<PlayerInfoView>().OwnStart();
        content.Find("Equipments").GetComponent<EquipmentListView>().OwnStart();
    }
}
