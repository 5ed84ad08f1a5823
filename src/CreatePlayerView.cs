/*
 * Runs the new-player flow: a name window, then an occupation window, then a fresh save and a
 * switch to the main scene. InitView wires each occupation toggle to record its id, with warrior
 * as the default. OnConfirmName validates the name and swaps the windows. OnConfirmOccupation
 * builds and saves the starting PlayerData from the stored name and occupation, then loads the
 * main scene.
 */
using Assets.Scripts.Constants;
using Assets.Scripts.Constants.UIScriptInterface;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class CreatePlayerView : MonoBehaviour
{
    private string _playerName;

    private CanvasGroup _nameWindow;
    private CanvasGroup _occupationWindow;

    private InputField _nameInput;
    
    private int _occupationId;

    private void Awake()
    {
        // targetFrameRate is a global setting, so this cap stays in force after the scene changes.
        Application.targetFrameRate = 18;
    }

    void Start()
    {
        InitView();
    }

    private void InitView()
    {
        _nameWindow = transform.Find("InputPlayerName").GetComponent<CanvasGroup>();
        _nameInput = _nameWindow.transform.Find("Window/NameInput").GetComponent<InputField>();

        _occupationWindow = transform.Find("ChooseOccupation").GetComponent<CanvasGroup>();
        Toggle[] toggles = _occupationWindow.transform.Find("Window/Taps").GetComponentsInChildren<Toggle>();
        for (int index = 0; index < toggles.Length; index++)
        {
            Toggle toggle = toggles[index];
            // Each toggle carries its occupation id in a BindProperty. The id and the toggle are
            // new locals on every iteration, so each listener keeps its own pair.
            int id = toggle.transform.GetComponent<BindProperty>().intProperty;
            toggle.onValueChanged.AddListener(a => OnChangeOccupation(id, toggle.isOn));
        }
        _occupationId = Constant.OCCUPATION_ID_WARRIOR;
    }
    private void OnChangeOccupation(int occupationId, bool isOn)
    {
        // Only the toggle being switched on changes the choice, and the off event from the
        // previously selected toggle is ignored.
        if (isOn == true)
        {
            _occupationId = occupationId;
        }
    }
    public void OnConfirmName()
    {
        _playerName = _nameInput.text;
        // Accepts one or more characters from a character range or word characters. Together with
        // the length check, names of 1 to 6 characters pass.
        Regex regex = new Regex(@"^[一-龥\w]+$");
        var match = regex.Match(_playerName);
        // 检查名称是否合法
        if (match.Success == true && _playerName.Length > 0 && _playerName.Length <= 6)
        {
            // The occupation window becomes usable only after this point, so _playerName holds an
            // accepted name by the time OnConfirmOccupation runs.
            _nameWindow.alpha = 0;
            _nameWindow.blocksRaycasts = false;

            _occupationWindow.alpha = 1;
            _occupationWindow.blocksRaycasts = true;
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "名称不符合要求,名字长度1~6，只允许大小写字母、汉字、数字，不能有特殊符号", transform, null);
        }
    }
    public void OnConfirmOccupation()
    {
        CreatePlayerData(_occupationId, _playerName);

        // CreatePlayerData saves before returning, so the save is written before the scene switch.
        SceneManager.LoadScene(GameScene.Main.ToString());
    }
    public void OnCancleButtonClicked()
    {
        Application.Quit();
    }
    private void CreatePlayerData(int occupationId, string playerName)
    {
        PlayerData playerData = new PlayerData(true);
        playerData.version = Constant.APP_VERSION;
        playerData.CDKey = CDKeyManager.Instance.CreateOneCDKeyNumber();

        playerData.GetPlayerInfo().name = playerName;
        playerData.GetPlayerInfo().occupatin_id = occupationId;
        playerData.GetPlayerInfo().IMEI = GameManager.Instance.GetAndroidImei();

        playerData.GetDailyData().remain_play_time = 12000;

        //初始化玩家信息
        playerData.GetPlayerInfo().level = 1;
        playerData.GetPlayerInfo().star = 1;
        playerData.GetPlayerInfo().require_exp = PlayerInfoManager.Instance.GetLevelUpRequireExp(1);

        //初始化佣兵       
        playerData.SetMercenaryInfo(MercenaryManager.Instance.GetMercenaryInfoAtStart(occupationId));

        playerData.GetPlayerInfo().max_off_line = Constant.MIN_OFFLINE_TIME;

        //初始化掉落率
        playerData.red_rate = PlayerInfoManager.Instance.RollRedDropRate();
        playerData.talent_rate = PlayerInfoManager.Instance.RollTalentDropRate();

        //初始化人物属性和技能
        PlayerPropertiesManager.Instance.InitPlayerBaseProperteisByOccupationId(playerData, occupationId);
        SkillManager.Instance.InitPlayerSkill(playerData, occupationId);

        //初始化天赋
        TalentManager.Instance.InitTalent(playerData, occupationId);

        //初始化人物最终属性
        PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);

        //初始化战斗信息
        BattleManager.Instance.InitBattleAndReturn(playerData);

        //给玩家装备初始装备,佐证道等
        BagEquipmentManager.Instance.GetOneNewEquipment(playerData, new EquipmentContainer(GivePlayerWeapenAtStart(occupationId)));
        BagMaterialManager.Instance.GetOneMaterial(playerData, new MaterialInfo("102", 300));

        DataManager.Instance.SaveJsonData(playerData);
    }
    private Equipment GivePlayerWeapenAtStart(int occupationId)
    {
        // Builds a level 1 item of purple quality for position 0 with four fixed additions.
        Equipment equipment = new Equipment(true);
        equipment.level = 1;
        equipment.position = 0;
        equipment.quality = Constant.QUALITY_PURPLE;
        equipment.additions.Add(new Addition(7, 20));
        equipment.additions.Add(new Addition(1, 10));
        equipment.additions.Add(new Addition(2, 10));
        equipment.additions.Add(new Addition(3, 10));
        return equipment;
    }
}
