/*
 * Shows the battle health frames: one for the player, optional ones for a mercenary and a pet, and
 * three for monsters. OwnStart caches the frames by name, subscribes to BattleManager,
 * MercenaryManager and PetManager events, and starts every frame; OnDestroy removes those
 * subscriptions. InitViewData and the refresh methods redraw all frames from a
 * BattleInfoContainer. Hp and shield events route each single update to the frame whose target id
 * matches. Mercenary and pet frames join the left layout only while present, so the layout stacks
 * only the frames in use.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleActionView : MonoBehaviour
{
    //静态字段
    private static BattleActionView _battleActionView;


    //窗口组件
    private Transform        _leftLayout;
    /// <summary>
    /// The player frame always stays inside _leftLayout, while the mercenary and pet frames move in
    /// and out of it.
    /// </summary>
    private BattleFrameView _playerFrame;           //主角血量框
    private BattleFrameView _mercenaryFrame;        //佣兵血量框
    private BattleFrameView _petFrame;              //宠物血量框
    /// <summary>
    /// Monster frames are never reparented; they are only shown or hidden.
    /// </summary>
    private BattleFrameView _monster1Frame;         //敌人1血量框
    private BattleFrameView _monster2Frame;         //敌人2血量框
    private BattleFrameView _monster3Frame;         //敌人3血量框

    //静态 get 属性 
    public static BattleActionView Instance
    {
        get { return _battleActionView; }
    }
    public void OwnStart()
    {
        //获取实例
        GetInstance();
        AddListener();

        // Every frame needs its OwnStart before any Init or update call, because that is where it
        // caches its texts, bars and animators.
        _playerFrame.OwnStart();
        _mercenaryFrame.OwnStart();
        _petFrame.OwnStart();
        _monster1Frame.OwnStart();
        _monster2Frame.OwnStart();
        _monster3Frame.OwnStart();
    }

    /// <summary>
    /// 初始化准备
    /// </summary>
    /// <param name="playerName">玩家名称</param>
    /// <param name="battleInfo">战斗信息</param>
    public void InitViewData(string playerName, BattleInfoContainer battleInfo)
    {
        #region 玩家血量框
        BattlePlayer bp  = battleInfo.battle_player;
        // Both texts come from BattleInfoManager.CreateOneProgressText, taking the present and
        // maximum values.
        string       hp  = BattleInfoManager.Instance.CreateOneProgressText(bp.present_hp, bp.max_hp);
        string       shield    = BattleInfoManager.Instance.CreateOneProgressText(bp.present_shield, bp.max_shield);

        // The name is wrapped in a rich-text color tag; the mercenary and pet names get the same
        // color.
        playerName = "<color=#d200d2>" + playerName + "</color>";
        // At start only texts are passed, and InitPlayerViewData fills both player bars to 1.
        _playerFrame.InitPlayerViewData(playerName, hp, shield);
        #endregion

        
        //当佣兵Container 不为空的时候才生成血条
        RefreshMercenaryFrame(_mercenaryFrame, battleInfo.mercenary);
        //当宠物Container 不为空的时候才生成血条
        RefreshPetFrame(_petFrame, battleInfo.pet);

        BattleMonster monster1 = battleInfo.no1_battle_monster;
        BattleMonster monster2 = battleInfo.no2_battle_monster;
        BattleMonster monster3 = battleInfo.no3_battle_monster;
        // A null slot in the container hides that monster frame, so fewer than three monsters
        // leave the later frames hidden.
        RefreshOneMonsterFrame(_monster1Frame, monster1);
        RefreshOneMonsterFrame(_monster2Frame, monster2);
        RefreshOneMonsterFrame(_monster3Frame, monster3);
    }

    #region 刷新各个滑动条
    /// <summary>
    /// Unlike InitViewData, this computes the player's real bar fills instead of starting them
    /// full.
    /// </summary>
    public void RefreshAllFrameData(BattleInfoContainer battleInfo)
    {
        #region 玩家血量框
        BattlePlayer bp      = battleInfo.battle_player;
        string       hp      = BattleInfoManager.Instance.CreateOneProgressText(bp.present_hp, bp.max_hp);
        string       shield  = BattleInfoManager.Instance.CreateOneProgressText(bp.present_shield, bp.max_shield);

        // Float casts keep the division from truncating. Example: 30/120 gives 0.25 instead of 0.
        // A player with no shield (special skill 10) gets an empty shield bar.
        float hpProgress   = (float)bp.present_hp / (float)bp.max_hp;
        float shieldProgress    = bp.max_shield == 0 ? 0 : (float)bp.present_shield / (float)bp.max_shield;
        // InitViewData only sets the bars, so the player's icon and name stay as set at start.
        _playerFrame.InitViewData(hp, shield, hpProgress, shieldProgress);
        #endregion

        //当佣兵Container 不为空的时候才生成
        RefreshMercenaryFrame(_mercenaryFrame, battleInfo.mercenary);
        //当宠物Container 不为空的时候才生成
        RefreshPetFrame(_petFrame, battleInfo.pet);


        BattleMonster monster1 = battleInfo.no1_battle_monster;
        BattleMonster monster2 = battleInfo.no2_battle_monster;
        BattleMonster monster3 = battleInfo.no3_battle_monster;

        RefreshOneMonsterFrame(_monster1Frame, monster1);
        RefreshOneMonsterFrame(_monster2Frame, monster2);
        RefreshOneMonsterFrame(_monster3Frame, monster3);
    }
    #endregion

    #region 刷新各个滑动条 玩家没有死亡的情况
    /// <summary>
    /// This does the same steps as RefreshAllFrameData, so either one gives the same redraw.
    /// </summary>
    public void RefreshAllFrameDataWhenPlayerNoneDeath(BattleInfoContainer battleInfo)
    {
        #region 玩家血量框
        BattlePlayer bp = battleInfo.battle_player;
        string hp = BattleInfoManager.Instance.CreateOneProgressText(bp.present_hp, bp.max_hp);
        string shield = BattleInfoManager.Instance.CreateOneProgressText(bp.present_shield, bp.max_shield);

        // Example: 45 of 60 hp gives a fill of 0.75.
        float hpProgress = (float)bp.present_hp / (float)bp.max_hp;
        // A zero maximum shield gives an empty bar instead of a division by zero.
        float shieldProgress = bp.max_shield == 0 ? 0 : (float)bp.present_shield / (float)bp.max_shield;
        _playerFrame.InitViewData(hp, shield, hpProgress, shieldProgress);
        #endregion

        //当佣兵Container 不为空的时候才生成
        RefreshMercenaryFrame(_mercenaryFrame, battleInfo.mercenary);
        //当宠物Container 不为空的时候才生成
        RefreshPetFrame(_petFrame, battleInfo.pet);


        BattleMonster monster1 = battleInfo.no1_battle_monster;
        BattleMonster monster2 = battleInfo.no2_battle_monster;
        BattleMonster monster3 = battleInfo.no3_battle_monster;

        RefreshOneMonsterFrame(_monster1Frame, monster1);
        RefreshOneMonsterFrame(_monster2Frame, monster2);
        RefreshOneMonsterFrame(_monster3Frame, monster3);
    }
    #endregion

    private void GetInstance()
    {
        _battleActionView = this;

        // Mercenary and pet frames start as direct children of this transform; the refresh methods
        // move them into _leftLayout.
        _leftLayout = transform.Find("LeftFrames");
        _playerFrame = _leftLayout.Find("PlayerFrame").GetComponent<BattleFrameView>();
        _mercenaryFrame = transform.Find("MercenaryFrame").GetComponent<BattleFrameView>();
        _petFrame = transform.Find("PetFrame").GetComponent<BattleFrameView>();

        // The monster frames are direct children named MonsterFrame1 to MonsterFrame3.
        _monster1Frame = transform.Find("MonsterFrame1").GetComponent<BattleFrameView>();
        _monster2Frame = transform.Find("MonsterFrame2").GetComponent<BattleFrameView>();
        _monster3Frame = transform.Find("MonsterFrame3").GetComponent<BattleFrameView>();
    }

    private void AddListener()
    {
        //监听 BattleManager响应事件 处理逻辑由相应的各个血量框视图实现
        BattleManager.Instance.OnHpChanged      += OnBattleFrameHpChanged;
        // Each event carries only the new text, the fill and the DamageInfo; the handlers below
        // pick the frame by target_id.
        BattleManager.Instance.OnShieldChanged  += OnBattleFrameShieldChanged;

        //监听 MercenaryManager响应事件 处理逻辑由佣兵血量框视图实现
        MercenaryManager.Instance.OnMercenaryNameChanged += OnMercenaryNameChanged;
        //监听 PetManager响应事件 处理逻辑由宠物血量框视图实现
        PetManager.Instance.OnPetRename             += OnPetNameChanged;
    }

    private void OnDestroy()
    {
        // The managers outlive this view, so its handlers are released with it.
        BattleManager.Instance.OnHpChanged      -= OnBattleFrameHpChanged;
        BattleManager.Instance.OnShieldChanged  -= OnBattleFrameShieldChanged;
        MercenaryManager.Instance.OnMercenaryNameChanged -= OnMercenaryNameChanged;
        PetManager.Instance.OnPetRename             -= OnPetNameChanged;
    }

    #region 监听 MercenaryManager响应事件
    private void OnMercenaryNameChanged(string name)
    {
        // The new name gets the same color tag as at start, so renamed frames keep the color of
        // the other frames.
        name = "<color=#d200d2>" + name + "</color>";
        _mercenaryFrame.UpdateName(name);
    }
    #endregion

    #region 监听 PetManager响应事件
    private void OnPetNameChanged(string name)
    {
        name = "<color=#d200d2>" + name + "</color>";
        _petFrame.UpdateName(name);
    }
    #endregion


    #region 监听 BattleManager响应事件 ①更新血量
    private void OnBattleFrameHpChanged(string hpContent, float progress, DamageInfo damageInfo)
    {
        // An update whose target_id matches none of the six constants falls through and changes
        // nothing.
        switch (damageInfo.target_id)
        {
            case Constant.BATTLE_TARGET_ID_PLAYER:
                // The frame sets its bar first and then plays its floating text from damageInfo.
                _playerFrame.OnHpChanged(hpContent, progress, damageInfo);
                break;
            case Constant.BATTLE_TARGET_ID_MERCENARY:
                _mercenaryFrame.OnHpChanged(hpContent, progress, damageInfo);
                break;
            case Constant.BATTLE_TARGET_ID_PET:
                _petFrame.OnHpChanged(hpContent, progress, damageInfo);
                break;
            case Constant.BATTLE_TARGET_ID_MONSTER1:
                _monster1Frame.OnHpChanged(hpContent, progress, damageInfo);
                break;
            case Constant.BATTLE_TARGET_ID_MONSTER2:
                _monster2Frame.OnHpChanged(hpContent, progress, damageInfo);
                break;
            case Constant.BATTLE_TARGET_ID_MONSTER3:
                _monster3Frame.OnHpChanged(hpContent, progress, damageInfo);
                break;
        }
    }
    #endregion

    #region 监听 BattleManager响应事件 ②更新护盾数值
    private void OnBattleFrameShieldChanged(string shieldContent, float progress, DamageInfo damageInfo)
    {
        // Shield updates use the same routing as hp, so the target ids must match the same
        // constants.
        switch (damageInfo.target_id)
        {
            case Constant.BATTLE_TARGET_ID_PLAYER:
                _playerFrame.OnShieldChanged(shieldContent, progress, damageInfo);
                break;
            case Constant.BATTLE_TARGET_ID_MERCENARY:
                _mercenaryFrame.OnShieldChanged(shieldContent, progress, damageInfo);
                break;
            case Constant.BATTLE_TARGET_ID_PET:
                _petFrame.OnShieldChanged(shieldContent, progress, damageInfo);
                break;
            case Constant.BATTLE_TARGET_ID_MONSTER1:
                _monster1Frame.OnShieldChanged(shieldContent, progress, damageInfo);
                break;
            case Constant.BATTLE_TARGET_ID_MONSTER2:
                _monster2Frame.OnShieldChanged(shieldContent, progress, damageInfo);
                break;
            case Constant.BATTLE_TARGET_ID_MONSTER3:
                _monster3Frame.OnShieldChanged(shieldContent, progress, damageInfo);
                break;
        }
    }
    #endregion

    #region 刷新视图方法
    private void RefreshMercenaryFrame(BattleFrameView bfv, BattleBean mercenary)
    {
        // Both the init and refresh paths call this, so the frame's visibility and parent follow
        // whether the mercenary is present in each container.
        if (mercenary != null)
        {
            string hp = BattleInfoManager.Instance.CreateOneProgressText(mercenary.present_hp, mercenary.max_hp);
            string shield = BattleInfoManager.Instance.CreateOneProgressText(mercenary.present_shield, mercenary.max_shield);

            // Example: 30 of 120 hp gives a fill of 0.25.
            float hpProgress = (float)mercenary.present_hp / (float)mercenary.max_hp;
            float shieldProgress = (float)mercenary.present_shield / (float)mercenary.max_shield;

            // The mercenary name is passed without the color tag used at start and in
            // OnMercenaryNameChanged.
            bfv.InitMercenaryViewData(mercenary.name, hp, hpProgress, shield, shieldProgress);
            // Show only sets alpha, so a frame's place in the stack comes from the SetParent
            // calls.
            bfv.Show();
            bfv.SetParent(_leftLayout);
        }
        else
        {
            // Moving the frame back under this transform takes it out of _leftLayout, so an absent
            // mercenary leaves no slot in the stack.
            bfv.SetParent(transform);
            bfv.Hide();
        }
    }
    private void RefreshPetFrame(BattleFrameView bfv, BattleBean pet)
    {
        // Works like RefreshMercenaryFrame, but uses the pet icon and the pet's values.
        if (pet != null)
        {
            string hp = BattleInfoManager.Instance.CreateOneProgressText(pet.present_hp, pet.max_hp);
            string shield = BattleInfoManager.Instance.CreateOneProgressText(pet.present_shield, pet.max_shield);

            float hpProgress = (float)pet.present_hp / (float)pet.max_hp;
            float shieldProgress = (float)pet.present_shield / (float)pet.max_shield;

            // Like the mercenary name, the pet name is passed without a color tag.
            bfv.InitPetViewData(pet.name, hp, hpProgress, shield, shieldProgress);
            bfv.Show();
            bfv.SetParent(_leftLayout);
        }
        else
        {
            bfv.SetParent(transform);
            bfv.Hide();
        }
    }
    private void RefreshOneMonsterFrame(BattleFrameView bfv, BattleMonster monster)
    {
        if (monster != null)
        {
            string hp      = BattleInfoManager.Instance.CreateOneProgressText(monster.present_hp, monster.max_hp);
            string shield  = BattleInfoManager.Instance.CreateOneProgressText(monster.present_shield, monster.max_shield);

            //ismuted 为 true 时显示的品质降一级
            int monsterQuality = monster.ismuted ? monster.quality - 1 : monster.quality;
            // InitMonsterViewData sets both monster bars to 1, and the hp and shield events set
            // their real fill later.
            bfv.InitMonsterViewData(monsterQuality, monster.name, hp,shield);
            bfv.Show();
        }
        else
        {
            // Hide only sets alpha to 0, so the frame keeps its position.
            bfv.Hide();
        }
    }
    #endregion

}
