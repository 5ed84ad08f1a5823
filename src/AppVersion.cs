using System;
using cn.bmob.io;

/// <summary>
/// The cloud row with the newest game version and the banned saves and devices (JSON arrays of
/// strings, or null); readFields and write must use the same column keys.
/// </summary>
public class AppVersion:BmobTable
{
    public AppVersion()
    {

    }

    public BmobInt app_version
    {
        get;set;
    }

    public String invalid_players
    {
        get;set;
    }

    public String invalid_imeis
    {
        get;set;
    }

    public override string table
    {
        get
        {
            return "APP_VERSION";
        }
    }

    public override void readFields(BmobInput input)
    {
        base.readFields(input);

        this.app_version = input.getInt("app_version");
        this.invalid_players = input.getString("invalid_players");
        this.invalid_imeis = input.getString("invalid_imeis");
    }

    public override void write(BmobOutput output,bool all)
    {
        base.write(output, all);

        output.Put<int>("app_version", this.app_version);
        output.Put("invalid_players", this.invalid_players);
        output.Put("invalid_imeis", this.invalid_imeis);
    }
}
