using System;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Pribevex.Mapper.ViewService;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Base.UIL.Component.BrowsingExtension.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.Openness.CommandHandler
{
    /// <summary>
    /// Handler for Delete Ruleset command
    /// </summary>
    internal class DeleteRuleset : BaseCommandHandler
    {
       

        #region BaseCommandHandler Implementation
        /// <summary>
        /// Method responsible for the command handling.
        /// </summary>
        /// <param name="command"> Commmand object</param>
        /// <returns>var - boolean value</returns>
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
            
            // Matches only the exact ID; the comparison is ordinal and case-sensitive.
            return "Common.Delete" == command.CommandID;
        }

        /// <summary>
        /// Updates the command ui based on selection.
        /// </summary>
        /// <param name="command">Command to update the UI.</param>
        /// <param name="updateUi">Object that updates the command UI.</param>
        /// <returns>returns var for command handling.</returns>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }
                        
            // Always enabled, whatever the command or selection, and always returns true.
            return updateUi.Enabled = true;
        }

        /// <summary>
        /// Executes the given Command.
        /// </summary>
        /// <param name="command">Command to execute</param>
        ///<returns>Command Result. </returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            // A failed delete gives Failed with no user message.
            return new CommandResult(Delete(command) ? CommandReturnCodes.Success : CommandReturnCodes.Failed);
        }

        /// <summary>
        /// Executes the given Command.
        /// </summary>
        /// <param name="command">Command to execute</param>
        private bool Delete(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandObjects == null)
            {
                throw new ArgumentException("CommandObjects is NULL");
            }
            SessionInformation sessionInformation = StyleguideManager.GetSessionInstance(command.WorkingContext);
            // Every command object must be an IBrowsable, and at least one must be selected.
            var browsables = command.CommandObjects.Cast<IBrowsable>().ToList();
            // The parent of the first selected object is used for every selected ruleset. This
            // assumes all of them share that parent.
            var rulesetCollection = browsables[0].GetService<ParentBrowsable>().Parent;
            // The view collection is updated only after the delete handler reports success. A
            // failure leaves the displayed collection unchanged.
            if (new RulesetDeleteHandler().DeleteRuleset(browsables, rulesetCollection, sessionInformation))
            { 
                // Fetches the ruleset collection through the browsing extension's
                // "AggregatedElements" children. Deleting from that collection removes the
                // rulesets from the view.
                RulesetCollection parent = (RulesetCollection)((IGenericBrowserBrowsingExtension)command.WorkingContext.DlcManager.Load("RulesetBrowsingExtension").GetService<IBaseBrowsingExtension>()).GetAdditionalChildren(rulesetCollection, new string[] { "AggregatedElements" }, null, null, null);
                return parent.Delete(browsables);
            }
            return false;
        }
       
        #endregion

    }
}
