/*
 * Provides the editor grid's autofill behaviour, which allows only vertical fill and refuses some
 * source row types. The constructor stores the session instance, the wait-cursor service and one
 * EditorAutoFillHelper, and the fill paths share them. For an overwrite,
 * DoVerticalAutoFillOverwrite goes through PerformOverwrite, which opens an undoable command. That
 * command runs the helper's overwrite under the wait cursor, and the helper opens its own command
 * merged with the previous one. For an insert, OnDoVerticalAutoFillInsert first creates empty rows
 * through the helper and then fills them in one undoable command. In that command,
 * GetReplacedBrowsable turns empty rows into real rows.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.BrowsableGridSupport;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.AutoFill;
using Siemens.Automation.FrameApplication.WaitCursorService;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Automation.CommonServices.CommandHandling;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid.GridSupport
{
    /// <summary>
    /// Class for handling Editor Autofill
    /// </summary>
    internal class EditorAutoFillSupport : AbstractAutoFillSupport
    {
        #region Member variables

        /// <summary>
        /// Session instance from the working context; it supplies the grid lookup and the command
        /// processor.
        /// </summary>
        private SessionInformation m_FactoryInstance;
        /// <summary>
        /// Shows a wait cursor while the overwrite fill runs.
        /// </summary>
        private IWaitCursorService m_WaitCursorService;
        /// <summary>
        /// Performs the row creation and value copying for both fill paths.
        /// </summary>
        private EditorAutoFillHelper m_AutoFillHelper;

        #endregion Member variables

        #region Construction and Destruction

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="workingContext"></param>
        internal EditorAutoFillSupport(IWorkingContext workingContext)
            : base()
        {
            this.m_FactoryInstance = StyleguideManager.GetSessionInstance(workingContext);
            this.m_WaitCursorService = WaitCursorServiceAccess.LoadFromWorkingContext(workingContext);
            this.m_AutoFillHelper = new EditorAutoFillHelper(workingContext);
        }

        #endregion Construction and Destruction

        #region Overriden methods

        /// <summary>
        /// Tests if vertical auto-fill overwrite is allowed for given source area.
        /// </summary>
        /// <param name="sourceArea">Source Area</param>
        /// <returns>
        /// The Auto-fill mode to initiate. Use None to not initiate auto-fill at all.
        /// </returns>
        protected override AutoFilloutMode OnGetInitialAutoFilloutMode(AutoFillArea sourceArea)
        {
            // Any disallowed row in the source selection stops autofill for the whole selection.
            foreach (IBrowsable browsable in sourceArea.Browsables)
            {
                switch (browsable.GetBrowsableType().TypeName)
                {
                    case "Styleguide.Browsable.EmptyRow":
                        // An empty row is accepted only when its Name property is owned by a
                        // Ruleset browsable, meaning it is a ruleset-level empty row.
                        if (((IBrowsable)browsable.GetService<IPropertyContainer>()["Name"].PropertyOwner).GetBrowsableType().TypeName != "Styleguide.Browsable.Ruleset")
                        {
                            return AutoFilloutMode.None;
                        }
                        break;
                    // Property and attribute rows cannot serve as autofill sources.
                    case "Styleguide.Browsable.RuleProperty":
                    case "Styleguide.Browsable.AdditionalProperty":
                    case "Styleguide.Browsable.AdditionalPropertyAttribute":
                        return AutoFilloutMode.None;
                }
            }
            // Reached only when every source row passed the checks above, including when the
            // selection is empty.
            return AutoFilloutMode.FillDown;
        }

        /// <summary>
        /// Determines if horizontal AutoFill is allowed
        /// </summary>
        /// <param name="sourceArea">Source Grid Area</param>
        /// <param name="targetArea">Target Grid Area</param>
        /// <returns></returns>
        protected override bool OnIsHorizontalAutoFillAllowed(AutoFillArea sourceArea, AutoFillArea targetArea)
        {
            return false; // No horizontal AutoFill action. Always disabled
        }

        /// <summary>
        /// Determines if vertical AutoFill overwrite is allowed
        /// </summary>
        /// <param name="sourceArea">Source Grid Area</param>
        /// <param name="targetArea">Target Grid Area</param>
        /// <param name="rowCountInMarginGrid"></param>
        /// <returns></returns>
        protected override bool OnIsVerticalAutoFillOverwriteAllowed(AutoFillArea sourceArea, AutoFillArea targetArea, int rowCountInMarginGrid)
        {
            return true; // VerticalAutoFillOverwrite action always enabled
        }

        /// <summary>
        /// Determines if vertical AutoFill insert is allowed
        /// </summary>
        /// <param name="sourceArea">Source Grid Area</param>
        /// <param name="rowCountToBeInserted"></param>
        /// <param name="direction"></param>
        /// <returns></returns>
        protected override bool OnIsVerticalAutoFillInsertAllowed(AutoFillArea sourceArea, int rowCountToBeInserted, AutoFillDirection direction)
        {
            return true; // VerticalAutoFillInsert action always enabled
        }

        /// <summary>
        /// Gets the text to be announced in autofill actions
        /// </summary>
        protected override MultiLanguageString OnAnnouncementText
        {
            get { return new MultiLanguageString(Common.EditorResource.AutofillAnnouncementText); }
        }

        /// <summary>
        /// DoHorizontal
        /// </summary>
        /// <param name="sourceArea"></param>
        /// <param name="targetArea"></param>
        /// <param name="direction"></param>
        protected override void OnDoHorizontalAutoFill(AutoFillArea sourceArea, AutoFillArea targetArea, AutoFillDirection direction)
        {/*Horizontal AutoFill is not allowed in the „Ruleset“ Browsable. Action always disabled.*/}

        /// <summary>
        /// Performs the vertical AutoFill overwrite
        /// </summary>
        /// <param name="sourceArea">Source Grid Area</param>
        /// <param name="targetArea">Target Grid Area</param>
        /// <param name="direction"></param>
        /// <param name="rowCountInMarginGrid"></param>
        /// <param name="doEmptyRowEditingOperation"></param>
        /// <param name="insertEmptyRowsBeforeLastEditableEmptyRows"></param>
        /// <returns></returns>
        public override IEnumerable<IBrowsable> DoVerticalAutoFillOverwrite(AutoFillArea sourceArea, AutoFillArea targetArea, AutoFillDirection direction, int rowCountInMarginGrid, Func<IBrowsable, string, object, IBrowsable> doEmptyRowEditingOperation, Func<int, IEnumerable<IBrowsable>> insertEmptyRowsBeforeLastEditableEmptyRows)
        {
            // This public override handles the overwrite itself and passes on the framework's
            // row-replacing and row-inserting delegates.
            return PerformOverwrite(sourceArea, targetArea, doEmptyRowEditingOperation, insertEmptyRowsBeforeLastEditableEmptyRows);
        }

        /// <summary>
        /// Returns null; the overwrite work is done by the public DoVerticalAutoFillOverwrite
        /// override above, which does not call this method.
        /// </summary>
        protected override IEnumerable<IBrowsable> OnDoVerticalAutoFillOverwrite(AutoFillArea sourceArea, AutoFillArea targetArea, AutoFillDirection direction, int rowCountInMarginGrid)
        {
            return null;
        }

        protected override IEnumerable<IBrowsable> OnDoVerticalAutoFillInsert(AutoFillArea sourceArea, int rowCountToBeInserted, AutoFillDirection direction)
        {
            // First throws if the source area is empty.
            IBrowsable firstBrowsable = sourceArea.Browsables.First();
            IBrowsable lastBrowsable = sourceArea.Browsables.Last();
            IViewFrame viewFrame;
            // The grid is found from the first source row, and the view frame it returns is not
            // used.
            var editorGrid = BrowsableGridUtility.GetGridControl(firstBrowsable, m_FactoryInstance, out viewFrame);
            List<IBrowsable> targetBrowsbles = new List<IBrowsable>();

            // One empty row is created for each row to be inserted, and all of them are added to
            // targetBrowsbles.
            for (int index = 0; index < rowCountToBeInserted; index++)
            {
                if (direction == AutoFillDirection.DownToUp)
                {
                    // For DownToUp, rows are inserted after the last source row; if that row is
                    // the grid's last row, the helper puts them above it instead.
                    m_AutoFillHelper.CreateEmptyRowAfter(lastBrowsable, editorGrid, targetBrowsbles);
                }
                else
                {
                    // For every other direction, rows are inserted before the first source row.
                    m_AutoFillHelper.CreateEmptyRowBefore(firstBrowsable, editorGrid, targetBrowsbles);
                }
            }

            if (direction == AutoFillDirection.DownToUp)
            {
                // The rows made after lastBrowsable are collected in creation order; reversing the
                // list hands them to PerformAutofill in the opposite order, so the source cycle
                // starts with the last-created row.
                targetBrowsbles.Reverse();
            }

            MultiLanguageString Description = new MultiLanguageString(Common.EditorResource.AutoFillActionUndoDescription);
            ICommandProcessor commandProcessor = m_FactoryInstance.ViewWorkingContext.DlcResolver.Get<ICommandProcessor>("Siemens.Automation.CommonServices.CommandProcessor");
            IEnumerable<IBrowsable> affectedBrowsables = null;
            // The empty rows already exist at this point; only the value filling, which includes
            // replacing empty rows through GetReplacedBrowsable, runs inside this command, which
            // is merged with the previous undo step.
            new ExecuteDataModifyingDelegateCommandData(() => { affectedBrowsables = m_AutoFillHelper.PerformAutofill(sourceArea, targetBrowsbles, GetReplacedBrowsable); }, Description, TargetUndoBehavior.MergeWithPrevious).Execute(commandProcessor);

            return affectedBrowsables;
        }

        /// <summary>
        /// Replace the Empty Row browsable
        /// </summary>
        /// <param name="editableEmptyRow"></param>
        /// <param name="propertyName"></param>
        /// <param name="propertyValue"></param>
        /// <returns></returns>
        private IBrowsable GetReplacedBrowsable(IBrowsable editableEmptyRow, string propertyName, object propertyValue)
        {
            if (editableEmptyRow == null)
            {
                throw new ArgumentNullException(nameof(editableEmptyRow));
            }

            if (string.IsNullOrEmpty(propertyName?.Trim()))
            {
                throw new ArgumentNullException(nameof(propertyName));
            }

            // A null value throws here; GetPropertyAdapterValue returns null for a source without
            // a property container, so such a source makes the replacement fail.
            if (propertyValue == null)
            {
                throw new ArgumentNullException(nameof(propertyValue));
            }

            IViewFrame viewFrame;
            var rulesetgrid = BrowsableGridUtility.GetGridControl(editableEmptyRow, m_FactoryInstance, out viewFrame);
            // The position is recorded before the property is set because the row at that index is
            // read back afterwards.
            int targetIndex = rulesetgrid.Body.GridData.IndexFromRow(editableEmptyRow);
            IPropertyContainer emptyRowProperties = editableEmptyRow.GetService<IPropertyContainer>();

            if (emptyRowProperties == null || !emptyRowProperties.Properties.Contains(propertyName))
            {
                // If the property cannot be set, the same empty row is returned and the caller
                // copies values onto it directly.
                return editableEmptyRow;
            }

            emptyRowProperties[propertyName].PropertyValue = propertyValue;
            // Returns whatever browsable occupies the empty row's former position after the edit,
            // which the caller then fills.
            return (IBrowsable)rulesetgrid.Body.GridData.RowFromIndex(targetIndex);
        }

        /// <summary>
        /// Do Autofill
        /// </summary>
        /// <param name="sourceArea">AutoFill source area</param>
        /// <param name="targetArea">AutoFill target area</param>
        /// <returns></returns>
        private IEnumerable<IBrowsable> PerformOverwrite(AutoFillArea sourceArea, AutoFillArea targetArea, Func<IBrowsable, string, object, IBrowsable> emptyRowReplaceDelegate, Func<int, IEnumerable<IBrowsable>> insertEmptyRowsBeforeLastEditableEmptyRows)
        {
            //Intern command and grid operations move up completely in teh call stack in order to produce one Undo.

            MultiLanguageString Description = new MultiLanguageString(Common.EditorResource.AutoFillActionUndoDescription);
            ICommandProcessor commandProcessor = m_FactoryInstance.ViewWorkingContext.DlcResolver.Get<ICommandProcessor>("Siemens.Automation.CommonServices.CommandProcessor");
            IEnumerable<IBrowsable> affectedBrowsables = null;
            // The helper's own command, which is merged with the previous step, runs inside this
            // command.
            new ExecuteDataModifyingDelegateCommandData(() => { affectedBrowsables = LongRunningVerticalAutoFillAction(sourceArea, targetArea, emptyRowReplaceDelegate, insertEmptyRowsBeforeLastEditableEmptyRows); }, Description, TargetUndoBehavior.MergeWithPrevious).Execute(commandProcessor);

            return affectedBrowsables;
        }

        private IEnumerable<IBrowsable> LongRunningVerticalAutoFillAction(AutoFillArea sourceArea, AutoFillArea targetArea, Func<IBrowsable, string, object, IBrowsable> emptyRowReplaceDelegate, Func<int, IEnumerable<IBrowsable>> insertEmptyRowsBeforeLastEditableEmptyRows)
        {
            IEnumerable<IBrowsable> affectedBrowsables = null;
            // The result is captured by the closure and read once the wait-cursor action has
            // finished.
            this.m_WaitCursorService.ExecuteAction(() => affectedBrowsables = m_AutoFillHelper.DoVerticalAutoFillOverwrite(sourceArea, targetArea, emptyRowReplaceDelegate, insertEmptyRowsBeforeLastEditableEmptyRows));
            return affectedBrowsables;
        }

        #endregion Overriden methods
    }
}
