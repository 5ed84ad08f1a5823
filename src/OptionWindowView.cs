/*
 * A single-use yes/no popup. InitOptionWindow writes the title and message and subscribes the
 * confirm callback. Confirm invokes the subscribers, then hides and destroys the window; cancel
 * and exit only hide and destroy it.
 */
using UnityEngine;
using UnityEngine.UI;


/// <summary>
/// 选择弹窗
/// </summary>
public class OptionWindowView : MonoBehaviour
{
    public delegate void ConfirmButtonClickDele();
    public event ConfirmButtonClickDele OnConfirmButtonClicked;

    public OptionWindowView() { }

    /// <summary>
    /// 实例化选择窗口
    /// </summary>
    /// <param name="title"></param>
    /// <param name="context"></param>
    /// <param name="dele"></param>
    public void InitOptionWindow(string title, string context, ConfirmButtonClickDele dele)
    {
        Transform window = transform.Find("Window");
        window.Find("Header/WindowText").GetComponent<Text>().text = title;
        window.Find("Content/WindowText").GetComponent<Text>().text = context;
        // Passing null leaves no subscriber, so confirm just closes the window. Repeated Init
        // calls add more callbacks, and all of them fire on confirm.
        if (dele != null) this.OnConfirmButtonClicked += dele;
    }

    /// <summary>
    /// 确认按钮点击事件
    /// </summary>
    public void OnConfirmButtonClick()
    {
        // 响应委托函数
        if (OnConfirmButtonClicked != null)
        {
            OnConfirmButtonClicked();
        }
        // Alpha is zeroed first so the window disappears this frame, because Unity carries out
        // Destroy later.
        transform.GetComponent<CanvasGroup>().alpha = 0;
        Destroy(gameObject);
    }

    /// <summary>
    /// 取消按钮点击事件
    /// </summary>
    public void OnCancleButtonClick()
    {
        transform.GetComponent<CanvasGroup>().alpha = 0;
        Destroy(gameObject);
    }

    /// <summary>
    /// 退出弹窗
    /// </summary>
    public void OnExitView()
    {
        transform.GetComponent<CanvasGroup>().alpha = 0;
        Destroy(gameObject);
    }
}
