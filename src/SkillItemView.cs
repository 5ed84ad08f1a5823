/*
 * Drives one skill slot in the skill grid. The slot unlocks once the player's star reaches
 * _requireStar, either at init or when a star change is raised. When it holds a skill, it shows
 * the skill's config material, level and bonus. Clicking a locked slot explains the lock. Clicking
 * an unlocked slot opens skill removal if it holds a skill, or a hint if it is empty.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using Assets.Scripts.Constants;

public class SkillItemView : BaseSkillItem {
    #region get instance and addlistener
    protected override void AddListener() {
        base.AddListener();
        // Subscribed on top of the base listeners so a slot locked at init can unlock later
        // without a full re-init.
        PlayerInfoManager.Instance.OnPlayerStarChanged += OnPlayerStarLevelUp;
    }
    #endregion

    #region init view data
    public void InitViewData(PlayerData playerData, string id, int level) {
        // Below the required star the slot is left untouched, and the id and level are ignored.
        if (playerData.GetPlayerInfo().star >= _requireStar) {
            UnLockItemData();
            if (id != String.Empty) {
                // The bonus is the cooked level minus the base level for this skill, for example
                // cooked 5 and base 3 gives add 2. The id must be a key in both skill
                // dictionaries.
                int add = playerData.GetCookedProperties().skills[id] - playerData.GetBaseProperties().skills[id];
                UpdateSkillItem(ConfigDataManager.Instance.GetConfigMaterial(id), level, add);
            }
        }
    }
    private void OnPlayerStarLevelUp(PlayerData playerData) {
        if (playerData.GetPlayerInfo().star >= _requireStar) {
            UnLockItemData();
        }
    }
    #endregion

    #region button click
    protected override void OnSkillClicked() {
        PlayerData playerData = DataManager.Instance.LoadJonData();
        // The lock check comes first, so even a slot that holds a skill shows only the lock text
        // while the star is too low.
        if (playerData.GetPlayerInfo().star < _requireStar) {
            GameManager.Instance.ShowOptionWindow("提示", OperationTextCreateManager.Instance.CreateSkillSlotLockText(_requireStar), MainSceneUIRoot.Instance.transform);
            return;
        }
        if (_id != String.Empty) {
            SkillRemoveView.Instance.Show(_id, SkillRemoveType.Player);
        } else {
            GameManager.Instance.ShowOptionWindow("提示", "可以通过特定道具获得技能", MainSceneUIRoot.Instance.transform);
        }
    }
    #endregion
}
