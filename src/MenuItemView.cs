/*
 * Runs one main-menu button that stays locked until the player's level reaches _unLockLevel, then
 * opens the view or action chosen by _type. OwnStart must run before InitViewData, because
 * LockButton uses the canvas groups that GetInstance fetches. Each click reloads saved player
 * data, checks the level again, and dispatches through HandleOperation. The sign-in and offline
 * actions first fetch the time through a TimeManager coroutine. Each subscribes a one-shot handler
 * that removes itself, hides the waiting view, and treats a time of 0 as a network failure.
 */
using Assets.Scripts.Constants;
using UnityEngine;
using UnityEngine.UI;

public class MenuItemView : MonoBehaviour
{
    /// <summary>
    /// Selects the branch in HandleOperation, and is passed to InitNewMapTime when this item
    /// unlocks.
    /// </summary>
    public MenuOperationType _type;
    /// <summary>
    /// Player level needed to use this item; a value of 0 is checked first on click and always
    /// yields a "not available" message.
    /// </summary>
    public int _unLockLevel;

    CanvasGroup _lockCanvasGroup;
    CanvasGroup _textCanvasGroup;
    Text _text;

    /// <summary>
    /// Called from MenuView.OwnStart for every child item.
    /// </summary>
    public void OwnStart()
    {           
        GetInstance();
        AddListener();      
    }

    /// <summary>
    /// Only ever locks; unlocking happens through OnPlayerLevelChanged, so this relies on the
    /// item's starting visual state for the unlocked case.
    /// </summary>
    public void InitViewData(PlayerData playerData)
    {
        if (playerData.GetPlayerInfo().level < _unLockLevel)
            LockButton();
    }

    private void GetInstance()
    {
        // Expects children named "Text" and "Lock" that each carry a CanvasGroup; if either is
        // missing, Find returns null and GetComponent throws.
        _textCanvasGroup = transform.Find("Text").GetComponent<CanvasGroup>();
        _lockCanvasGroup = transform.Find("Lock").GetComponent<CanvasGroup>();
        // The label's Text sits on the same object as its CanvasGroup; its string is reused in the
        // level-requirement message.
        _text = _textCanvasGroup.transform.GetComponent<Text>();
    }

    private void AddListener()
    {
        transform.GetComponent<Button>().onClick.AddListener(() =>
        {
            OnButtonClicked();
        });

        // Lets the item unlock itself during play when the level changes, without InitViewData
        // running again.
        PlayerInfoManager.Instance.OnPlayerLevelChanged += OnPlayerLevelChanged;
    }

    /// <summary>
    /// Locking only swaps which group is visible; the Button still receives clicks, so
    /// OnButtonClicked repeats the level check itself.
    /// </summary>
    private void LockButton()
    {
        _textCanvasGroup.alpha = 0.0f;
        _lockCanvasGroup.alpha = 1.0f;
    }

    private void UnLockButton()
    {
        _textCanvasGroup.alpha = 1.0f;
        _lockCanvasGroup.alpha = 0.0f;
    }

    private void OnPlayerLevelChanged(PlayerData playerData)
    {
        // Uses equality, so it fires on the change that lands exactly on the threshold: with
        // _unLockLevel 10 it fires when the level becomes 10, not 11.
        if (playerData.GetPlayerInfo().level == _unLockLevel)
        {
            DailyDataManager.Instance.InitNewMapTime(playerData, _type);
            UnLockButton();
        }
    }

    private void OnButtonClicked()
    {
        // Loads fresh data on every click, so the level check sees the current saved level.
        var playerData = DataManager.Instance.LoadJonData();

        // Zero marks a feature that is not offered; it is tested before the level comparison.
        if (_unLockLevel == 0)
        {
            GameManager.Instance.ShowOptionWindow("提示", "暂无该功能", MainSceneUIRoot.Instance.transform, null);

        }
        else if (playerData.GetPlayerInfo().level < _unLockLevel)
        {
            // Builds the requirement text from this button's own label and its unlock level.
            string showStr = OperationTextCreateManager.Instance.CreateMenuButtonLevelRequireText(_text.text, _unLockLevel);
            GameManager.Instance.ShowOptionWindow("提示", showStr, MainSceneUIRoot.Instance.transform, null);
        }
        else
            HandleOperation(playerData);
    }

    private void OnSignInGetTimeComplete(int time)
    {
        // Unsubscribing first makes the handler run once per click; the next click subscribes it
        // again.
        TimeManager.Instance.OnGetTimeCoplete -= OnSignInGetTimeComplete;

        if (time == 0)
        {
            WaitingView.Instance.Hide();
            GameManager.Instance.ShowOptionWindow("提示", "签到失败，请检查网络", MainSceneUIRoot.Instance.transform, null);
        }
        else
        {
            var playerData = DataManager.Instance.LoadJonData();

            // Sign-in proceeds only if SignInManager reports no sign-in yet for this fetched time.
            if (!SignInManager.Instance.CheckHasSignIn(playerData, time))
            {                                      
                WaitingView.Instance.Hide();
                SignInManager.Instance.IsSignIn = true;
                // Increments the sign-in day count, rolls a new red equipment id, and records the
                // sign-in. All of this happens before the save, so everything is written in a
                // single SaveJsonData call.
                playerData.days++;
                playerData.red_id = EquipmentCreateManager.Instance.RollRedEquipmentId(playerData.GetPlayerInfo());
                SignInManager.Instance.SignIn(playerData, time);
                DataManager.Instance.SaveJsonData(playerData);
                BattleView.Instance.ResetBackgroundData();
            }
            else
            {
                WaitingView.Instance.Hide();
                GameManager.Instance.ShowOptionWindow("签到失败", "您今日已签过到", MainSceneUIRoot.Instance.transform, null);
            }
        }
    }

