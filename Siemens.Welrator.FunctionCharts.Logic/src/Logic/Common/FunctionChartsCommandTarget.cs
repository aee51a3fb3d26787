/*
 * Base command target whose sealed Execute traces each command, runs the derived class's
 * ExecuteProtected through ExecuteAndCatchCommandResult so caught exceptions and returned
 * IEsResult values become feedback, and then traces success or failure.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.FunctionCharts.Logic.Private;

namespace Siemens.Welrator.FunctionCharts.Logic.Common
{
    public abstract class FunctionChartsCommandTarget : AbstractCommandTargetBase
    {
        protected FunctionChartsCommandTarget()
        {
        }

        protected FunctionChartsCommandTarget(IWorkingContext workingContext) : base(workingContext)
        {
        }

        // provides handling of exceptions and the execution
        public sealed override CommandResult Execute(ICommand command)
        {
            Tracer.Info.Active?.LogFormat($"Command {command.CommandID} executing: CommandObjects={command.CommandObjects}");

            CommandResult commandResult = EsResultHelper.ExecuteAndCatchCommandResult(WorkingContext, () =>
            {
                return ExecuteProtected(command);
            });

            // Every code other than OK, including NotHandled and Exception, is traced as a
            // failure.
            if (commandResult.ReturnCode == CommandReturnCodes.OK)
            {
                Tracer.Info.Active?.LogFormat($"Command {command.CommandID} handled");
            }
            else
            {
                Tracer.OperationAbort.Active?.LogFormat($"Command {command.CommandID} failed: {commandResult.ReturnCode}");
            }

            return commandResult;
        }

        /// <summary>
        /// Derived classes carry out the command here. An IEsResult return value is shown as
        /// feedback and removed from the returned value, and NotHandled without one is reported as
        /// OperationNotSupported.
        /// </summary>
        protected abstract CommandResult ExecuteProtected(ICommand command);
    }
}
