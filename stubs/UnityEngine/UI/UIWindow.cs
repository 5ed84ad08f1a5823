// Stand-in for the third-party UI kit's UIWindow: a window with open/focused state, kept in a
// registry of live windows. Show/Hide also show or hide it through its CanvasGroup.
using System.Collections.Generic;

namespace UnityEngine.UI
{
    public class UIWindow : MonoBehaviour
    {
        public enum EscapeKeyAction
        {
            None,
            Hide,
            HideIfFocused,
            Toggle
        }

        private static readonly List<UIWindow> Windows = new List<UIWindow>();

        public EscapeKeyAction escapeKeyAction = EscapeKeyAction.Hide;
        private bool _isOpen;
        private bool _isFocused;

        public UIWindow()
        {
            Windows.Add(this);
        }

        public bool IsOpen
        {
            get { return _isOpen; }
        }

        public bool IsFocused
        {
            get { return _isFocused; }
        }

        /// <summary>The live windows (destroyed ones are dropped).</summary>
        public static List<UIWindow> GetWindows()
        {
            Windows.RemoveAll(w => w.gameObject == null || w.gameObject.Destroyed);
            return new List<UIWindow>(Windows);
        }

        /// <summary>Opens the window and gives it the focus.</summary>
        public void Show()
        {
            foreach (UIWindow window in Windows)
            {
                window._isFocused = false;
            }
            _isOpen = true;
            _isFocused = true;
            SetVisible(true);
        }

        public void Hide()
        {
            _isOpen = false;
            _isFocused = false;
            SetVisible(false);
        }

        private void SetVisible(bool visible)
        {
            CanvasGroup group = GetComponent<CanvasGroup>();
            group.alpha = visible ? 1f : 0f;
            group.blocksRaycasts = visible;
        }
    }
}
