namespace Siemens.Welrator.Testsuite.ApplicationTest.Runtime
{
    using System;
    using System.Collections.Generic;
    using Siemens.Automation.Basics;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.Basics.Extensions;
    using Siemens.Welrator.Simulation.Runtime;
    using Siemens.Welrator.Testsuite.ApplicationTest.Common.DataModel;
    using Siemens.Welrator.Testsuite.ApplicationTest.Common.Utilities.Enums;
    using Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Internal;
    using Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Public;
    using Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Utilities;
    using Siemens.Welrator.Testsuite.Common.PlatformEntity.Dlc;
    using Siemens.Welrator.Testsuite.Common.Services.Utility;
    using System.Globalization;

    /// <summary>
    /// Concrete class which implements the IPlcRuntime interface.
    /// </summary>
    internal class PlcRuntime : BaseDlc, IPlcRuntime
    {
        /// <summary>
        /// Reference to the concrete implementation of the PlcSim manager
        /// </summary>
        private IRuntimeManager m_Runtime;

        /// <summary>
        /// Reference to the concrete implementation of the Testcase executor
        /// </summary>
        private ITestcaseExecutor m_Executor;

        /// <summary>
        /// Initializes PLCSim and AppRuntime with the specified execution settings
        /// </summary>
        /// <param name="plcBrowsable">
        ///     The Browsable object for the associated PLC
        /// </param>
        /// <param name="executionMode">
        ///     The execution mode to configure as normal or step
        /// </param>
        /// <param name="dbCollection">
        ///     collection of subset data blocks to be downloaded.
        /// </param>
        /// <param name="networkDetails">Network details</param>
        /// <returns>
        /// The status of power on success/failure
        /// </returns>
        public ErrorCode Initialize(IBrowsable plcBrowsable, RunMode executionMode, IList<string> dbCollection, NetworkDetails networkDetails)
        {
            if (plcBrowsable == null)
            {
                throw new ArgumentNullException(nameof(plcBrowsable));
            }

            var pc = plcBrowsable.GetService<IPropertyContainer>();
            var name = pc["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"].PropertyValue.ToString();

            // Later checks override earlier ones. The default is CPU_1500. Subtype ET200SP.CPU
            // gives CPU_Simulated, and a type name containing "pro" in any case gives
            // CPU_1500_PRO. Otherwise an upper-case R or H anywhere in the type name gives
            // CPU_S7_1500R_H over the earlier ones.
            var cpu = ECPUType.CPU_1500;
            if (pc["Siemens.Automation.ObjectFrame.ICoreAttributes.Subtype"].PropertyValue.ToString() == "ET200SP.CPU")
            {
                cpu = ECPUType.CPU_Simulated;
            }

            var deviceTypeName = pc["Siemens.Welrator.HwConfiguration.Model.IDeviceItemData.InvariantTypeName"].PropertyValue.ToString();

            if (deviceTypeName.ToLower(CultureInfo.InvariantCulture).Contains("pro".ToLower(CultureInfo.InvariantCulture)))
            {
                cpu = ECPUType.CPU_1500_PRO;
            }
            // Case-sensitive, so lower-case "r" or "h" does not match.
            else if (deviceTypeName.Contains("R") || deviceTypeName.Contains("H"))
            {
                cpu = ECPUType.CPU_S7_1500R_H;
            }

            // The manager makes the name unique, so the simulator instance name differs from the
            // device name.
            m_Runtime = new AdvSimRuntimeManager(name, cpu);
            // The executor shares this runtime manager and so the same controller instance.
            m_Executor = new TestcaseExecutor(m_Runtime);
            // The steps run in order: power on, set IP, download, refresh tags. Each false result
            // returns before the next step. Simulator failures may also arrive as RuntimeException
            // instead of Failure.
            if (!m_Runtime.PowerOn(executionMode))
            {
                return ErrorCode.Failure;
            }

            SetIp(networkDetails);
            if (!m_Runtime.DoDownload(WorkingContext, plcBrowsable))
            {
                return ErrorCode.Failure;
            }

            // The result is ignored. A failed refresh surfaces only as RuntimeException.
            m_Runtime.UpdateTagList(dbCollection);
            return ErrorCode.Success;
        }

