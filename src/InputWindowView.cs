/*
 * A single-use text-input popup. InitInputWindow fills the title, message and placeholder from the
 * Window hierarchy and subscribes the callback. Any of the three button handlers then hides the
 * popup and destroys its GameObject. Only confirm passes the typed text to subscribers.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// 输入弹窗
/// </summary>
public class InputWindowView : MonoBehaviour
{

    private InputField _input;

    public delegate void InputCompleteDele(string text);
    public event InputCompleteDele OnInputCompleted;

    public InputWindowView() { }

    /// <summary>
    /// 初始化输入窗体
    /// </summary>
    /// <param name="title">标题</param>
    /// <param name="context">内容</param>
    /// <param name="placeHolder">占位符内容</param>
    /// <param name="dele">确定后输入框输入的值</param>
    public void InitInputWindow(string title , string context , string placeHolder , InputCompleteDele dele)
    {
        Transform window = transform.Find("Window");
        window.Find("Header/WindowText").GetComponent<Text>().text = title;
        Transform content = window.Find("Content");
        content.Find("WindowText").GetComponent<Text>().text = context;
        _input = content.Find("NameInput").GetComponent<InputField>();
        _input.transform.Find("Placeholder").GetComponent<Text>().text = placeHolder;
        // A null callback is skipped, so confirm then only closes the window. Calling Init twice
        // leaves both callbacks subscribed.
        if (dele != null) this.OnInputCompleted += dele;
    }

    /// <summary>
    /// 确认按钮点击事件
    /// </summary>
    public void OnConfirmButtonClick()
    {
        // 响应委托函数
        if (OnInputCompleted != null)
        {
            // _input is set only in InitInputWindow, so Init must run before the confirm button
            // can be clicked.
            OnInputCompleted(_input.text);
        }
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
