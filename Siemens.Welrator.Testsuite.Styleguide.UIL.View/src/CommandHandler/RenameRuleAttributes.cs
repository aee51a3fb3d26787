/*
 * Handles the rename command for a rules grid. On each UI update it finds the grid that shows the
 * first selected browsable and stores it in m_GridControl. It then enables the command only when
 * the grid's reference cell passes three checks: the column is writable, the cell is writable, and
 * the row is not an additional property. Execute puts that reference cell into edit mode and then
 * clears the stored grid. Execute normally follows a UI update that set the grid. If it does not,
 * EditSelection looks the grid up again.
 */
using System;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
    /// <summary>
    /// Command handler that decides from the grid's reference cell, not from the command objects,
    /// whether a rename is possible.
    /// </summary>
    internal class RenameRuleAttributes : BaseCommandHandler
    {
        #region members
        /// <summary>
        /// Grid shared between the UI update, the read-only checks and EditSelection; it is null
        /// after each OnExecute until the next UI update or EditSelection sets it again.
        /// </summary>
        private IGrid m_GridControl;
        #endregion

        protected override bool OnIsResponsible(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // A null, empty or whitespace-only CommandID raises ArgumentException instead of
            // returning false; the null-conditional lets a null ID reach IsNullOrEmpty.
            if (string.IsNullOrEmpty(command.CommandID?.Trim()))
            {
                throw new ArgumentException("CommandID");
            }

            // Exact, case-sensitive match; any other ID means this handler is not responsible.
            return command.CommandID == "Application.Rename";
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

            if (string.IsNullOrEmpty(command.CommandID?.Trim()))
            {
                throw new ArgumentException("CommandID");
            }

            if (command.CommandObjects == null)
            {
                throw new ArgumentException("CommandObjects");
            }

            // An empty selection has nothing to rename, so the command is disabled.
            if (command.CommandObjects.Count == 0)
            {
                updateUi.Enabled = false;
                return true;
            }

            // Only the first command object is looked at; if it is not an IBrowsable the method
            // returns true without setting Enabled.
            var commandObject = command.CommandObjects[0] as IBrowsable;
            if (commandObject == null)
            {
                return true;
            }

            IViewFrame parentFrame;
            // The lookup runs on every UI update so that CanEnableRename reads the grid of the
            // current selection; the frame output is not used.
            m_GridControl = BrowsableGridUtility.GetGridControl(
                commandObject,
                StyleguideManager.GetSessionInstance(command.WorkingContext),
                out parentFrame);

            // OnIsResponsible repeats the CommandID checks; the rename checks run only when the ID
            // matches, because of short-circuit evaluation.
            updateUi.Enabled = OnIsResponsible(command) && CanEnableRename();
            return true;
        }

        protected override CommandResult OnExecute(ICommand command)
        {
            if (command == null)
            {
                throw new ArgumentNullException("command");
            }

            // Like the UI update, execute uses only the first command object, which is passed to
            // EditSelection in case the grid must be fetched again.
            var editSelected = EditSelection(command.CommandObjects[0] as IBrowsable, command.WorkingContext);

            // The edit result is mapped to the return code: true gives success and false gives
            // finished with errors.
            var returnValue = new CommandResult(
                editSelected ? CommandReturnCodes.CommandFinishedSuccessful : CommandReturnCodes.CommandFinishedWithErrors);

            // Release grid control to get property info as read-only after renaming.
            m_GridControl = null;
            return returnValue;
        }

        #region private methods
        /// <summary>
        /// Checks if the given grid cell can be renamed.
        /// </summary>
        private bool CanEnableRename()
        {
            // The grid body's reference cell identifiers give the column ID and the row object
            // that all three checks use.
            var gridBody = m_GridControl.Body;
            var selectedColumnId = gridBody.ReferenceCellColumnIdentifier;
            // The row identifier is expected to be the row's browsable; a direct cast throws
            // InvalidCastException for any other type.
            var selectedBrowsable = (IBrowsable)gridBody.ReferenceCellRowIdentifier;

            // Rename is allowed only if all three checks are false, for example a Name cell on an
            // EmptyRow in a writable column.
            return (IsColumnReadonly(selectedColumnId) == false)
                   && (IsCellReadOnly(selectedColumnId, selectedBrowsable) == false)
                   && (IsAdditionalPropertySelected(selectedBrowsable) == false);
        }

        /// <summary>
        /// Checks for current selection is browsble type equals to AdditionalProperty or AdditionalPropertyAttribute
        /// </summary>
        /// <param name="selectedBrowsable">The selected browsable</param>
        /// <returns>True if current selection is AdditionalProperty or AdditionalPropertyAttribute</returns>
        private bool IsAdditionalPropertySelected(IBrowsable selectedBrowsable)
        {
            // Two exact type-name matches; any other browsable type, including rule properties,
            // returns false.
            return selectedBrowsable.GetBrowsableType().TypeName == "Styleguide.Browsable.AdditionalProperty" ||
                selectedBrowsable.GetBrowsableType().TypeName == "Styleguide.Browsable.AdditionalPropertyAttribute";
        }

        /// <summary>
        /// Checks whether a specific column is read-only or not.
        /// </summary>
        private bool IsColumnReadonly(string columnIdentifier)
        {
            // The "Enabled" column counts as read-only whatever its grid flag says; every other
            // column uses the ReadOnly flag of the column found by its identifier.
            return columnIdentifier == "Enabled"
                   || m_GridControl.Body.Columns[columnIdentifier].ReadOnly;
        }

        /// <summary>
        /// Checks whether a cell is read-only or not.
        /// </summary>
        private bool IsCellReadOnly(string columnIdentifier, IBrowsable selectedBrowsable)
        {
            // EmptyRow has its own rule: only the Name and Type columns are editable, so a
            // Description column, for example, returns true.
            if (selectedBrowsable.GetBrowsableType().TypeName == "Styleguide.Browsable.EmptyRow")
            {
                // Empty rows can be renamed in the name and type columns only
                return !new[] { "Name", "Type" }.Contains(columnIdentifier);
            }

            // Types other than EmptyRow and RuleProperty never make the cell read-only here, so
            // only the column check decides for them.
            if (selectedBrowsable.GetBrowsableType().TypeName != "Styleguide.Browsable.RuleProperty")
            {
                return false;
            }

            // On a rule property, only the Type column can be edited; all other columns are
            // read-only.
            if (columnIdentifier != "Type")
            {
                return true;
            }

            // The rule data object is reached through the property's parent browsable, because the
            // rule's Type attribute decides the next step.
            var ruleDo = selectedBrowsable.GetService<ParentBrowsable>().Parent.GetService<IRuleDO>();

            // For rules whose Type attribute is not "MetaDataRule", the property's Type cell stays
            // editable.
            if (ruleDo.Attributes["Type"] != "MetaDataRule")
            {
                return false;
            }

            var typeProperty = selectedBrowsable.GetService<IPropertyContainer>()["Type"];

            // For a MetaDataRule, the Type cell is read-only only when its adapter is named
            // "Value" and the property is read-only; with another adapter it stays editable.
            return typeProperty.GetService<IAdapterInternalInformation>().PropertyAdapterName == "Value"
                   && typeProperty.ReadOnly;
        }

        /// <summary>
        /// Puts the selected information into edit mode
        /// </summary>
        private bool EditSelection(IBrowsable selectedBrowsable, IWorkingContext workingContext)
        {  
            var editSuccessful = false;

            // The grid is fetched again when execute runs without an earlier UI update, or after a
            // previous execute cleared it.
            if (m_GridControl == null) 
            {
                IViewFrame parentFrame;
                m_GridControl = BrowsableGridUtility.GetGridControl(selectedBrowsable, StyleguideManager.GetSessionInstance(workingContext), out parentFrame);
            }

            var gridBody = m_GridControl.Body;

            var selectedCell = gridBody.ReferenceCell;
            // With a reference cell object, editing uses that cell's own column and row
            // identifiers.
            if (selectedCell != null)
            {
                editSuccessful = gridBody.EditCell(selectedCell.AssociatedColumn.Identifier, selectedCell.AssociatedRow.Identifier, EditModes.ForceBeginEdit);
            }
            else
            {
                // Without one, the reference position is first scrolled into view, and editing is
                // tried only if the scroll succeeded; otherwise the result stays false.
                var scrollSuccessful = gridBody.ScrollManager.ScrollCellInView(gridBody.ReferenceCellRowIdentifier, gridBody.ReferenceCellColumnIdentifier, false);
                if (scrollSuccessful)
                {
                    editSuccessful = gridBody.EditCell(gridBody.ReferenceCellColumnIdentifier, gridBody.ReferenceCellRowIdentifier, EditModes.ForceBeginEdit);
                }
            }

            return editSuccessful;
        }
        #endregion
    }
}
