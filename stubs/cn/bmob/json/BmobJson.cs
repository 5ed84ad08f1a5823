// Stands in for the Bmob SDK: the JSON form of a row's columns, as the cloud stand-in keeps them in its files.
using System.Collections.Generic;
using LitJson;

namespace cn.bmob.json
{
    public class BmobJson
    {
        public static string ToJson(IDictionary<string, object> columns)
        {
            JsonWriter writer = new JsonWriter();
            writer.PrettyPrint = true;
            JsonMapper.ToJson(columns, writer);
            return writer.ToString();
        }

        /// <summary>
        /// Strings, numbers, booleans and null come back as string, int/long/double, bool and null.
        /// </summary>
        public static Dictionary<string, object> ToColumns(string json)
        {
            JsonData data = JsonMapper.ToObject(json);
            Dictionary<string, object> columns = new Dictionary<string, object>();
            foreach (string key in data.Keys)
            {
                JsonData value = data[key];
                if (value == null)
                    columns[key] = null;
                else if (value.IsString)
                    columns[key] = (string)value;
                else if (value.IsInt)
                    columns[key] = (int)value;
                else if (value.IsLong)
                    columns[key] = (long)value;
                else if (value.IsDouble)
                    columns[key] = (double)value;
                else if (value.IsBoolean)
                    columns[key] = (bool)value;
                else
                    columns[key] = value.ToJson();
            }
            return columns;
        }
    }
}
