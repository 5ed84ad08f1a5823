/*
 * Keeps shared game helpers on one lazily created instance: an IsCanPlay flag, prefab loading from
 * Resources that places the new object under a given parent, and pop-up windows initialised with a
 * title, content and an optional callback. It also calls methods on the current Android activity
 * through the UnityPlayer class. The Android helpers look up the activity afresh on every call and
 * keep no state between calls.
 */
using UnityEngine;

public class GameManager{
    private static GameManager _gameManager;

    public static GameManager Instance {
        get {
            if(_gameManager == null) {
                _gameManager = new GameManager();
            }
            return _gameManager;
        }
    }

    /// <summary>
    /// Plain flag behind IsCanPlay; setting it triggers nothing else.
    /// </summary>
    private bool _isCanPlay;

    public bool IsCanPlay {
        get { return _isCanPlay; }
        set { _isCanPlay = value; }
    }

    /// <summary>
    /// 构建对应的预制体物件
    /// </summary>
    /// <param name="path"></param>
    /// <param name="parent"></param>
    /// <returns></returns>
    public GameObject CreateOneItemToParent(string path, Transform parent) {

        // path must name a prefab under a Resources folder; if Resources.Load finds nothing,
        // Instantiate receives null and throws.
        GameObject item = Object.Instantiate(Resources.Load(path)) as GameObject;

        item.transform.SetParent(parent);
        // SetParent keeps the world transform by default, so the local scale is reset to one to
        // undo any scaling of the parent; the local position is left as the parent conversion made
        // it.
        item.transform.localScale = Vector3.one;
        return item;
    }

    /// <summary>
    /// 显示选择窗口
    /// </summary>
    /// <param name="title"></param>
    /// <param name="content"></param>
    /// <param name="parent"></param>
    /// <param name="dele"></param>
    public void ShowOptionWindow(string title, string content, Transform parent, OptionWindowView.ConfirmButtonClickDele dele = null) {
        // The window prefab is loaded anew on each call, so every call adds another window under
        // parent.
        GameObject gameObj = Object.Instantiate(Resources.Load("UI/OptionWindow")) as GameObject;

        gameObj.transform.SetParent(parent);
        gameObj.transform.localScale = Vector3.one;
        // Centres the window on its parent after the same scale reset as CreateOneItemToParent.
        gameObj.transform.localPosition = Vector3.zero;
        // Initialisation runs after placement, so the view is already under parent when it
        // receives its title, content and callback.
        gameObj.GetComponent<OptionWindowView>().InitOptionWindow(title, content, dele);
    }

    /// <summary>
    /// 显示输入窗口
    /// </summary>
    /// <param name="title"></param>
    /// <param name="content"></param>
    /// <param name="placeHolder"></param>
    /// <param name="parent"></param>
    /// <param name="dele"></param>
    public void ShowInputWindow(string title,string content, string placeHolder,Transform parent,InputWindowView.InputCompleteDele dele = null) {

        GameObject gameObj = Object.Instantiate(Resources.Load("UI/InputWindow")) as GameObject;

        gameObj.transform.SetParent(parent);
        gameObj.transform.localScale = Vector3.one;
        gameObj.transform.localPosition = Vector3.zero;
        // Same placement as ShowOptionWindow; placeHolder is passed along with the other texts and
        // the completion callback.
        gameObj.GetComponent<InputWindowView>().InitInputWindow(title, content, placeHolder, dele);
    }

    /// <summary>
    /// Places a prefab the same way as the windows above but calls no initialiser, so nothing is
    /// passed to it beyond its parent.
    /// </summary>
    public void ShowSimpleWindow(string path, Transform parent) {
        GameObject gameObj = Object.Instantiate(Resources.Load(path)) as GameObject;

        gameObj.transform.SetParent(parent);
        gameObj.transform.localScale = Vector3.one;
        gameObj.transform.localPosition = Vector3.zero;
    }

    /// <summary>
    /// 获取设备的AndroidId
    /// </summary>
    /// <returns></returns>
    public string GetAndroidImei() {
        // These calls work only on an Android device. getAndroidId and the other method names
        // below must exist on the current activity, or the call throws at runtime. The Java
        // handles are released when each call is done.
        using AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        using AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        return obj_Activity.Call<string>("getAndroidId");
    }

    /// <summary>
    /// 修改安卓平板的攻速
    /// </summary>
    /// <param name="speed"></param>
    public void ChangeAndroidAttackSpeed(int speed) {

        using AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        using AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        // speed is passed as a Java int argument, and nothing is returned to Unity.
        obj_Activity.Call("changeAttackSpeed", speed);
    }

    /// <summary>
    /// 检测是否使用修改器
    /// </summary>
    /// <returns></returns>
    public bool CheckIsRuningXiuGaiQi() {
        using AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        using AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
        // Returns the activity's answer directly; nothing is cached, so each check makes a fresh
        // Java call.
        bool result = obj_Activity.Call<bool>("checkIsRunXiuGaiQi");
        return result;
    }

    #region 定时提醒启动开启和关闭的方法

    /// <summary>
    /// 开始后台运行
    /// </summary>
    public void StartRunInBackground() {
        using AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        using AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        // This call returns no result, and nothing in this class records whether background
        // running is on; pairing it with StopRunInBackground is left to the callers.
        obj_Activity.Call("startRunInBackground");
    }

    /// <summary>
    /// 停止后台运行
    /// </summary>
    public void StopRunInBackground() {
        using AndroidJavaClass cls_UnityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");

        using AndroidJavaObject obj_Activity = cls_UnityPlayer.GetStatic<AndroidJavaObject>("currentActivity");

        obj_Activity.Call("stopRunInBackground");
    }
    #endregion
}
