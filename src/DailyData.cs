/// <summary>
/// Plain holder for one string id and a set of integer daily values, all public read-write
/// properties so LitJson can map them. PlayerData keeps one instance and stores it as JSON in
/// daily_data_content.
/// </summary>
public class DailyData
{
    public DailyData()
    {
    }

    	public string objId{ get; set;}

	public int sign_in_continued_days{ get; set;}

	public int remain_play_time{ get; set;}

	public int last_sign_in_time{ get; set;}

	public int up{ get; set;}

	public int down{ get; set;}

	public int off_line_time{ get; set;}

	public int book{ get; set;}

	public int coin{ get; set;}

	public int meat{ get; set;}

	public int candy{ get; set;}

	public int quartz{ get; set;}

	public int get_in{ get; set;}

	public int common_time{ get; set;}

	public int temple_time{ get; set;}

	public int dungeun_time{ get; set;}

	public int altar_time{ get; set;}

	public int nest_time{ get; set;}

	public int gem_time{ get; set;}

	public int maze_time{ get; set;}

	public int challenge { get; set;}
}
