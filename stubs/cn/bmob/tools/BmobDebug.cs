// Stands in for the Bmob SDK: its log, printed through Unity's log when the level allows.
namespace cn.bmob.tools
{
    public class BmobDebug
    {
        public enum Level
        {
            TRACE,
            DEBUG,
            INFO,
            WARN,
            ERROR
        }

        public static Level level = Level.INFO;

        /// <summary>
        /// Logs at DEBUG: shown when level is TRACE or DEBUG.
        /// </summary>
        public static void Log(object msg)
        {
            if (level <= Level.DEBUG)
            {
                UnityEngine.Debug.Log("[Bmob] " + msg);
            }
        }
    }
}
