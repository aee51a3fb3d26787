/*
 * Command executor whose Execute ignores the passed command and always reports Done without doing
 * any work.
 */
using Siemens.Automation.CommonServices;
using Siemens.MC.Drives.Dcc.Common.Base;

namespace Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors
{
	class BreakUndoExecutor : CommandExecutorBase
	{
		public override CommandResult Execute(ICommand command)
		{
			return new CommandResult(CommandReturnCodes.Done);
		}
	}
}
