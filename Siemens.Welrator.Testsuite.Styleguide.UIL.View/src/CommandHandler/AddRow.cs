/*
 * Handles "Testsuite.Ruleset.InsertAfter", which inserts an empty editable row into a ruleset
 * grid. Update and execute both run CheckOperationFeasibility. That check finds the ruleset that
 * owns the first selected object and locates its grid view frame. It stores the view and grid in
 * fields and succeeds only when the selected object is a grid row other than the last one.
 * OnExecute depends on those freshly set fields and inserts after the grid body's reference cell
 * row. On a NullReferenceException it selects the bottom row across all columns and still returns
 * OK.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.EditableEmptyRowSupport;
using Siemens.Automation.UI.Controls;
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
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHandlingLogic;
using System;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
    internal class AddRow : BaseCommandHandler
    {
        /// <summary>
        /// Overwritten on every CheckOperationFeasibility call that reaches a view frame. OnExecute
        /// reads this field and m_RulesetGrid only after its own feasibility call has refreshed
        /// them.
        /// </summary>
        private IView m_RulesetView;
        private IGrid m_RulesetGrid;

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

            return command.CommandID == "Testsuite.Ruleset.InsertAfter";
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

            if (command.CommandObjects == null)
            {
                throw new ArgumentException("CommandObjects");
            }

            if (updateUi == null)
            {
                throw new ArgumentNullException("updateUi");
            }

            // An empty selection has no row to add after, so the command is disabled.
            if (command.CommandObjects.Count == 0)
            {
                updateUi.Enabled = false;
                // Returning before CheckOperationFeasibility matters here, because that method
                // reads CommandObjects[0] without checking the count.
                return true;
            }

            IBrowsable browsable = command.CommandObjects[0] as IBrowsable;
            if (browsable == null)
            {
                throw new ArgumentException("browsable");
            }

            // Property-level rows (rule properties, additional properties and their attributes)
            // cannot take an inserted row. Because of short-circuiting, the grid lookup in
            // CheckOperationFeasibility runs only for other browsable types.
            if (browsable.GetBrowsableType().TypeName == "Styleguide.Browsable.RuleProperty" || browsable.GetBrowsableType().TypeName == "Styleguide.Browsable.AdditionalProperty" || browsable.GetBrowsableType().TypeName == "Styleguide.Browsable.AdditionalPropertyAttribute" || !CheckOperationFeasibility(command))
            {
                updateUi.Enabled = false;
                return true;
            }

            return updateUi.Enabled = OnIsResponsible(command);
        }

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

            // Repeats the feasibility check at execution time. This rejects a selection that has
            // since become the last row, and it sets m_RulesetView and m_RulesetGrid for the code
            // below.
            if (!CheckOperationFeasibility(command))
            {
                return new CommandResult(CommandReturnCodes.Failed);
            }

            try
            {
                // The insertion point is the row that the grid body currently holds as its
                // reference cell, not the command object. That row identifier is cast to
                // IBrowsable for the empty-row service.
                IBrowsable browsable = (IBrowsable)((IGridStructure)m_RulesetGrid).Body.ReferenceCellRowIdentifier;
                m_RulesetGrid.GetService<IEditableEmptyRowOperations>().InsertEmptyRowAfter(browsable);
            }
            catch (NullReferenceException)
            {
                ((IGridViewOperation)m_RulesetView).CreateSelection(AreaDescription.AllColumns, new object[] { AreaDescription.BottomRow }, true);
            }

            // OK is returned even when the catch path ran and no row was inserted.
            return new CommandResult(CommandReturnCodes.OK);
        }

        private bool CheckOperationFeasibility(ICommand command)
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

            // A direct cast, so a non-browsable object throws InvalidCastException here. A null
            // entry passes the cast and is rejected just below.
            IBrowsable browsable = (IBrowsable)command.CommandObjects[0];
            if (browsable == null)
            {
                return false;
            }

            IBrowsable rulesetBrowsable = RulesetBrowsableUtility.GetRulesetBrowsable(browsable);
            if (rulesetBrowsable == null)
            {
                return false;
            }

            BrowsableGridUtility.GetGridControl(rulesetBrowsable, StyleguideManager.GetSessionInstance(command.WorkingContext), out IViewFrame viewFrame);
            if (viewFrame == null)
            {
                return false;
            }

            m_RulesetView = viewFrame.View;
            // The grid is the child container of the Palette control that hosts the view, so a
            // view whose control is not a Palette throws here.
            m_RulesetGrid = (IGrid)((Palette)m_RulesetView.Control).ChildContainer;
            int rowsCount = ((IGridStructure)m_RulesetGrid).Body.Rows.Count;
            int rowIndex = ((IGridStructure)m_RulesetGrid).Body.GridData.IndexFromRow(browsable);
            // For example, with 5 rows (indices 0 to 4), a selection at index 2 is accepted. Index
            // 4 is rejected because it is the last row, and a negative index (object not found in
            // the grid data) is also rejected.
            return rowIndex >= 0 && rowIndex != rowsCount - 1;
        }
    }
}
