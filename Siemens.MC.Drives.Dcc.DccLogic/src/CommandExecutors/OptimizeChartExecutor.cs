/*
 * Forwards an optimize request to the stock CFC command "FunctionCharts.OptimizeChart". Execute
 * rebuilds the incoming command as that command, runs it through the working context's command
 * processor and returns its result. TryGetDescription builds the same converted command and asks
 * the currently focused component for its description texts.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Automation.ObjectFrame;
using Siemens.MC.Drives.Dcc.Common.Tools;
using Siemens.MC.Drives.Dcc.DccLogic.BusinessLogic;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.MC.Drives.Dcc.DccLogic.CommandExecutors
{
	/// <summary>
	/// Implementation of the custom "optimize all" command specialized to be used with CFC charts without tampering.
	/// </summary>

	internal sealed class OptimizeChartExecutor : NoTamperCommandExecutor
	{
		public override CommandResult Execute(ICommand command)
		{
			ArgumentForSQ.VerifyNotNull(command, "command");
			ICommandProcessor commandProcessor = Utilities.LoadCommandProcessor(command.WorkingContext);
			ICommand newCommand = ConvertToCFCChartOptimizeCommand(command);
			return commandProcessor.Execute(newCommand).CommandResult;
		}

		protected override bool UpdateCommandUI(ICommand command, ICommandUIUpdate updateUI, IDomainObject domainObject)
		{
			// The command is always enabled, whatever the command or domain object.
			updateUI.Enabled = true;
			return true;
		}

		public override bool TryGetDescription(ICommand command, out MultiLanguageString simpleDescription,
			out MultiLanguageString detailedDescription, out MultiLanguageString tooltipText)
		{
			// The outputs are cleared first, so a false return leaves all three null.
			simpleDescription = null;
			detailedDescription = null;
			tooltipText = null;

			ICommand cfcCommand = ConvertToCFCChartOptimizeCommand(command);
			ICommandTarget commandTarget = GetCommandTarget(command);
			// Returns false when the focused component is missing or is not an ICommandTarget.
			if (commandTarget == null) return false;
			commandTarget.GetDescription(cfcCommand, out simpleDescription, out detailedDescription, out tooltipText); 
			return true;
		}

		private ICommand ConvertToCFCChartOptimizeCommand(ICommand command)
		{
			// We need the stock CFC command.
			ICommand newCommand = Utilities.LoadCommandProcessor(command.WorkingContext).CreateCommand("FunctionCharts.OptimizeChart");
			// The objects, result, arguments and context object are handed over from the original
			// command, so the stock command acts on the same selection and reports into the same
			// result.
			newCommand.CommandObjects = command.CommandObjects;
			newCommand.CommandResult = command.CommandResult;
			newCommand.Arguments = command.Arguments;
			newCommand.ContextObject = command.ContextObject;
			return newCommand;
		}

		private ICommandTarget GetCommandTarget(ICommand command)
		{
			ICommandRouter commandRouter = (ICommandRouter)command.WorkingContext.DlcManager.Load("Siemens.Automation.CommonServices.CommandRouter");
			return commandRouter.FocusedComponent as ICommandTarget;
		}
	}
}
