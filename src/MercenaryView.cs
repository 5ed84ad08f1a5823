/*
 * Shows one of three mercenary pages, chosen by the index _present from 0 to 2, and runs the
 * diamond, coin and material actions on that mercenary. OwnStart must run first: it caches the UI
 * found under the Window hierarchy, publishes the static Instance and wires the buttons. Each
 * action loads the save from DataManager, edits the mercenary at index _present, recalculates the
 * player's cooked properties, saves, and redraws with Show or a narrower update. Level and star
 * upgrades open a confirmation window first, and the confirm callback repeats the checks against a
 * fresh load.
 */
using UnityEngine;
using UnityEngine.UI;

public class MercenaryView : MonoBehaviour
{
    /// <summary>
    /// Page index into GetMercenaryInfo(); it also picks the type label, the skill ids and the page
    /// number.
    /// </summary>
    private int _present;
    private Image[] _stars;
    private MercenarySkillItemView[] _skills;

    private Button _leftButton;
    private Button _rightButton;
    private Button _renameButton;
    private Button _levelUpButton;
    private Button _starUpButton;
    private Button _goOutButton;
    private Button _unlockButton;

    private Text _pageText;
    private Text _nameText;
    private Text _typeText;
    private Text _powerText;
    private Text _agileText;
    private Text _magicText;
    private Text _lifeText;
    private Text _armorText;
    private Text _shieldText;
    private Text _attackText;
    private Text _defenceText;
    private Text _hitText;
    private Text _avoidText;
    private Text _criticalText;
    private Text _criticalDamageText;
    private Text _stateText;
    private Text _lockText;

    private CanvasGroup _canvasGroup;
    private CanvasGroup _contentCanvas;
    private CanvasGroup _lockCanvas;

    /// <summary>
    /// Set by GetInstance, so Instance is null until OwnStart has run.
    /// </summary>
    private static MercenaryView _mercenaryView;
    public static MercenaryView Instance { get { return _mercenaryView; } }
    public int Present { get { return _present; } }

    /// <summary>
    /// GetInstance comes first because AddListener and the skill loop use the buttons and _skills
    /// it finds.
    /// </summary>
    public void OwnStart()
    {
        GetInstance();
        AddListener();
        for (int i = 0; i < _skills.Length; i++)
        {
            _skills[i].OwnStart();
        }

    }

    /// <summary>
    /// Starts on the page that matches the player's own occupation; any other occupation id leaves
    /// _present as it was.
    /// </summary>
    public void InitViewData(PlayerData playerData)
    {
        switch (playerData.GetPlayerInfo().occupatin_id)
        {
            case Constant.OCCUPATION_ID_WARRIOR: _present = 0; break;
            case Constant.OCCUPATION_ID_RANGER: _present = 1; break;
            case Constant.OCCUPATION_ID_MAGICIAN: _present = 2; break;
        }

    }


    /// <summary>
    /// A locked mercenary shows only the lock panel with its unlock cost; otherwise every content
    /// part is refreshed. The view is made visible and clickable in both cases. The locked branch
    /// does not call UpdateButtonState, so the page handlers call it after Show.
    /// </summary>
    public void Show(PlayerData playerData)
    {
        MercenaryInfo mercenary = playerData.GetMercenaryInfo()[_present];
        UpdateName(mercenary);
        if (mercenary.is_lock)
        {
            UpdateLockText();
            HideContent();
        }
        else
        {
            ShowContent();
            UpdateStars(mercenary.star);
            UpdateProperties(mercenary);
            UpdateSkills(mercenary);
            // The go-out label depends on whether this page's index is the one stored in
            // out_mercenary.
            UpdateState(playerData.out_mercenary == _present);
            UpdateButtonState();
        }


        _canvasGroup.alpha = 1;
        _canvasGroup.blocksRaycasts = true;
    }

    public void Hide()
    {
        _canvasGroup.alpha = 0;
        _canvasGroup.blocksRaycasts = false;
    }

    /// <summary>
    /// Content and lock panels are switched together, so only one of them is visible and takes
    /// clicks.
    /// </summary>
    private void ShowContent()
    {
        _contentCanvas.alpha = 1;
        _contentCanvas.blocksRaycasts = true;
        _lockCanvas.alpha = 0;
        _lockCanvas.blocksRaycasts = false;
    }

    private void HideContent()
    {
        _contentCanvas.alpha = 0;
        _contentCanvas.blocksRaycasts = false;
        _lockCanvas.alpha = 1;
        _lockCanvas.blocksRaycasts = true;
    }

