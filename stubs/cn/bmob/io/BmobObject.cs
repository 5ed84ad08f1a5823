// Stands in for the Bmob SDK: the row types (cn.bmob.io) that the game's rows and the SDK replies derive from.
using System;

namespace cn.bmob.io
{
    /// <summary>
    /// Anything that reads itself from a reply and writes its columns into a request.
    /// </summary>
    public interface IBmobWritable
    {
        void readFields(BmobInput input);

        void write(BmobOutput output, Boolean all);
    }

    public class BmobObject : IBmobWritable
    {
        public virtual void readFields(BmobInput input)
        {
        }

        public virtual void write(BmobOutput output, Boolean all)
        {
        }
    }

    /// <summary>
    /// A row of a cloud table. objectId is given by the cloud, so write puts no base columns.
    /// </summary>
    public class BmobTable : BmobObject
    {
        public string objectId { get; set; }

        /// <summary>
        /// Defaults to the class name.
        /// </summary>
        public virtual string table
        {
            get { return GetType().Name; }
        }

        public override void readFields(BmobInput input)
        {
            base.readFields(input);
            this.objectId = input.getString("objectId");
        }

        public override void write(BmobOutput output, Boolean all)
        {
            base.write(output, all);
        }
    }

    public class BmobFile : BmobObject
    {
    }

    /// <summary>
    /// The cloud's error code and message for a failed request.
    /// </summary>
    public class Status
    {
        private int _code;
        private string _message;

        public Status(int code, string message)
        {
            _code = code;
            _message = message;
        }

        public override string ToString()
        {
            return _code + ": " + _message;
        }
    }
}
