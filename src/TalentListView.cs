/*
 * Owns the grid of TalentItemView slots and keeps _talentDic mapping talent id to slot. OwnStart
 * sets the static Instance, collects the slots, subscribes to TalentManager's study and remove
 * events, and starts each slot. InitViewData places the cooked talents into slots by position and
 * initialises the rest as empty. Study events then update an existing slot or claim the first
 * empty one, and remove events clear and unmap a slot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class TalentListView : MonoBehaviour {
    private TalentItemView[] _talentArr;
    private static TalentListView _talentListView;
    /// <summary>
    /// Holds only the slots that currently show a talent.
    /// </summary>
    private Dictionary<string, TalentItemView> _talentDic = new Dictionary<string, TalentItemView>();

    #region get instance and addlistener
    public static TalentListView Instance {
        get { return _talentListView; }
    }

    public void OwnStart() {
        GetInstance();
        AddListener();

        for (int i = 0; i < _talentArr.Length; i++) {
            _talentArr[i].OwnStart();
        }
    }

    private void GetInstance() {
        _talentListView = this;
        var talentItemRoot = transform.Find("Grid");
        _talentArr = talentItemRoot.GetComponentsInChildren<TalentItemView>();
    }

    private void AddListener() {
        TalentManager.Instance.OnStudyTalent += OnStutyTalent;
        TalentManager.Instance.OnRemoveTalent += OnRemoveTalent;
    }
    #endregion

    #region init view data
    public void InitViewData(PlayerData playerData) {
        InitTalentData(playerData);
    }

    private void InitTalentData(PlayerData playerData) {
        int index = 0;
        // Reads talents from the cooked properties, where the skill list reads base skills. The
        // number of talents must not exceed the number of slots.
        foreach (var item in playerData.GetCookedProperties().talent) {
            var talentItem = _talentArr[index];
            talentItem.InitViewData(playerData, item.Key, item.Value);
            _talentDic.Add(item.Key, talentItem);
            index++;
        }

        // Leftover slots get an empty id, so they only unlock.
        for (; index < _talentArr.Length; index++) {
            _talentArr[index].InitViewData(playerData, String.Empty, 0);
        }
    }
    #endregion

    #region talent study or remove
    private void OnStutyTalent(string id, int level) {
        // A known talent changes level in place. Otherwise the first slot whose Id is empty
        // receives the talent's config and level and is added to the map.
        if (_talentDic.ContainsKey(id)) {
            _talentDic[id].UpdateTalentItem(level);
        } else {
            TalentItemView view = null;
            for (int i = 0; i < _talentArr.Length; i++) {
                if (view == null && _talentArr[i].Id == String.Empty) {
                    view = _talentArr[i];
                    break;
                }
            }
            view.UpdateTalentItem(ConfigDataManager.Instance.GetConfigMaterial(id), level);
            _talentDic.Add(id, view);
        }
    }

    private void OnRemoveTalent(string id) {
        // The id must already be mapped. The slot is emptied before the entry is removed.
        _talentDic[id].RemoveTalent();
        _talentDic.Remove(id);
    }
    #endregion
}
