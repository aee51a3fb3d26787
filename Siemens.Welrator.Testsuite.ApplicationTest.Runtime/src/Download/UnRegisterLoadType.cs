using System;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Download
{
    /// <summary>
    /// Handles "Runtime.UnRegisterLoadType": asks the compile/load-type service to remove the
    /// "Testsuite" load type from the single controller passed as the command object.
    /// </summary>
    internal class UnRegisterLoadType : BaseCommandHandler
    {
        #region Overrides of BaseCommandHandler

        /// <summary>
        ///     This method returns <c>true</c> if this command object
        ///     is responsible for the features of the passed command
        ///     object.
        /// </summary>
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

            // Exact, case-sensitive match; the ID must equal the one the invoking command uses.
            return command.CommandID == "Runtime.UnRegisterLoadType";
        }

        /// <summary>
        ///     This method returns <c>true</c> if this command object
        ///     must update the UI of the passed command handler object.
        /// </summary>
        protected override bool OnUpdateCommandUi(ICommand command,
                                                  ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }
            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            // If you want to enable this command set this flag to true
            return updateUi.Enabled = true;
        }

        /// <summary>
        ///     This method is called to execute the UnRegisterLoadType command.
        /// </summary>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Exactly one command object is required. It is cast to ICoreObject, so any other
            // object type throws InvalidCastException.
            if (command.CommandObjects == null ||
                command.CommandObjects.Count != 1)
            {
                throw new ArgumentException("Invalid arguments");
            }

            //get the s7 controller
            ICoreObject controller = (ICoreObject)command.CommandObjects[0];



            //get de service
            ICompileLoadTypeService compileLoadService = (ICompileLoadTypeService)command.WorkingContext.DlcManager.Load("Siemens.Automation.DomainServices.CompileLoadTypeService");

            // A missing service gives Unsuccessfully, which lets callers tell it apart from the
            // service refusing the request.
            if (compileLoadService == null)
            {
                return new CommandResult(CommandReturnCodes.Unsuccessfully);
            }

            //call the service function
            bool result = compileLoadService.UnRegisterLoadType4Download(controller, "Testsuite");

            // A false result from the service maps to None, not Unsuccessfully. The load type name
            // "Testsuite" must match the one used by RegisterLoadType.
            return  new CommandResult(result? CommandReturnCodes.Successfully : CommandReturnCodes.None);
        }

        #endregion
    }
}
