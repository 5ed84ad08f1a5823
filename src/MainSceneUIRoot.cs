/*
 * Boots the main scene's UI. On Start it loads the saved player data, applies the occupation and
 * attack-speed settings, starts every panel under the Top, Center, Others and Bottom children,
 * fills the data-driven panels, and then decides whether offline compensation must be fetched.
 * Start's order matters: the static Instance is set before any panel is started, and each panel is
 * started before InitViewData reaches it through that panel's own static Instance. While offline
 * compensation is pending, GameManager.IsCanPlay stays false until TimeManager raises its
 * completion event. Pausing and resuming the app switches background running on and off and writes
 * a backup save.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainSceneUIRoot : MonoBehaviour
{
    /// <summary>
    /// Assigned only in GetInstance during Start, so Instance is null until this object's Start has
    /// run.
    /// </summary>
    private static MainSceneUIRoot _mainSceneUIRoot;
    public static MainSceneUIRoot Instance
    {
        get { return _mainSceneUIRoot; }
    }
    /// <summary>
    /// Last flag received from OnApplicationPause; true while the app is in the background.
    /// </summary>
    private bool _isPause = false;
    private void Awake()
    {
        // Caps rendering at 18 frames per second, keeps the game running when it loses focus, and
        // stops the screen from sleeping. This runs in Awake, so it takes effect before this
        // object's Start.
        Application.targetFrameRate = 18;
        Application.runInBackground = true;
        Screen.sleepTimeout = SleepTimeout.NeverSleep;
    }
    private void Start()
    {
        var playerData = DataManager.Instance.LoadJonData();
        // The occupation id is copied to SpecialSkillManager before any panel is started.
        SpecialSkillManager.Instance.OccupationId = playerData.GetPlayerInfo().occupatin_id;
        // The attack time for the saved speed level is multiplied by 100 before it is handed to
        // GameManager.
        var attackTime = DailyDataManager.Instance.GetAttackTime(playerData.speed)*100;
        GameManager.Instance.ChangeAndroidAttackSpeed(attackTime);
        // Must come before InitView, because panels started there can reach
        // MainSceneUIRoot.Instance.
        GetInstance();
        InitView();
        InitViewData(playerData);
        GetOfflineGifts(playerData);
    }
    /// <summary>
    /// Unity calls this with true when the app goes to the background and with false when it
    /// returns.
    /// </summary>
    private void OnApplicationPause(bool isPause)
    {
        _isPause = isPause;
        if (!_isPause)
        {
            // On resume the app quits when CheckIsRuningXiuGaiQi reports true; otherwise
            // background running is stopped.
            if (GameManager.Instance.CheckIsRuningXiuGaiQi())
            {
                Application.Quit();
            }
            else
            {
                GameManager.Instance.StopRunInBackground();
            }
        }
        else
        {
            GameManager.Instance.StartRunInBackground();
            // The data is reloaded from storage rather than cached, and it is written with
            // SaveBeiFenJsonData as the app leaves the foreground.
            var playerData = DataManager.Instance.LoadJonData();
            DataManager.Instance.SaveBeiFenJsonData(playerData);
        }
    }
    #region private
    private void GetInstance()
    {
        _mainSceneUIRoot = this;
    }
    private void InitView()
    {
        // Each panel is looked up by child name. If a child is renamed or missing, Find returns
        // null and the chained GetComponent call throws.
        transform.Find("Top").GetComponent<TopInfoView>().OwnStart();

        var center = transform.Find("Center");
        center.Find("BattleView").GetComponent<BattleView>().OwnStart();
        center.Find("BagView").GetComponent<BagView>().OwnStart();
        center.Find("SkillView").GetComponent<SkillView>().OwnStart();
        center.Find("CharactorView").GetComponent<CharactorView>().OwnStart();
        center.Find("MenuView").GetComponent<MenuView>().OwnStart();
        
        var others = transform.Find("Others");
        others.Find("SkillMatView").GetComponent<SkillMaterialView>().OwnStart();
        others.Find("SkillRemoveView").GetComponent<SkillRemoveView>().OwnStart();
        others.Find("BagEquipmentDetailsView").GetComponent<BagEquipmentDetailsView>().OwnStart();
        others.Find("WaitingView").GetComponent<WaitingView>().OwnStart();
        others.Find("SelectLevelView").GetComponent<SelectLevelView>().OwnStart();
        others.Find("LevelDetailsView").GetComponent<LevelDetailsView>().OwnStart();
        others.Find("PropertyStoreView").GetComponent<PropertyStoreView>().OwnStart();
        others.Find("PickUpSettingView").GetComponent<PickUpSettingView>().OwnStart();
        others.Find("GiftPackageView").GetComponent<GiftPackageView>().OwnStart();
        others.Find("MarketView").GetComponent<MarketView>().OwnStart();
        others.Find("BreakUpView").GetComponent<BreakUpView>().OwnStart();
        others.Find("TalentMatView").GetComponent<TalentMaterialView>().OwnStart();
        others.Find("TalentRemoveView").GetComponent<TalentRemoveView>().OwnStart();
        others.Find("MercenaryView").GetComponent<MercenaryView>().OwnStart();
        others.Find("MissionView").GetComponent<MissionView>().OwnStart();
        others.Find("PetView").GetComponent<PetView>().OwnStart();
        others.Find("WingsView").GetComponent<WingsView>().OwnStart();
        others.Find("RebirthWindow").GetComponent<RebirthView>().OwnStart();
        others.Find("FireFieldWindow").GetComponent<FireFieldView>().OwnStart();
        var bottom = transform.Find("Bottom");
        bottom.GetComponent<BottomView>().OwnStart();
    }
    /// <summary>
    /// Only these twelve panels receive the player data here; the other started panels get nothing
    /// at this point.
    /// </summary>
    private void InitViewData(PlayerData playerData)
    {
        TopInfoView.Instance.InitViewData(playerData);
        MenuView.Instance.InitViewData(playerData);
        CharactorView.Instance.InitViewData(playerData);
        BattleView.Instance.InitViewData(playerData);
        BagView.Instance.InitViewData(playerData);
        SkillView.Instance.InitViewData(playerData);
        PickUpSettingView.Instance.InitViewData(playerData);
        MercenaryView.Instance.InitViewData(playerData);
        GiftPackageView.Instance.InitViewData(playerData);
        PetView.Instance.InitViewData(playerData);
        WingsView.Instance.InitViewData(playerData);
        RebirthView.Instance.InitViewData(playerData);
    }

    /// <summary>
    /// Handler for TimeManager.OnGetTimeCoplete. It unsubscribes first, so one request is handled
    /// once. A time of 0 counts as failure: a network notice is shown, while the waiting view and
    /// IsCanPlay stay as GetOfflineGifts left them.
    /// </summary>
    private void OnGetTimeCopmlete(int time)
    {
        TimeManager.Instance.OnGetTimeCoplete -= OnGetTimeCopmlete;
        if (time == 0)
        {
            GameManager.Instance.ShowOptionWindow("提示",
                                                  "获取时间失败，请检查网络",
                                                  transform);
        }
        else
        {
            // On success play is unblocked, and the gifts are computed from freshly loaded data
            // and the fetched time.
            GameManager.Instance.IsCanPlay = true;
            WaitingView.Instance.Hide();
            var playerData = DataManager.Instance.LoadJonData();
            var content = OffLineManager.Instance.GetOfflineGifts(playerData, time);
            GameManager.Instance.ShowOptionWindow("离线补偿", content, transform);
            // Resetting off_line_time to 0 and saving sends the next GetOfflineGifts check down
            // its else branch, so the same compensation is not granted twice.
            playerData.GetDailyData().off_line_time = 0;
            DataManager.Instance.SaveJsonData(playerData);
        }
    }

    /// <summary>
    /// A nonzero off_line_time means compensation is owed; zero unblocks play at once.
    /// </summary>
    private void GetOfflineGifts(PlayerData playerData)
    {
        if (playerData.GetDailyData().off_line_time != 0)
        {
            // The handler is attached before the coroutine starts. StartCoroutine runs the
            // coroutine synchronously up to its first yield, so an event raised there would
            // otherwise be missed.
            TimeManager.Instance.OnGetTimeCoplete += OnGetTimeCopmlete;
            WaitingView.Instance.Show();
            StartCoroutine(TimeManager.Instance.GetTimeByFreeWeb());
            GameManager.Instance.IsCanPlay = false;
        }
        else
        {
            GameManager.Instance.IsCanPlay = true;
        }
    }
    #endregion
}
