/*
 * Handles the command that inserts an empty rule row into a ruleset grid. OnUpdateCommandUi looks
 * only at the first selected object and disables the command for three property browsable types.
 * OnExecute maps that object to its ruleset, looks up the ruleset's grid and view frame, and asks
 * the palette's empty-row service to insert a blank row before the grid's reference row. If that
 * path throws NullReferenceException, the bottom row is selected across all columns instead, and
 * the command still reports OK.
 */
using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.EditableEmptyRowSupport;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid.Internal;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
    class InsertRow : BaseCommandHandler
    {
        /// <summary><see cref="BaseCommandHandler.OnIsResponsible"/> </summary>
        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Responsibility depends on the command ID alone; the selection is not examined here.
            return command.CommandID == "Testsuite.Ruleset.InsertBefore";
        }

        /// <summary><see cref="BaseCommandHandler.OnUpdateCommandUi"/> </summary>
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

            if (command.CommandObjects == null)
            {
                throw new ArgumentException("CommandObjects");
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            // An empty selection disables the command. Otherwise only the first command object is
            // looked at.
            if (command.CommandObjects.Count == 0)
            {
                // The assigned value is returned, so the UI gets Enabled false and the method
                // returns false.
                return updateUi.Enabled = false;
            }
            // A first object that is not an IBrowsable throws here, while OnExecute returns Failed
            // for the same case.
            var currentBrowsable = command.CommandObjects[0] as IBrowsable;
            if (currentBrowsable == null) throw new ArgumentException("browsable");

            // A selection on a rule property, an additional property or an additional property
            // attribute disables the command; each comparison calls GetBrowsableType again.
            if ( // test property
                (currentBrowsable.GetBrowsableType().TypeName == "Styleguide.Browsable.RuleProperty")
                    || (currentBrowsable.GetBrowsableType().TypeName ==
                        "Styleguide.Browsable.AdditionalProperty")
                    || (currentBrowsable.GetBrowsableType().TypeName ==
                        "Styleguide.Browsable.AdditionalPropertyAttribute"))
            {
                return updateUi.Enabled = false;
            }

            // Only other browsable types reach this point; Enabled then follows the command ID
            // check, and true is returned.
            updateUi.Enabled = OnIsResponsible(command);

            return true;
        }

        /// <summary><see cref="BaseCommandHandler.OnExecute"/> </summary>
        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            if (command.WorkingContext == null)
            {
                throw new ArgumentException("WorkingContext");
            }

            if (command.CommandObjects == null)
            {
                throw new ArgumentException("CommandObjects");
            }

            // Only the first command object is used; the selection may be the ruleset itself or a
            // node below it.
            var currentBrowsable = command.CommandObjects[0] as IBrowsable;
            if (currentBrowsable == null)
            {
                return new CommandResult(CommandReturnCodes.Failed);
            }


            var factoryInstance = StyleguideManager.GetSessionInstance(command.WorkingContext);

            // get the ruleset from property if needed
            var ruleset = RulesetBrowsableUtility.GetRulesetBrowsable(currentBrowsable);
            // The selection is mapped to its owning ruleset; without one there is no grid to
            // insert into.
            if (ruleset == null)
            {
                return new CommandResult(CommandReturnCodes.Failed);
            }

            IViewFrame rulesOwnerViewFrame;
            var grid = BrowsableGridUtility.GetGridControl(ruleset, factoryInstance, out rulesOwnerViewFrame);

            // Only a null view frame fails the command here; the grid returned above is used below
            // without its own check.
            if (rulesOwnerViewFrame == null)
            {
                return new CommandResult(CommandReturnCodes.Failed);
            }

            try
            {
                // a new row in grid can only be app_before
                var emptyRowOperation = ((Palette)rulesOwnerViewFrame.View.Control).ChildContainer
                    .GetService<IEditableEmptyRowOperations>();

                // The reference cell row identifier is passed through an as-cast, so it becomes
                // null when it is not an IBrowsable.
                emptyRowOperation.InsertEmptyRowBefore(grid.Body.ReferenceCellRowIdentifier as IBrowsable);

            }
            catch (NullReferenceException)

            {
                //ignore new one will be created
                ((IGridViewOperation)rulesOwnerViewFrame.View).CreateSelection(AreaDescription.AllColumns,
                    new object[] { AreaDescription.BottomRow }, true);
            }
            // OK is returned both after an insert and after the fallback selection of the bottom
            // row.
            return new CommandResult(CommandReturnCodes.OK);
        }
    }
}
