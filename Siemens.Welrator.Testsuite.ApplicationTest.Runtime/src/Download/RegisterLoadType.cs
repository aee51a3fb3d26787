/*
 * Command handler for the command ID "Runtime.RegisterLoadType". It loads the compile-load-type
 * service through the command's working context and registers the load type "Testsuite" for
 * download on the single object the command carries. The three overrides decide whether the
 * handler owns a command, enable its UI, and run it. Each throws on null arguments rather than
 * returning false.
 */
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using System;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Runtime.Download
{
    internal class RegisterLoadType : BaseCommandHandler
    {
        #region Overrides of Protected Methods of Children

        /// <summary>
        /// Matches by exact, case-sensitive string comparison. A null CommandID is treated as a
        /// caller error and throws instead of yielding false.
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

            return command.CommandID == "Runtime.RegisterLoadType";
        }

        /// <summary>
        /// The assignment below both enables the command and is returned, so the result is always
        /// true once both arguments are non-null.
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

        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Exactly one command object is required; zero or several throw. That object is then
            // cast to ICoreObject, so an object of any other type throws InvalidCastException.
            if (command.CommandObjects == null ||
                command.CommandObjects.Count != 1)
            {
                throw new ArgumentException("Invalid arguments");
            }

            //get the s7 controller
            var controller = (ICoreObject)command.CommandObjects[0];

            //get de service
            var compileLoadService = (ICompileLoadTypeService)command.WorkingContext.DlcManager.Load("Siemens.Automation.DomainServices.CompileLoadTypeService");

            // A missing service yields Unsuccessfully, while a service call that returns false
            // yields None, so the two failures produce different return codes.
            if (compileLoadService == null)
            {
                return new CommandResult(CommandReturnCodes.Unsuccessfully);
            }

            //call the service function
            var result = compileLoadService.RegisterLoadType4Download(controller, "Testsuite");

            return new CommandResult(result ? CommandReturnCodes.Successfully : CommandReturnCodes.None);
        }

        #endregion
    }
}
