using Siemens.Automation.CommonServices.ProgressService;
using Siemens.Welrator.Testsuite.Common.OpcuaInjection.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.Common.Enum;
using Siemens.Welrator.Testsuite.SystemTest.Interpreter.Interfaces;
using Siemens.Welrator.Testsuite.SystemTest.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Editor;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.SystemTest.UIL.ViewLogic.Execution.Dependency
{
	/// <summary>
	/// The result pairs a status flag with variable results. The second element is nullable, so
	/// callers must check it for null whatever the flag says. breakEarly defaults to false.
	/// </summary>
	internal interface IPreconditionCheck
	{
		/// <summary>
		/// Handles the offline precondition.
		/// </summary>
		/// <param name="systemTestLogic">The system test logic.</param>
		/// <param name="executionProgress">The execution progress.</param>
		/// <param name="session">The session.</param>
		/// <param name="publisher">The publisher.</param>
		/// <param name="breakEarly">if set to <c>true</c> [break early].</param>
		(ExecutionStatus PreconditionFlag, ICollection<IOpcuaFolderReaderResult>? variablesResult) HandleOfflinePrecondition(ISystemTestLogic systemTestLogic, IProgress executionProgress, ISessionInformation session, IExecutionLogsPublisher publisher, bool breakEarly = false);
	}
}
