/// <summary>
/// Two integer pick-up settings, quality and level, serialized whole into PlayerData's
/// pick_up_setting_content.
/// </summary>
public class PickUpSetting  
{
    public PickUpSetting()
    {
    }

    	public int pick_up_quality{ get; set;}

	public int pick_up_level{ get; set;}
}
