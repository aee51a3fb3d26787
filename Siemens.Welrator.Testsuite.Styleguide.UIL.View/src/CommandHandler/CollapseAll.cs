/*
 * Collapses the rows of the grid editor that shows the ruleset of the selected object, then
 * reselects that object or its parent rule. OnIsResponsible matches the command ID, and
 * OnUpdateCommandUi enables the command from that match alone. OnExecute goes from the first
 * command object to its ruleset browsable, then to the ruleset's view frame, which it looks up
 * through the session of the command's working context. The handler keeps no state between calls.
 */
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid.Internal;
using System;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
    /// <summary>
    /// Handler that collapses every row of the ruleset grid and then reselects the row of the
    /// command object.
    /// </summary>
    internal class CollapseAll : BaseCommandHandler
    {
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID");
            }

            // The comparison is an exact, case-sensitive string match, so only this one ID is
            // accepted.
            return command.CommandID == "Testsuite.Ruleset.CollapseAll";
        }

        protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.CommandID == null)
            {
                throw new ArgumentException("CommandID");
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            // The command is enabled for any selection whenever the command ID matches. No row
            // type is checked.
            updateUi.Enabled = OnIsResponsible(command);
            // True is returned for every command, so the update always counts as handled, and
            // Enabled is false when the ID does not match.
            return true;
        }

        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // The working context is required because the session used to find the grid editor
            // comes from it.
            if (command.WorkingContext == null)
            {
                throw new ArgumentException("WorkingContext");
            }

            if (command.CommandObjects == null)
            {
                throw new ArgumentException("CommandObjects");
            }

            // Only the first command object is used, and any further selected objects are ignored.
            // A non-browsable object becomes null through the as cast, and the command then fails
            // below.
            IBrowsable browsable = command.CommandObjects[0] as IBrowsable;
            // The session is read before the null check, and it comes from command.WorkingContext
            // rather than from the browsable's own context.
            SessionInformation sessionInstance = StyleguideManager.GetSessionInstance(command.WorkingContext);
            if (browsable == null)
            {
                return new CommandResult(CommandReturnCodes.Failed);
            }

            IBrowsable rulesetBrowsable = RulesetBrowsableUtility.GetRulesetBrowsable(browsable);
            // A null result means the object has no ruleset, so the command fails before the grid
            // is touched.
            if (rulesetBrowsable == null)
            {
                return new CommandResult(CommandReturnCodes.Failed);
            }

            // Fails when the ruleset is not open in a grid editor.
            BrowsableGridUtility.GetGridControl(rulesetBrowsable, sessionInstance, out IViewFrame viewFrame);
            if (viewFrame == null)
            {
                return new CommandResult(CommandReturnCodes.Failed);
            }

            ((IGridViewOperation)viewFrame.View).CollapseAllRows();
            // After collapsing, a rule property row is hidden under its rule. The selection
            // therefore moves to the parent rule row, which stays visible.
            if (browsable.GetBrowsableType().TypeName == "Styleguide.Browsable.RuleProperty")
            {
                // Only one parent level is taken. Every other row type is reselected as it is.
                browsable = browsable.GetService<ParentBrowsable>().Parent;
            }

            ((IGridViewOperation)viewFrame.View).CreateSelection(AreaDescription.AllColumns, new object[] { browsable }, true);
            // OK is returned once the selection call comes back, and the outcome of the selection
            // is not checked.
            return new CommandResult(CommandReturnCodes.OK);
        }
    }
}
