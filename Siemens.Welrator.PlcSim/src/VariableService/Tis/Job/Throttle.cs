using System;
using System.Runtime.InteropServices;
using System.Threading;

namespace Siemens.Welrator.PlcSim.VariableService.Tis.Job
{
   /// <summary>
   ///    This class is used to limit the number of times "Callback" is executed within a given time period.
   /// </summary>
   internal class Throttle : IDisposable
   {
      private readonly Action Callback;
      private readonly ulong IntervalMilliseconds;
      private readonly ulong QuietPeriodMilliseconds;
      private readonly Timer T;
      private ulong LastFiredTime;

      /// <param name="interval">
      ///    Specifies the minimum amount of time that need to pass between each execution to "Callback" was run.
      /// </param>
      /// <param name="quietPeriod">Specifies the minimum time after the last "Request to execute Callback" to where the Callback actually will be invoked.</param>
      /// <param name="callback">This code will be invoked most</param>
      public Throttle(TimeSpan interval, TimeSpan quietPeriod, Action callback)
      {
         IntervalMilliseconds = (ulong)interval.TotalMilliseconds;
         QuietPeriodMilliseconds = (ulong)quietPeriod.TotalMilliseconds;
         Callback = callback;
         // Created stopped and with an infinite period, so it fires only once per Request.
         T = new Timer(Execute, null, Timeout.Infinite, Timeout.Infinite);
      }

      #region IDisposable Members

      public void Dispose()
      {
         T.Dispose();
      }

      #endregion

      private void Execute(object state)
      {
         Callback();
         // The interval is measured from the end of the callback, not its start.
         LastFiredTime = GetTickCount64();
      }

      [DllImport("kernel32")]
      private static extern ulong GetTickCount64();

      public void Request()
      {
         var msDelayUntilAbleToFire = GetMsDelayUntilAbleToFire();
         // Each request replaces the timer's due time, so a burst of requests runs the callback
         // once, after requests stop.
         T.Change(msDelayUntilAbleToFire, Timeout.Infinite);
      }

      /// <summary>
      /// Calculates the number of milliseconds to wait before "Callback" may be executed. The calculaction uses a 64-bit value to
      /// guard against overflow situations.
      /// </summary>
      private int GetMsDelayUntilAbleToFire()
      {
         var now = GetTickCount64();
         // Clamping keeps the unsigned subtraction below from wrapping if the tick count ever
         // reads earlier than the last firing.
         if (now < LastFiredTime) now = LastFiredTime; // If this happens, then the system cannot be trusted.

         unchecked
         {
            var msSinceLastRun = now - LastFiredTime;
            ulong durationUntilCanFire = 0;
            // Example with a 2 s interval and a 1 s quiet period: fired 500 ms ago gives 1500 ms;
            // fired 1800 ms ago gives 200 ms, raised to 1000 ms; never fired gives 0, raised to
            // 1000 ms.
            if (msSinceLastRun < IntervalMilliseconds)
               durationUntilCanFire = IntervalMilliseconds - msSinceLastRun;
            if (durationUntilCanFire >= Int32.MaxValue)
               durationUntilCanFire = IntervalMilliseconds; // The one scenario that the next condition does not capture.
            if (durationUntilCanFire < QuietPeriodMilliseconds)
               durationUntilCanFire = QuietPeriodMilliseconds;
            // Timer.Change takes an int, so the result must stay below Int32.MaxValue.
            return (int) durationUntilCanFire;
         }
      }
   }
}
