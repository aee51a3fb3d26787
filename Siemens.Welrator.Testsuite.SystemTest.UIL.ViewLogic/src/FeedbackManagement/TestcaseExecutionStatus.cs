/*
 * Bit flags for a test case's execution status, so several can be combined, with None meaning
 * zero.
 */
using System;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.FeedbackManagement
{
	[Flags]
	internal enum TestcaseExecutionStatus : int
	{
		None = 0x000,
		Valid = 0x001,
		InvalidOpcuaServerAddress = 0x002,
		CompileTimeError = 0x004,
		NoTestcase = 0x020,
		Aborted = 0x0080
	}
}
