/*
 * Carries a server time reply as two keys: timestamp as a Bmob integer and datetime as text.
 * readFields and write handle only these keys and do not call the base versions.
 */
using System;
using cn.bmob.io;

namespace cn.bmob.response
{
    public class TimeStampCallbackData:BmobObject,IBmobWritable
    {
        public BmobInt timestamp
        {
            get;
            set;
        }
        public string datetime
        {
            get;
            set;
        }
        public override void readFields(BmobInput input)
        {
            this.timestamp = input.getInt("timestamp");
            this.datetime = input.getString("datetime");
        }

        public override void write(BmobOutput output, Boolean all)
        {
            output.Put<int>("timestamp", timestamp);
            output.Put("datetime", datetime);
        }

    }
}
