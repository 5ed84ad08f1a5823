/*
 * Times a single SaveJsonData call in milliseconds with a Stopwatch and logs the result. The data
 * is loaded before timing starts.
 */
using UnityEngine;
using System.Diagnostics;

public class Test : MonoBehaviour
{
	public Test () {}
	
    public void TestTime()
    {
        PlayerData d = DataManager.Instance.LoadJonData();
        Stopwatch sw = new Stopwatch();
        sw.Start();
        DataManager.Instance.SaveJsonData(d);
        System.TimeSpan tt = sw.Elapsed;
        double _time = tt.TotalMilliseconds;
        UnityEngine.Debug.Log(_time);
    }
}
