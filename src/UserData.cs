/*
 * Maps one player's summary record to a Bmob table. It holds name, level, VIP, diamonds, coins,
 * skill and talent text, IMEI and play days. readFields and write use identical key strings, so
 * renaming a key in one without the other breaks the round trip. The table name comes from the
 * constructor when one is given, otherwise from the base class.
 */
using System;  
using cn.bmob.io;  
  
public class UserData:BmobTable  
{  
    private string _tableName;

   public UserData()  
    {  
          
    }  
    /// <summary>
    /// Only this constructor sets _tableName; the parameterless one leaves it null, so table falls
    /// back to base.table.
    /// </summary>
    public UserData(String tableName):base(){  
        this._tableName=tableName;  
    }  
    // Additional fields  

    public String user_name  
    {  
        get;set;  
    }  

    public BmobInt user_level  
    {  
        get;set;  
    }

    public BmobInt user_vip
    {
        get;
        set;
    }
    public BmobInt user_diamond
    {
        get;
        set;
    }

    public BmobInt user_coin
    {
        get;
        set;
    }

    public String user_skill
    {
        get;
        set;
    }



    public String user_talent
    {
        get;
        set;

    }

    public string user_imei
    {
        get;
        set;
    }

    public BmobInt play_days
    {
        get;
        set;
    }

    public override string table
    {
        get
        {
            if(_tableName == null)return base.table;
            else 
                return _tableName;
            
        }
    }
              


    public override void readFields(BmobInput input)  
    {  
        // Base fields are read first, then each custom key.
        base.readFields(input);  

        this.user_name = input.getString("user_name");  
        this.user_level = input.getInt("user_level");
        this.user_vip = input.getInt("user_vip");
        this.user_diamond = input.getInt("user_diamond");
        this.user_coin=input.getInt("user_coin");
        this.user_skill = input.getString("user_skill");
        this.user_talent = input.getString("user_talent");
        this.user_imei = input.getString("user_imei");
        this.play_days = input.getInt("play_days");
       
    }  

    public override void write(BmobOutput output,bool all)  
    {  
        base.write(output, all);  

        output.Put("user_name",this.user_name);  
        // Integer fields go through Put<int> and string fields through the plain Put.
        output.Put<int>("user_level", this.user_level);
        output.Put<int>("user_vip", this.user_vip);
        output.Put<int>("user_diamond", this.user_diamond);
        output.Put<int>("user_coin", this.user_coin);
        output.Put("user_skill", this.user_skill);
        output.Put("user_talent", this.user_talent);
        output.Put("user_imei", this.user_imei);
        output.Put<int>("play_days", this.play_days);
    }
}  
