/*
 * Shows the battle log and the level progress title. The log reuses a fixed set of Text rows as a
 * ring: each message overwrites the oldest row and moves it to the bottom. InitMapProgress sets
 * the battle count from the level's monsters.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleInfoView : MonoBehaviour
{
    private Transform               _verticalLayout;
    private Text[]                  _textArr;
    private Text                    _title;

    /// <summary>
    /// This is the oldest row, which is overwritten next.
    /// </summary>
    private int                     _topTextIndex;          //顶部文本的索引

    private int                     _presentBattle;         //当前战场数
    private int                     _maxBattle;             //最大战场数

    private string                  _levelName;

    //静态字段
    private static BattleInfoView   _battleInfoView;

    public static BattleInfoView Instance
    {
        get { return _battleInfoView; }
    }

    public void OwnStart()
    {
        GetInstance();
        AddListener();
    }

    private void GetInstance()
    {
        _battleInfoView = this;

        _verticalLayout = transform.Find("Mask/Content");
        // The row count is fixed here, and it is how many messages stay visible.
        _textArr        = _verticalLayout.GetComponentsInChildren<Text>();
        _title          = transform.Find("Header/Text").GetComponent<Text>();
    }

    private void AddListener()
    {
        BattleInfoManager.Instance.OnSendMessage += ShowOneNewBattleInfo;
    }

    public void ShowOneNewBattleInfo(string content)
    {
        Text topInfo = _textArr[_topTextIndex];
        topInfo.text = content;
        topInfo.transform.SetParent(null);
        // Reattaching makes the row the last sibling, so the newest message is always at the end.
        topInfo.transform.SetParent(_verticalLayout);

        _topTextIndex++;
        if (_topTextIndex >= _textArr.Length)
        {
            _topTextIndex = 0;
        }
    }

    public void InitMapProgress(LevelData levelData, string levelName)
    {
        _presentBattle  = 0;
        _levelName      = levelName;

        // Example: 7 monsters give ceil(7/3) = 3 battles.
        _maxBattle = (int)Mathf.Ceil(levelData.monsters.Count / 3f);
        ShowMapProgressInfo(levelData);
    }

    public void ShowMapProgressInfo(LevelData levelData)
    {
        // The counter goes up before the check, so the call from InitMapProgress shows battle 1.
        _presentBattle ++;

        // After the last battle, the saved data is deleted and Application.Quit is called.
        if (_presentBattle > _maxBattle)
        {
            DataManager.Instance.DeleteAllJsonData();           //清除玩家存储数据

            Application.Quit();
        }

        _title.text = BattleInfoManager.Instance.CreateLevelProgressText(_levelName, _presentBattle, _maxBattle);
    }
}
