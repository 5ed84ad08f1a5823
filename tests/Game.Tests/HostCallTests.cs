// Host-called parts: UIWindowManager on Escape (N7), ErrorDisplay collecting log lines (N6).
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class HostCallTests
{
    [Fact]
    public void EscapeHidesOpenWindowsElseShowsToggleWindows()
    {
        GameRun.Fresh();
        GameObject root = new GameObject("UI");
        root.AddComponent<UIWindowManager>();
        UIWindow open = new GameObject("Open").AddComponent<UIWindow>();
        open.escapeKeyAction = UIWindow.EscapeKeyAction.Hide;
        UIWindow toggle = new GameObject("Toggle").AddComponent<UIWindow>();
        toggle.escapeKeyAction = UIWindow.EscapeKeyAction.Toggle;
        open.Show();
        EngineLoop.Step();

        Input.SimulateKeyUp(KeyCode.Escape);
        EngineLoop.Step();
        Assert.False(open.IsOpen);
        Assert.False(toggle.IsOpen);

        Input.SimulateKeyUp(KeyCode.Escape);
        EngineLoop.Step();
        Assert.False(open.IsOpen);
        Assert.True(toggle.IsOpen);
    }

    [Fact]
    public void ErrorDisplayCollectsLogLinesWhileEnabled()
    {
        GameRun.Fresh();
        GameObject go = new GameObject("ErrorDisplay");
        ErrorDisplay display = go.AddComponent<ErrorDisplay>();
        Debug.Log("第一行");
        go.SetActive(false);
        Debug.Log("第二行");
        string logs = (string)typeof(ErrorDisplay).GetField("m_logs", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(display);
        Assert.Contains("第一行", logs);
        Assert.DoesNotContain("第二行", logs);
    }
}
