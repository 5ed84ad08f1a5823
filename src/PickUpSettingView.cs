/*
 * Runs the pick-up filter panel: a minimum level stepped by 5 with two buttons, plus a group of
 * quality toggles. OwnStart must run before InitViewData, since it caches the references, sets the
 * static Instance, wires the buttons and starts each toggle. Each level step is written straight
 * to the saved PlayerData, while quality changes are saved by the toggles themselves.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class PickUpSettingView : MonoBehaviour
{
    private Button _leftButton;
    private Button _rightButton;
    private Text _levelText;

    private CanvasGroup _canvasGroup;

    /// <summary>
    /// Working copy of pick_up_level; each button step rewrites the saved value.
    /// </summary>
    private int _presentLevel;

    private PickUpToggleView[] toggles;

    private static PickUpSettingView _pickUpSettingView;

    public static PickUpSettingView Instance
    {
        get { return _pickUpSettingView; }
    }

    public void OwnStart()
    {
        GetInstance();
        AddListener();
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].OwnStart();
        }
    }

    public void InitViewData(PlayerData playerData)
    {
        PickUpSetting pickUpSetting = playerData.GetPickUpSetting();
        _presentLevel = pickUpSetting.pick_up_level;
        UpdateLevelText();
        UpdateButtonState();
        // A stored quality below 1 is treated as 1 when choosing which toggle starts on.
        int quality =Mathf.Max(pickUpSetting.pick_up_quality,1);
        for (int i = 0; i < toggles.Length; i++)
        {
            toggles[i].InitView(quality);
        }
    }

    public void Show()
    {
        _canvasGroup.alpha = 1f;
        _canvasGroup.blocksRaycasts = true;
    }

    public void Hide()
    {
        _canvasGroup.alpha = 0f;
        _canvasGroup.blocksRaycasts = false;
    }

    private void GetInstance()
    {
        _pickUpSettingView = this;
        _canvasGroup = transform.GetComponent<CanvasGroup>();
        Transform window = transform.Find("Window");    
        _levelText = window.Find("LevelSetting/Text").GetComponent<Text>();
        Transform levelSetting = window.Find("LevelSetting");
        _leftButton = levelSetting.Find("LeftBtn").GetComponent<Button>();
        _rightButton = levelSetting.Find("RightBtn").GetComponent<Button>();
        toggles = window.Find("ToggleGroup").GetComponentsInChildren<PickUpToggleView>();
    }

    private void AddListener()
    {
        _leftButton.onClick.AddListener(OnLeftButtonClicked);
        _rightButton.onClick.AddListener(OnRightButtonClicked);
    }

    private void UpdateLevelText()
    {
        // The display floors at 1: a stored level of 0 or -4 reads LV1, though the saved value
        // keeps its own number.
        _levelText.text = "LV" + Mathf.Max(_presentLevel,1) + "以上";
    }

    private void ChangePickUpLevel()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();
        playerData.GetPickUpSetting().pick_up_level = _presentLevel;
        DataManager.Instance.SaveJsonData(playerData);
    }

    private void UpdateButtonState()
    {
        // Left is off at 1 or below, and right is off from 100. For example, 96 allows one more
        // step to 101, after which right is disabled, and stepping left from 6 reaches 1 and
        // disables left.
        _leftButton.interactable = _presentLevel > 1;
        _rightButton.interactable = _presentLevel < 100;
    }

    private void OnLeftButtonClicked()
    {
        _presentLevel -= 5;
        UpdateLevelText();
        UpdateButtonState();
        ChangePickUpLevel();
    }

    private void OnRightButtonClicked()
    {
        _presentLevel += 5;
        UpdateLevelText();
        UpdateButtonState();
        ChangePickUpLevel();
    }

}
