/*
 * Shows the details panel for one special level and enters that level when confirmed. Show stores
 * the level id and type, fills the title and introduction text, and reveals the panel through its
 * CanvasGroup. OnEnterSpecialLevel later reads those stored values, so Show must come first. Entry
 * spends the type's own daily count while any remains, and for Temple, Dungeun, Altar and Nest it
 * falls back to the shared common count. The continue toggle mirrors LevelManager.ContinueMode in
 * both directions.
 */
using Assets.Scripts.Constants;
using UnityEngine;
using UnityEngine.UI;

public class LevelDetailsView : MonoBehaviour
{
    /// <summary>
    /// Set by Show and read by OnEnterSpecialLevel; together with _type it names the level the
    /// panel is offering.
    /// </summary>
    private int _id;
    private LevelType _type;

    private Text _title;
    private Text _intro;
    private Toggle _continueToggle;

    /// <summary>
    /// Hiding uses alpha and raycast blocking rather than deactivating the object, so the panel
    /// stays active while invisible.
    /// </summary>
    private CanvasGroup _canvasGroup;

    private static LevelDetailsView _levelDetailsView;
    public static LevelDetailsView Instance
    {
        get { return _levelDetailsView; }
    }

    public void OwnStart()
    {
        GetInstance();
        AddListener();
    }

    /// <summary>
    /// time is the type's remaining entry count and commonTime the shared count, as LevelItemView
    /// passes them; only the default branch puts commonTime into the text.
    /// </summary>
    public void Show(int time, int commonTime, int id, LevelType type)
    {
        _id = id;
        _type = type;

        // Setting isOn to a new value fires onValueChanged, which writes the same value back to
        // ContinueMode, so this only syncs the toggle.
        _continueToggle.isOn = LevelManager.Instance.ContinueMode;

        var configLevel = ConfigDataManager.Instance.GetConfigSpecialLevel(_id, _type);
        var intro = LevelManager.Instance.GetLevelIntroduction(_type);

        _title.text = configLevel.name;
        // GemStone, Maze and Challenge hide the continue toggle and use text builders that take no
        // common count; every other type shows the toggle and includes commonTime.
        switch (type)
        {
            case LevelType.GemStone:
                _continueToggle.gameObject.SetActive(false);
                _intro.text = OperationTextCreateManager.Instance.CreateGemStoneIntroductionText(intro, time);
                break;
            case LevelType.Maze:
                _continueToggle.gameObject.SetActive(false);
                _intro.text = OperationTextCreateManager.Instance.CreateMazeIntroductionText(intro, time);
                break;
            case LevelType.Challenge:
                _continueToggle.gameObject.SetActive(false);
                _intro.text = OperationTextCreateManager.Instance.CreateChallengeIntroductionText(intro, time);
                break;
            default:
                _continueToggle.gameObject.SetActive(true);
                _intro.text = OperationTextCreateManager.Instance.CreateSpecialLevelIntroductionText(intro, time,commonTime);
                break;
        }

        // Both lines together restore visibility and re-enable the clicks that Hide turned off.
        _canvasGroup.alpha = 1;
        _canvasGroup.blocksRaycasts = true;
    }

    public void Hide()
    {
        _canvasGroup.alpha = 0;
        _canvasGroup.blocksRaycasts = false;
    }

    private void GetInstance()
    {
        _levelDetailsView = this;

        _canvasGroup            = transform.GetComponent<CanvasGroup>();

        _title                  = transform.Find("Window/Header/Text").GetComponent<Text>();

        var content             = transform.Find("Window/Content");
        _intro                  = content.Find("Introduction").GetComponent<Text>();
        _continueToggle         = content.Find("ContinueToggle").GetComponent<Toggle>();
    }

    private void AddListener()
    {
        // The lambda ignores its argument and reads isOn from the toggle, which holds the same
        // value when the event fires.
        _continueToggle.onValueChanged.AddListener((bool a) => { OnToggleValueChanged(_continueToggle.isOn); });
    }

    private void OnToggleValueChanged(bool isOn)
    {
        LevelManager.Instance.ContinueMode = isOn;
    }

