/// <summary>
/// Plain record of a mercenary. The four-argument constructor gives three zeroed skill slots, while
/// the parameterless one leaves skills null until JSON fills it.
/// </summary>
public class MercenaryInfo
{
    public MercenaryInfo()
    {
    }

    public MercenaryInfo(string name, int level, int star, bool isLock)
    {
        this.name = name;
        this.level = level;
        this.star = star;
        is_lock = isLock;
        skills = new int[3];
    }

    	public string name{ get; set;}

	public int level{ get; set;}
	public int star{ get; set;}
	public int[] skills{ get; set;}

	public bool is_lock{ get; set;}
}
