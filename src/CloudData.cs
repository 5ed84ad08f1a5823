using System;
using cn.bmob.io;

/// <summary>
/// One cloud save: the whole PlayerData as JSON; its objectId is the ID the player is shown.
/// </summary>
public class CloudData:BmobTable
{
    public CloudData()
    {

    }

    public String data_content
    {
        get;set;
    }

    public override string table
    {
        get
        {
            return "CLOUD_DATA";
        }
    }

    public override void readFields(BmobInput input)
    {
        base.readFields(input);

        this.data_content = input.getString("data_content");
    }

    public override void write(BmobOutput output,bool all)
    {
        base.write(output, all);

        output.Put("data_content", this.data_content);
    }
}
