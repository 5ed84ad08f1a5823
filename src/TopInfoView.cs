/*
 * Shows the header line: name, level or rebirth count, VIP badge, app version, diamonds and coins.
 * OwnStart caches the Text components under fixed child paths and subscribes to PlayerInfoManager
 * events. InitViewData fills every field from PlayerData. After that, each event rewrites only its
 * own field. Level and rebirth share _levelText, so whichever of the two was written last is what
 * appears.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class TopInfoView : MonoBehaviour {
    private static TopInfoView _topInfoView;
    /// <summary>
    /// All of these are found in GetInstance, so they are null until OwnStart runs.
    /// </summary>
    private Text _nameText, _levelText, _vipText, _versionText, _diamondText, _coinText;

    public static TopInfoView Instance {
        get { return _topInfoView; }
    }

    #region get instance and addlistener
    public void OwnStart() {
        GetInstance();
        AddListener();
    }

    private void GetInstance() {
        _topInfoView = this;
        _nameText = transform.Find("Name").GetComponent<Text>();
        _levelText = transform.Find("Level").GetComponent<Text>();
        _vipText = transform.Find("Vip").GetComponent<Text>();
        _versionText = transform.Find("Version").GetComponent<Text>();
        // The diamond and coin texts sit one level deeper, under their info containers.
        _diamondText = transform.Find("DiamondInfo/Diamond").GetComponent<Text>();
        _coinText = transform.Find("CoinInfo/Coin").GetComponent<Text>();
    }

    private void AddListener() {
        // The coin, diamond and VIP handlers take PlayerInfo directly. The level and rebirth
        // events pass PlayerData, so they go through small adapter methods.
        PlayerInfoManager.Instance.OnPlayerCoinChanged += UpdatePlayerCoin;
        PlayerInfoManager.Instance.OnPlayerDiamondChanged += UpdatePlayerDiamond;
        PlayerInfoManager.Instance.OnPlayerLevelChanged += OnPlayerLevelChanged;
        PlayerInfoManager.Instance.OnPlayerRebirthed += OnPlayerRebirthed;
        PlayerInfoManager.Instance.OnPlayerVipChanged += UpdatePlayerVipInfo;
    }
    #endregion

    #region init view data
    public void InitViewData(PlayerData playerData) {
        _nameText.text = playerData.GetPlayerInfo().name;
        // A player who has rebirthed shows the rebirth count instead of the level. For example,
        // rebirth 2 shows "2转", while rebirth 0 with level 35 shows "LV35".
        if (playerData.GetPlayerInfo().rebirth > 0) {
            UpdatePlayerRebirth(playerData.GetPlayerInfo());
        } else {
            UpdatePlayerLevel(playerData.GetPlayerInfo());
        }
        UpdatePlayerVipInfo(playerData.GetPlayerInfo());
        // The version string comes from Application.version, formatted by the text manager.
        _versionText.text = OperationTextCreateManager.Instance.CreateVersionText(Application.version);
        UpdatePlayerDiamond(playerData.GetPlayerInfo());
        UpdatePlayerCoin(playerData.GetPlayerInfo());
    }
    #endregion

    #region view refresh
    private void OnPlayerLevelChanged(PlayerData playerData) {
        // Always writes the "LV" form, whatever the rebirth count.
        UpdatePlayerLevel(playerData.GetPlayerInfo());
    }

    private void OnPlayerRebirthed(PlayerData playerData) {
        UpdatePlayerRebirth(playerData.GetPlayerInfo());
    }

    private void UpdatePlayerRebirth(PlayerInfo playerInfo) {
        _levelText.text = playerInfo.rebirth + "转";
    }

    private void UpdatePlayerLevel(PlayerInfo playerInfo) {
        _levelText.text = "LV" + playerInfo.level;
    }

    private void UpdatePlayerVipInfo(PlayerInfo playerInfo) {
        // VIP level 0 hides the badge object. Any other value shows it, for example 3 gives "V3".
        switch (playerInfo.vip_level) {
            case 0:
                _vipText.gameObject.SetActive(false);
                break;
            default:
                // The text is set before the object is reactivated.
                _vipText.text = "V" + playerInfo.vip_level;
                _vipText.gameObject.SetActive(true);
                break;
        }
    }

    private void UpdatePlayerDiamond(PlayerInfo playerInfo) {
        _diamondText.text = playerInfo.diamond.ToString();
    }

    private void UpdatePlayerCoin(PlayerInfo playerInfo) {
        _coinText.text = playerInfo.coin.ToString();
    }
    #endregion
}
