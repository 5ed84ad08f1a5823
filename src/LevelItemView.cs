/*
 * Handles one entry in the level-selection list. Show places it under a parent, sets its label and
 * lock overlay and makes it clickable, and Hide returns it under SelectLevelView. A click on an
 * unlocked item either enters a Normal level at once or opens LevelDetailsView for the four daily
 * special types, then closes the selection view.
 */
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Constants;

public class LevelItemView : MonoBehaviour
{
    private int _id;
    private Text _content;

    private CanvasGroup _itemCanvasGroup;
    private CanvasGroup _lockCanvasGroup;

    /// <summary>
    /// Only the lock overlay's alpha reflects this; the button still receives clicks, and
    /// ChangeToTargetLevel ignores them while it is true.
    /// </summary>
    private bool _isLock;
    public void OwnStart()
    {
        GetInstance();
        AddListener();
    }
    public void Show(string content, int id, bool isLock, Transform parent)
    {
        _id = id;
        _isLock = isLock;

        transform.SetParent(parent);

        _content.text = content;
        if(_isLock)
        {
            _lockCanvasGroup.alpha = 1;
        }
        else
        {
            _lockCanvasGroup.alpha = 0;
        }

        _itemCanvasGroup.alpha = 1;
        _itemCanvasGroup.blocksRaycasts = true;
    }
    public void Hide()
    {
        // Hidden items are reparented under SelectLevelView, so they leave the list parent and can
        // be shown again under another.
        transform.SetParent(SelectLevelView.Instance.transform);
        _itemCanvasGroup.alpha = 0;
        _itemCanvasGroup.blocksRaycasts = false;
    }

    private void GetInstance()
    {
        _content                = transform.Find("Text").GetComponent<Text>();
        _itemCanvasGroup        = transform.GetComponent<CanvasGroup>();
        _lockCanvasGroup        = transform.Find("Lock").GetComponent<CanvasGroup>();
    }

    private void AddListener()
    {
        transform.GetComponent<Button>().onClick.AddListener(OnItemClicked);
    }

    private void OnItemClicked()
    {
        ChangeToTargetLevel();
    }

    private void ChangeToTargetLevel()
    {
        if (!_isLock)
        {
            var playerData = DataManager.Instance.LoadJonData();

            // The level type comes from the selection view, not from this item; the item holds
            // only the id.
            var type = SelectLevelView.Instance.Type;

            var currentLevel = playerData.GetBattleInfo().GetLevelData();
            if(currentLevel.level_id == _id && currentLevel.type == type)
            {
                GameManager.Instance.ShowOptionWindow("提示", "你已经在该地图中了", MainSceneUIRoot.Instance.transform, null);
                SelectLevelView.Instance.Hide();
                return;
            }
            // Normal levels enter directly with no cost and save. Temple, Dungeun, Altar and Nest
            // only open the details panel with their remaining and common counts, leaving entry to
            // LevelDetailsView.OnEnterSpecialLevel. Any other type matches no case and just closes
            // the selection view.
            var inTime = 0;
            switch (type)
            {
                case LevelType.Normal:

                    LevelManager.Instance.ChangeToNormalLevel(playerData, _id);

                    BottomView.Instance.ChangeToBattleView();
                    DataManager.Instance.SaveJsonData(playerData);
                    break;
                case LevelType.Temple:
                    inTime = LevelManager.Instance.GetLevelGetInTime(playerData, LevelType.Temple);
                    LevelDetailsView.Instance.Show(inTime, playerData.GetDailyData().common_time, _id, LevelType.Temple);
                    break;
                case LevelType.Dungeun:
                    inTime = LevelManager.Instance.GetLevelGetInTime(playerData, LevelType.Dungeun);
                    LevelDetailsView.Instance.Show(inTime, playerData.GetDailyData().common_time, _id, LevelType.Dungeun);
                    break;
                case LevelType.Altar:
                    inTime = LevelManager.Instance.GetLevelGetInTime(playerData, LevelType.Altar);
                    LevelDetailsView.Instance.Show(inTime, playerData.GetDailyData().common_time, _id, LevelType.Altar);
                    break;
                case LevelType.Nest:
                    inTime = LevelManager.Instance.GetLevelGetInTime(playerData, LevelType.Nest);
                    LevelDetailsView.Instance.Show(inTime, playerData.GetDailyData().common_time, _id, LevelType.Nest);
                    break;
            }

            SelectLevelView.Instance.Hide();
        }
    }
}
