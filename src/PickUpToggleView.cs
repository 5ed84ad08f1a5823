/*
 * One quality toggle. Its inspector-set _quality names the pick-up quality it stands for; it
 * starts on when that matches the saved value, and switching it on saves that quality.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PickUpToggleView : MonoBehaviour
{
    public int _quality;

    private Toggle _toggle;

    public void OwnStart()
    {
        GetInstance();
    }

    public void InitView(int pickUpQuality)
    {
        // Setting isOn before attaching the listener keeps the first initialisation from writing
        // the setting back.
        _toggle.isOn = (pickUpQuality == _quality);
        AddListener();
    }


    private void GetInstance()
    {
        _toggle = transform.GetComponent<Toggle>();
    }

    private void AddListener()
    {
        _toggle.onValueChanged.AddListener(OnValueChanged);
    }

    private void OnValueChanged(bool isOn)
    {
        if (isOn)
        {
            PlayerData playerData = DataManager.Instance.LoadJonData();
            playerData.GetPickUpSetting().pick_up_quality = _quality;
            DataManager.Instance.SaveJsonData(playerData);
        }
    }
}
