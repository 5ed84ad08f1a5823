// Host-called parts: UIWindowManager on Escape (N7), ErrorDisplay collecting log lines (N6); what
// examples/Play lets a player press.
using System;
using System.IO;
using System.Linq;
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
        // A frame passes so that `Show` has taken effect before the key is simulated.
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
        // Deactivating the object must stop collection, so the second line is missing from the
        // private `m_logs`, which is read by reflection.
        go.SetActive(false);
        Debug.Log("第二行");
        string logs = (string)typeof(ErrorDisplay).GetField("m_logs", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(display);
        Assert.Contains("第一行", logs);
        Assert.DoesNotContain("第二行", logs);
    }

    /// <summary>One Play command, then a frame, as Play runs it; returns what it printed.</summary>
    private static string Play(string command, string rest)
    {
        TextWriter console = Console.Out;
        StringWriter output = new StringWriter();
        // `Console.Out` is swapped for a `StringWriter` so that what `Execute` prints can be
        // returned. The finally block restores it even if `Execute` throws.
        Console.SetOut(output);
        try
        {
            Program.Execute(command, rest);
        }
        finally
        {
            Console.SetOut(console);
        }
        EngineLoop.Step();
        return output.ToString();
    }

    [Fact]
    public void PlayPressesOnlyWhatAPlayerCanPressAndNamesAnyCell()
    {
        GameRun.NewPlayer();
        // The set-up adds one offline item to the save. With what the new player already holds,
        // the bag has two items, as the later count checks.
        GameRun.Edit(p => BagEquipmentManager.Instance.GetOneNewEquipment(p, new EquipmentContainer(EquipmentCreateManager.Instance.GetOfflineEquipment(2, 1))));
        const string cell = "MainSceneUIRoot/Center/BagView/Background/Items/EquipmentScrollRect/Grid/BagEquipmentItem(Clone)";
        const string buttons = "MainSceneUIRoot/Others/BagEquipmentDetailsView/Content/InBag/Buttons/";
        // A cell beneath the closed `BagView` must be refused rather than pressed.
        Assert.StartsWith("error: " + cell + " cannot be pressed: under the closed BagView", Play("click", cell));
        Play("toggle", "MainSceneUIRoot/Bottom/BagToggle on");
        Play("click", cell);
        // Locking the first item makes its break-up press an error, so the bag still holds both
        // items.
        Play("click", buttons + "LockBtn");
        Assert.StartsWith("error: ", Play("click", buttons + "BreakUpBtn"));
        Assert.Equal(2, GameRun.Save().GetBagEquipment().Count);

        // The suffix "#2" names the second cell with that path. Empty output means the press
        // succeeded.
        Assert.Equal("", Play("click", cell + "#2"));
        Assert.Equal("", Play("click", buttons + "BreakUpBtn"));
        // Only the locked item survives the break-up.
        Assert.True(GameRun.Save().GetBagEquipment().Single().GetEquipment().is_lock);
        // A further break-up press is refused, and the bag keeps its single item.
        Assert.StartsWith("error: ", Play("click", buttons + "BreakUpBtn"));
        Assert.Single(GameRun.Save().GetBagEquipment());
        Assert.Empty(GameRun.Exceptions);
    }
}
