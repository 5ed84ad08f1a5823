// Stands in for the Bmob SDK: the reply to Create.
using System;
using cn.bmob.io;

namespace cn.bmob.response
{
    public class CreateCallbackData : BmobObject, IBmobWritable
    {
        public string objectId { get; set; }

        public string createdAt { get; set; }

        public override void readFields(BmobInput input)
        {
            this.objectId = input.getString("objectId");
            this.createdAt = input.getString("createdAt");
        }

        public override void write(BmobOutput output, Boolean all)
        {
            output.Put("objectId", objectId);
            output.Put("createdAt", createdAt);
        }
    }
}