    /// <summary>
    /// Every path is looked up by name under Window; if a child is renamed or moved, the matching
    /// Find returns null and the GetComponent call after it throws.
    /// </summary>
    private void GetInstance()
    {
        _mercenaryView = this;
        _canvasGroup = transform.GetComponent<CanvasGroup>();
        Transform window = transform.Find("Window");
        Transform content = window.Find("Content");
        _contentCanvas =content.GetComponent<CanvasGroup>();
        // Skill slots and stars are collected in hierarchy order, which is the order UpdateSkills
        // and UpdateStars index them in.
        _skills = content.Find("SkillGrid").GetComponentsInChildren<MercenarySkillItemView>();
        Transform lockContent = window.Find("LockContent");
        _unlockButton = lockContent.Find("UnlockButton").GetComponent<Button>();
        _lockCanvas = lockContent.GetComponent<CanvasGroup>();
        _lockText= lockContent.Find("Text").GetComponent<Text>();
        _nameText = window.Find("Header/WindowText").GetComponent<Text>();
        Transform propertyInfo = content.Find("PropertyInfo/VerticalLayout");
        _stars = propertyInfo.Find("StarRect/StarList").GetComponentsInChildren<Image>();
        Transform rect0 = propertyInfo.Find("Rect0");
        _typeText = rect0.Find("Type").GetComponent<Text>();

        Transform rect1 = propertyInfo.Find("Rect1");
        _powerText = rect1.Find("Power").GetComponent<Text>();
        _lifeText = rect1.Find("Life").GetComponent<Text>();

        Transform rect2 = propertyInfo.Find("Rect2");
        _agileText = rect2.Find("Agile").GetComponent<Text>();
        _armorText = rect2.Find("Armor").GetComponent<Text>();

        Transform rect3 = propertyInfo.Find("Rect3");
        _magicText = rect3.Find("Magic").GetComponent<Text>();
        _shieldText = rect3.Find("Shield").GetComponent<Text>();

        Transform rect4 = propertyInfo.Find("Rect4");
        _attackText = rect4.Find("Attack").GetComponent<Text>();
        _defenceText = rect4.Find("Defence").GetComponent<Text>();

        Transform rect5 = propertyInfo.Find("Rect5");
        _hitText = rect5.Find("Hit").GetComponent<Text>();
        _avoidText = rect5.Find("Avoid").GetComponent<Text>();

        Transform rect6 = propertyInfo.Find("Rect6");
        _criticalText = rect6.Find("Critical").GetComponent<Text>();
        _criticalDamageText = rect6.Find("CriticalDamage").GetComponent<Text>();

        _renameButton = content.Find("RenameBtn").GetComponent<Button>();
        _levelUpButton = content.Find("LevelUpBtn").GetComponent<Button>();
        _starUpButton = content.Find("StarUpBtn").GetComponent<Button>();
        _goOutButton = content.Find("GoOutBtn").GetComponent<Button>();
        // The go-out button's own label serves as the state text.
        _stateText = _goOutButton.transform.Find("Text").GetComponent<Text>();

        Transform pagination = window.Find("Pagination");
        _leftButton = pagination.Find("LeftBtn").GetComponent<Button>();
        _rightButton = pagination.Find("RightBtn").GetComponent<Button>();
        _pageText = pagination.Find("Text").GetComponent<Text>();

    }
    private void AddListener()
    {
        _leftButton.onClick.AddListener(OnLeftButtonClicked);
        _rightButton.onClick.AddListener(OnRightButtonClicked);
        _renameButton.onClick.AddListener(OnRenameButtonClicked);
        _levelUpButton.onClick.AddListener(OnLevelUpButtonClicked);
        _starUpButton.onClick.AddListener(OnStarUpButtonClieked);
        _goOutButton.onClick.AddListener(OnGoOutButtonCliekd);
        _unlockButton.onClick.AddListener(OnUnLockButtonClicked);

    }

    private void UpdateName(MercenaryInfo mercenary)
    {
        // The level goes straight after "lv" with no space, so a level 12 mercenary reads as its
        // name followed by "lv12".
        _nameText.text = mercenary.name + "lv" + mercenary.level;
    }

