/*
 * Shows experience as text and a slider, and enables the level-up button once enough experience is
 * reached. It redraws on experience and level events, and the button levels up the saved player
 * and saves.
 */
using UnityEngine;
using UnityEngine.UI;

public class ExpView : MonoBehaviour
{
    private Text _expText;
    private Slider _slider;
    private Button _upLevelButton;

    public void OwnStart()
    {
        GetInstance();
        AddListener();
    }

    public void InitViewData(PlayerInfo playerInfo)
    {
        UpdatePlayerExp(playerInfo);
    }

    private void GetInstance()
    {
        _expText = transform.Find("Value").GetComponent<Text>();
        _slider = transform.GetComponent<Slider>();
        _upLevelButton = transform.Find("LevelUpBtn").GetComponent<Button>();
    }

    private void AddListener()
    {
        PlayerInfoManager.Instance.OnPlayerExpChanged += UpdatePlayerExp;
        PlayerInfoManager.Instance.OnPlayerLevelChanged += OnPlayerLevelChanged;
        _upLevelButton.onClick.AddListener(OnLevelUpButtonClicked);
    }

    private void OnPlayerLevelChanged(PlayerData playerData)
    {
        var playerInfo = playerData.GetPlayerInfo();
        UpdatePlayerExp(playerInfo);        
    }

    private void UpdatePlayerExp(PlayerInfo playerInfo)
    {
        // At the maximum level only the raw experience is shown, the slider is full and the button
        // is disabled.
        if (playerInfo.level == Constant.MAX_PLAYER_LEVEL)//满级
        {
            _expText.text = playerInfo.present_exp.ToString();
            _slider.value = 1;
            _upLevelButton.interactable = false;
        }
        else
        {
            _expText.text = OperationTextCreateManager.Instance.CreateCharactorExpText(playerInfo.present_exp, playerInfo.require_exp);
            // Example: 30 of 120 sets the slider to 0.25. The float casts avoid integer division,
            // which would give 0.
            _slider.value = (float)playerInfo.present_exp / (float)playerInfo.require_exp;
            // The button is enabled once present experience reaches the requirement, even if it is
            // still exactly equal.
            if (playerInfo.present_exp >= playerInfo.require_exp)
            {
                _upLevelButton.interactable = true;
            }
            else
            {
                _upLevelButton.interactable = false;
            }
        }

    }


    private void OnLevelUpButtonClicked()
    {
        // Loads, levels up and saves in that order, so the file holds the new level.
        var player = DataManager.Instance.LoadJonData();
        PlayerInfoManager.Instance.PlayerLevelUp(player);
        DataManager.Instance.SaveJsonData(player);
    }

}
