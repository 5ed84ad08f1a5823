/*
 * Two targets for removing a skill: Player is 0 and Pet is 1.
 */
namespace Assets.Scripts.Constants
{
    /// <summary>
    /// 遗忘技能的对象：玩家或宠物。
    /// </summary>
    public enum SkillRemoveType
    {
        Player,
        Pet
    }
}
