/*
 * Paged view listing the AchievementItem children found under the base class's _content.
 * GetInstance registers the static Instance and collects the items, OwnStart initializes each
 * item, and ShowAchievement makes the view visible and then pushes the player's achievement data
 * to every item.
 */
using Assets.Scripts.Constants;
using Assets.Scripts.Constants.ItemScriptInterface;
using Assets.Scripts.Constants.UIScriptInterface;
using UnityEngine;
using UnityEngine.UI;

public class AchievementView : PageGridView
{
    private AchievementItem[] _items;

    private static AchievementView _achievementView;
    public static AchievementView Instance
    {
        get
        {
            return _achievementView;
        }
    }

    public override void OwnStart()
    {
        base.OwnStart();
        for (int index = 0; index < _items.Length; index++)
        {
            _items[index].OwnStart();
        }
    }
    public void ShowAchievement(PlayerData playerData)
    {
        Show();
        UpdateAchievementData(playerData);
    }
    protected override void GetInstance()
    {
        _achievementView = this;
        base.GetInstance();
        // The items are collected here, so GetInstance must have run before OwnStart or
        // UpdateAchievementData loops over _items.
        _items = _content.GetComponentsInChildren<AchievementItem>();
    }
    private void UpdateAchievementData(PlayerData playerData)
    {
        for (int index = 0; index < _items.Length; index++)
        {
            // Each item gets the same achievement data and uses its own _type to decide what
            // applies.
            _items[index].UpdateAchievement(playerData.GetAchievementData());
        }
    }
}