    /// <summary>
    /// Each page passes its own fixed skill id per skill slot; the three slots assume skills has at
    /// least three entries.
    /// </summary>
    private void UpdateSkills(MercenaryInfo mercenary)
    {
        switch (_present)
        {
            case 0:
                _skills[0].InitViewData(mercenary, Constant.SKILL_ID_IGNORE_ARMOR, mercenary.skills[0]);
                _skills[1].InitViewData(mercenary, Constant.SKILL_ID_ADD_ARMOR, mercenary.skills[1]);
                _skills[2].InitViewData(mercenary, Constant.SKILL_ID_ADD_ATTACK, mercenary.skills[2]);
                break;
            case 1:
                _skills[0].InitViewData(mercenary, Constant.SKILL_ID_BURNING, mercenary.skills[0]);
                _skills[1].InitViewData(mercenary, Constant.SKILL_ID_ADD_LIFE, mercenary.skills[1]);
                _skills[2].InitViewData(mercenary, Constant.SKILL_ID_STEAL_LIFE, mercenary.skills[2]);
                break;
            case 2:
                _skills[0].InitViewData(mercenary, Constant.SKILL_ID_PURIFY, mercenary.skills[0]);
                _skills[1].InitViewData(mercenary, Constant.SKILL_ID_ADD_SHIELD, mercenary.skills[1]);
                _skills[2].InitViewData(mercenary, Constant.SKILL_ID_CRITICAL, mercenary.skills[2]);
                break;
        }
    }

