/*
 * Drives the pet panel. It caches the UI under its transform and shows one pet at a time from the
 * player's pet list: computed stats, star row, skill slots and pager. Button clicks open
 * confirmation windows, and their callbacks change the saved player data. OwnStart must run first,
 * because it sets the static Instance, fills every cached reference and starts the skill slots
 * before InitViewData or any event uses them. _presentPetIndex is the shared cursor into the pet
 * list. Actions that change data reload PlayerData through DataManager, modify it, save it and
 * redraw, while PetManager events for new pets and learned or removed skills keep the slots and
 * pager in step.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using Assets.Scripts.Constants;
using UnityEngine;
using UnityEngine.UI;

public class PetView : MonoBehaviour 
{
    /// <summary>
    /// Index of the shown pet in the list returned by GetPets; it is set to -1 when the list is
    /// empty. UpdateView clamps it back into range, so the pager buttons can move it by one without
    /// further checks.
    /// </summary>
    private int _presentPetIndex;
    
    /// <summary>
    /// Maps a learned skill id to the slot showing it, so study and removal events can find that
    /// slot. InitPetSkills and OnPetStudySkill add entries; OnPetRemoveSkill drops them one id at a
    /// time.
    /// </summary>
    private Dictionary<string,PetSkillItemView>_skillDic=new Dictionary<string, PetSkillItemView>();
    /// <summary>
    /// Skill slots in hierarchy order under SkillGrid; InitPetSkills binds slot i to idOrder[i].
    /// </summary>
    private PetSkillItemView[] _skillArr;
    /// <summary>
    /// Star images under StarList; UpdateStars shows the first star-count of them and hides the
    /// rest.
    /// </summary>
    private Image[] _stars;
    private Text   _nameText;
    private Text _typeText;
    private Text _powerGrowText;
    private Text _agileGrowText;
    private Text _magicGrowText;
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
    private Text _pageText;

    private Button _leftButton;
    private Button _rightButton;
    private Button _reNameButton;
    private Button _levelUpButton;
    private Button _rebirthButton;
    private Button _releaseButton;
    private Button _goOutButton;

    /// <summary>
    /// Visibility is switched through the CanvasGroup rather than by deactivating the object, so
    /// cached references and listeners stay in place while hidden.
    /// </summary>
    private CanvasGroup _canvasGroup;

    /// <summary>
    /// Set in GetInstance, so Instance is null until OwnStart has run.
    /// </summary>
    private static PetView _petView;

    public static PetView Instance
    {
        get { return _petView; }
    }

    /// <summary>
    /// Order matters: GetInstance must fill _skillArr and the buttons before AddListener subscribes
    /// to them and before each slot's own OwnStart runs.
    /// </summary>
    public void OwnStart()
    {
        GetInstance();
        AddListener();
        for (int i = 0; i < _skillArr.Length; i++)
        {
            _skillArr[i].OwnStart();
        }
    }

    /// <summary>
    /// First fill of the panel. It shows the first pet, or blank stats when the list is empty, and
    /// binds the skill slots to pet_id_order. The shown pet's stars decide how the slots look, and
    /// the out-state check compares out_pet with 0, the index being shown.
    /// </summary>
    public void InitViewData(PlayerData playerData)
    {
        List<PetDataContainer> pets = playerData.GetPets();
        int star = 0;
        if (pets.Count>0)
        {
            _presentPetIndex = 0;
            UpdateState(playerData.out_pet==0);
            InitPetProperties(playerData.GetPetSkills(),playerData.pet_id_order,pets[0].GetPetData());
            star = pets[0].GetPetData().star;
        }
        else
        {
            _presentPetIndex = -1;
            UpdateState(false);
            InitPetProperties();
        }
        // Skills are bound even when there is no pet, with a star value of 0.
        InitPetSkills(playerData.GetPetSkills(),playerData.pet_id_order,star);
        UpdatePages(pets);
        UpdatePageButtonState(pets.Count);
    }

    /// <summary>
    /// Redraws after a change. Unlike InitViewData, it keeps the current pet and only refreshes the
    /// active state of the existing slots instead of rebinding them. Example: with 3 pets and
    /// _presentPetIndex 3 after a release, Clamp(3, 0, 2) gives 2, so the last pet is shown; with 0
    /// pets the index becomes -1.
    /// </summary>
    public void UpdateView(PlayerData playerData)
    {
        List<PetDataContainer> pets = playerData.GetPets();
        int star = 0;
        if (pets.Count > 0)
        {
            _presentPetIndex = Mathf.Clamp(_presentPetIndex, 0, pets.Count - 1);
            // out_pet holds a pet index, or -1 when no pet is out; comparing it with the shown
            // index picks the go-out button label.
            UpdateState(playerData.out_pet==_presentPetIndex);
            InitPetProperties(playerData.GetPetSkills(),playerData.pet_id_order,pets[_presentPetIndex].GetPetData());
            star = pets[_presentPetIndex].GetPetData().star;
        }
        else
        {
            _presentPetIndex = -1;
            UpdateState(false);
            InitPetProperties();
        }
        UpdateSkillActiveState(star);
        UpdatePages(pets);
        UpdatePageButtonState(pets.Count);
    }

    /// <summary>
    /// Show and Hide change only alpha and raycast blocking; they do not redraw any data.
    /// </summary>
    public void Show()
    {
        _canvasGroup.alpha = 1f;
        _canvasGroup.blocksRaycasts = true;
    }

    public void Hide()
    {
        _canvasGroup.alpha = 0f;
        _canvasGroup.blocksRaycasts = false;
    }

    /// <summary>
    /// Caches every UI reference by fixed child paths under Window and registers this object as the
    /// static instance. A renamed or moved child makes Find return null, and the following
    /// GetComponent call then throws, so these paths must match the hierarchy.
    /// </summary>
    private void GetInstance()
    {
        _petView = this;
        _canvasGroup = transform.GetComponent<CanvasGroup>();
        Transform window = transform.Find("Window");
        Transform content = window.Find("Content");
        _nameText = window.Find("Header/WindowText").GetComponent<Text>();
        Transform verticalLayout = content.Find("PropertyInfo/VerticalLayout");
        // Star order follows the hierarchy order of the Image components found under StarList,
        // including one on StarList itself.
        _stars = verticalLayout.Find("StarRect/StarList").GetComponentsInChildren<Image>();
        Transform rect01 = verticalLayout.Find("Rect01");
        _typeText = rect01.Find("Type").GetComponent<Text>();
        _powerGrowText = rect01.Find("PowerGrow").GetComponent<Text>();
        Transform rect02 = verticalLayout.Find("Rect02");
        _agileGrowText = rect02.Find("AgileGrow").GetComponent<Text>();
        _magicGrowText = rect02.Find("MagicGrow").GetComponent<Text>(); 
        Transform rect1 = verticalLayout.Find("Rect1");
        _powerText = rect1.Find("Power").GetComponent<Text>();
        _lifeText = rect1.Find("Life").GetComponent<Text>();
        Transform rect2 = verticalLayout.Find("Rect2");
        _agileText = rect2.Find("Agile").GetComponent<Text>();
        _armorText = rect2.Find("Armor").GetComponent<Text>();
        Transform rect3 = verticalLayout.Find("Rect3");
        _magicText = rect3.Find("Magic").GetComponent<Text>();
        _shieldText = rect3.Find("Shield").GetComponent<Text>();
        Transform rect4 = verticalLayout.Find("Rect4");
        _attackText = rect4.Find("Attack").GetComponent<Text>();
        _defenceText = rect4.Find("Defence").GetComponent<Text>();
        Transform rect5 = verticalLayout.Find("Rect5");
        _hitText = rect5.Find("Hit").GetComponent<Text>();
        _avoidText = rect5.Find("Avoid").GetComponent<Text>();
        Transform rect6 = verticalLayout.Find("Rect6");
        _criticalText = rect6.Find("Critical").GetComponent<Text>();
        _criticalDamageText = rect6.Find("CriticalDamage").GetComponent<Text>();
        _skillArr = content.Find("SkillGrid").GetComponentsInChildren<PetSkillItemView>();
        Transform buttons = content.Find("Buttons");
        _reNameButton = buttons.Find("RenameBtn").GetComponent<Button>();
        _levelUpButton = buttons.Find("LevelUpBtn").GetComponent<Button>();
        _releaseButton = buttons.Find("ReleaseBtn").GetComponent<Button>();
        _goOutButton=buttons.Find("GoOutBtn").GetComponent<Button>();
        _rebirthButton=buttons.Find("RebirthBtn").GetComponent<Button>();
        // The go-out button's own label doubles as the state text that UpdateState switches.
        _stateText = _goOutButton.transform.Find("Text").GetComponent<Text>();
        Transform page = content.Find("Pagination");
        _leftButton = page.Find("LeftBtn").GetComponent<Button>();
        _rightButton = page.Find("RightBtn").GetComponent<Button>();
        _pageText = page.Find("Text").GetComponent<Text>();
    }

    /// <summary>
    /// PetManager.Instance must already exist when this runs, since its three events are subscribed
    /// here.
    /// </summary>
    private void AddListener()
    {
        PetManager.Instance.OnPetStudySkill += OnPetStudySkill;
        PetManager.Instance.OnPetSkillRemoved+=OnPetRemoveSkill;
        PetManager.Instance.OnGetPet += OnGetPet;
        _leftButton.onClick.AddListener(OnLeftButtonClicked);
        _rightButton.onClick.AddListener(OnRightButtonClicked);
        _reNameButton.onClick.AddListener(OnRenameButtonClicked);
        _levelUpButton.onClick.AddListener(OnLevelUpButtonClicked);
        _rebirthButton.onClick.AddListener(OnRebirthButtonClicked);
        _releaseButton.onClick.AddListener(OnReleaseButtonClicked);
        _goOutButton.onClick.AddListener(OnGoOutButtonClicked);
    }

    /// <summary>
    /// The property ids pick the property label inside CreateCharactorBasePropertyText; they
    /// must stay paired with the matching text field.
    /// </summary>
    private void InitPetProperties(Dictionary<string,int>skills,string[]idOrder, PetData petData)
    {
        // Stats come from PetManager.CalcPetProperties, which combines the pet data with the
        // learned skills. Only power, agility and magic have an extra part; every other row passes
        // 0 as its extra value.
        CalcPetPropertyBean petProperties = PetManager.Instance.CalcPetProperties(skills,idOrder, petData);
        // The header is the name followed by "lv" and the level; a level 12 pet reads as its name
        // plus "lv12".
        _nameText.text= petData.name+"lv"+petData.level;
        UpdateStars(petData.star);
        UpdateTypeAndGroth(petData);
        _powerText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_POWER, petProperties.base_power, petProperties.extra_power);
        _agileText.text =OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_AGILE, petProperties.base_agile, petProperties.extra_agile);
        _magicText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_MAGIC, petProperties.base_magic, petProperties.extra_magic);
        _lifeText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_LIFE, petProperties.max_hp, 0);
        _armorText.text=  OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_ARMOR,petProperties.armor,0);
        _shieldText.text =OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_SHIELD,petProperties.max_shield,0);
        _attackText.text =OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_ATTACK,petProperties.attack,0);
        _defenceText.text=OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_DEFENCE,petProperties.defence,0);
        _hitText.text =OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_HIT,petProperties.hit,0);
        _avoidText.text=OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_AVOID,petProperties.avoid,0);
        _criticalText.text=OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_CRITICAL,petProperties.critical,0);
        _criticalDamageText.text=OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_CRITICAL_DAMAGE,petProperties.critical_damage,0);
    }

    /// <summary>
    /// Empty-list variant. It clears the header, hides all stars and fills every row with zero base
    /// and extra values, so no earlier pet's numbers stay visible.
    /// </summary>
    private void InitPetProperties()
    {
        _nameText.text = "无";
        UpdateStars(0);
        ResetTypeAndGroth();
        _powerText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_POWER, 0, 0);
        _agileText.text =OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_AGILE, 0, 0);
        _magicText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_MAGIC, 0, 0);
        _lifeText.text=OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_LIFE, 0, 0);
        _armorText.text= OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_ARMOR, 0, 0);
        _shieldText.text =OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_SHIELD, 0, 0);
        _attackText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_ATTACK, 0, 0);
        _defenceText.text =OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_DEFENCE, 0, 0);
        _hitText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_HIT, 0, 0);
        _avoidText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_AVOID, 0, 0);
        _criticalText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_CRITICAL, 0, 0);
        _criticalDamageText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_CRITICAL_DAMAGE, 0, 0);
    }

    /// <summary>
    /// Binds slot i to skill id idOrder[i]. A learned id gets its level from skills and is recorded
    /// in _skillDic; an unlearned one is reset with an empty id and level 0. Example: idOrder
    /// {a,b,c} with skills {b:2} leaves slot 0 empty, shows b at level 2 in slot 1 and leaves slot
    /// 2 empty. OnPetStudySkill later looks for that empty id to find a free slot.
    /// </summary>
    private void InitPetSkills(Dictionary<string,int>skills,string[]idOrder,int star)
    {
        for (int i = 0; i < idOrder.Length; i++)
        {
            string id = idOrder[i];
            if (skills.ContainsKey(id))//成功学习的技能图标亮显
            {
                PetSkillItemView item = _skillArr[i];
                item.InitViewData(id,skills[id],star);
                _skillDic.Add(id,item);
            }
            else
            {
                _skillArr[i].InitViewData(string.Empty,0,star);//未学习的技能图标隐藏
            }
        }
    }

    /// <summary>
    /// Passes the current pet's star count to every slot so each can update its active look; slot
    /// contents stay as they are.
    /// </summary>
    private void UpdateSkillActiveState(int star)
    {
        for (int i = 0; i < _skillArr.Length; i++)
        {
            _skillArr[i].UpdateActiveState(star);
        }
    }

    /// <summary>
    /// The page label is one-based: index 0 of 4 pets reads 1/4, followed by a fixed second line.
    /// With no pets it reads 0/0.
    /// </summary>
    private void UpdatePages(List<PetDataContainer> pets)
    {
        if (pets.Count>0)
        {
            _pageText.text = (_presentPetIndex+1)+"/"+pets.Count+"\n(上限10)";
        }
        else
        {
            _pageText.text = "0/0"+"\n(上限10)";
        }
    }

    /// <summary>
    /// Left is enabled above index 0, and right while another pet follows. With 3 pets, index 0
    /// gives left off and right on, and index 2 gives left on and right off. With no pets the index
    /// is -1: left stays off, and right stays off because 0 &lt; 0 is false. The action buttons are
    /// also disabled then, since every one of their handlers indexes the pet list.
    /// </summary>
    private void UpdatePageButtonState(int max)
    {
        //页数不能越界
        _leftButton.interactable = (_presentPetIndex > 0);
        _rightButton.interactable = (_presentPetIndex + 1 < max);
        bool hasPet = max > 0;
        _reNameButton.interactable = hasPet;
        _levelUpButton.interactable = hasPet;
        _rebirthButton.interactable = hasPet;
        _releaseButton.interactable = hasPet;
        _goOutButton.interactable = hasPet;
    }

    /// <summary>
    /// Shows the first star images and hides the rest. A star value above the image count shows all
    /// of them; zero or less hides all.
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
    /// Picks the rest label when the shown pet is already out, and the battle label otherwise.
    /// </summary>
    private void UpdateState(bool isOut)
    {
        _stateText.text = isOut ? "休息" : "出战";
    }

    /// <summary>
    /// Writes the type line from petData.type and the three growth values inside rich-text color
    /// tags. A type outside the three handled cases leaves _typeText showing its previous text.
    /// </summary>
    private void UpdateTypeAndGroth(PetData petData)
    {
        switch (petData.type)
        {
            case PetType.Power:
                _typeText.text = "类型：<color=#FF50FF>"+"力量型"+"</color>";
                break;
            case PetType.Agile:
                _typeText.text = "类型：<color=#FF50FF>"+"敏捷型"+"</color>";
                break;
            case PetType.Magic:
                _typeText.text = "类型：<color=#FF50FF>"+"智力型"+"</color>";
                break;
        }
        _powerGrowText.text = "力量成长："+ "<color=#FF50FF>"+petData.power+"</color>";
        _agileGrowText.text = "敏捷成长："+ "<color=#FF50FF>" + petData.agile + "</color>";
        _magicGrowText.text = "智力成长："+ "<color=#FF50FF>" + petData.magic + "</color>";
    }

    /// <summary>
    /// Keeps the labels but drops the values, for the empty-list case.
    /// </summary>
    private void ResetTypeAndGroth()
    {
        _typeText.text = "类型：";
        _powerGrowText.text = "力量成长：";
        _agileGrowText.text = "敏捷成长：";
        _magicGrowText.text = "智力成长：";
    }

    /// <summary>
    /// New-pet event. If nothing was shown, the index moves to 0 and a full redraw shows the new
    /// pet. Otherwise the current pet stays on screen and only the pager text and buttons change.
    /// </summary>
    private void OnGetPet(PlayerData playerData)
    {
        if (_presentPetIndex==-1)
        {
            _presentPetIndex = 0;
            UpdateView(playerData);
        }
        else
        {
            UpdatePages(playerData.GetPets());
            UpdatePageButtonState(playerData.GetPets().Count);
        }    
    }

    /// <summary>
    /// Skill-learned event. An id already in _skillDic just has its slot's level refreshed. A new
    /// id takes the first slot whose Id is empty, is given its config material and level, and is
    /// recorded in _skillDic. UpdateView then redraws the stats, since skills feed into
    /// CalcPetProperties.
    /// </summary>
    private void OnPetStudySkill(string id,PlayerData playerData)
    {
        if (_skillDic.ContainsKey(id))
        {
            _skillDic[id].UpdateSkillItem(playerData.GetPetSkills()[id],0);
        }
        else
        {
            PetSkillItemView item = null;
            for (int i = 0; i < _skillArr.Length; i++)
            {
                if (item==null&&(_skillArr[i].Id==string.Empty))
                {
                    item = _skillArr[i];
                    break;
                }
            }
            item.UpdateSkillItem(ConfigDataManager.Instance.GetConfigMaterial(id), playerData.GetPetSkills()[id], 0);
            _skillDic.Add(id,item);
        }
        UpdateView(playerData);
    }

    /// <summary>
    /// The id must be present in _skillDic, because the Dictionary indexer throws
    /// KeyNotFoundException otherwise; the slot is cleared before its mapping is dropped.
    /// </summary>
    private void OnPetRemoveSkill(string id,PlayerData playerData)
    {
        _skillDic[id].RemoveSkill();
        _skillDic.Remove(id);
    }

    #region ButtonClickedCallBackFunc
    /// <summary>
    /// The pager buttons move the index by one and reload saved data. UpdateView clamps the result,
    /// and UpdatePageButtonState keeps the buttons from stepping past either end.
    /// </summary>
    private void OnLeftButtonClicked()
    {
        _presentPetIndex--;
        PlayerData playerData = DataManager.Instance.LoadJonData();
        UpdateView(playerData);
    }

    private void OnRightButtonClicked()
    {
        _presentPetIndex++;
        PlayerData playerData = DataManager.Instance.LoadJonData();
        UpdateView(playerData);
    }

    /// <summary>
    /// Opens an input window stating the diamond cost; Rename receives the entered text and handles
    /// validation and charging.
    /// </summary>
    private void OnRenameButtonClicked()
    {
        int diamond = PetManager.Instance.GetRenameRequireDiamond();
        string windowText = "花费<color=#9F79EE>"+diamond+"钻石</color>可以让宠物改名，首次改名后主属性增加5%";
        GameManager.Instance.ShowInputWindow("改名", windowText, "输入新名", MainSceneUIRoot.Instance.transform, Rename);
    }

    /// <summary>
    /// Checks the level cap, derived from the player's level and rebirth count, before showing the
    /// cost for the current level. LevelUp re-reads saved data and repeats this check before
    /// spending anything.
    /// </summary>
    private void OnLevelUpButtonClicked()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();
        PetData petData = playerData.GetPets()[_presentPetIndex].GetPetData();
        if (petData.level < PetManager.Instance.GetPetMaxLevel(playerData.GetPlayerInfo().level,playerData.GetPlayerInfo().rebirth))
        {
            int coin = PetManager.Instance.GetPetLevelUpRequireCoin(petData.level);
            int mat = PetManager.Instance.GetPetLevelUpRequireMat(petData.level);
            string windowText = "宠物说：你给我" + "<color=#999900>" + coin + "金币</color>"+ "和" + "<color=#999900>" + mat + "个糖</color>"+"，我就升一级";
            GameManager.Instance.ShowOptionWindow("升级", windowText, MainSceneUIRoot.Instance.transform,  LevelUp);
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "该宠物目前已无法升级",MainSceneUIRoot.Instance.transform, null);
        }
    }

    /// <summary>
    /// The guards run in order: first the minimum level from GetRebirthReqireLevel, then
    /// CheckIsCanRebirth. Either failure shows a notice and returns without opening the cost
    /// window, and ReBirth repeats both checks on confirmation.
    /// </summary>
    private void OnRebirthButtonClicked()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();
        PetData petData = playerData.GetPets()[_presentPetIndex].GetPetData();
        if (petData.level<PetManager.Instance.GetRebirthReqireLevel())
        {
            GameManager.Instance.ShowOptionWindow("提示", "只有10级以上的宠物可以重生",MainSceneUIRoot.Instance.transform,null);
            return;
        }
        if (!PetManager.Instance.CheckIsCanRebirth(petData))
        {
            GameManager.Instance.ShowOptionWindow("提示", "该宠物已经不能再重生",MainSceneUIRoot.Instance.transform, null);
            return;
        }
        int coin = PetManager.Instance.GetPetRebirthRequireCoin();
        int mat = PetManager.Instance.GetPetRebirthRequireMat();
        string windowText = "宠物说：你给我" + "<color=#999900>" + coin + "金币</color>"+ "和" + "<color=#999900>" + mat + "个糖</color>"+"我就重生"+
                            "\n\n（重生后等级降低5级，主属性成长+4，其他属性成长-2，但总和不变，任意属性成长低于3后无法继续重生）";
        GameManager.Instance.ShowOptionWindow("重生", windowText, MainSceneUIRoot.Instance.transform, ReBirth);
    }

    /// <summary>
    /// Asks for confirmation; Release does the removal.
    /// </summary>
    private void OnReleaseButtonClicked()
    {
        string windowText = "你确定要放生这只宠物吗？";
        GameManager.Instance.ShowOptionWindow("提示", windowText, MainSceneUIRoot.Instance.transform, Release);
    }

    /// <summary>
    /// Toggles the shown pet as the battle pet. If it is already out, out_pet becomes -1; otherwise
    /// it becomes this index, replacing any other pet. Battle-pet and player properties are
    /// recalculated before saving, so the stored derived values match the new choice.
    /// </summary>
    private void OnGoOutButtonClicked()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();
        if (playerData.out_pet==_presentPetIndex)
        {
            playerData.out_pet = -1;
            PetManager.Instance.CalculateCookedBattlePet( playerData);
        }
        else
        {
            playerData.out_pet = _presentPetIndex;
            PetManager.Instance.CalculateCookedBattlePet(playerData);
        }
        PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);
        DataManager.Instance.SaveJsonData(playerData);
        UpdateState(playerData.out_pet == _presentPetIndex);
    }
    #endregion

    #region CallBackFunc
    /// <summary>
    /// Valid names are 1 to 6 characters, each a CJK ideograph or word character.
    /// </summary>
    private void Rename(string name)
    {
        // The pattern accepts one or more characters that are in the 一 to 龥 range or are word
        // characters; the length test then caps the name at 6. A 7-character name matches the
        // pattern but fails the length test.
        Regex reg = new Regex("^[一-龥\\w]+$");
        Match match = reg.Match(name);
        if (match.Success && name.Length > 0 && name.Length <= 6)
        {
            int diamond = PetManager.Instance.GetRenameRequireDiamond();
            PlayerData playerData = DataManager.Instance.LoadJonData();
            // Diamonds are deducted, the pet renamed and the data saved, in that order, only when
            // the balance covers the cost. A shortfall shows a notice and changes nothing.
            if (playerData.GetPlayerInfo().diamond >= diamond)
            {
                PlayerInfoManager.Instance.ChangePlayerDiamond(playerData, -diamond);
                PetManager.Instance.PetRename(playerData, _presentPetIndex, name);
                DataManager.Instance.SaveJsonData(playerData);
                UpdateView(playerData);
            }
            else
            {
                GameManager.Instance.ShowOptionWindow("提示", "钻石不足",MainSceneUIRoot.Instance.transform,null);
            }
        }
        else
        {
            // This notice is parented to this view's transform, while the other notices use
            // MainSceneUIRoot.
            GameManager.Instance.ShowOptionWindow("提示", "名称不符合要求,名字长度1~6，只允许大小写字母、汉字、数字，不能有特殊符号", transform, null);
        }
    }

    /// <summary>
    /// 升级会提升动物的基础属性
    /// </summary>
    private void LevelUp()
    {
        // Re-reads saved data and repeats the cap check, returning silently past the cap. The cost
        // uses the level before the increment, and payment is taken only after both the coin and
        // the candy checks pass.
        PlayerData playerData = DataManager.Instance.LoadJonData();
        PetData petData = playerData.GetPets()[_presentPetIndex].GetPetData();
        if (petData.level < PetManager.Instance.GetPetMaxLevel(playerData.GetPlayerInfo().level, playerData.GetPlayerInfo().rebirth))
        {
            int coin = PetManager.Instance.GetPetLevelUpRequireCoin(petData.level);
            int mat = PetManager.Instance.GetPetLevelUpRequireMat(petData.level);
            MaterialInfo mi = new MaterialInfo(Constant.MATERIAL_ID_CANDY, mat);
            if (playerData.GetPlayerInfo().coin >= coin&&
                BagMaterialManager.Instance.CheckIsRequireMaterialEnough(playerData,mi))
            {
                PlayerInfoManager.Instance.ChangePlayerCoin(playerData,-coin);
                BagMaterialManager.Instance.DecreaseMaterialNumber(playerData,mi);
                petData.level++;
                // The battle pet's cooked values are recalculated only when the upgraded pet is
                // the one that is out.
                if (playerData.out_pet == _presentPetIndex)
                {
                    PetManager.Instance.CalculateCookedBattlePet(playerData);
                }
                DataManager.Instance.SaveJsonData(playerData);
                UpdateView(playerData);
                // Calling the click handler again reopens the cost window for the next level, or
                // the cap notice, so each further level needs its own confirmation.
                OnLevelUpButtonClicked();
            }
            else
            {
                GameManager.Instance.ShowOptionWindow("提示", "金币或材料不足",MainSceneUIRoot.Instance.transform,null);
            }
        }
    }

    /// <summary>
    /// Repeats the guards of OnRebirthButtonClicked, but a failure returns silently. On success it
    /// charges coin and candy, lets PetManager.Rebirth change the pet, then lowers the level by 5
    /// (level 12 becomes 7). The rebirth mission is refreshed before saving.
    /// </summary>
    private void ReBirth()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();
        PetData petData = playerData.GetPets()[_presentPetIndex].GetPetData();
        if (petData.level < PetManager.Instance.GetRebirthReqireLevel())
        {
            return;
        }
        if (!PetManager.Instance.CheckIsCanRebirth(petData))
        {
            return;
        }
        int coin = PetManager.Instance.GetPetRebirthRequireCoin();
        int mat = PetManager.Instance.GetPetRebirthRequireMat();
        MaterialInfo mi = new MaterialInfo(Constant.MATERIAL_ID_CANDY, mat);
        if (playerData.GetPlayerInfo().coin >= coin&&
            BagMaterialManager.Instance.CheckIsRequireMaterialEnough(playerData, mi))
        {
            PlayerInfoManager.Instance.ChangePlayerCoin(playerData,-coin);
            BagMaterialManager.Instance.DecreaseMaterialNumber(playerData, mi);
            PetManager.Instance.Rebirth(petData);
            petData.level -= 5;
            if (playerData.out_pet == _presentPetIndex)
            {
                PetManager.Instance.CalculateCookedBattlePet(playerData);
            }
            MissionManager.Instance.RefreshPetRebirthMission(playerData.GetMissionData());
            DataManager.Instance.SaveJsonData(playerData);
            UpdateView(playerData);
        }
        else
        {
            GameManager.Instance.ShowOptionWindow("提示", "金币或材料不足", MainSceneUIRoot.Instance.transform, null);
        }
    }

    /// <summary>
    /// If the released pet is out, it is recalled first and the properties recalculated. After
    /// removal, out_pet is shifted down when it pointed past the removed index, so it stays on the
    /// same pet. Example: with pets 0 to 3 and out_pet 3, releasing index 1 makes out_pet 2.
    /// UpdateView then clamps the index to the shorter list.
    /// </summary>
    private void Release()
    {
        PlayerData playerData = DataManager.Instance.LoadJonData();
        if (playerData.out_pet==_presentPetIndex)
        {
            playerData.out_pet = -1;
            PetManager.Instance.CalculateCookedBattlePet(playerData);
            PlayerPropertiesManager.Instance.ReCalculatePlayerCookedProperties(playerData);
        }
        PetDataContainer petDataContainer = playerData.GetPets()[_presentPetIndex];
        playerData.GetPets().Remove(petDataContainer);
        if (playerData.out_pet > _presentPetIndex)
        {
            playerData.out_pet--;
        }
        DataManager.Instance.SaveJsonData(playerData);
        UpdateView(playerData);
    }
    #endregion
}
