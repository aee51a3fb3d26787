using System;
using System.ComponentModel;
using System.Threading;
using PlcSim.Compact.ViewModel;

namespace PlcSim.Compact.Cpu
{
    /// <summary>
    /// Keeps power transitions of the simulated unit apart: a new one is possible only once the
    /// interval since the last change of the power state has passed. Asking does not count as a
    /// transition, so a caller may ask more than once before it acts.
    /// </summary>
    public class PowerRateLimiter
    {
        public static readonly TimeSpan MinimumInterval = TimeSpan.FromSeconds(1);

        private readonly CpuState CpuState;
        private DateTime LastTransition = DateTime.MinValue;

        public PowerRateLimiter(CpuState cpuState)
        {
            UnitySingletonExtension.RegisterSingleton(this);
            CpuState = cpuState;
            CpuState.PropertyChanged += OnCpuStateChanged;
        }

        public bool IsTransitionPossible()
        {
            return DateTime.UtcNow - LastTransition >= MinimumInterval;
        }

        /// <summary>
        /// Blocks until IsTransitionPossible.
        /// </summary>
        public void WaitForRateLimit()
        {
            while (!IsTransitionPossible())
            {
                Thread.Sleep(50);
            }
        }

        private void OnCpuStateChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(CpuState.IsPowerOn))
            {
                LastTransition = DateTime.UtcNow;
            }
        }
    }
}
