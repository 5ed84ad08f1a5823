using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 特殊技能的属性项
/// </summary>
public class SpecialSkillItemView : MonoBehaviour
{
    public SpecialSkillItemView() { }

    //当前面板上的信息
    private Text _text;
    private CanvasGroup _canvasGroup;

    /// <summary>
    /// 一开始加载
    /// </summary>
    public void OwnStart()
    {
        GetInstance();
    }

    /// <summary>
    /// 绑定
    /// </summary>
    private void GetInstance()
    {
        // Must run through OwnStart before UpdateContent or Hide.
        _text = transform.GetComponent<Text>();
        _canvasGroup = transform.GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// 更新内容
    /// </summary>
    /// <param name="specialSkill"></param>
    public void UpdateContent(int specialSkill)
    {
        _text.text = SpecialSkillManager.Instance.GetSpecialSkillIntroduction(specialSkill);
        _canvasGroup.alpha = 1;
    }

    /// <summary>
    /// 隐藏
    /// </summary>
    public void Hide()
    {
        _canvasGroup.alpha = 0;
    }

    /// <summary>
    /// 修改父控件
    /// </summary>
    /// <param name="parent"></param>
    public void SetParent(Transform parent)
    {
        transform.SetParent(parent);
    }
}
