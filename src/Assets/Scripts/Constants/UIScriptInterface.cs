/*
 * A single method that lets a caller start a UI script itself.
 */
namespace Assets.Scripts.Constants.UIScriptInterface
{
    /// <summary>
    /// 界面脚本由外部按顺序调用的初始化。
    /// </summary>
    public interface IUIScript
    {
        void OwnStart();
    }
}