    /// <summary>
    /// Shows the first star images and hides the rest: star 3 with five images leaves indexes 0 to
    /// 2 active, and a star at or above the image count shows them all.
    /// </summary>
    private void UpdateStars(int star)
    {
        for (int i = 0; i < _stars.Length; i++)
        {
            if (i < star)
            {
                _stars[i].gameObject.SetActive(true);
            }
            else
            {
                _stars[i].gameObject.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Stats come from MercenaryManager for this page; only power, agile and magic pass an extra
    /// bonus, and the other properties pass 0.
    /// </summary>
    public void UpdateProperties(MercenaryInfo mercenary)
    {
        MercenaryViewInfo viewInfo = MercenaryManager.Instance.GetMercenaryViewInfo(mercenary, _present);
        _typeText.text = "类型:<color=#FF50FF>" + GetTypeText() + "</color>";
        _powerText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_POWER, viewInfo.power, viewInfo.extra_power);
        _agileText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_AGILE, viewInfo.agile, viewInfo.extra_agile);
        _magicText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_MAGIC, viewInfo.magic, viewInfo.extra_magic);
        _lifeText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_LIFE, viewInfo.max_hp, 0);
        _armorText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_ARMOR, viewInfo.armor, 0);
        _shieldText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_SHIELD, viewInfo.max_shield, 0);
        _attackText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_ATTACK, viewInfo.attack, 0);
        _defenceText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_DEFENCE, viewInfo.defence, 0);
        _hitText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_HIT, viewInfo.hit, 0);
        _avoidText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_AVOID, viewInfo.avoid, 0);
        _criticalText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_CRITICAL, viewInfo.critical, 0);
        _criticalDamageText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_CRITICAL_DAMAGE, viewInfo.critical_damage, 0);

    }

    private string GetTypeText()
    {
        switch (_present)
        {

            case 0: return "力量型";
            case 1: return "敏捷型";
            case 2: return "智力型";
        }
        // An index outside 0..2 returns null, which the type line's concatenation turns into an
        // empty value.
        return null;
    }

    private void UpdateState(bool isOut)
    {
        _stateText.text = isOut ? "休息" : "出战";
    }
    private void UpdateButtonState()
    {
        // Left is disabled on page 0 and right on page 2; this is what keeps _present in range,
        // since the click handlers step it without a check.
        _leftButton.interactable = _present > 0;
        _rightButton.interactable = _present < 2;
        UpdatePage();
    }

    private void UpdatePage()
    {
        // Pages are shown one-based over a fixed total of 3: _present 1 gives "2/3".
        _pageText.text = (_present + 1) + "/" + 3;
    }

    private void UpdateLockText()
    {
        int cost = MercenaryManager.Instance.GetDiamondCostWhenUnlock();
        _lockText.text = OperationTextCreateManager.Instance.CreateMercenaryLockText(_present, cost);
    }
    /// <summary>
    /// Compares diamonds with the unlock cost, charges it as a negative change, clears is_lock,
    /// then recalculates and saves before redrawing. With too few diamonds nothing changes and a
    /// notice is shown.
    /// </summary>
    private void OnUnLockButtonClicked()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();
        int cost = MercenaryManager.Instance.GetDiamondCostWhenUnlock();
        if (playerData.GetPlayerInfo().diamond >= cost)
        {
            PlayerInfoManager.Instance.ChangePlayerDiamond(playerData, -cost);
            playerData.GetMercenaryInfo()[_present].is_lock = false;
            PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);
            DataManager.Instance.SaveJsonData(playerData);
            Show(playerData);
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "钻石不足", MainSceneUIRoot.Instance.transform, null);
        }
    }

    private void OnLeftButtonClicked()
    {
        // Steps one page back and redraws from a fresh load; UpdateButtonState runs after Show
        // because Show skips it for a locked mercenary.
        _present--;
        PlayerData playerData = DataManager.Instance.LoadJonData();
        Show(playerData);
        UpdateButtonState();
    }

    private void OnRightButtonClicked()
    {
        // Same as the left handler, one page forward.
        _present++;
        PlayerData playerData = DataManager.Instance.LoadJonData();
        Show(playerData);
        UpdateButtonState();
    }

    /// <summary>
    /// Only shows the cost and an input window; Rename validates the name and charges.
    /// </summary>
    private void OnRenameButtonClicked()
    {
        int cost = MercenaryManager.Instance.GetDiamondCostWhenRename();
        string text = "花费<color=#9F79EE>" + cost + "钻石</color>可以让佣兽改名，首次改名后主属性增加5%";
        GameManager.Instance.ShowInputWindow("改名", text, "输入新名", MainSceneUIRoot.Instance.transform, Rename);
    }

    /// <summary>
    /// The level cap depends on player level, the mercenary's star and rebirth. Under the cap the
    /// costs for the current level are shown and LevelUp runs on confirm; at the cap a notice is
    /// shown instead.
    /// </summary>
    private void OnLevelUpButtonClicked()
    {

        PlayerData playerData = DataManager.Instance.LoadJonData();
        MercenaryInfo mercenary = playerData.GetMercenaryInfo()[_present];
        if (mercenary.level < MercenaryManager.Instance.GetMercenaryLevelLimit(playerData.GetPlayerInfo().level, mercenary.star, playerData.GetPlayerInfo().rebirth))
        {
            int coinCost = MercenaryManager.Instance.GetCoinCostWhenLevelUp(mercenary.level);
            int matCost = MercenaryManager.Instance.GetMatCostWhenLevelUp(mercenary.level);
            string text = "佣兽说：你给我<color=#999900>" + coinCost + "金币</color>" + "和<color=#999900>" + matCost + "个肉</color>我就升一级";
            GameManager.Instance.ShowOptionWindow("升级", text, MainSceneUIRoot.Instance.transform, LevelUp);
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "当前无法升级，提高佣兽星级可提高佣兽等级上限，佣兽等级无法超过玩家等级", MainSceneUIRoot.Instance.transform, null);
        }
    }

    /// <summary>
    /// The star can rise only while it is below the player's star; the costs are looked up from the
    /// current star.
    /// </summary>
    private void OnStarUpButtonClieked()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();
        MercenaryInfo mercenary = playerData.GetMercenaryInfo()[_present];
        if (mercenary.star < playerData.GetPlayerInfo().star)
        {
            int coinCost = MercenaryManager.Instance.GetCoinCostWhenStarUp(mercenary.star);
            int matCost = MercenaryManager.Instance.GetMatCostWhenStarUp(mercenary.star);
            string text = "佣兽说：你给我<color=#999900>" + coinCost + "金币</color>" + "和<color=#999900>" + matCost + "个肉</color>我就升一颗星";
            GameManager.Instance.ShowOptionWindow("升星", text, MainSceneUIRoot.Instance.transform, StarUp);
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "佣兽星级无法超过玩家等级", MainSceneUIRoot.Instance.transform, null);
        }

    }

    /// <summary>
    /// The switch is always confirmed through a dialog first; ChangeState does the toggle.
    /// </summary>
    private void OnGoOutButtonCliekd()
    {
        GameManager.Instance.ShowOptionWindow("提示", "同一时刻只有1只佣兽可以出战，处于休息状态的佣兽，可以为角色提供<color=#999900>佣兽主属性x(星级x5%+25%)</color>的属性加成，是否切换状态", MainSceneUIRoot.Instance.transform, ChangeState);
    }

    /// <summary>
    /// Accepts 1 to 6 characters that match the pattern of word characters and one CJK range. A
    /// failing name shows a notice parented to this view rather than to the main UI root.
    /// </summary>
    private void Rename(string name)
    {
        System.Text.RegularExpressions.Regex regex = new System.Text.RegularExpressions.Regex(@"^[一-龥\w]+$");
        System.Text.RegularExpressions.Match match = regex.Match(name);
        if (match.Success && name.Length > 0 && name.Length <= 6)
        {
            int cost = MercenaryManager.Instance.GetDiamondCostWhenRename();
            PlayerData playerData = DataManager.Instance.LoadJonData();
            MercenaryInfo mercenary = playerData.GetMercenaryInfo()[_present];
            // Diamonds are checked only after the name passes, so an invalid name costs nothing.
            if (playerData.GetPlayerInfo().diamond >= cost)
            {
                PlayerInfoManager.Instance.ChangePlayerDiamond(playerData, -cost);
                // The last argument tells the name change whether this mercenary is the one
                // currently out.
                MercenaryManager.Instance.ChangeMercenaryName(mercenary, name, playerData.out_mercenary == _present);
                PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);
                DataManager.Instance.SaveJsonData(playerData);
                // Only the name and properties are redrawn, not the whole view.
                UpdateName(mercenary);
                UpdateProperties(mercenary);

            }
            else
            {
                GameManager.Instance.ShowOptionWindow("提示", "钻石不足", MainSceneUIRoot.Instance.transform, null);
            }
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "名称不符合要求,名字长度1~6，只允许大小写字母、汉字、数字，不能有特殊符号", this.transform, null);
        }

    }

    /// <summary>
    /// Runs on confirm and repeats the cap check and cost lookup on a fresh load, so it charges
    /// what the save holds at that moment. Coins and meat are both checked before either is taken,
    /// so a shortfall changes nothing; at the cap it returns without a notice.
    /// </summary>
    private void LevelUp()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();
        MercenaryInfo mercenary = playerData.GetMercenaryInfo()[_present];
        if (mercenary.level < MercenaryManager.Instance.GetMercenaryLevelLimit(playerData.GetPlayerInfo().level, mercenary.star, playerData.GetPlayerInfo().rebirth))
        {
            int coinCost = MercenaryManager.Instance.GetCoinCostWhenLevelUp(mercenary.level);
            int matCost = MercenaryManager.Instance.GetMatCostWhenLevelUp(mercenary.level);
            MaterialInfo material = new MaterialInfo(Constant.MATERIAL_ID_MEAT, matCost);
            if (playerData.GetPlayerInfo().coin >= coinCost && BagMaterialManager.Instance.CheckIsRequireMaterialEnough(playerData, material))
            {
                PlayerInfoManager.Instance.ChangePlayerCoin(playerData, -coinCost);
                BagMaterialManager.Instance.DecreaseMaterialNumber(playerData, material);
                mercenary.level++;
                PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);
                DataManager.Instance.SaveJsonData(playerData);
                Show(playerData);
            }
            else
            {
                GameManager.Instance.ShowOptionWindow("提示", "金币或材料不足", MainSceneUIRoot.Instance.transform, null);
            }
        }
    }

    /// <summary>
    /// Mirrors LevelUp with the star limit and star costs; the new star also feeds the level cap
    /// that LevelUp checks.
    /// </summary>
    private void StarUp()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();
        MercenaryInfo mercenary = playerData.GetMercenaryInfo()[_present];
        if (mercenary.star < playerData.GetPlayerInfo().star)
        {
            int coinCost = MercenaryManager.Instance.GetCoinCostWhenStarUp(mercenary.star);
            int matCost = MercenaryManager.Instance.GetMatCostWhenStarUp(mercenary.star);
            MaterialInfo material = new MaterialInfo(Constant.MATERIAL_ID_MEAT, matCost);
            if (playerData.GetPlayerInfo().coin >= coinCost && BagMaterialManager.Instance.CheckIsRequireMaterialEnough(playerData, material))
            {
                PlayerInfoManager.Instance.ChangePlayerCoin(playerData, -coinCost);
                BagMaterialManager.Instance.DecreaseMaterialNumber(playerData, material);
                mercenary.star++;
                PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);
                DataManager.Instance.SaveJsonData(playerData);
                Show(playerData);
            }
            else
            {
                GameManager.Instance.ShowOptionWindow("提示", "金币或材料不足", MainSceneUIRoot.Instance.transform, null);
            }
        }
    }

    /// <summary>
    /// Toggles the out state. If another mercenary or none is out, this page becomes the out one;
    /// if this page is already out, -1 leaves none out. With out_mercenary at 0, confirming on page
    /// 2 sets 2, and on page 0 sets -1. Only one index is stored, so at most one mercenary is out.
    /// </summary>
    private void ChangeState()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();
        if (playerData.out_mercenary != _present)
        {
            playerData.out_mercenary = _present;
        }
        else
        {
            playerData.out_mercenary = -1;
        }
        // Recalculated before saving, as in the other actions; only the state label is then
        // redrawn.
        PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);
        DataManager.Instance.SaveJsonData(playerData);
        UpdateState(playerData.out_mercenary == _present);
    }
}
