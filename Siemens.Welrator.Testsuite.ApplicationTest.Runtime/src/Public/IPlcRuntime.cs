/*
 * Public contract for a test run against a simulated PLC: Initialize with the PLC, run mode, data
 * block list and network details, Execute test steps, then Close. Results come back as ErrorCode,
 * where OK equals Success.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.DataModel;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Utilities.Enums;
using Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Utilities;
using Siemens.Welrator.Testsuite.Common.Services.Utility;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Public
{
    /// <summary>
    /// This File Will Handle Pre Connection Business Cases
    /// </summary>
    public interface IPlcRuntime
    {
        ErrorCode Initialize(IBrowsable plcBrowsable, RunMode executionMode, IList<string> dbCollection,
            NetworkDetails networkDetails);

        ErrorCode Execute(ExecutionMode executionMode);

        ErrorCode Execute(ExecutionMode executionMode, RunConditionalParams runConditionalParams,
            out ConditionalExecutionStatus executionStatus);

        ErrorCode Close();

        /// <summary>
        /// The tag is passed by ref so the implementation can hand the read value back through the
        /// caller's MemberInformation.
        /// </summary>
        bool ReadTag(ref MemberInformation tagInfo);

        bool WriteTag(MemberInformation tagInfo);

        bool Run();
    }
}
