/*
 * Twenty menu functions numbered by declared order. Scenes.BuildCenter creates the menu items in a
 * different order, so menu objects are found by name, not by position.
 */
namespace Assets.Scripts.Constants
{
    /// <summary>
    /// 主界面菜单按钮的功能（MenuItemView._type）。
    /// </summary>
    public enum MenuOperationType
    {
        Map,
        Temple,
        Dungeun,
        Altar,
        GemStone,
        Nest,
        Maze,
        Challenge,
        Mission,
        Rebirth,
        Wings,
        CloudData,
        Mercenary,
        Pet,
        Market,
        GiftPackage,
        PropertyStore,
        PickUpSetting,
        SignIn,
        Offline
    }
}
