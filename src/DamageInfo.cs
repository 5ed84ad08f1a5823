/*
 * Describes one hit as plain settable values: the damage amount, the target's id, and its hurt and
 * skill types.
 */
using Assets.Scripts.Constants;

public class DamageInfo
{
    public DamageInfo()
    {
    }

    public int damage{ get; set;}

	public int target_id{ get; set;}

	public HurtType hurt_type{ get; set;}

	public SKillType skill_type{ get; set;}
}
