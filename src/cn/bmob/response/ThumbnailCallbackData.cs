/*
 * Extends the Bmob file response with one extra key, file, which is read and written after the
 * base fields so the base record stays complete.
 */
using cn.bmob.io;  
using System;  
  
namespace cn.bmob.response  
{  
    public class ThumbnailCallbackData:BmobFile  
    {

    /// 
    /// 小图的文件路径
    /// 
    public string file
    {
        get;
        set;
    }

    //---------------------------- Field section ---------------------------------
    public override void readFields(BmobInput input)
    {
       
        base.readFields(input);
        this.file = input.getString("file");
        
    }

    public override void write(BmobOutput output, Boolean all)
    {
       
        base.write(output, all);
        output.Put("file", this.file);
       
    }

    }  
}  
