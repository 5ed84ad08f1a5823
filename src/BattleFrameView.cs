/*
 * Drives one health frame. It has a head icon, a name, hp and shield bars with texts, and a
 * floating number over each bar that an Animator plays. OwnStart caches all of these by child path
 * and must run before any other call. The Init methods set the icon from IconAtlas, both bars and
 * the name. OnHpChanged and OnShieldChanged set one bar and then trigger that bar's floating text.
 * Show and Hide change only the CanvasGroup alpha.
 */
using Assets.Scripts.Constants;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.U2D;

public class BattleFrameView : MonoBehaviour
{
    private Text                _hpText;
    private Text                _shieldText;
    private Text                _nameText;
    private Text                _hpHudText;
    private Text                _shieldHudText;
    private Image               _icon;
    /// <summary>
    /// Both animators are driven only by the IsShow trigger, which plays the floating text after
    /// each change.
    /// </summary>
    private Animator            _hpAnimator;
    private Animator            _shieldAnimator;
    private UIProgressBar       _hpProgress;
    private UIProgressBar       _shieldProgress;
    /// <summary>
    /// Show and Hide use only this alpha, so a hidden frame keeps its layout space and raycast
    /// state.
    /// </summary>
    private CanvasGroup         _canvasGroup;

    public void OwnStart()
    {
        GetInstance();
    }

    /// <summary>
    /// Sets the bars only, so a refreshed player frame keeps its icon and name.
    /// </summary>
    public void InitViewData(string hpContent, string shieldContent, float hpProgress, float shieldProgress)
    {
        UpdateHpBar(hpContent, hpProgress);
        UpdateShieldBar(shieldContent, shieldProgress);
    }

    public void InitPlayerViewData(string name, string hpContent, string shieldContent)
    {
        _icon.sprite = Resources.Load<SpriteAtlas>("Atlas/IconAtlas").GetSprite("player");

        // Player bars start full whatever the texts say; a later refresh sets the real fill.
        UpdateHpBar(hpContent, 1);
        UpdateShieldBar(shieldContent, 1);
        UpdateName(name);
    }

    public void InitMercenaryViewData(string name, string hpContent, float hpProgress, string shieldContent, float shieldProgress)
    {
        _icon.sprite = Resources.Load<SpriteAtlas>("Atlas/IconAtlas").GetSprite("mercenary");

        UpdateHpBar(hpContent, hpProgress);
        UpdateShieldBar(shieldContent, shieldProgress);
        UpdateName(name);
    }

    public void InitPetViewData(string name, string hpContent, float hpProgress, string shieldContent, float shieldProgress)
    {
        _icon.sprite = Resources.Load<SpriteAtlas>("Atlas/IconAtlas").GetSprite("pet");

        UpdateHpBar(hpContent, hpProgress);
        UpdateShieldBar(shieldContent, shieldProgress);
        UpdateName(name);
    }

    public void InitMonsterViewData(int monsterQuality, string name, string hpContent, string shieldContent)
    {       
        // The sprite name for the monster head comes from MonsterCreateManager for the given
        // quality, which may already be lowered by the caller.
        string headIcon = MonsterCreateManager.Instance.GetMonsterHeadIcon(monsterQuality);
        _icon.sprite = Resources.Load<SpriteAtlas>("Atlas/IconAtlas").GetSprite(headIcon);

        UpdateHpBar(hpContent, 1);
        UpdateShieldBar(shieldContent, 1);
        UpdateName(name);
    }

    public void Hide()
    {
        // Only alpha changes here; raycast blocking and the parent are left as they are.
        _canvasGroup.alpha = 0;
    }
    public void Show()
    {
        _canvasGroup.alpha = 1;
    }
    public void SetParent(Transform parent)
    {
        // The one-argument SetParent keeps the world position when the parent changes.
        transform.SetParent(parent);
    }

    private void GetInstance()
    {
        _canvasGroup = GetComponent<CanvasGroup>();
        Transform hp = transform.Find("Hp");
        _hpProgress = hp.GetComponent<UIProgressBar>();
        _hpText = hp.Find("Text").GetComponent<Text>();

        Transform hpHud = hp.Find("Hud");
        _hpAnimator = hpHud.GetComponent<Animator>();
        _hpHudText = hpHud.Find("HudText").GetComponent<Text>();

        // The shield bar lives under a child named Mp, which holds the same Text and Hud structure
        // as Hp.
        Transform mp = transform.Find("Mp");
        _shieldProgress = mp.GetComponent<UIProgressBar>();
        _shieldText = mp.Find("Text").GetComponent<Text>();

        Transform shieldHud = mp.Find("Hud");
        _shieldAnimator = shieldHud.GetComponent<Animator>();
        _shieldHudText = shieldHud.Find("HudText").GetComponent<Text>();

        _nameText = transform.Find("NameText").GetComponent<Text>();
        // The head icon is found by the nested path HeadContainer/Icon.
        _icon = transform.Find("HeadContainer/Icon").GetComponent<Image>();
    }

    public void OnHpChanged(string hpContent, float progress, DamageInfo damageInfo)
    {
        UpdateHpBar(hpContent, progress);
        // The bar changes first, and then the floating text replays for this hit.
        ShowHpHud(damageInfo);
    }

    public void OnShieldChanged(string shieldContent, float progress, DamageInfo damageInfo)
    {
        UpdateShieldBar(shieldContent, progress);
        ShowShieldHud(damageInfo);
    }

    public void UpdateName(string name)
    {
        _nameText.text = name;
    }

    private void UpdateHpBar(string content, float progress)
    {
        _hpText.text            = content;
        _hpProgress.fillAmount  = progress;
    }
    private void UpdateShieldBar(string content, float progress)
    {
        _shieldText.text = content;
        _shieldProgress.fillAmount = progress;
    }

    #region 闪现的逻辑处理
    private void ShowHpHud(DamageInfo damageInfo)
    {
        // Hurt types not listed here keep the text and color of the previous hit, but the
        // animation still replays.
        switch (damageInfo.hurt_type)
        {
            case HurtType.Increase:
                _hpHudText.color = Color.green;
                // Example: a damage of 25 shows +25 in green.
                _hpHudText.text = "+" + damageInfo.damage;
                break;
            case HurtType.Avoid:
                _hpHudText.color = Color.red;
                _hpHudText.text = "闪避";
                break;
            case HurtType.Decrease:
                _hpHudText.color = Color.red;
                // No sign is added here, so the number shows as stored; appending string.Empty
                // turns it into text.
                _hpHudText.text = damageInfo.damage + string.Empty;
                break;
        }

        _hpAnimator.SetTrigger("IsShow");
    }

    private void ShowShieldHud(DamageInfo damageInfo)
    {
        // The shield text never has its color set, so it keeps the color the prefab gives it.
        switch (damageInfo.hurt_type)
        {
            case HurtType.Increase:
                _shieldHudText.text = "+" + damageInfo.damage;
                break;
            case HurtType.Avoid:
                _shieldHudText.text = "闪避";
                break;
            case HurtType.Decrease:
                _shieldHudText.text = damageInfo.damage + string.Empty;
                break;
        }

        // The trigger fires for every hurt type, including ones with no case above.
        _shieldAnimator.SetTrigger("IsShow");
    }
    #endregion
}
