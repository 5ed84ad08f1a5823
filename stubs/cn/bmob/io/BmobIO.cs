// Stands in for the Bmob SDK: column values and the column maps a row reads from (BmobInput) and writes into (BmobOutput).
using System;
using System.Collections.Generic;

namespace cn.bmob.io
{
    public class BmobValue<T>
    {
        private T _value;

        public BmobValue(T value)
        {
            _value = value;
        }

        public T Get()
        {
            return _value;
        }

        public override string ToString()
        {
            return _value.ToString();
        }
    }

    public class BmobInt : BmobValue<int>
    {
        public BmobInt(int value) : base(value)
        {
        }

        public static implicit operator BmobInt(int value)
        {
            return new BmobInt(value);
        }
    }

    public class BmobBoolean : BmobValue<Boolean>
    {
        public BmobBoolean(Boolean value) : base(value)
        {
        }
    }

    /// <summary>
    /// Columns of a reply (string, int, bool or null by name); a missing column reads as null.
    /// </summary>
    public class BmobInput
    {
        private IDictionary<string, object> _columns;

        public BmobInput(IDictionary<string, object> columns)
        {
            _columns = columns;
        }

        private object Column(string key)
        {
            object value;
            _columns.TryGetValue(key, out value);
            return value;
        }

        public string getString(string key)
        {
            object value = Column(key);
            return value == null ? null : value.ToString();
        }

        public BmobInt getInt(string key)
        {
            object value = Column(key);
            return value == null ? null : new BmobInt(Convert.ToInt32(value));
        }

        public BmobBoolean getBoolean(string key)
        {
            object value = Column(key);
            return value == null ? null : new BmobBoolean(Convert.ToBoolean(value));
        }
    }

    /// <summary>
    /// Columns a row puts into a request, in order; a Bmob value is kept as its plain value, null as null.
    /// </summary>
    public class BmobOutput
    {
        private Dictionary<string, object> _columns = new Dictionary<string, object>();

        public Dictionary<string, object> columns
        {
            get { return _columns; }
        }

        public void Put<T>(string key, T value)
        {
            _columns[key] = value;
        }

        public void Put<T>(string key, BmobValue<T> value)
        {
            _columns[key] = value == null ? (object)null : value.Get();
        }
    }
}
