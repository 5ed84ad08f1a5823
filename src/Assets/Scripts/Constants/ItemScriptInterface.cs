/*
 * A single method that lets a caller start a list item itself.
 */
namespace Assets.Scripts.Constants.ItemScriptInterface
{
    /// <summary>
    /// 列表项脚本由外部调用的初始化。
    /// </summary>
    public interface IItemScript
    {
        void OwnStart();
    }
}
