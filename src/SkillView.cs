/*
 * Parent panel for the skill and talent windows. It registers itself as Instance, starts the two
 * child list views and forwards player data to both. It shows and hides itself through a
 * CanvasGroup.
 */
using UnityEngine;

public class SkillView : MonoBehaviour {
    private static SkillView _skillView;
    private CanvasGroup _canvasGroup;

    #region get instance and addlistener
    public static SkillView Instance {
        get { return _skillView; }
    }

    public void OwnStart() {
        GetInstance();
        // The child lists set their own Instance only in OwnStart, so InitViewData must be called
        // after this.
        transform.Find("SkillWindow").GetComponent<SkillListView>().OwnStart();
        transform.Find("TalentWindow").GetComponent<TalentListView>().OwnStart();
    }

    private void GetInstance() {
        _skillView = this;
        _canvasGroup = transform.GetComponent<CanvasGroup>();
    }
    #endregion

    #region view method
    public void InitViewData(PlayerData playerData) {
        SkillListView.Instance.InitViewData(playerData);
        TalentListView.Instance.InitViewData(playerData);
    }

    /// <summary>
    /// Hiding sets alpha to 0 and turns off raycast blocking instead of deactivating the object, so
    /// children stay active and their event handlers keep running.
    /// </summary>
    public void SetIsShow(bool isOn) {
        if (isOn) {
            _canvasGroup.alpha = 1;
            _canvasGroup.blocksRaycasts = true;
        } else {
            _canvasGroup.alpha = 0;
            _canvasGroup.blocksRaycasts = false;
        }
    }
    #endregion
}
