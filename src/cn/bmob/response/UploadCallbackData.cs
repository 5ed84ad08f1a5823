/*
 * An upload reply that adds nothing to BmobFile's own fields.
 */
using cn.bmob.io;  

namespace cn.bmob.response  
{  
    public class UploadCallbackData:BmobFile  
    { 
        
        public UploadCallbackData(){}
    }  
}  
