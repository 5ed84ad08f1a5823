/*
 * Shows a scrollable list of levels of one type, locking the ones the player cannot enter yet.
 * OwnStart must run before Show or Hide: it caches the components found by path under "Window",
 * sets the static instance and starts each item view. Show sets the title and type, makes the
 * panel visible, then fills the fixed item views from the config id array for that type. Hide
 * makes the panel invisible again.
 */
using Assets.Scripts.Constants;
using UnityEngine;
using UnityEngine.UI;

public class SelectLevelView : MonoBehaviour {
   
    LevelType _type;//标识是哪种类型关卡
    Transform _verticalLayout;
    Text _title;
    CanvasGroup _canvasGroup;
    LevelItemView[] _levelItems;
    /// <summary>
    /// Set only in GetInstance, so Instance is null until OwnStart runs and then points to the last
    /// panel that ran it.
    /// </summary>
    static SelectLevelView _selectLevelView;

    public static SelectLevelView Instance {
        get { return _selectLevelView; }
    }
    public LevelType Type {
        get { return _type; }
    }

    public void OwnStart() {
        GetInstance();

        // The item views are collected once in GetInstance, so items added later are never started
        // or filled.
        for (int i = 0; i < _levelItems.Length; i++) {
            _levelItems[i].OwnStart();
        }
    }
    public void Show(PlayerData playerData,string mapName, LevelType type) {        
        _title.text = mapName;
        _type = type;
        // Alpha and raycast blocking change together, so a hidden panel does not catch clicks
        // meant for what is behind it.
        _canvasGroup.alpha = 1;
        _canvasGroup.blocksRaycasts = true;
        int playerLevel = playerData.GetPlayerInfo().level;
        // For any other LevelType the items keep what the previous Show put in them, though the
        // title and type still change.
        switch (_type)
        {
            case LevelType.Normal:                
                UpdateNormalLevelList( playerLevel, ConfigDataManager.Instance.GetNormalLevelIdArr());
                break;
            case LevelType.Temple:
                UpdateFubenLevelList(playerLevel, playerData.GetUnlockLevelInfo().TempleUnlockLevel, LevelType.Temple, ConfigDataManager.Instance.GetTempleLevelIdArr());
                break;
            case LevelType.Dungeun:
                UpdateFubenLevelList(playerLevel, playerData.GetUnlockLevelInfo().DunGeunUnlockLevel, LevelType.Dungeun, ConfigDataManager.Instance.GetDungeunLevelIdArr());
                break;
            case LevelType.Altar:
                UpdateFubenLevelList(playerLevel, playerData.GetUnlockLevelInfo().AltarUnlockLevel, LevelType.Altar, ConfigDataManager.Instance.GetAltarLevelIdArr());
                break;
            case LevelType.Nest:
                UpdateFubenLevelList(playerLevel, playerData.GetUnlockLevelInfo().NestUnlockLevel, LevelType.Nest, ConfigDataManager.Instance.GetNestIdArr());
                break;
        }
    }
    public void Hide() {
        _canvasGroup.alpha = 0;
        _canvasGroup.blocksRaycasts = false;
    }

    void GetInstance() {
        _selectLevelView = this;
        _canvasGroup = transform.GetComponent<CanvasGroup>();
        Transform window = transform.Find("Window");
        _title = window.Find("Header/Text").GetComponent<Text>();
        _verticalLayout = window.Find("ScrollRect/Content");
        _levelItems = _verticalLayout.GetComponentsInChildren<LevelItemView>();
    }

    

    // 更新关卡列表信息
    void UpdateNormalLevelList(int playerLevel, int[] idArr) {


        // Slot i shows the i-th id. For example, 10 item views and 7 ids show seven levels and
        // hide three, and ids past the item count are not shown.
        for (int i = 0; i < _levelItems.Length; i++) {
            if (i < idArr.Length) {
                int id = idArr[i];
                ConfigNormalLevel level = ConfigDataManager.Instance.GetConfigNormalLevel(id);
                // Normal levels lock only on the minimum player level, with no progress check.
                bool isLocked = level.min_level > playerLevel;
                string text= OperationTextCreateManager.Instance.CreateNormalLevelText(level);
                _levelItems[i].Show(text, id, isLocked, _verticalLayout);
            }
            else {
                _levelItems[i].Hide();
            }
        }
    }

    void UpdateFubenLevelList(int playerLevel, int unlockLevel, LevelType type, int[] idArr) {
        for (int i = 0; i < _levelItems.Length; i++) {
            if (i < idArr.Length) {
                int id = idArr[i];
                ConfigBaseLevel level = ConfigDataManager.Instance.GetConfigSpecialLevel(id, type);
                // A level is locked if either check fails. It compares the level id directly with
                // the stored unlock value, so id 5 with an unlock value of 4 stays locked at any
                // player level.
                bool isLocked = level.level > playerLevel || id > unlockLevel;
                string text = OperationTextCreateManager.Instance.CreateSpecialLevelText(level);
                _levelItems[i].Show(text, id, isLocked, _verticalLayout);
            }
            else {
                _levelItems[i].Hide();
            }
        }
    }
}
