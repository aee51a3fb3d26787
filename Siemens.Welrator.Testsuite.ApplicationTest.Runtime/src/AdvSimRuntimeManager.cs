/*
 * Wraps one simulated PLC instance for a test run. The constructor builds a prefixed,
 * length-capped instance name, and the instance is registered lazily on first access to
 * PlcInstance. PowerOn sets the operating mode, subscribes to sync-point events, powers the
 * instance on, then waits for a running state; DoDownload and UpdateTagList then act on that
 * instance. Dispose powers off, cleans the storage path, releases the download helper and
 * unregisters the instance. Simulation failures become RuntimeException tagged with the failing
 * operation, except during teardown, where they are swallowed or turned into false.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Simulation.Runtime;
using Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Download;
using Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Internal;
using Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Utilities;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Runtime
{
    internal class AdvSimRuntimeManager : IRuntimeManager
    {
        private IInstance m_PlcInstance;

        /// <summary>
        /// Reset to false before each power-on; WaitUntilPoweredOn stops polling early once it is
        /// true.
        /// </summary>
        private bool m_ExpectedStateReached;

        private DownloadToAdvSim m_DownloadToAdvSimInstance;

        internal AdvSimRuntimeManager(string instanceName, ECPUType cpuType)
        {
            if (string.IsNullOrEmpty(instanceName))
            {
                throw new ArgumentNullException(nameof(instanceName));
            }

            CpuType = cpuType;
            // Random digits in the prefix make names built from the same input differ, so repeated
            // registrations are unlikely to clash.
            InstanceName = CreateUniqueInstanceName(instanceName);
        }

        internal ECPUType CpuType { get; }

        internal string InstanceName { get; }

        /// <summary>
        /// Registration happens on first read, but the result can still be null when Initialize
        /// returns early, so callers must check it as PowerOn does.
        /// </summary>
        public IInstance PlcInstance
        {
            get
            {
                if (m_PlcInstance == null)
                {
                    Initialize();
                }

                return m_PlcInstance;
            }
        }

        public AutoResetEvent ResetEvent { get; set; }

        internal string StoragePath { get; private set; }

        internal bool SimAvailable
        {
            get { return Welrator.Simulation.Runtime.SimulationRuntimeManager.IsRuntimeManagerAvailable && Welrator.Simulation.Runtime.SimulationRuntimeManager.IsInitialized; }
        }

        public bool PowerOn(RunMode executionMode)
        {
            try
            {
                if (PlcInstance == null)
                {
                    return false;
                }

                // Power-on is only attempted from Off or ShuttingDown; any other state returns
                // false and changes nothing.
                if (PlcInstance.OperatingState != EOperatingState.Off &&
                    PlcInstance.OperatingState != EOperatingState.ShuttingDown)
                {
                    return false;
                }

                m_ExpectedStateReached = false;

                // Step maps to SingleStep_C; every other RunMode maps to SingleStep_CPE.
                PlcInstance.OperatingMode = executionMode == RunMode.Step ? EOperatingMode.SingleStep_C : EOperatingMode.SingleStep_CPE;
                StoragePath = PlcInstance.StoragePath;
                // Subscribes before powering on, because PlcRuntime.Run later waits for this
                // sync-point event.
                PlcInstance.RegisterOnSyncPointReachedEvent();
                PlcInstance.PowerOn(60000u);
                return WaitUntilPoweredOn();
            }
            catch (SimulationRuntimeException)
            {
                throw new RuntimeException(RuntimeOperation.PowerOn);
            }
        }

        public bool UpdateTagList(System.Collections.Generic.IList<string> dbCollection)
        {
            try
            {
                // A null or empty list requests the IOMCT details only. Otherwise names are
                // joined, so ["DB1","DB2"] becomes "DB1,DB2" and is sent with IOMCTDB.
                if (null != dbCollection && dbCollection.Count > 0)
                {
                    var dataBlockNames = string.Join(",", dbCollection);
                    PlcInstance.UpdateTagList(ETagListDetails.IOMCTDB, false, dataBlockNames);
                }
                else
                {
                    PlcInstance.UpdateTagList(ETagListDetails.IOMCT, false);
                }
            }
            catch (SimulationRuntimeException)
            {
                throw new RuntimeException(RuntimeOperation.UpdateTagList);
            }

            return true;
        }

        public bool DoDownload(IWorkingContext workingContext, IBrowsable selectedPlcObject)
        {
            if (workingContext == null)
            {
                throw new ArgumentNullException(nameof(workingContext));
            }

            if (selectedPlcObject == null)
            {
                throw new ArgumentNullException(nameof(selectedPlcObject));
            }

            // The latest helper is kept in a field so teardown can call DisposeTestsuiteLoadType
            // on it.
            m_DownloadToAdvSimInstance = new DownloadToAdvSim();
            try
            {
                if (m_DownloadToAdvSimInstance.Download(workingContext, selectedPlcObject))
                {
                    return true;
                }

                // A false result is turned into an exception so both failure paths surface as
                // DownloadFailure; the method never returns false.
                throw new SimulationRuntimeException();
            }
            catch (SimulationRuntimeException)
            {
                throw new RuntimeException(RuntimeOperation.DownloadFailure);
            }
        }

        public bool Dispose()
        {
            return UnregisterPlcSimInstance();
        }

        private void Initialize()
        {
            try
            {
                // Names over 64 characters skip registration and leave m_PlcInstance null.
                if (InstanceName.Length > 64)
                {
                    return;
                }

                m_PlcInstance = SimulationRuntimeManager.RegisterInstance(CpuType, InstanceName);
            }
            catch (SimulationInitializationException)
            {
                throw new RuntimeException(RuntimeOperation.Initialize);
            }
        }

        private bool WaitUntilPoweredOn()
        {
            // States that already count as powered return at once. Otherwise the loop sleeps 50 ms
            // up to 100 times (about 5 s). If the flag is set during the third sleep, count is 3
            // and the result is true; if it is never set, count reaches 100 and the result is
            // false.
            if (m_PlcInstance.OperatingState == EOperatingState.Stop ||
                m_PlcInstance.OperatingState == EOperatingState.Freeze ||
                m_PlcInstance.OperatingState == EOperatingState.Run)
            {
                return true;
            }

            int count = 0;
            do
            {
                count++;
                Thread.Sleep(50);
            }
            while (m_ExpectedStateReached == false && count < 100);
            return (count < 100);
        }

        private string CreateUniqueInstanceName(string instanceName)
        {
            // "Plc_1" with digits 48213 gives "TS48213TS Plc_1". The 10-character prefix survives
            // the 51-character cap, leaving 41 characters for the given name.
            instanceName = "TS" + GetRandomNumber() + "TS " + instanceName;
            if (instanceName.Length > 51)
            {
                instanceName = instanceName.Substring(0, 51);
            }

            return instanceName;
        }

        /// <summary>
        /// Reads four cryptographic random bytes as a uint and keeps its last five decimal digits;
        /// for example, 3021948576 gives "48576". Values below 10000 have fewer digits and are
        /// drawn again by recursion.
        /// </summary>
        private static string GetRandomNumber()
        {
            var rand = RandomNumberGenerator.Create();
            var bytes = new byte[sizeof(uint)];
            rand.GetBytes(bytes);
            var num = BitConverter.ToUInt32(bytes, 0);
            var result = num.ToString();
            if (result.Length >= 5)
            {
                return result.Substring(result.Length - 5);
            }

            return GetRandomNumber();
        }

        private bool UnregisterPlcSimInstance()
        {
            // The power-off outcome is the return value, but the finally block always runs every
            // cleanup step and swallows its own simulation errors.
            try
            {
                return PowerOffPlcSim();
            }
            catch (SimulationRuntimeException)
            {
                return false;
            }
            finally
            {
                DeletePlcSimInstance();
                m_DownloadToAdvSimInstance?.DisposeTestsuiteLoadType();
                try
                {
                    if (m_PlcInstance != null)
                    {
                        m_PlcInstance.UnregisterOnSyncPointReachedEvent();
                        m_PlcInstance.UnregisterInstance();
                    }
                }
                catch (SimulationRuntimeException)
                {
                    // ignored
                }
            }
        }

        private bool PowerOffPlcSim()
        {
            if (m_PlcInstance == null)
            {
                return false;
            }

            m_PlcInstance.PowerOff(60000u);
            return true;
        }

        /// <summary>
        /// Powers off again if the instance is not Off, for example after PowerOffPlcSim threw,
        /// before deleting its storage. Errors are swallowed so the remaining teardown still runs.
        /// </summary>
        private void DeletePlcSimInstance()
        {
            try
            {
                if (m_PlcInstance == null)
                {
                    return;
                }

                if (m_PlcInstance.OperatingState != EOperatingState.Off)
                {
                    m_PlcInstance.PowerOff(60000u);
                }

                m_PlcInstance.CleanupStoragePath();
            }
            catch (SimulationRuntimeException)
            {
            }
        }
    }
}