    /// <summary>
    /// Every path leaves the panel hidden, either through the early return or at the end. Each
    /// successful entry spends a count, changes the level, switches the bottom view to battle and
    /// saves.
    /// </summary>
    public void OnEnterSpecialLevel()
    {
        var playerData = DataManager.Instance.LoadJonData();
        var currentLevel = playerData.GetBattleInfo().GetLevelData();
        // Re-entering the current level spends nothing; both id and type must match, so the same
        // id under another type still enters.
        if(currentLevel.level_id == _id && currentLevel.type == _type)
        {
            GameManager.Instance.ShowOptionWindow("提示", "你已经在该地图中了", MainSceneUIRoot.Instance.transform, null);
            Hide();
            return;
        }
        switch (_type)
        {
            case LevelType.Temple:
                // The type's own count is spent first through DecreasePlayerFubenGetInTime; the
                // shared common count is touched only when the own count is 0 or less.
                if(playerData.GetDailyData().temple_time > 0)
                {
                    LevelManager.Instance.DecreasePlayerFubenGetInTime(playerData, LevelType.Temple);
                    LevelManager.Instance.ChangeToTempleLevel(playerData, _id);

                    BottomView.Instance.ChangeToBattleView();
                    DataManager.Instance.SaveJsonData(playerData);
                }
                else
                {
                    if (playerData.GetDailyData().common_time > 0)
                    {
                        // Example: with temple_time 0 and common_time 2, control reaches here,
                        // common_time drops to 1 and the temple is entered; with both at 0 the
                        // out-of-entries notice shows instead.
                        playerData.GetDailyData().common_time--;

                        LevelManager.Instance.ChangeToTempleLevel(playerData, _id);
                        BottomView.Instance.ChangeToBattleView();
                        DataManager.Instance.SaveJsonData(playerData);
                    }
                    else
                    {
                        GameManager.Instance.ShowOptionWindow("提示", "今日该副本次数已用完", MainSceneUIRoot.Instance.transform, null);
                    }
                }
                break;
            case LevelType.Dungeun:
                // Dungeun, Altar and Nest follow the same own-count-then-common-count order as
                // Temple.
                if (playerData.GetDailyData().dungeun_time > 0)
                {
                    LevelManager.Instance.DecreasePlayerFubenGetInTime(playerData, LevelType.Dungeun);
                    LevelManager.Instance.ChangeToDungeunLevel(playerData, _id);

                    BottomView.Instance.ChangeToBattleView();
                    DataManager.Instance.SaveJsonData(playerData);
                }
                else
                {
                    if (playerData.GetDailyData().common_time > 0)
                    {
                        playerData.GetDailyData().common_time--;

                        LevelManager.Instance.ChangeToDungeunLevel(playerData, _id);
                        BottomView.Instance.ChangeToBattleView();
                        DataManager.Instance.SaveJsonData(playerData);
                    }
                    else
                    {
                        GameManager.Instance.ShowOptionWindow("提示", "今日该副本次数已用完", MainSceneUIRoot.Instance.transform, null);
                    }
                }
                break;
            case LevelType.Altar:
                if (playerData.GetDailyData().altar_time > 0)
                {
                    LevelManager.Instance.DecreasePlayerFubenGetInTime(playerData, LevelType.Altar);
                    LevelManager.Instance.ChangeToAltarLevel(playerData, _id);

                    BottomView.Instance.ChangeToBattleView();
                    DataManager.Instance.SaveJsonData(playerData);
                }
                else
                {
                    if (playerData.GetDailyData().common_time > 0)
                    {
                        playerData.GetDailyData().common_time--;

                        LevelManager.Instance.ChangeToAltarLevel(playerData, _id);
                        BottomView.Instance.ChangeToBattleView();
                        DataManager.Instance.SaveJsonData(playerData);
                    }
                    else
                    {
                        GameManager.Instance.ShowOptionWindow("提示", "今日该副本次数已用完", MainSceneUIRoot.Instance.transform, null);
                    }
                }
                break;
            case LevelType.Nest:
                if (playerData.GetDailyData().nest_time > 0)
                {
                    LevelManager.Instance.DecreasePlayerFubenGetInTime(playerData, LevelType.Nest);
                    LevelManager.Instance.ChangeToNestLevel(playerData, _id);

                    BottomView.Instance.ChangeToBattleView();
                    DataManager.Instance.SaveJsonData(playerData);
                }
                else
                {
                    if (playerData.GetDailyData().common_time > 0)
                    {
                        playerData.GetDailyData().common_time--;

                        LevelManager.Instance.ChangeToNestLevel(playerData, _id);
                        BottomView.Instance.ChangeToBattleView();
                        DataManager.Instance.SaveJsonData(playerData);
                    }
                    else
                    {
                        GameManager.Instance.ShowOptionWindow("提示", "今日该副本次数已用完", MainSceneUIRoot.Instance.transform, null);
                    }
                }
                break;
            case LevelType.GemStone:
                if (playerData.GetDailyData().gem_time > 0)
                {
                    // GemLevel is set to 1 before ChangeToGemStone, so each entry starts from 1;
                    // GemStone has no common-count fallback.
                    LevelManager.Instance.GemLevel = 1;
                    LevelManager.Instance.DecreasePlayerFubenGetInTime(playerData, LevelType.GemStone);
                    LevelManager.Instance.ChangeToGemStone(playerData, _id);

                    BottomView.Instance.ChangeToBattleView();
                    DataManager.Instance.SaveJsonData(playerData);
                }
                else
                {
                    GameManager.Instance.ShowOptionWindow("提示", "今日该副本次数已用完", MainSceneUIRoot.Instance.transform, null);
                }
                break;
            case LevelType.Maze:
                if (playerData.GetDailyData().maze_time > 0)
                {
                    // MazeLevel likewise starts at 1 on each entry, and Maze also has no
                    // common-count fallback.
                    LevelManager.Instance.MazeLevel = 1;
                    LevelManager.Instance.DecreasePlayerFubenGetInTime(playerData, LevelType.Maze);
                    LevelManager.Instance.ChangeToMaze(playerData, _id);

                    BottomView.Instance.ChangeToBattleView();
                    DataManager.Instance.SaveJsonData(playerData);
                }
                else
                {
                    GameManager.Instance.ShowOptionWindow("提示", "今日该副本次数已用完", MainSceneUIRoot.Instance.transform, null);
                }
                break;
            case LevelType.Challenge:
                // For Challenge this method only reports an exhausted count; no count is spent and
                // no level change happens here.
                if (playerData.GetDailyData().challenge <= 0)
                {
                    GameManager.Instance.ShowOptionWindow("提示", "今日该副本次数已用完", MainSceneUIRoot.Instance.transform, null);
                }
                break;

        }

        // Reached by every case, whether entry succeeded or failed, so the panel closes either
        // way.
        Hide();
    }
}
