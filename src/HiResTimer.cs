using System.Diagnostics;

namespace HRTimer
{
  /// <summary>
  /// High-resolution timer, built on Stopwatch; measures the time from Start to Stop
  /// </summary>
  public class HiResTimer
  {
    private Stopwatch watch = new Stopwatch();

    public void Start()
    {
      watch.Restart();
    }
    public void Stop()
    {
      watch.Stop();
    }
    /// <summary>
    /// time from Start to Stop, in microseconds
    /// </summary>
    public long ElapsedMicroseconds
    {
      get { return watch.ElapsedTicks * 1000000 / Stopwatch.Frequency; }
    }
  }
}
