using System;
using System.Threading;
using Siemens.Welrator.Simulation.Runtime;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.DataModel;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Utilities.Enums;
using Siemens.Automation.Plugins.ApplicationTest.Runtime.Interface;
using Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Public;
using Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Utilities;
using Converter = Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Utilities.Converter;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.HelperClasses;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Runtime
{
    /// <summary>
    /// This class is used for setting the execution mode of the simulation and executing a test case.
    /// </summary>
    internal class TestcaseExecutor : Internal.ITestcaseExecutor
    {
        #region Member

        private Internal.IRuntimeManager m_RuntimeManager;
        private EOperatingMode m_RunMode;

        private bool IsSameMode
        {
            get { return m_RuntimeManager.PlcInstance.OperatingMode == m_RunMode; }
        }


        #endregion

        #region Constructor

        /// <summary>
        /// Initialize runtimeManager
        /// </summary>
        /// <param name="runtimeManager">RuntimeManager is a wrapper for a PLCSim Advanced instance, which provides the access to the plcSimAdv.</param>
        internal TestcaseExecutor(Internal.IRuntimeManager runtimeManager)
        {
            if (runtimeManager == null)
            {
                throw new ArgumentNullException("runtimeManager");
            }

            m_RuntimeManager = runtimeManager;
        }

        #endregion Constructor

        #region Methods

        #region Public

        /// <summary>
        /// Sets the operating mode and starts the runtime using the mode-specific information.
        /// </summary>
        /// <param name="executionMode">operating mode,the mode of starting the runtime and the time/steps, for which the runtime should run.</param>
        /// <returns>bool</returns>
        /// <code>
        ///     ExecutionMode executionMode = new ExecutionMode();
        ///     executionMode.Mode = RunMode.TimespanSynchronized;
        ///     executionMode.Value = "100";
        ///     executeModeMode.Execute(executionMode);
        /// </code>
        public bool Execute(ExecutionMode executionMode)
        {
            // The mode is set before dispatching, and an unknown mode returns false without
            // running.
            if (!Run(executionMode.Mode))
            {
                return false;
            }

            switch (executionMode.Mode)
            {
                case RunMode.SingleStep:
                    return RunSingleStep(executionMode.Value);

                case RunMode.TimespanSynchronized:
                    return RunTimespanSynchronized(executionMode.Value);

                default:
                    return false;
            }

        }

        public bool Execute(ExecutionMode executionMode, RunConditionalParams runConditionalParams,out ConditionalExecutionStatus executionStatus)
        {
            // The out parameter must be assigned before the early return when Run fails.
            executionStatus = ConditionalExecutionStatus.None;
            if (!Run(executionMode.Mode))
            {
                return false;
            }

            switch (executionMode.Mode)
            {
                case RunMode.SingleStep:
                    return RunSingleStep(executionMode.Value, runConditionalParams,out executionStatus);

                case RunMode.TimespanSynchronized:
                    // Reached only after Run has already switched the instance to
                    // TimespanSynchronized, so the mode change stays in effect when this throws.
                    throw new NotSupportedException("RunWith Condition Doesn't Support TimespanSynchronized mode");

                default:
                    return false;
            }

        }
        /// <summary>
        /// Writes a tag of the runtime instance. Find the matching Write'x'() according to the datatype.
        /// </summary>
        /// <param name="tagInfo">contain the name and the value of the tag</param>
        /// <returns>true</returns>
        /// <remarks>can throw a RuntimeException</remarks>
        /// <code>
        ///     MemberInformation tagInfo= new MemberInformation();
        ///     tagInfo.Name = "MyInstance.Value_Bool";
        ///     MemberValue tagValue= new MemberValue();
        ///     tagValue.Value=1;
        ///     tagValue.DataType= DataType.Bool;
        ///     tagInfo.Value = tagValue;
        ///     testcaseExecutor.SetInputTag(tagInfo);
        /// </code>
        public bool SetInputTag(MemberInformation tagInfo)
        {
            // A null value throws, while VariadicType returns false without writing anything.
            if (tagInfo.Value == null)
            {
                throw new ArgumentNullException("Value");
            }

            if (tagInfo.Value.DataType == DataType.VariadicType)
            {
                return false;
            }

            try
            {
                switch (tagInfo.Value.DataType) //set type-specific tagvalue
                {
                    case DataType.String:
                        m_RuntimeManager.PlcInstance.WriteString(tagInfo.Name, tagInfo.Value.Value);
                        return true;

                    case DataType.WString:
                        m_RuntimeManager.PlcInstance.WriteWString(tagInfo.Name, tagInfo.Value.Value);
                        return true;

                    default:
                        // All types other than String and WString go through the generic
                        // SDataValue write.
                        SDataValue dataValue = Converter.BuildDataValue(tagInfo.Value.DataType, tagInfo.Value.Value); //convert PlcDataType
                        m_RuntimeManager.PlcInstance.Write(tagInfo.Name, dataValue);
                        return true;
                }
            }
            catch (SimulationRuntimeException)
            {
                // Only simulation exceptions are wrapped. Conversion errors from BuildDataValue
                // pass through unchanged.
                throw new RuntimeException(RuntimeOperation.Write);
            }
        }

        /// <summary>
        /// Returns the output tag of the runtime instance with the defined datatype. Finds the matching Read'x'() according with the datatype and set the value.
        /// </summary>
        /// <param name="tagInfo">contain the name(read only) and the value(write only) of the tag</param>
        /// <returns>true</returns>
        /// <remarks>can throw a RuntimeException</remarks>
        /// <code>
        ///     MemberInformation tagInfo = new MemberInformation();
        ///     tagInfo.Name = "MyInstance.Value_Bool";
        ///     tagInfo.Value = new MemberValue();
        ///     tagInfo.Value.DataType = DataType.Bool;
        ///     testcaseExecutor.GetOutputTag(tagInfo);
        /// </code>
        public bool GetOutputTag(ref MemberInformation tagInfo)
        {
            // tagInfo is a struct passed by ref, so replacing Value here is visible to the caller.
            // The requested DataType only selects the read call.
            try
            {
                switch (tagInfo.Value.DataType) //get type-specific tagvalue
                {
                    case DataType.String:
                        object stringValue = m_RuntimeManager.PlcInstance.ReadString(tagInfo.Name);
                        tagInfo.Value = new MemberValue(DataType.String, stringValue);
                        return true;

                    case DataType.WString:
                        object wStringValue = m_RuntimeManager.PlcInstance.ReadWString(tagInfo.Name);
                        tagInfo.Value = new MemberValue(DataType.String, wStringValue);
                        return true;

                    default:
                        SDataValue dataValue = m_RuntimeManager.PlcInstance.Read(tagInfo.Name);
                        dynamic tagValue = Converter.BuildDynamic(dataValue);
                        // The stored data type comes from the value actually read, not from the
                        // type the caller requested.
                        tagInfo.Value = new MemberValue(Converter.ConvertToDataType(dataValue.Type), tagValue);
                        return true;
                }
            }
            catch (SimulationRuntimeException)
            {
                throw new RuntimeException(RuntimeOperation.Read);
            }
        }

        #endregion Public

        #region Private

        /// <summary>
        /// Sets the operating mode .
        /// </summary>
        /// <param name="runMode">the runtime performance mode.</param>
        /// <returns>true</returns>
        private bool Run(RunMode runMode)
        {
            try
            {
                switch (runMode)
                {
                    case RunMode.SingleStep:
                        // m_RunMode must be set before SetOperatingMode, because IsSameMode
                        // compares the instance against this field.
                        m_RunMode = EOperatingMode.SingleStep;
                        return SetOperatingMode(EOperatingMode.SingleStep);

                    case RunMode.TimespanSynchronized:
                        m_RunMode = EOperatingMode.TimespanSynchronized;
                        return SetOperatingMode(EOperatingMode.TimespanSynchronized);

                    default:
                        return false;
                }
            }
            catch (SimulationRuntimeException)
            {
                // Any simulation failure while changing the mode is reported as
                // SyncPointNotReached.
                throw new RuntimeException(RuntimeOperation.SyncPointNotReached);
            }
        }

        private bool SetOperatingMode(EOperatingMode runMode)
        {
            // Writes OperatingMode only when it differs from the target, so repeated calls in the
            // same mode leave the instance untouched.
            if (!IsSameMode)
            {
                m_RuntimeManager.PlcInstance.OperatingMode = (runMode);
            }

            return true;
        }

        /// <summary>
        /// the operating mode RunModeSingleStep is cycle-based,
        /// provides a method of executing the CPU other than at the physical input tags alone
        /// and influencing the current cycle. 
        /// </summary>
        /// <param name="cycle">the number of cycles, the runtime must run for.</param>
        /// <returns>true</returns>
        private bool RunSingleStep(string cycle)
        {
            // A null string converts to 0 and runs no cycles. Zero or negative counts also return
            // true without stepping.
            int numberOfCycles = Convert.ToInt32(cycle);
            for (int i = 0; i < numberOfCycles; i++)
            {
                if (!NextCycle(RunMode.SingleStep))
                {
                    return false;
                }

                // Each cycle must reach its sync point within 8000 ms, otherwise the run stops
                // with an exception.
                if (m_RuntimeManager.PlcInstance.WaitForOnSyncPointReachedEvent(8000).ErrorCode != ERuntimeErrorCode.OK)
                {
                    throw new RuntimeException(RuntimeOperation.SyncPointNotReached);
                }
            }

            return true;
        }

        /// <summary>
        /// Runs os till condition is true 
        /// </summary>
        /// <param name="cycleCount">Wait count</param>
        /// <param name="runConditionalParams">plcmember name and datatype to read the value</param>
        ///  <param name="executionStatus"> holds the status</param>
        /// <returns>true</returns>
        private bool RunSingleStep(string cycleCount, RunConditionalParams runConditionalParams, out ConditionalExecutionStatus executionStatus)
        {
            if (runConditionalParams == null)
            {
                throw new ArgumentNullException("runConditionalParams");
            }

            executionStatus = ConditionalExecutionStatus.None;

            DataValueConverter dataValueConverter = new DataValueConverter();
            // The expected value is converted once before the loop and reused for every cycle.
            dynamic expectedValue = dataValueConverter.GetStandardValue(runConditionalParams.ConditionValue, runConditionalParams.PlcMemberDataType);

            // A null string gives 0 cycles, and a non-numeric one throws FormatException. With
            // zero or negative counts the loop is skipped and the result is Timeout with no read.
            int numberOfCycles = Convert.ToInt32(cycleCount);
            for (int currentCycle = 0; currentCycle < numberOfCycles; currentCycle++)
            {
                if (!NextCycle(RunMode.SingleStep))
                {
                    return false;
                }

                // The tag is read only after the sync point is reached, so it reflects the
                // finished cycle. Returns on the first cycle where it matches.
                if (m_RuntimeManager.PlcInstance.WaitForOnSyncPointReachedEvent(8000).ErrorCode == ERuntimeErrorCode.OK)
                {
                    if (CheckConditionalValue(runConditionalParams.PlcMemberName, expectedValue))
                    {
                        executionStatus = ConditionalExecutionStatus.Success;
                        return true;

                    }
                }
                else
                {
                    throw new RuntimeException(RuntimeOperation.SyncPointNotReached);
                }
            }

            // Running out of cycles still returns true. Only a failed NextCycle returns false, and
            // callers tell success from timeout by executionStatus.
            executionStatus= ConditionalExecutionStatus.Timeout;
            return true;
        }

        private bool CheckConditionalValue(string memberName, dynamic expectedValue)
        {
            dynamic actualValue = Converter.BuildDynamic(m_RuntimeManager.PlcInstance.Read(memberName));

            // The == operator is bound at run time on the types produced by BuildDynamic and
            // GetStandardValue.
            return actualValue == expectedValue;
        }

        /// <summary>
        /// Run the simulation for the given time span.
        /// </summary>
        /// <param name="time">the time in milliseconds, the runtime must run for.</param>
        /// <returns>true</returns>
        private bool RunTimespanSynchronized(string time)
        {
            // A null string converts to 0 ms.
            long t = Convert.ToInt64(time);
            return NextCycle(RunMode.TimespanSynchronized,t);
        }

        /// <summary>
        /// Performs the action according to the operating mode.
        /// </summary>
        /// <param name="runMode">The operating mode.</param>
        /// <param name="runTime">the time in milliseconds, for which the runtime should run.</param>
        /// <returns>true</returns>
        private bool NextCycle(RunMode runMode, long runTime = 0)
        {
            try
            {
                if (m_RuntimeManager.ResetEvent == null)
                {
                    m_RuntimeManager.ResetEvent = new AutoResetEvent(false);
                }

                switch (runMode)
                {
                    case RunMode.SingleStep:
                        m_RuntimeManager.PlcInstance.RunToNextSyncPoint();
                        return true;

                    case RunMode.TimespanSynchronized:
                        // Converts milliseconds to nanoseconds, e.g. 100 ms becomes 100,000,000
                        // ns. Above about 9.2e12 ms the product no longer fits in a long.
                        long timeinNanoSeconds = runTime * 1000000;
                        m_RuntimeManager.PlcInstance.StartProcessing(timeinNanoSeconds);

                        // Captured once, right after StartProcessing. The method returns this
                        // snapshot, not the state after the span ends.
                        bool isProcessing=m_RuntimeManager.PlcInstance.OperatingState == EOperatingState.Run ? true : false;
                        // Waits until the instance reaches Freeze, which ends the span. Any state
                        // other than Run or Freeze throws. The 6000 ms wait result is ignored
                        // because the loop re-checks the state after each wait.
                        while(m_RuntimeManager.PlcInstance!=null && m_RuntimeManager.PlcInstance.OperatingState!=EOperatingState.Freeze)
                        {
                            if(m_RuntimeManager.PlcInstance.OperatingState!=EOperatingState.Run)
                            {
                                throw new SimulationRuntimeException();
                            }
                            m_RuntimeManager.PlcInstance.WaitForOnSyncPointReachedEvent(6000);
                        }
                        return isProcessing;
                    default:
                        return false;
                }
            }
            catch (SimulationRuntimeException)
            {
                throw new RuntimeException(RuntimeOperation.SyncPointNotReached);
            }
            finally
            {
                m_RuntimeManager.ResetEvent = null;
            }
        }

        #endregion Private

        #endregion Methods
    }
}