        private void SetIp(NetworkDetails networkDetails)
        {
            // networkDetails is not checked for null.
            var ipSuite = new SIPSuite4(networkDetails.IpAddress, networkDetails.SubnetMask, networkDetails.DefaultGateway);
            m_Runtime.PlcInstance.SetIPSuite(0, ipSuite, false);
        }

        /// <summary>
        /// Writes the value to specified tag
        /// </summary>
        /// <param name="tagInfo">The tag information.</param>
        /// <returns>
        /// Status of operation carried out.
        /// </returns>
        public bool WriteTag(MemberInformation tagInfo)
        {
            // Requires a prior Initialize; before that m_Executor is null.
            return m_Executor.SetInputTag(tagInfo);
        }

        /// <summary>
        /// Reads the value from specified tag
        /// </summary>
        /// <param name="tagInfo">The tag information.</param>
        /// <returns>
        /// Status of operation carried out.
        /// </returns>
        public bool ReadTag(ref MemberInformation tagInfo)
        {
            return m_Executor.GetOutputTag(ref tagInfo);
        }

        /// <summary>
        /// Runs testcase without start and stop positions
        /// </summary>
        /// <param name="executionMode">Execution mode</param>
        /// <returns>Flag indicating pass or fail</returns>
        public ErrorCode Execute(ExecutionMode executionMode)
        {
            if (!m_Executor.Execute(executionMode))
            {
                return ErrorCode.Failure;
            }

            return ErrorCode.Success;
        }

        /// <summary>
        /// Runs testcase with start and stop positions
        /// </summary>
        /// <param name="executionMode">Execution mode</param>
        /// <param name="runConditionalParams">Params for controller execution</param>
        /// <param name="executionStatus">out status</param>
        /// <returns>Flag indicating pass or fail</returns>
        public ErrorCode Execute(ExecutionMode executionMode, RunConditionalParams runConditionalParams, out ConditionalExecutionStatus executionStatus)
        {
            if (!m_Executor.Execute(executionMode, runConditionalParams, out executionStatus))
            {
                return ErrorCode.Failure;
            }

            return ErrorCode.Success;
        }

        /// <summary>
        /// Closes the runtime. Terminate PLCSim and Application runtime
        /// </summary>
        /// <returns>
        /// The status of power off success/failure
        /// </returns>
        public ErrorCode Close()
        {
            // Requires a prior Initialize. Success means power-off completed. Cleanup of the
            // instance runs either way.
            if (m_Runtime.Dispose())
            {
                return ErrorCode.Success;
            }

            return ErrorCode.Failure;
        }

        /// <summary>
        /// Run Plc Runtime
        /// </summary>
        /// <returns>
        /// The status of operation success/failure
        /// </returns>
        public bool Run()
        {
            try
            {
                // Returns true only if the state is Freeze after the sync-point wait. Run or Stop
                // give false.
                m_Runtime.PlcInstance.Run(60000u);
                m_Runtime.PlcInstance.WaitForOnSyncPointReachedEvent(8000);
                return m_Runtime.PlcInstance.OperatingState == EOperatingState.Freeze;
            }
            catch (SimulationRuntimeException)
            {
                throw new RuntimeException(RuntimeOperation.SyncPointNotReached);
            }
        }

        /// <summary>
        /// Gets the name of the class
        /// </summary>
        /// <returns>returns class name</returns>
        protected override string GetClassName()
        {
            return this.GetType().FullName;
        }

        /// <summary>
        /// InitializeObject() returns the current Plc Runtime.
        /// </summary>
        /// <param name="workingContext">workingContext</param>
        /// <returns> Plc Runtime (this) </returns>
        protected override global::Siemens.Automation.Basics.IDlc OnClone(IWorkingContext workingContext)
        {
            // Clones share this object, so they share its runtime manager and executor.
            return this;
        }
    }
}
