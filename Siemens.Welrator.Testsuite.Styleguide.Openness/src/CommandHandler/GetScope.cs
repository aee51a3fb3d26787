using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.WorkflowHandler;

namespace Siemens.Welrator.Testsuite.Styleguide.Openness.CommandHandler
{
    /// <summary>
    /// Handles the GetScope method 
    /// </summary>
    internal class GetScope : BaseCommandHandler
    {
        /// <summary>
        /// Gets whether this command handler is responsible for a certain commandHelper
        /// </summary>
        /// <param name="command">The command which has to be validated</param>
        /// <returns>true if this CommandHandler is responsible</returns>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID is NULL");
            }

            return command.CommandID == "Testsuite.Styleguide.Openness.GetScope";
        }
        
        /// <summary>
        /// Called when the UI is updating
        /// </summary>
        /// <param name="command">The command which has to be validated</param>
        /// <param name="updateUi">The part of the UI which is updated</param>
        /// <returns>true if this CommandHandler is responsible</returns>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException(nameof(updateUi));
            }

            return this.OnIsResponsible(command);
        }

        /// <summary>
        /// Executes the command
        /// </summary>
        /// <param name="command">The command which is executed</param>
        /// <returns>The result of the operation</returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException(nameof(command));
            }

            // An empty collection is rejected, and the exception message is just the member name.
            if (command.CommandObjects.Count == 0)
            {
                throw new ArgumentException(nameof(command.CommandObjects));
            }

            // The first command object must be an IBrowsable, or this cast throws.
            var styleGuideDO = ((IBrowsable)command.CommandObjects[0]).GetService<IRulesetDO>();

            var scopes = new List<IBrowsable>();

            var sessionInformation = StyleguideManager.GetSessionInstance(command.WorkingContext);
            // The scope is refreshed before ExecutionScope is read, so the result reflects the
            // current scope.
            new RulesetScopeHandler().RefreshScope(command.CommandObjects[0] as IBrowsable, true, sessionInformation);

            foreach (var scopeDo in styleGuideDO.ExecutionScope)
            {
                // Scope entries whose target is not an IBrowsable are skipped without any error.
                if (scopeDo.TargetLink is IBrowsable scope)
                {
                    scopes.Add(scope);
                }
            }

            // No sort behaviour is requested, unlike the import handler, so the collection is
            // built from the ExecutionScope order.
            return new CommandResult(CommandReturnCodes.Ok) { ReturnValue = BrowsableUtility.ConvertTo(scopes, BrowsableCollectionBehavior.None) };
        }
    }
}
