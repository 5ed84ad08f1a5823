/*
 * Wings panel: shows the player's feather count and holds the WingsItem rows. OwnStart registers
 * Instance, finds the feather label and every row under the layout, and subscribes to feather
 * changes. InitViewData writes the feather count and has each row show its stat from the player's
 * WingsData. Show and Hide toggle the whole GameObject.
 */
using UnityEngine;
using UnityEngine.UI;

public class WingsView : MonoBehaviour {
    private static WingsView _wingsView;
    private Text _wingsNumber;
    private WingsItem[] _items;

    public static WingsView Instance {
        get { return _wingsView; }
    }

    #region get instance and addlistener
    public void OwnStart() {
        GetInstance();
        AddListener();
    }

    private void GetInstance() {
        _wingsView = this;
        var content = transform.Find("Window/Content/VerticalLayout");
        _wingsNumber = content.Find("Feather/Text").GetComponent<Text>();
        // Collects every WingsItem under the layout, and each row picks its stat by its own _type.
        _items = content.GetComponentsInChildren<WingsItem>();
    }

    private void AddListener() {
        PlayerInfoManager.Instance.OnPlayerFeatherChanged += OnPlayerFeatherChanged;
    }
    #endregion

    #region init view data
    public void InitViewData(PlayerData playerData) {
        // Initial display reuses the same handler that feather-change events call.
        OnPlayerFeatherChanged(playerData.GetPlayerInfo().feather);
        for (int i = 0; i < _items.Length; i++) {
            _items[i].UpdateView(playerData.GetWingsData());
        }
    }
    #endregion

    #region view method
    /// <summary>
    /// Unlike SkillView, visibility is done by activating the object rather than through a
    /// CanvasGroup.
    /// </summary>
    public void Show() {
        gameObject.SetActive(true);
    }

    public void Hide() {
        gameObject.SetActive(false);
    }
    #endregion

    #region view refresh
    private void OnPlayerFeatherChanged(int number) {
        // Rich text with the count coloured, for example 7 gives "拥有翎：" followed by 7 in the
        // highlight colour.
        _wingsNumber.text = "拥有翎：<color=#FF50FF>" + number + "</color>";
    }
    #endregion
    
}
