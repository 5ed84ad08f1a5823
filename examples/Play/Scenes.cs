// The scenes' objects that Unity would load from the scene files and that the code cannot create by
// asking: children it counts or indexes (GetComponentsInChildren, childCount, GetChild), the values
// set in the Inspector (public fields, BindProperty), labels it reads back, the scene's Toggle
// wiring, and the windows that start closed. Everything the code finds by path or GetComponent is
// made on demand by the engine stand-in.
using System;
using Assets.Scripts.Constants;
using cn.bmob.api;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

/// <summary>
/// Each registered builder creates a scene's objects before adding that scene's script component,
/// so the objects are in place when the script starts.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// PageSize sets how many items go on each page in Paged. Value i goes to Page(i / 6 + 1), so
    /// the 11 PropertyGift values fill Page1 with 6 and Page2 with 5.
    /// </summary>
    private const int PageSize = 6;

    public static void Register()
    {
        SceneManager.RegisterScene("Start", () =>
        {
            GameObject server = new GameObject("ServerManager");
            server.AddComponent<BmobUnity>();
            server.AddComponent<ServerManager>();
            new GameObject("Main").AddComponent<global::Main>();
        });
        SceneManager.RegisterScene("CreatePlayer", () =>
        {
            GameObject root = new GameObject("CreatePlayerView");
            // 职业：BindProperty 是职业 id，默认选中战士
            Transform taps = root.transform.Find("ChooseOccupation/Window/Taps");
            string[] occupations = { "Warrior", "Ranger", "Magician" };
            for (int i = 0; i < occupations.Length; i++)
            {
                // The ids 1, 2, 3 in array order match Occupation WARRIOR, HUNTER, MAGICIAN, so
                // the Ranger toggle carries HUNTER's id 2.
                Toggle toggle = Item<Toggle>(taps, occupations[i]);
                toggle.gameObject.AddComponent<BindProperty>().intProperty = i + 1;
                toggle.isOn = i == 0;
            }
            // The occupation window starts closed, so Pressable refuses its toggles until the game
            // reopens the window.
            Closed(root.transform.Find("ChooseOccupation"));
            root.AddComponent<CreatePlayerView>();
        });
        SceneManager.RegisterScene("Main", () =>
        {
            GameObject root = new GameObject("MainSceneUIRoot");
            BuildCenter(root.transform.Find("Center"));
            BuildOthers(root.transform.Find("Others"));
            BuildBottom(root.transform);
            // MainSceneUIRoot is added only after the three Build calls, so everything they create
            // exists when it starts.
            root.AddComponent<MainSceneUIRoot>();
            new GameObject("UnityAndroidInfoExchanger").AddComponent<UnityAndroidInfoExchanger>();
            new GameObject("CheatEvent").AddComponent<CheatEvent>();
            // 云存档窗口预制体：按钮在 Inspector 里接到它的 CloudSaveView（GetComponent：再次进入主场景时不重复添加）
            ((GameObject)Resources.Load("UI/CloudSaveView")).GetComponent<CloudSaveView>();
        });
    }

    private static void BuildCenter(Transform center)
    {
        // 战斗日志：循环使用的几行文本
        Transform log = center.Find("BattleView/BattleInfoView/Mask/Content");
        for (int i = 1; i <= 8; i++)
        {
            Item<Text>(log, "Text" + i);
        }

        // 技能栏 3 + 星级/3 个，天赋栏 2 + 星级/4 个（SkillManager、TalentManager）
        Transform skills = center.Find("SkillView/SkillWindow/Grid");
        // With these stars, Skill1 to Skill3 need 0, Skill4 needs 3 and Skill5 needs 6. At 6 stars
        // that gives 3 + 6/3 = 5 usable slots, the whole row.
        int[] skillStars = { 0, 0, 0, 3, 6 };
        for (int i = 0; i < skillStars.Length; i++)
        {
            Item<SkillItemView>(skills, "Skill" + (i + 1))._requireStar = skillStars[i];
        }
        Transform talents = center.Find("SkillView/TalentWindow/Grid");
        // Talent3 needs 4 stars, so at 4 stars there are 2 + 4/4 = 3 talents.
        int[] talentStars = { 0, 0, 4 };
        for (int i = 0; i < talentStars.Length; i++)
        {
            Item<TalentItemView>(talents, "Talent" + (i + 1))._requireStar = talentStars[i];
        }

        // 8 个装备位
        Transform equipments = center.Find("CharactorView/Content/Equipments");
        // Slots are named Slot0 to Slot7 with _position equal to the index, unlike the other lists
        // here, which start at 1.
        for (int i = 0; i < 8; i++)
        {
            Item<CharaEquipItemView>(equipments.Find("EquipmentList"), "Slot" + i)._position = i;
        }
        Additions(equipments.Find("EquipmentDetailsView/Content/VerticalLayout"));

        // 菜单：解锁等级（挑战只显示介绍，次数用完时提示）
        Transform menu = center.Find("MenuView");
        // The child order under MenuView follows these calls rather than the declared order of
        // MenuOperationType. Find's NAME#N and the show output both follow this child order.
        Menu(menu, MenuOperationType.Map, 1, "野外");
        Menu(menu, MenuOperationType.GemStone, 10, "宝石塔");
        Menu(menu, MenuOperationType.Temple, 20, "神庙");
        Menu(menu, MenuOperationType.Maze, 20, "翎之魔宫");
        Menu(menu, MenuOperationType.Dungeun, 25, "地牢");
        Menu(menu, MenuOperationType.Altar, 30, "祭坛");
        Menu(menu, MenuOperationType.Nest, 35, "巢穴");
        Menu(menu, MenuOperationType.Challenge, 45, "挑战");
        Menu(menu, MenuOperationType.Mission, 1, "任务");
        Menu(menu, MenuOperationType.Mercenary, 1, "佣兽");
        Menu(menu, MenuOperationType.Pet, 10, "宠物");
        Menu(menu, MenuOperationType.Wings, 15, "翅膀");
        Menu(menu, MenuOperationType.Rebirth, 40, "转生");
        Menu(menu, MenuOperationType.Market, 1, "商城");
        Menu(menu, MenuOperationType.PropertyStore, 1, "属性商店");
        Menu(menu, MenuOperationType.GiftPackage, 1, "礼包");
        Menu(menu, MenuOperationType.PickUpSetting, 1, "拾取设置");
        Menu(menu, MenuOperationType.SignIn, 1, "签到");
        Menu(menu, MenuOperationType.Offline, 1, "离线");
        Menu(menu, MenuOperationType.CloudData, 1, "云存档");
    }

    private static void BuildOthers(Transform others)
    {
        // 弹出窗口开始时关闭（翅膀窗口除外：它的行要在启动时数到，所以是激活的）
        string[] windows = { "SkillMatView", "SkillRemoveView", "BagEquipmentDetailsView", "WaitingView", "SelectLevelView", "LevelDetailsView", "PropertyStoreView",
            "PickUpSettingView", "GiftPackageView", "MarketView", "BreakUpView", "TalentMatView", "TalentRemoveView", "MercenaryView", "MissionView", "PetView" };
        // Each listed window gets alpha 0 and no raycasts. WingsView is not in the list, so it
        // stays open.
        foreach (string window in windows)
        {
            Closed(others.Find(window));
        }
        // These two windows are deactivated rather than closed, so Pressable reports their buttons
        // as "hidden" instead of "under the closed".
        others.Find("RebirthWindow").gameObject.SetActive(false);
        others.Find("FireFieldWindow").gameObject.SetActive(false);

        Transform details = others.Find("BagEquipmentDetailsView/Content");
        Additions(details.Find("Equiped/VerticalLayout"));
        Additions(details.Find("InBag/VerticalLayout"));

        // 关卡列表：行数取关卡最多的区域（普通关卡）
        Transform levels = others.Find("SelectLevelView/Window/ScrollRect/Content");
        ConfigDataManager config = ConfigDataManager.Instance;
        // Only five level-id arrays are compared. If their lengths were 30, 10, 8, 8 and 5, there
        // would be 30 LevelItemView rows.
        int rows = Math.Max(config.GetNormalLevelIdArr().Length, Math.Max(Math.Max(config.GetTempleLevelIdArr().Length, config.GetDungeunLevelIdArr().Length),
            Math.Max(config.GetAltarLevelIdArr().Length, config.GetNestIdArr().Length)));
        for (int i = 1; i <= rows; i++)
        {
            Item<LevelItemView>(levels, "Level" + i);
        }

        string[] propertyNames = { "全属性", "力量", "敏捷", "智力", "力量转敏捷", "力量转智力", "敏捷转力量", "敏捷转智力", "智力转力量", "智力转敏捷", "无字天书" };
        // Labels are taken by index. The 11 names here must stay in the same order and count as
        // PropertyGift's 11 values, just as the 10 market names must match MarketGift.
        Paged<PropertyGiftItemView, PropertyGift>(others.Find("PropertyStoreView/Window/Content"), propertyNames, (item, type) => item._giftType = type);
        string[] marketNames = { "金币", "石英", "副本次数", "离线时间", "战斗速度", "肉", "糖", "转职战士", "转职猎人", "转职法师" };
        Paged<MarketGiftItemView, MarketGift>(others.Find("MarketView/Window/Content"), marketNames, (item, type) => item._type = type);
        // With null labels, the items get no Text. The 8 mission values fill Page1 with 6 and
        // Page2 with 2.
        Paged<MissionItemView, MissionType>(others.Find("MissionView/Window/Content"), null, (item, type) => item._type = type);

        // 拾取品质与粉碎品质
        Transform pickUp = others.Find("PickUpSettingView/Window/ToggleGroup");
        Transform breakUp = others.Find("BreakUpView/Window/Content");
        foreach (EquipmentQuality quality in Enum.GetValues<EquipmentQuality>())
        {
            // Removing the prefix names the objects White, Green, Blue and Purple. Both the
            // pick-up toggle and the break-up button carry the same value, 1 to 4.
            string name = quality.ToString().Substring("EquipmentQuality_".Length);
            Item<Toggle>(pickUp, name).gameObject.AddComponent<PickUpToggleView>()._quality = (int)quality;
            Item<Button>(breakUp, name).gameObject.AddComponent<BindProperty>().intProperty = (int)quality;
        }
        // 品质开关在一个 ToggleGroup 里
        Group(pickUp.GetComponentsInChildren<Toggle>());

        // 佣兽：3 个技能位（_index 对应 skills 数组），星级不超过玩家星级
        Transform mercenary = others.Find("MercenaryView/Window/Content");
        int[] mercenaryStars = { 1, 3, 5 };
        for (int i = 0; i < mercenaryStars.Length; i++)
        {
            MercenarySkillItemView skill = Item<MercenarySkillItemView>(mercenary.Find("SkillGrid"), "Skill" + (i + 1));
            // The three mercenary skill slots get _index 0 to 2 and need 1, 3 and 5 stars.
            skill._index = i;
            skill._requireStar = mercenaryStars[i];
        }
        // The mercenary star row has 6 images and the pet star row has 10, matching the highest
        // star counts used above.
        Stars(mercenary.Find("PropertyInfo/VerticalLayout/StarRect/StarList"), 6);
        // 左箭头开始时不可按：锁住的佣兽页不更新箭头，第一页之前没有页
        others.Find("MercenaryView/Window/Pagination/LeftBtn").GetComponent<Button>().interactable = false;

        // 宠物：6 个技能位（pet_id_order），按 PetManager 的星级解锁；最高 10 星
        Transform pet = others.Find("PetView/Window/Content");
        int[] petStars = { 1, 2, 4, 6, 8, 10 };
        for (int i = 0; i < petStars.Length; i++)
        {
            Item<PetSkillItemView>(pet.Find("SkillGrid"), "Skill" + (i + 1))._requireStar = petStars[i];
        }
        Stars(pet.Find("PropertyInfo/VerticalLayout/StarRect/StarList"), 10);

        Transform wings = others.Find("WingsView/Window/Content/VerticalLayout");
        foreach (WingsItemType type in Enum.GetValues<WingsItemType>())
        {
            // Each WingsItem is named after its type, and _value points at the Text on its Value
            // child.
            WingsItem item = Item<WingsItem>(wings, type.ToString());
            item._type = type;
            item._value = item.transform.Find("Value").GetComponent<Text>();
        }
    }

    /// <summary>
    /// The tab Toggles, wired to the views' SetIsShow as in the scene: the bottom tabs form one
    /// ToggleGroup and the bag's tabs another. The battle tab and the equipment page start on; the
    /// views of the other tabs start closed.
    /// </summary>
    private static void BuildBottom(Transform root)
    {
        Transform bottom = root.Find("Bottom");
        Transform center = root.Find("Center");
        // The five bottom tabs form one group, with only the battle tab on. Each Tab call for a
        // tab that starts off closes that tab's view, so only BattleView starts visible.
        Group(
            Tab(bottom, "BattleToggle", true, center.Find("BattleView").GetComponent<BattleView>().SetIsShow),
            Tab(bottom, "BagToggle", false, center.Find("BagView").GetComponent<BagView>().SetIsShow),
            Tab(bottom, "SkillToggle", false, center.Find("SkillView").GetComponent<SkillView>().SetIsShow),
            Tab(bottom, "CharactorToggle", false, center.Find("CharactorView").GetComponent<CharactorView>().SetIsShow),
            Tab(bottom, "MenuToggle", false, center.Find("MenuView").GetComponent<MenuView>().SetIsShow));

        // 材料页开始时隐藏：两页都按 blocksRaycasts 判断是否改写背包标题的容量
        Transform bag = center.Find("BagView/Background");
        // The bag tabs form a separate group, so switching them leaves the bottom tabs as they
        // are.
        Group(
            Tab(bag, "Taps/EquipmentToggle", true, bag.Find("Items/EquipmentScrollRect").GetComponent<BagEquipmentView>().SetIsShow),
            Tab(bag, "Taps/MaterialToggle", false, bag.Find("Items/MaterialScrollRect").GetComponent<BagMaterialView>().SetIsShow));
    }

    /// <summary>A new child object named name under parent, with a T on it.</summary>
    private static T Item<T>(Transform parent, string name) where T : Component
    {
        GameObject go = new GameObject(name);
        // A new child is placed after its existing siblings, so children are in creation order,
        // the order NAME#N counts in.
        go.transform.SetParent(parent);
        return go.AddComponent<T>();
    }

    private static void Menu(Transform menu, MenuOperationType type, int unLockLevel, string label)
    {
        // The item is named after its enum value, so a path such as MenuView/Pet reaches it. The
        // label goes on the item's Text child.
        MenuItemView item = Item<MenuItemView>(menu, type.ToString());
        item._type = type;
        item._unLockLevel = unLockLevel;
        item.transform.Find("Text").GetComponent<Text>().text = label;
    }

    /// <summary>Addition rows: up to 7 additions (red quality) and one forge increase.</summary>
    private static void Additions(Transform verticalLayout)
    {
        for (int i = 1; i <= 8; i++)
        {
            Item<AdditionItemView>(verticalLayout, "Addition" + i);
        }
    }

    private static void Stars(Transform starList, int count)
    {
        for (int i = 1; i <= count; i++)
        {
            Item<Image>(starList, "Star" + i);
        }
    }

    /// <summary>
    /// PageGridView pages (Page1, Page2...) of PageSize items, one per enum value, named after it;
    /// only the first page is active. labels: the item's Text, read back as the gift name.
    /// </summary>
    private static void Paged<TItem, TEnum>(Transform content, string[] labels, Action<TItem, TEnum> set) where TItem : Component where TEnum : struct, Enum
    {
        TEnum[] values = Enum.GetValues<TEnum>();
        for (int i = 0; i < values.Length; i++)
        {
            // i / PageSize + 1 puts i from 0 to 5 on Page1 and i from 6 to 11 on Page2.
            Transform page = content.Find("Page" + (i / PageSize + 1));
            // Every item sets its page's active state again, always to the same value for that
            // page, so only Page1 stays active.
            page.gameObject.SetActive(i < PageSize);
            TItem item = Item<TItem>(page, values[i].ToString());
            set(item, values[i]);
            if (labels != null)
            {
                item.transform.Find("Text").GetComponent<Text>().text = labels[i];
            }
        }
    }

    private static void Closed(Transform window)
    {
        CanvasGroup group = window.GetComponent<CanvasGroup>();
        // alpha 0 hides the window's texts from show. blocksRaycasts false makes Pressable refuse
        // the buttons under it.
        group.alpha = 0;
        group.blocksRaycasts = false;
    }

    /// <summary>A tab Toggle set to isOn, then wired to show; a tab that starts off closes its view.</summary>
    private static Toggle Tab(Transform parent, string path, bool isOn, UnityAction<bool> show)
    {
        Toggle toggle = parent.Find(path).GetComponent<Toggle>();
        // isOn is set before the listener is added, so the starting state does not call show.
        toggle.isOn = isOn;
        toggle.onValueChanged.AddListener(show);
        if (!isOn)
        {
            // show.Target is the view whose SetIsShow was passed, so the view of a tab that starts
            // off is the one that gets closed.
            Closed(((Component)show.Target).transform);
        }
        return toggle;
    }

    /// <summary>A ToggleGroup: turning one Toggle on turns the others off.</summary>
    private static void Group(params Toggle[] group)
    {
        foreach (Toggle toggle in group)
        {
            // A toggle acts on the others only when it turns on. Turning the others off runs their
            // listeners with false, which do nothing, so the switch does not cascade.
            toggle.onValueChanged.AddListener(isOn =>
            {
                foreach (Toggle other in group)
                {
                    if (isOn && other != toggle)
                    {
                        other.isOn = false;
                    }
                }
            });
        }
    }
}
