/*
 * COM-visible contract for running a test case in an execution mode, optionally with conditional
 * parameters that report a status through an out value, and for writing input tags and reading
 * output tags.
 */
using System.Runtime.InteropServices;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.DataModel;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.Utilities.Enums;
using Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Public;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Internal
{
    [ComVisible(true)]
    internal interface ITestcaseExecutor
    {
        bool Execute(ExecutionMode executionMode);

        bool Execute(ExecutionMode executionMode, RunConditionalParams runConditionalParams, out ConditionalExecutionStatus executionStatus);

        bool SetInputTag(MemberInformation tagInfo);

        bool GetOutputTag(ref MemberInformation tagInfo);

    }
}
