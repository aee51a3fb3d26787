using System.Threading;
using PlcSim.Interproc;

namespace PlcSim.Compact.Cpu
{
    /// <summary>
    /// The runtime slots of this machine, shared by every compact view through named semaphores:
    /// at most MaxRuntimes powered-on runtimes, of which at most one without a loaded program
    /// (unconfigured). This instance holds at most one slot of each kind.
    /// </summary>
    public class InstanceSlotSingleton
    {
        /// <summary>
        /// One runtime per compact view instance (PLCSIMComboInstance0..99).
        /// </summary>
        public const int MaxRuntimes = 100;

        private const int MaxUnconfigured = 1;

        private readonly object Sync = new object();
        private readonly Semaphore RuntimeSlots = new Semaphore(MaxRuntimes, MaxRuntimes, "PLCSIMRuntimeSlots");
        private readonly Semaphore UnconfiguredSlots = new Semaphore(MaxUnconfigured, MaxUnconfigured, "PLCSIMUnconfiguredSlots");
        private bool HasRuntimeSlot;
        private bool HasUnconfiguredSlot;

        public InstanceSlotSingleton()
        {
            UnitySingletonExtension.RegisterSingleton(this);
        }

        /// <summary>
        /// Takes a runtime slot unless this instance holds one, and for an unconfigured power-on the
        /// unconfigured slot as well. Nothing is kept when either is taken elsewhere.
        /// </summary>
        public RuntimeAllocationResult AllocateIfNeeded(bool isUnconfigured)
        {
            lock (Sync)
            {
                bool tookRuntimeSlot = false;
                if (!HasRuntimeSlot)
                {
                    if (!RuntimeSlots.WaitOne(0))
                    {
                        return RuntimeAllocationResult.RuntimeLimitReachedInSystem;
                    }
                    HasRuntimeSlot = tookRuntimeSlot = true;
                }

                if (isUnconfigured && !AcquireUnconfiguredSlot())
                {
                    if (tookRuntimeSlot)
                    {
                        RuntimeSlots.Release();
                        HasRuntimeSlot = false;
                    }
                    return RuntimeAllocationResult.NotConfigured;
                }
                return RuntimeAllocationResult.Successful;
            }
        }

        /// <returns>false when another instance holds the unconfigured slot</returns>
        public bool AcquireUnconfiguredSlot()
        {
            lock (Sync)
            {
                if (!HasUnconfiguredSlot)
                {
                    HasUnconfiguredSlot = UnconfiguredSlots.WaitOne(0);
                }
                return HasUnconfiguredSlot;
            }
        }

        public void ReleaseUnconfiguredSlot()
        {
            lock (Sync)
            {
                if (HasUnconfiguredSlot)
                {
                    UnconfiguredSlots.Release();
                    HasUnconfiguredSlot = false;
                }
            }
        }

        /// <summary>
        /// Gives back every slot this instance holds.
        /// </summary>
        public void Free()
        {
            lock (Sync)
            {
                ReleaseUnconfiguredSlot();
                if (HasRuntimeSlot)
                {
                    RuntimeSlots.Release();
                    HasRuntimeSlot = false;
                }
            }
        }
    }
}
