using System;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Automation.CommonServices;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Automation.Basics.Browsing;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Automation.FrameApplication;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control;
using Siemens.Automation.UI.Controls.Grid;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
    /// <summary>
    /// Expands every row of the rule set editor grid that shows the selected element, then
    /// reselects that element.
    /// </summary>
    class ExpandAll : BaseCommandHandler
    {
        #region Protected 

        /// <summary>
        /// Check if Expand rule command is responsible
        /// </summary>
        /// <param name="command"></param>
        /// <returns>true/false</returns>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (null == command)
            {
                throw new ArgumentNullException("command");
            }
            if (null == command.CommandID)
            {
                throw new ArgumentException("CommandID");
            }
            // Exact, case-sensitive match on the ID this handler is registered under in
            // EditorDispatcher.
            return command.CommandID == "Testsuite.Ruleset.ExpandAll";
        }

        /// <summary>
        /// update the command Ui
        /// </summary>
        /// <param name="command"></param>
        /// <param name="updateUi"></param>
        /// <returns></returns>
        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (null == command)
            {
                throw new ArgumentNullException("command");
            }
            if (null == command.CommandID)
            {
                throw new ArgumentException("CommandID");
            }
            if (null == updateUi)
            {
                throw new ArgumentNullException("updateUi");
            }
            // Enabled whenever the ID matches. The read-only gate lives in EditorDispatcher, which
            // lists this command among those allowed on read-only rule sets.
            updateUi.Enabled = OnIsResponsible(command);
            return true;
        }

        /// <summary>
        /// execute the command
        /// </summary>
        /// <param name="command"></param>
        /// <returns></returns>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (null == command)
            {
                throw new ArgumentNullException("command");
            }
            if (null == command.WorkingContext)
            {
                throw new ArgumentException("WorkingContext");
            }
            if (null == command.CommandObjects)
            {
                throw new ArgumentException("CommandObjects");
            }

            /// Get Session info. It is contained in WorkingContext (every Session has own WorkingContext)
            SessionInformation sessionInformation = StyleguideManager.GetSessionInstance(command.WorkingContext);
      
            /// Get selected rule from CommandObject
            IBrowsable ruleElement = command.CommandObjects[0] as IBrowsable;
            // Only the first command object is used; further selected objects are ignored.
            if (null == ruleElement) 
            {
                /// Not the right type: shouldn't occur
                return new CommandResult(CommandReturnCodes.None);
            }

            ///- Get RuleSet Browsable
            IBrowsable ruleset = ruleElement.GetRulesetBrowsable();
            /// - check success
            if (null == ruleset)
            {
                // No owning rule set means there is no grid to act on; None reports that nothing
                // changed.
                return new CommandResult(CommandReturnCodes.None);
            }

            /// Get GridControl from RuleSetEditor by calling BrowsableGridUtility
            IViewFrame gridControl;
            // The session is passed in, so the grid is looked up among this command's session
            // only.
            BrowsableGridUtility.GetGridControl(ruleset, sessionInformation, out gridControl);
            /// check success
            if (null == gridControl)
            {
                /// Nothing to do: Couldn't find the RuleSetEditor / GridControl
                return new CommandResult(CommandReturnCodes.None);
            }

            /// Get GridView from GridControl
            IGridViewOperation view = ((IGridViewOperation)gridControl.View);
            
            /// Finally expand all rows
            view.ExpandAllRows();

            /// create a selection so the current element is shown as selected element when the context menu is disabled
            view.CreateSelection(AreaDescription.AllColumns, new object[] { ruleElement }, true);

            // Ok only after the rows were expanded and the selection was made.
            return new CommandResult(CommandReturnCodes.Ok);
        }

        #endregion
    }
}
