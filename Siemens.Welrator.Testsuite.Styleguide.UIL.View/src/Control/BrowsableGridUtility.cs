namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control
{
    using System;
    using System.Linq;
    using Siemens.Automation.Basics.Browsing;
    using Siemens.Automation.Basics.DataBinding;
    using Siemens.Automation.Basics.Extensions;
    using Siemens.Automation.FrameApplication;
    using Siemens.Automation.UI.Controls;
    using Siemens.Automation.UI.Controls.Grid;
    using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
    using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
    using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
    using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
    using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
    using Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler;

    /// <summary>
    /// Browsable grid utility
    /// </summary>
    internal class BrowsableGridUtility
    {
        /// <summary>
        /// Gets the grid control.
        /// </summary>
        /// <param name="selectedBrowsable">The selected browsable.</param>
        /// <param name="factoryInstance">The factory instance.</param>
        /// <param name="viewFrame">The view frame.</param>
        /// <returns>Grid control</returns>
        internal static IGrid GetGridControl(IBrowsable selectedBrowsable, SessionInformation factoryInstance, out IViewFrame viewFrame)
        {
            // When no ruleset is found, both the result and viewFrame are null. Otherwise
            // viewFrame may still be null if the editor cannot be loaded or has no frame for the
            // ruleset.
            viewFrame = null;
            var ruleset = RulesetBrowsableUtility.GetRulesetBrowsable(selectedBrowsable);
            if (ruleset == null)
            {
                return null;
            }

            var rulesetEditor = factoryInstance.ViewWorkingContext.DlcManager.Load("UI.Styleguide.OpenRulesetEditor") as OpenRulesetEditor;

            viewFrame = rulesetEditor?.GetViewFrame(ruleset);
            // This is a hard cast, so a view control that is not a Palette throws
            // InvalidCastException. A child container that is not an IGrid gives null.
            return (((Palette)viewFrame?.View.Control)?.ChildContainer as IGrid);
        }

        /// <summary>
        ///  Repaints the grid control.
        /// </summary>
        /// <param name="ruleset">The ruleset.</param>
        /// <param name="factoryInstance">The factory instance.</param>
        /// <param name="beginUpdate">Begin or stop update.</param>
        /// <exception cref="ArgumentNullException">
        ///  throws null exception for parameter ruleset and factoryInstance
        /// </exception>
        internal void RepaintGridControl(IBrowsable ruleset, SessionInformation factoryInstance, bool beginUpdate)
        {
            if (ruleset == null)
            {
                throw new ArgumentNullException(nameof(ruleset));
            }

            if (factoryInstance == null)
            {
                throw new ArgumentNullException(nameof(factoryInstance));
            }

            // Nothing happens when no grid is open for the ruleset. Calls with true and false are
            // meant to come in pairs so that each BeginUpdate is matched by an EndUpdate.
            IGrid gridControl = GetGridControl(ruleset, factoryInstance, out _);

            if (gridControl != null)
            {
                if (beginUpdate)
                {
                    gridControl.BeginUpdate();
                }
                else
                {
                    gridControl.EndUpdate();
                }
            }
        }

        /// <summary>
        /// Read only cell or not
        /// </summary>
        /// <param name="gridControl">Grid control</param>
        /// <returns>Result value</returns>
        internal bool IsCellReadOnly(IGrid gridControl)
        {
            IGrid gridBody = gridControl.Body;
            string[] columnIdentifiers = gridBody.SelectionManager.Selection.FirstSelectedAreaConsideringDefaultSelection.ColumnIdentifiers;

            // A selection spanning as many columns as are visible is treated as read-only as a
            // whole. Only the counts are compared, not the identifiers.
            if (gridBody.VisibleColumns.Count == columnIdentifiers.Length)
            {
                return true;
            }

            foreach (SelectionDescription selectionArea in gridControl.Body.SelectionManager.Selection.SelectionAreaList)
            {
                columnIdentifiers = selectionArea.ColumnIdentifiers;
                var readOnlyCells = selectionArea.RowIdentifiers.Cast<IBrowsable>()
                .Select(rowIdentifier => this.IsCellReadOnly(columnIdentifiers, rowIdentifier));

                // One read-only cell in any selected area makes the whole selection read-only.
                if (readOnlyCells.Any(isReadOnly => isReadOnly))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Cell is read only or not
        /// </summary>
        /// <param name="columnIdentifiers">Column Identifiers</param>
        /// <param name="selectedBrowsable">Selected browsable</param>
        /// <returns>Result value</returns>
        private bool IsCellReadOnly(string[] columnIdentifiers, IBrowsable selectedBrowsable)
        {
            // Check if the row is Empty Browsable
            if (selectedBrowsable.GetBrowsableType().TypeName == "Styleguide.Browsable.EmptyRow")
            {
                // Empty rows are editable only in Name and Type, so any selection touching either
                // of them counts as editable.
                return new[] { "Name", "Type" }.All(
                    nonReadOnlyCell => !columnIdentifiers.Contains(nonReadOnlyCell));
            }

            // Check if the row is Rule Browsable
            if (selectedBrowsable.GetBrowsableType().TypeName == "Styleguide.Browsable.Rule")
            {
                // Rule rows are read-only only when exactly the Target column is selected, e.g.
                // {"Target"} gives true and {"Target","Name"} gives false.
                return columnIdentifiers.Length == 1 && columnIdentifiers[0] == "Target";
            }

            // Check if the row is Rule additional Properties Browsable
            if (this.CheckIfTheCellInAttributeBrowsableReadonly(columnIdentifiers, selectedBrowsable))
            {
                return true;
            }

            // Check if it's not a Rule Property Browsable
            if (selectedBrowsable.GetBrowsableType().TypeName != "Styleguide.Browsable.RuleProperty")
            {
                // Additional property rows are handled above and never reach this point. Any other
                // row type that is not a RuleProperty is editable.
                return false;
            }

            if (!columnIdentifiers.Contains("Type"))
            {
                // RuleProperty selections without the Type column are read-only.
                return true;
            }

            var parentBrowsable = selectedBrowsable.GetService<ParentBrowsable>();
            // This assumes the property row has a parent that provides an IRuleDO.
            var rule = parentBrowsable.Parent.GetService<IRuleDO>();

            if (rule.Attributes["Type"] != "MetaDataRule")
            {
                return false;
            }

            var propertyAdapter = selectedBrowsable.GetService<IPropertyContainer>()["Type"];

            // The Type cell is read-only only for MetaDataRule rules whose Type adapter is named
            // "Value" and is itself read-only.
            return propertyAdapter.GetService<IAdapterInternalInformation>().PropertyAdapterName ==
                   "Value" &&
                   propertyAdapter.ReadOnly;
        }

        /// <summary>
        /// Check if the cell is readonly in attribute browsable
        /// </summary>
        /// <param name="columnIdentifiers">Column identifiers</param>
        /// <param name="selectedBrowsable">Selected browsable</param>
        /// <returns>Result values</returns>
        private bool CheckIfTheCellInAttributeBrowsableReadonly(string[] columnIdentifiers, IBrowsable selectedBrowsable)
        {
            // Additional property rows and their attributes are read-only unless the selection
            // includes Type.
            return new[] { "Styleguide.Browsable.AdditionalProperty", "Styleguide.Browsable.AdditionalPropertyAttribute" }
                .Contains(selectedBrowsable.GetBrowsableType().TypeName) &&
                !columnIdentifiers.Contains("Type");
        }
    }
}
