/*
 * Character panel that shows the occupation, stars, experience and every base and cooked property.
 * OwnStart must run first: it caches the Text fields and child views from the hierarchy,
 * subscribes UpdatePropertyText to PlayerPropertiesManager.OnPlayerPropertiesChanged, and starts
 * the star and experience children. InitViewData then fills everything from a PlayerData. Later
 * property changes redraw only the texts through the event; stars follow their own event in
 * StarListView.
 */
using UnityEngine;
using UnityEngine.UI;

public class PlayerInfoView : MonoBehaviour
{
    /// <summary>
    /// Child views started in ChildrenStart and filled from PlayerInfo in InitViewData.
    /// </summary>
    private StarListView _starListView;
    private ExpView _expView;
    private Text _occupationText;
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
    private Text _increaseDamageText;
    private Text _decreaseDamageText;

    /// <summary>
    /// Set in GetInstance when OwnStart runs; null before that.
    /// </summary>
    private static PlayerInfoView _propertiesView;
    public static PlayerInfoView Instance
    {
        get { return _propertiesView; }
    }

    /// <summary>
    /// GetInstance must come first, since AddListener's handler and ChildrenStart both use the
    /// fields it fills.
    /// </summary>
    public void OwnStart()
    {
        GetInstance();
        AddListener();
        ChildrenStart();
    }
    /// <summary>
    /// The star list is filled before the texts and the experience bar after them; each reads only
    /// its own data.
    /// </summary>
    public void InitViewData(PlayerData playerData)
    {
        _starListView.InitViewData(playerData.GetPlayerInfo());
        UpdatePropertyText(playerData);
        _expView.InitViewData(playerData.GetPlayerInfo());
    }

    #region private
    private void GetInstance()
    {
        _propertiesView = this;

        // Every lookup is by child path under "VerticalLayout"; a renamed child makes its chained
        // GetComponent call throw.
        var verticalLayout = transform.Find("VerticalLayout");
        _starListView = verticalLayout.Find("StarRect").GetComponent<StarListView>();
        _expView = verticalLayout.Find("ExpBar").GetComponent<ExpView>();
        _occupationText = verticalLayout.Find("Title/Occupation").GetComponent<Text>();

        var rect1 = verticalLayout.Find("Rect1");
        _powerText = rect1.Find("Power").GetComponent<Text>();
        _lifeText = rect1.Find("Life").GetComponent<Text>();

        var rect2 = verticalLayout.Find("Rect2");
        _agileText = rect2.Find("Agile").GetComponent<Text>();
        _armorText = rect2.Find("Armor").GetComponent<Text>();

        var rect3 = verticalLayout.Find("Rect3");
        _magicText = rect3.Find("Magic").GetComponent<Text>();
        _shieldText = rect3.Find("Shield").GetComponent<Text>();

        var rect4 = verticalLayout.Find("Rect4");
        _attackText = rect4.Find("Attack").GetComponent<Text>();
        _defenceText = rect4.Find("Defence").GetComponent<Text>();

        var rect5 = verticalLayout.Find("Rect5");
        _hitText = rect5.Find("Hit").GetComponent<Text>();
        _avoidText = rect5.Find("Avoid").GetComponent<Text>();
        var rect6 = verticalLayout.Find("Rect6");
        _criticalText = rect6.Find("Critical").GetComponent<Text>();
        _criticalDamageText = rect6.Find("CriticalDamage").GetComponent<Text>();
        var rect7 = verticalLayout.Find("Rect7");
        _increaseDamageText = rect7.Find("IncreaseDamage").GetComponent<Text>();
        _decreaseDamageText = rect7.Find("DecreaseDamage").GetComponent<Text>();
    }
    /// <summary>
    /// Subscribes once per OwnStart call, so calling OwnStart again would run UpdatePropertyText
    /// twice per event.
    /// </summary>
    private void AddListener()
    {
        PlayerPropertiesManager.Instance.OnPlayerPropertiesChanged += UpdatePropertyText;
    }
    private void ChildrenStart()
    {
        _starListView.OwnStart();
        _expView.OwnStart();
    }
    /// <summary>
    /// Rewrites every property text from the current base and cooked properties. It serves both as
    /// InitViewData's step and as the event handler.
    /// </summary>
    private void UpdatePropertyText(PlayerData playerData)
    {
        var baseProperties = playerData.GetBaseProperties();
        var cookedProperties = playerData.GetCookedProperties();

        _occupationText.text = PlayerInfoManager.Instance.GetCharactorOccupationText(playerData.GetPlayerInfo().occupatin_id);


        // The three primary stats pass the base value and the extra value from cooked properties
        // as separate arguments to the text builder.
        _powerText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_POWER, baseProperties.base_power, cookedProperties.extra_power);
        _agileText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_AGILE, baseProperties.base_agile, cookedProperties.extra_agile);
        _magicText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_MAGIC, baseProperties.base_magic, cookedProperties.extra_magic);

        // The remaining stats are shown from cooked properties only, with 0 passed as the extra
        // value.
        _lifeText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_LIFE, cookedProperties.max_hp, 0);
        _armorText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_ARMOR, cookedProperties.armor, 0);
        _shieldText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_SHIELD, cookedProperties.max_shield, 0);

        _attackText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_ATTACK, cookedProperties.attack, 0);
        _defenceText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_DEFENCE, cookedProperties.defence, 0);

        _hitText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_HIT, cookedProperties.hit, 0);
        _avoidText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_AVOID, cookedProperties.avoid, 0);

        _criticalText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_CRITICAL, cookedProperties.critical, 0);
        _criticalDamageText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_CRITICAL_DAMAGE, cookedProperties.critical_damage, 0);

        _increaseDamageText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_INCREASE_DAMAGE, cookedProperties.increase_damage, 0);
        _decreaseDamageText.text = OperationTextCreateManager.Instance.CreateCharactorBasePropertyText(Constant.PROPERTY_ID_DECREASE_DAMAGE, cookedProperties.decrease_damage, 0);
    }
    #endregion
}