    private void OnOffLineGetTimeComplete(int time)
    {
        TimeManager.Instance.OnGetTimeCoplete -= OnOffLineGetTimeComplete;
        WaitingView.Instance.Hide();

        if (time == 0)
        {
            GameManager.Instance.ShowOptionWindow("提示", "离线失败，请检查网络", MainSceneUIRoot.Instance.transform, null);
        }
        else
        {       
            var playerData = DataManager.Instance.LoadJonData();
            // The fetched time is saved into the daily data before Application.Quit, so it is on
            // disk when the app closes.
            playerData.GetDailyData().off_line_time = time;
            DataManager.Instance.SaveJsonData(playerData);
            Application.Quit();
        }
    }

    private void OnSignInUpLoadComplete(int time, string objId)
    {
        ServerManager.Instance.OnUpLoadSignInComplete -= OnSignInUpLoadComplete;
        WaitingView.Instance.Hide();

        // A null object id counts as a failed upload; otherwise the id is stored and the same
        // sign-in steps follow, without the CheckHasSignIn guard.
        if (objId == null)
        {
            GameManager.Instance.ShowOptionWindow("提示", "签到失败，请检查网络", MainSceneUIRoot.Instance.transform, null);
        }
        else
        {
            var playerData = DataManager.Instance.LoadJonData();
            playerData.GetDailyData().objId = objId;

            SignInManager.Instance.IsSignIn = true;
            playerData.days++;
            playerData.red_id = EquipmentCreateManager.Instance.RollRedEquipmentId(playerData.GetPlayerInfo());
            SignInManager.Instance.SignIn(playerData, time);
            DataManager.Instance.SaveJsonData(playerData);
            BattleView.Instance.ResetBackgroundData();
        }
    }

    /// <summary>
    /// Types not listed in the switch do nothing.
    /// </summary>
    private void HandleOperation(PlayerData playerData)
    {
        switch (_type)
        {
            case MenuOperationType.Mission:
                MissionView.Instance.ShowMission(playerData);
                break;

            case MenuOperationType.Map:
                SelectLevelView.Instance.Show(playerData, "野外", LevelType.Normal);
                break;

            case MenuOperationType.Temple:
                SelectLevelView.Instance.Show(playerData, "神庙", LevelType.Temple);
                break;

            case MenuOperationType.Dungeun:
                SelectLevelView.Instance.Show(playerData, "地牢", LevelType.Dungeun);
                break;

            case MenuOperationType.Altar:
                SelectLevelView.Instance.Show(playerData, "祭坛", LevelType.Altar);
                break;

            case MenuOperationType.GemStone:
                LevelDetailsView.Instance.Show(playerData.GetDailyData().gem_time, 0, 1, LevelType.GemStone);
                break;

            case MenuOperationType.Nest:
                SelectLevelView.Instance.Show(playerData, "巢穴", LevelType.Nest);
                break;

            case MenuOperationType.Maze:
                LevelDetailsView.Instance.Show(playerData.GetDailyData().maze_time, 0, 1, LevelType.Maze);
                break;

            case MenuOperationType.Challenge:
                // Challenge passes its daily counter together with the unlock level from
                // UnlockLevelInfo; GemStone and Maze pass only their daily counters.
                LevelDetailsView.Instance.Show(playerData.GetDailyData().challenge, 0, playerData.GetUnlockLevelInfo().ChallengeUnlockLevel, LevelType.Challenge);
                break;

            case MenuOperationType.Rebirth:
                RebirthView.Instance.Show();
                break;

            case MenuOperationType.Wings:
                WingsView.Instance.Show();
                break;

            case MenuOperationType.CloudData:
                // Cloud saves need a VIP level of at least Constant.VIP3; below that, a message is
                // shown instead.
                if (playerData.GetPlayerInfo().vip_level >= Constant.VIP3)
                    GameManager.Instance.ShowSimpleWindow("UI/CloudSaveView", MainSceneUIRoot.Instance.transform);
                else
                    GameManager.Instance.ShowOptionWindow("提示", "只有<color=#9F79EE>VIP3</color>以上可以使用该功能", MainSceneUIRoot.Instance.transform, null);
                break;

            case MenuOperationType.Mercenary:
                MercenaryView.Instance.Show(playerData);
                break;

            case MenuOperationType.Pet:
                PetView.Instance.Show();
                break;

            case MenuOperationType.Market:
                MarketView.Instance.Show();
                break;

            case MenuOperationType.GiftPackage:
                GiftPackageView.Instance.Show();
                break;

            case MenuOperationType.PropertyStore:
                PropertyStoreView.Instance.Show();
                break;

            case MenuOperationType.PickUpSetting:
                PickUpSettingView.Instance.Show();
                break;

            case MenuOperationType.SignIn:
                // The handler is subscribed before the coroutine starts so the completion event
                // cannot fire unheard. The waiting view stays up until the handler hides it.
                TimeManager.Instance.OnGetTimeCoplete += OnSignInGetTimeComplete;
                WaitingView.Instance.Show();
                StartCoroutine(TimeManager.Instance.GetTimeByFreeWeb());
                break;

            case MenuOperationType.Offline:
                TimeManager.Instance.OnGetTimeCoplete += OnOffLineGetTimeComplete;
                WaitingView.Instance.Show();
                StartCoroutine(TimeManager.Instance.GetTimeByFreeWeb());
                break;
        }
    }
}
