/*
 * Holds launch settings with neutral defaults: an unknown device family, StartedFromStep7 false,
 * and empty Semaphore and SemaphoreError strings, all writable afterwards.
 */
using PlcSim.Interproc;

namespace PlcSim.Compact.Util
{
    public class Step7LaunchParams
    {
        /// <summary>
        /// The instance is passed to s.Register before its defaults are assigned.
        /// </summary>
        public Step7LaunchParams(Singleton s)
        {
            s.Register(this);
            Family = Family.UnknownDevice;
            StartedFromStep7 = false;
            Semaphore = "";
            SemaphoreError = "";
        }

        public Family Family { get; set; }
        public bool StartedFromStep7 { get; set; }
        public string Semaphore { get; set; }
        public string SemaphoreError { get; set; }
    }
}
