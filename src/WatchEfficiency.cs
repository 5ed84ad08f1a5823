/*
 * Runs the given delegate once and returns the elapsed wall-clock time in milliseconds, measured
 * by a Stopwatch.
 */
using System.Diagnostics;

public class WatchEfficiency
{
    public delegate void FuncDele();

    public static double TestEffeciency(FuncDele func)
    {
        Stopwatch sw = new Stopwatch();
        sw.Start();
        func();
        System.TimeSpan tt = sw.Elapsed;
        double _time = tt.TotalMilliseconds;
        return _time;
    }
}
