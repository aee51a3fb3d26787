/*
 * Bit-flag outcome of a test case run: each nonzero member is a distinct power of two, so several
 * outcomes can be OR-ed into one value.
 */
using System;

namespace Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic.FeedbackManagement
{
    [Flags]
    internal enum TestcaseExecutionStatus
    {
        None = 0,
        Valid = 1,
        EmptyScope = 2,
        CompileTimeError = 4,
        ScopeIsOnline = 8,
        ScopeFirmwareNotCompatible = 16,
        NoTestcase = 32,
        PlcSimulationIssue = 64,
        Aborted = 128,
        EmptyTestcase = 256,
        PlcNotCompatible = 512,

        // The name the Openness execution reads a valid run under.
        Success = Valid
    }
}
