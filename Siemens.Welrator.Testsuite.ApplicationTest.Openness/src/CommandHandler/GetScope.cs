namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness.CommandHandler
{
    using System;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.Basics.Extensions;
    using Siemens.Automation.CommonServices;
    using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
    using Siemens.Welrator.Testsuite.ApplicationTest.BL.DomainLogic.Internal;

    /// <summary>
    /// The command handler for getting the scope of a test case.
    /// </summary>
    internal class GetScope : BaseCommandHandler
    {
        /// <summary>
        /// determines if this instance is responsible for the specified command
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>True, if this instance is responsible for the specified command</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when command is null.</exception>
        /// <exception cref="System.ArgumentException">Thrown when command id is null.</exception>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            // This must stay an exact match of the GetScope command ID; any other ID is rejected.
            return command.CommandID == "Testsuite.ApplicationTest.Openness.GetScope";
        }

        /// <summary>
        /// Determines if the command is visible/active for the current command context
        /// </summary>
        /// <param name="command">The command.</param>
        /// <param name="updateUi">The Ui update information (visible, active, icon, etc).</param>
        /// <returns>
        /// Returns true if the command could be updated without an error and false in the negative case.
        /// </returns>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown when command is null.
        /// Thrown when updateUi is null.
        /// </exception>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            // The result equals responsibility for the command. updateUi is only null-checked and
            // none of its properties are set here.
            return this.OnIsResponsible(command);
        }

        /// <summary>
        /// The command execution action method.
        /// </summary>
        /// <param name="command">The command.</param>
        /// <returns>A <see cref="CommandResult"/>the command execute result.</returns>
        /// <exception cref="System.ArgumentNullException">Thrown when command is null.</exception>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // At least one command object is required. Only the first is read, and any further
            // selection is ignored.
            if (command.CommandObjects.Count == 0)
            {
                throw new ArgumentException("CommandObjects");
            }

            ITestcaseDO testcaseDo = command.CommandObjects[0].GetService<ITestcaseDO>();

            CommandResult cmdResult = new CommandResult(CommandReturnCodes.OK);
            // The return value is the PLC name or null. The return code is OK in both cases, so
            // callers must check for null.
            cmdResult.ReturnValue = this.GetScopedPlcName(testcaseDo);
            return cmdResult;
        }

        /// <summary>
        /// Gets the name of the scoped PLC.
        /// </summary>
        /// <param name="testcaseDo">The testcase do.</param>
        /// <returns>PLC Name that is scoped.</returns>
        private string GetScopedPlcName(ITestcaseDO testcaseDo)
        {
            // A test case with no execution scope has no PLC, so null is returned instead of
            // throwing.
            if (testcaseDo.ExecutionScope.Count == 0)
            {
                return null;
            }

            // Only the first scope entry counts. A target that is not IBrowsable, or has been
            // deleted, also yields null, so a stale link never produces a name.
            IBrowsable plcBrowsable = testcaseDo.ExecutionScope[0].TargetLink as IBrowsable;
            if (plcBrowsable == null || plcBrowsable.IsDeleted)
            {
                return null;
            }

            // The name is read from the property container under the core-attributes Name key.
            // ToString turns the stored value into the returned string.
            var result = plcBrowsable.GetService<IPropertyContainer>()["Siemens.Automation.ObjectFrame.ICoreAttributes.Name"].PropertyValue;
            return result.ToString();
        }
    }
}
