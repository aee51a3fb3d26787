using System.Diagnostics;
using System;


namespace Siemens.Welrator.PlcSim.SequenceRecorder.Implementation
{
    /// <summary>
    /// This is a timer class that is used to record the time between each modItems (keep track of events) 
    /// </summary>
    public class RecorderClock
    {
        /// <summary>
        /// One stopwatch backs every member. "Stopped" means zero whole milliseconds have elapsed,
        /// so a paused clock that holds time counts as not stopped.
        /// </summary>
        private readonly Stopwatch  watch = new Stopwatch();
        /// <summary>
        /// This property gets the boolean value to evaluate whether the clock is running or stopped.
        /// </summary>
        public bool IsStopped { get { return  watch.ElapsedMilliseconds == 0; } }
        /// <summary>
        /// This property gets the time elapsed since the stopwatch started.
        /// </summary>
        public TimeSpan ElapsedTime { get { return watch.Elapsed; } }
        /// <summary>
        /// This method stops and resets the stopwatch clock. It clears all the time already captured since clock started. 
        /// </summary>
        public void StopClock() { watch.Reset(); }
        /// <summary>
        /// This method stops the stopwatch clock. It retains all the time captured since the clock was started,
        /// until the next time the clock is stopped with StopClock. The elapsed time is paused until the next time RunClock is executed.
        /// </summary>
        public void PauseClock() { watch.Stop(); }
        /// <summary>
        /// This method starts or resume the time measuring. The elapsed time for the stopwatch remains the sum of the previous running time.
        /// </summary>
        public void RunClock() { watch.Start(); }
    }
}
