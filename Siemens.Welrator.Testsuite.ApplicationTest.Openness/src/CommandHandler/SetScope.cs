/*
 * Sets a test case's scope to a PLC software object. After the template check, the test case comes
 * from the first command object and the scope from the first parameter value. The scope is
 * resolved to its project browsable and then checked for null and for PLC support; each failure
 * gives an ExecutionError result with a user message. Otherwise the scope is updated, and the
 * result is OK whatever the update returned, with that boolean as ReturnValue.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.ApplicationTest.UIL.ViewLogic;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.SplInjection.ProductSupport.ApplicationTest;
using Siemens.Welrator.Testsuite.Openness;
using Siemens.Welrator.Testsuite.Openness.Model.Utility;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Openness.CommandHandler
{
    internal class SetScope : BaseCommandHandler
    {
        private const string SetScopeMethodName = "SetScope";
        private const string ParamPlcSoftware = "plcSoftware";

        private ITargetDataProvider m_ITargetDataProvider;

        public SetScope(ITargetDataProvider dataProvider)
        {
            if(dataProvider == null)
            {
                throw new ArgumentNullException("Target configuration not available");
            }

            m_ITargetDataProvider = dataProvider;
        }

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

            return command.CommandID == "Testsuite.ApplicationTest.Openness.SetScope";
        }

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

            return OnIsResponsible(command);
        }

        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Checks the command against the method name and its single expected parameter before
            // any of the casts below.
            new TemplateValidation().Validate(command, SetScopeMethodName, new string[] { ParamPlcSoftware});

            var testcaseBrowsable = (IBrowsable) command.CommandObjects[0];
            
            // Takes the value of the first parameter entry whatever its key, so it depends on the
            // parameter order; a value that is not an IBrowsable throws InvalidCastException.
            var scopeBrowsable = (IBrowsable)((List<KeyValuePair<string, object>>)(object)command.Arguments["Parameters"])[0].Value;
            scopeBrowsable = new TiaBrowsableUtility().ResolveOpennessProjectBrowsable(scopeBrowsable);

            // Checked after resolution, so only the resolved value counts.
            if (scopeBrowsable == null)
            {
                return GetErrorRollbackResult("Test case scope cannot be null.");
            }

            // The UI data provider from the dispatcher's shared target provider serves both the
            // support check and the update.
            var testcaseScopeLogic = new TestcaseScopeLogic(testcaseBrowsable, m_ITargetDataProvider.GetUIDataProvider());
            if (!testcaseScopeLogic.IsPlcSupported(scopeBrowsable))
            {
                return GetErrorRollbackResult("Mentioned PLC is not supported");
            }

            // A failed update is not an error code; callers must read ReturnValue to see false.
            bool scopeSetSuccess = testcaseScopeLogic.UpdateScope(scopeBrowsable);

            return new CommandResult(CommandReturnCodes.OK)
            {
                ReturnValue = scopeSetSuccess
            };
        }

        /// <summary>
        /// All failures share the same resource keys and differ only in their message.
        /// </summary>
        private CommandResult GetErrorRollbackResult(string exceptionMessage)
        {
            return new CommandResult(CommandReturnCodes.ExecutionError)
            { Exception = new UserException("Testsuite.ApplicationTest.FeedbackMessage", "Error_Text_MessageCell", exceptionMessage) };
        }
    }
}
