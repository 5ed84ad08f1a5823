using UnityEngine;

public class LogHelper
{
    public LogHelper()
    {
    }

    /// <summary>
    /// Thin wrapper so call sites don't reference UnityEngine.Debug directly.
    /// </summary>
    public static void MyDebug(string info)
    {
        UnityEngine.Debug.Log(info);
    }
}
