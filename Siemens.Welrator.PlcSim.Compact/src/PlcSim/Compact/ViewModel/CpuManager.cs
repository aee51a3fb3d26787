/*
 * Coordinates powering the simulated CPU on and off, with three gates: a PowerRateLimiter that
 * throttles transitions, an InstanceSlotSingleton that hands out runtime slots, and a
 * CachingLicenseCheck run after power-on. Both power-on paths allocate a slot, call Power.PowerOn,
 * then check the license, and a bad result powers the CPU off again. A failed start frees the
 * slot. The shared CpuState is watched so that an extra slot is held while a powered CPU has no
 * user program. PowerOffVplc sets CpuState.PoweringOff, and PowerOff clears it.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Threading.Tasks;
using PlcSim.Compact.Cpu;
using PlcSim.Compact.Logic;
using PlcSim.Compact.Service;
using PlcSim.Compact.Util;
using PlcSim.Interproc;
using Siemens.Welrator.PlcSim.Compact.Logic;
using Siemens.Welrator.PlcSim.Compact.Service;
using Siemens.Welrator.PlcSim.VplcApi;
using Siemens.Welrator.PlcSim.VplcApi.Types;

// ReSharper disable ExplicitCallerInfoArgument

namespace PlcSim.Compact.ViewModel
{
    public class CpuManager : INotifyPropertyChanged
    {
        private readonly AppSettings AppSettings;

        private readonly CompactService Compact;

        private readonly SimulationController Controller;

        private readonly CpuState CpuState;

        private readonly Step7LaunchParams LaunchParams;

        private readonly CachingLicenseCheck LicenseCheck;

        private readonly InstanceSlotSingleton SlotSingleton;

        private readonly PowerRateLimiter RateLimiter;

        private readonly Power Power;

        /// <summary>
        /// Both events start with an empty handler, so PowerOnWhileCompactIsVisible can raise them
        /// without a null check.
        /// </summary>
        public event Action<RuntimeAllocationResult> PowerOnErrorOccured = _ => { };
        public event Action<LicenseCheckResult> LicenseErrorOccured = _ => { };

        /// <param name="licenseCheck">Used to determine whether this simulation may run.</param>
        public CpuManager(CachingLicenseCheck licenseCheck,
                          CompactService    compact,
                          Step7LaunchParams launchParams,
                          InstanceSlotSingleton slotSingleton,
                          CpuState cpuState,
                          AppSettings appSettings,
                          SimulationController controller,
                          PowerRateLimiter rateLimiter,
                          Power power)
        {
            UnitySingletonExtension.RegisterSingleton(this);
            LicenseCheck = licenseCheck;
            Compact = compact;
            LaunchParams = launchParams;
            SlotSingleton = slotSingleton;
            CpuState = cpuState;
            // From here on, each change of IsConfigured or IsPowerOn re-evaluates the unconfigured
            // slot. The state at construction is not evaluated.
            CpuState.PropertyChanged += OnCpuStateChanged;
            AppSettings = appSettings;
            Controller = controller;
            RateLimiter = rateLimiter;
            Power = power;
        }
        public event PropertyChangedEventHandler PropertyChanged;

        #region Methods
        private void OnCpuStateChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (e.PropertyName)
            {
                case nameof(CpuState.IsConfigured):
                case nameof(CpuState.IsPowerOn):
                    UpdateCpuLimiter();
                    break;
            }
        }

        private void UpdateCpuLimiter()
        {
            // The unconfigured slot is held only while the CPU is on and has no program. Example:
            // powering on without a program acquires it, UserProgramLoaded releases it, and
            // powering off also releases it.
            if (CpuState.IsPowerOn && !CpuState.IsConfigured)
                SlotSingleton.AcquireUnconfiguredSlot();
            else
                SlotSingleton.ReleaseUnconfiguredSlot();
        }
        /// <remarks>If the VPLC is powered on, powers off the VPLC.</remarks>
        public async Task PowerOffVplc(bool commandFromFullView = false)
        {
            // A refused transition is dropped silently here. PowerOnFromFullView waits for the
            // limit instead.
            if (!RateLimiter.IsTransitionPossible())
            {
                return;
            }

            // PowerOff resets this flag to false on both of its paths.
            CpuState.PoweringOff = true;
            try
            {
                // The full view, if there is one, goes offline before power is cut, unless that
                // view issued the command itself.
                if (!commandFromFullView)
                {
                    Compact.Full?.GoOffline();
                }
                await PowerOff();
                // The slot is freed only after PowerOff completes. Exceptions from any step are
                // caught and discarded, so the task completes normally.
                SlotSingleton.Free();
            }
            catch (Exception)
            {
            }
        }

        public PowerOnResult PowerOnFromFullView(string programDirectory)
        {
            // Unlike the other entry points, this one blocks until the rate limiter allows the
            // transition.
            if (!RateLimiter.IsTransitionPossible())
            {
                RateLimiter.WaitForRateLimit();
            }
            bool isProgramLoad = !string.IsNullOrEmpty(programDirectory);
            // A non-empty directory means a program is loaded during power-on. Example: "" with
            // IsConfigured false gives isUnconfigured true, while any path gives false.
            bool isUnconfigured = !isProgramLoad && !CpuState.IsConfigured;

            RuntimeAllocationResult slotResult = SlotSingleton.AllocateIfNeeded(isUnconfigured);
            if (slotResult != RuntimeAllocationResult.Successful)
            {
                return slotResult.AsPowerOnResult();
            }

            bool success = false;
            // The OnDispose guard frees the slot when PowerOn returns false or throws, because
            // success then stays false. A thrown exception still reaches the caller.
            using (new OnDispose(() =>
            {
                if (!success)
                {
                    SlotSingleton.Free();
                }
            }))
            {
                success = Power.PowerOn(Controller, isProgramLoad, programDirectory);
                // The license check runs even when PowerOn returned false, and its result becomes
                // the return value.
                return CheckAndEnforceLicense().AsPowerOnResult();
            }
        }
        /// <summary>
        /// Powers on the CPU while the compact view is visible.
        /// </summary>
        public bool PowerOnWhileCompactIsVisible()
        {
            // A throttled transition or an already powered CPU returns false without raising
            // either error event.
            if (!RateLimiter.IsTransitionPossible())
            {
                return false;
            }
            if (CpuState.IsPowerOn)
            {
                return false;
            }
            bool success                = false;
            RuntimeAllocationResult slotResult = SlotSingleton.AllocateIfNeeded(!CpuState.IsConfigured);
            if (slotResult == RuntimeAllocationResult.Successful)
            {
                try
                {
                    success = Power.PowerOn(Controller, false, null);
                }
                catch (Exception)
                {
                    success = false;
                }
            }
            bool licenseSuccess = true;

            // Semaphores are set if we got started from step7, the check on isStep7Started is not strictly necessary, but just to make sure.
            bool reportStartResults = LaunchParams.StartedFromStep7 && !string.IsNullOrEmpty(LaunchParams.Semaphore);

            // If slot allocation failed, no license check is made and licenseSuccess stays true,
            // so only the start failure is reported.
            LicenseCheckResult licenseCheckResult = LicenseCheckResult.RunWithNoLimitations;
            if (slotResult == RuntimeAllocationResult.Successful)
            {
                licenseCheckResult = CheckAndEnforceLicense();
                licenseSuccess     = licenseCheckResult == LicenseCheckResult.RunWithNoLimitations;
            }

            // The launching process is told the outcome through named semaphores whenever the
            // parameters carry a semaphore name, separately from the events below.
            if (reportStartResults)
                ReportStartResultsToStep7(licenseSuccess, success);

            if (success && licenseSuccess)
            {
                return licenseSuccess;
            }

            if (!success)
            {
                SlotSingleton.Free();
                PowerOnErrorOccured(slotResult);
            }

            // CheckAndEnforceLicense has already started powering off by the time this event is
            // raised.
            if (!licenseSuccess)
            {
                LicenseErrorOccured(licenseCheckResult);
            }
            return false;
        }
        private void ReportStartResultsToStep7(bool licenseCheckSucceeded, bool successfulCpuStart)
        {
            // Nothing is signalled when the main semaphore does not exist. On failure, the error
            // semaphore is released before the main one, so a process woken by the main one
            // already finds the error signal set.
            if (Semaphore.TryOpenExisting(LaunchParams.Semaphore, out Semaphore semaphoreErrors))
            {
                if (!licenseCheckSucceeded || !successfulCpuStart)
                {
                    Semaphore semaphore;
                    Semaphore.TryOpenExisting(LaunchParams.SemaphoreError, out semaphore);
                    semaphore?.Release();
                }
                semaphoreErrors?.Release();
            }
        }
        /// <returns>The result of the license check</returns>
        private LicenseCheckResult CheckAndEnforceLicense()
        {
            // On any result other than RunWithNoLimitations, the calling thread blocks for 1.5 s
            // and PowerOffVplc is started without awaiting it. The result is therefore returned
            // while the power-off may still be running.
            LicenseCheckResult checkResult = LicenseCheck.Check(CpuState.Family);
            if (checkResult != LicenseCheckResult.RunWithNoLimitations)
            {
                Thread.Sleep(1500);
                PowerOffVplc();
            }
            return checkResult;
        }
        #endregion Methods

        #region Public Methods and Operators
        public async Task PowerOff()
        {
            if (!CpuState.IsPowerOn)
            {
                CpuState.PoweringOff = false;
                return;
            }
            // Power.PowerOff runs on a thread-pool thread. The continuation then clears
            // ProductDesignation and PoweringOff and sleeps 100 ms before the task completes.
            await Task.Run(() => Power.PowerOff(Controller));
            CpuState.ProductDesignation = "";

            CpuState.PoweringOff        = false;
            Thread.Sleep(100);
        }

        public void UpdateCycleTimes()
        {
            int minimumCycleTime = AppSettings.CycleTime;
            int cycleTimeSetting = AppSettings.CycleSetting;
            // The int setting from AppSettings is cast to CycleTimeSetting, and CycleTime is
            // passed as the minimum cycle time.
            Controller.SetCycleTimeSetting((CycleTimeSetting)cycleTimeSetting, minimumCycleTime);
        }
        #endregion

        protected void RaisePropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void OnPropertyChanged(string propertyName, object before, object after)
        {
            // PropertyChanged fires only if the interceptor invokes the supplied raise delegate,
            // which it receives along with the old and new values.
            PropertyChangedNotificationInterceptor.Intercept(this, () => RaisePropertyChanged(propertyName), propertyName, before, after);
        }
    }
}
