/*
 * Owns the grid of SkillItemView slots and keeps _skillDic mapping each shown skill id to its
 * slot. OwnStart must run before anything else: it sets the static Instance, collects the slots,
 * subscribes to SkillManager and PlayerPropertiesManager events, and then starts every slot.
 * InitViewData lays out the player's base skills into slots in order and marks the rest as empty.
 * Later, study, remove and level events update only the slots found through _skillDic.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class SkillListView : MonoBehaviour {
    private static SkillListView _skillListView;
    private SkillItemView[] _skillArr;
    /// <summary>
    /// Only slots that hold a skill appear here, and empty slots are found by scanning _skillArr
    /// for an empty Id.
    /// </summary>
    private Dictionary<string, SkillItemView> _skillDic = new Dictionary<string, SkillItemView>();


    #region get instance and addlistener
    public static SkillListView Instance {
        get { return _skillListView; }
    }

    public void OwnStart() {
        GetInstance();
        AddListener();

        // The slots are started after GetInstance, because GetInstance is what fills _skillArr.
        for (int i = 0; i < _skillArr.Length; i++) {
            _skillArr[i].OwnStart();
        }
    }

    private void GetInstance() {
        _skillListView = this;
        var skillItemRoot = transform.Find("Grid");
        // The slot order follows the child order under the "Grid" transform.
        _skillArr = skillItemRoot.GetComponentsInChildren<SkillItemView>();
    }

    private void AddListener() {
        SkillManager.Instance.OnStudySkill += OnStudySkill;
        SkillManager.Instance.OnRemoveSkill += OnRemoveSkill;
        PlayerPropertiesManager.Instance.OnSkillLevelChanged += OnSkillLevelChanged;
    }
    #endregion

    #region init view data
    public void InitViewData(PlayerData playerData) {
        InitSkillData(playerData);
    }

    private void InitSkillData(PlayerData playerData) {
        // Cleared first because Add throws on a key that is already present, so calling
        // InitViewData again would otherwise fail.
        _skillDic.Clear();
        int index = 0;
        // Each base skill takes the next slot by position, so the number of base skills must not
        // exceed the number of slots.
        foreach (var item in playerData.GetBaseProperties().skills) {
            var skillItem = _skillArr[index];
            skillItem.InitViewData(playerData, item.Key, item.Value);
            _skillDic.Add(item.Key, skillItem);
            index++;
        }

        // Any slots left over are initialised with an empty id and level 0, which only unlocks
        // them if the star allows.
        for (; index < _skillArr.Length; index++) {
            _skillArr[index].InitViewData(playerData, String.Empty, 0);
        }
    }
    #endregion

    #region skill study or remove
    private void OnStudySkill(string id, int level, int add) {
        // A skill that is already shown only gets its level and bonus updated. A new skill takes
        // the first slot whose Id is empty.
        if (_skillDic.ContainsKey(id)) {
            _skillDic[id].UpdateSkillItem(level, add);
        } else {
            SkillItemView view = null;
            for (int i = 0; i < _skillArr.Length; i++) {
                if (view == null && _skillArr[i].Id == String.Empty) {
                    view = _skillArr[i];
                    break;
                }
            }
            view.UpdateSkillItem(ConfigDataManager.Instance.GetConfigMaterial(id), level, add);
            _skillDic.Add(id, view);
        }
    }

    private void OnRemoveSkill(string id) {
        // The id must already be in _skillDic. The slot is cleared and then unmapped so it can be
        // picked up again as an empty slot.
        _skillDic[id].RemoveSkill();
        _skillDic.Remove(id);
    }

    private void OnSkillLevelChanged(string id, int level, int add) {
        // Ids without a slot are ignored.
        if (_skillDic.ContainsKey(id)) {
            _skillDic[id].UpdateSkillItem(level, add);
        }
    }
    #endregion
}
