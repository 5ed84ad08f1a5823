// Stand-in for the phone: the Android bridge (UnityPlayer.currentActivity). getAndroidId and
// checkIsRunXiuGaiQi answer from the settings ANDROID_ID and ANDROID_CHEAT_TOOL, read at each call;
// the calls that only tell the phone something are recorded.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AndroidJavaObject : IDisposable
    {
        private const string DefaultAndroidId = "9774d56d682e549c";

        /// <summary>Host/test API: last arguments of each recorded call, by method name.</summary>
        public static readonly Dictionary<string, object[]> Recorded = new Dictionary<string, object[]>();

        /// <summary>Host/test API: how many times each recorded call was made.</summary>
        public static readonly Dictionary<string, int> CallCounts = new Dictionary<string, int>();

        private readonly string _className;

        internal AndroidJavaObject(string className)
        {
            _className = className;
        }

        public void Call(string methodName, params object[] args)
        {
            if (_className != "currentActivity"
                || (methodName != "changeAttackSpeed" && methodName != "startRunInBackground" && methodName != "stopRunInBackground"))
            {
                throw NoSuchMethod(methodName);
            }
            Recorded[methodName] = args;
            int count;
            CallCounts.TryGetValue(methodName, out count);
            CallCounts[methodName] = count + 1;
        }

        public T Call<T>(string methodName, params object[] args)
        {
            if (_className == "currentActivity" && methodName == "getAndroidId" && typeof(T) == typeof(string))
            {
                string id = Environment.GetEnvironmentVariable("ANDROID_ID");
                return (T)(object)(string.IsNullOrEmpty(id) ? DefaultAndroidId : id);
            }
            if (_className == "currentActivity" && methodName == "checkIsRunXiuGaiQi" && typeof(T) == typeof(bool))
            {
                return (T)(object)(Environment.GetEnvironmentVariable("ANDROID_CHEAT_TOOL") == "1");
            }
            throw NoSuchMethod(methodName);
        }

        /// <summary>Releases the Java reference; the stand-in holds none.</summary>
        public void Dispose()
        {
        }

        private Exception NoSuchMethod(string methodName)
        {
            return new InvalidOperationException("java.lang.NoSuchMethodError: no method " + methodName + " on " + _className);
        }
    }

    public class AndroidJavaClass : AndroidJavaObject
    {
        public AndroidJavaClass(string className) : base(className)
        {
            if (className != "com.unity3d.player.UnityPlayer")
            {
                throw new InvalidOperationException("java.lang.ClassNotFoundException: " + className);
            }
        }

        public T GetStatic<T>(string fieldName)
        {
            if (fieldName != "currentActivity" || typeof(T) != typeof(AndroidJavaObject))
            {
                throw new InvalidOperationException("java.lang.NoSuchFieldError: " + fieldName);
            }
            return (T)(object)new AndroidJavaObject("currentActivity");
        }
    }
}
