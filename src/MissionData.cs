/// <summary>
/// Plain set of integer counters under snake_case names, stored whole by PlayerData as JSON in
/// mission_data_content.
/// </summary>
public class MissionData  
{
    public MissionData()
    {
    }

    	public int level{ get; set;}

	public int boss{ get; set;}

	public int mercenary{ get; set;}

	public int skill{ get; set;}

	public int coin{ get; set;}

	public int property{ get; set;}

	public int intensive{ get; set;}

	public int pet{ get; set;}
}
