using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 合成属性的附加项
/// </summary>
public class AdditionItemView : MonoBehaviour
{
    public AdditionItemView() {}

    //当前面板上的信息
    private Text _text;
    private CanvasGroup _canvasGroup;

    /// <summary>
    /// 一开始加载
    /// </summary>
    public void OwnStart()
    {
        // Must be called before UpdateContent or Hide, or the cached components are still null.
        GetInstance();
    }
    /// <summary>
    /// 绑定
    /// </summary>
    private void GetInstance()
    {
        _text = transform.GetComponent<Text>();
        _canvasGroup = transform.GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// 更新内容
    /// </summary>
    /// <param name="content"></param>
    public void UpdateContent(string content)
    {
        _text.text = content;
        // Shown and hidden through alpha only. The object stays active and keeps its layout space.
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
