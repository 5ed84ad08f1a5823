/*
 * Handles Escape on each frame in which the key is released. It hides every open window whose
 * escape action is Hide or Toggle, or HideIfFocused while focused. Only if no window was hidden
 * does it show every closed Toggle window, so one press either closes windows or opens them, never
 * both.
 */
using UnityEngine;
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class UIWindowManager : MonoBehaviour
    {
        protected virtual void Update()
        {
            if (Input.GetKeyUp(KeyCode.Escape))
            {
                bool shouldShow = true;

                List<UIWindow> windows = UIWindow.GetWindows();
                foreach(var win in windows)
                {
                    // Windows with no escape action, and closed windows, are skipped and do not
                    // block the show pass.
                    if (win.escapeKeyAction == UIWindow.EscapeKeyAction.None
                        || !win.IsOpen)
                        continue;

                    if (win.escapeKeyAction == UIWindow.EscapeKeyAction.Hide 
                        || win.escapeKeyAction == UIWindow.EscapeKeyAction.Toggle
                        || (win.escapeKeyAction == UIWindow.EscapeKeyAction.HideIfFocused && win.IsFocused))
                    {
                        win.Hide();
                        // A single hide in this pass is enough to suppress the show pass below.
                        shouldShow = false;
                    }
                }

                if (shouldShow)
                {
                    foreach (var win in windows)
                    {
                        if (!win.IsOpen && win.escapeKeyAction == UIWindow.EscapeKeyAction.Toggle)
                        {
                            win.Show();
                        }
                    }
                }
            }
        }

    }

}
