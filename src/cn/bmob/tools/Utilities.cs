/*
 * Small helpers for the Bmob client: the executing assembly's version, a throwing null check, the
 * API base addresses, emptiness and defaulting tests, and an endpoint header string.
 */
using System;
using cn.bmob.exception;

namespace cn.bmob.tools
{
    class Utilities
    {
        public static string Version()
        {
             return System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
        } 

        public static void CheckNotNull(object obj, string  throwMesg)
        {
            if (obj == null)
                throw new BmobException(throwMesg);
        }

        public static string getNewBaseURL()
        {
            string result = "https://api.bmob.cn/2";
            return result;
        }

        public static string getBaseURL()
        {
            string result = "https://api.bmob.cn/1";
            return result;

        }

        public static Boolean Empty(object obj)
        {
            // Only null or an exactly empty string counts as empty; whitespace strings and any
            // non-null non-string object do not.
            return obj == null || (obj is string && ((string)obj).Equals(string.Empty));
        }
     
        public static T value<T>(T t, T mDefault)
        {
            // For value types t is never null, so t comes back unchanged.
            return t == null ? mDefault : t;
        }

        internal static String EndPointHead(String appkey, String longitude, String latitude, String packageName, String aid, String platform)
        {
            // Joins six parts with hyphens; for example k, 1, 2, p, a, w gives k-1-2-p-a-w. A null
            // part concatenates as empty, leaving adjacent hyphens.
            return appkey + "-" + longitude + "-" + latitude + "-" + packageName + "-" + aid + "-" + platform;
        }
       
    }
}
