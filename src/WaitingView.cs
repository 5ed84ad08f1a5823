/*
 * A waiting overlay reached through a static Instance. Instance is set only when OwnStart runs, so
 * it stays null until then.
 */
using UnityEngine;

public class WaitingView : MonoBehaviour
{
    private CanvasGroup _canvasGroup;
    private static WaitingView _waitingView;

    public static WaitingView Instance
    {
        get
        {
            return _waitingView;
        }
    }

    public void OwnStart()
    {
        GetInstance();
    }

    public void Show()
    {
        _canvasGroup.alpha = 1;
        // Blocking raycasts while the overlay is shown stops clicks from reaching the UI beneath.
        _canvasGroup.blocksRaycasts = true;
    }

    public void Hide()
    {
        _canvasGroup.alpha = 0;
        _canvasGroup.blocksRaycasts = false;
    }

    private void GetInstance()
    {
        _waitingView = this;
        _canvasGroup = transform.GetComponent<CanvasGroup>();
    }
}
