/*
 * Five achievement kinds: player level, all properties, and each single property.
 */
namespace Assets.Scripts.Constants
{
    /// <summary>
    /// 成就类型（AchievementItem._type）。
    /// </summary>
    public enum AchieveMentType
    {
        PlayerLevel,
        AllProperty,
        Power,
        Agile,
        Magic
    }
}
