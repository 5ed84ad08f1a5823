/*
 * Holds an update reply that carries only updatedAt; both overrides read or write just that one
 * key as text.
 */
using cn.bmob.io;  
  
namespace cn.bmob.response  
{  
    public class UpdateCallbackData:BmobObject,IBmobWritable  
    {  

        ///  
        /// //最后修改时间  
        ///  
        public string updatedAt
        {
            get;
            set;
        }

        public override  void readFields(BmobInput input)  
        {  
            updatedAt = input.getString ("updatedAt");
        }  
  
        public override  void write(BmobOutput output, bool all)  
        {  
           output.Put("updatedAt",updatedAt);  
        }  
    }  
}  
