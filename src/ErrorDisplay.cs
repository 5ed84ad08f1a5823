using UnityEngine;


public class ErrorDisplay : MonoBehaviour
{
    /// <summary>
    /// 日志
    /// </summary>
    private string m_logs;

    /// <summary>
    /// 是否开启调试模式
    /// </summary>
    public bool Log;

    /// <summary>
    /// 滚动条位置
    /// </summary>
    private Vector2 m_scroll;

    /// <summary>
    /// 启用时触发
    /// </summary>
    internal void OnEnable()
    {
        // Subscribed on enable and removed on disable. The removal works because delegates to the
        // same method and target compare equal.
        Application.logMessageReceived += new Application.LogCallback(HandleLog);
    }

    /// <summary>
    /// 禁用时触发
    /// </summary>
    internal void OnDisable()
    {
        Application.logMessageReceived -= new Application.LogCallback(HandleLog);
    }

    /// <summary>
    /// 处理Log信息
    /// </summary>
    /// <param name="logString"></param>
    /// <param name="stackTrace"></param>
    /// <param name="type"></param>
    private void HandleLog(string logString, string stackTrace, LogType type)
    {
        // Every message is appended and nothing is ever cut, so the string grows for as long as
        // the component stays enabled.
        m_logs = m_logs + logString + "\n";
    }

    /// <summary>
    /// GUI界面加载
    /// </summary>
    internal void OnGUI()
    {
        //判断调试是否开启
        if (!Log) return;
        //开启滚动条
        m_scroll = GUILayout.BeginScrollView(m_scroll);
        //输出日志
        GUILayout.Label(m_logs);
        //关闭滚动条
        GUILayout.EndScrollView();
    }
}
