/*
 * Fills grid rows during vertical autofill by copying chosen column values from a repeating set of
 * source rows onto target rows. CreateEmptyRowBefore and CreateEmptyRowAfter insert editable empty
 * rows and collect them as targets. DoVerticalAutoFillOverwrite fills gaps in the target list with
 * new empty rows and then runs PerformAutofill inside an undoable command. PerformAutofill turns
 * empty target rows into real ones through a caller-supplied delegate before
 * SetPropertyAdapterValue copies and validates each column value. The working context passed to
 * the constructor is used only to find the command processor for the overwrite path.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.AutoFill;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.EditableEmptyRowSupport;
using Siemens.Automation.UI.Controls;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.Testsuite.Common.Services.Naming;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Automation.CommonServices.CommandHandling;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid.GridSupport
{
    internal class EditorAutoFillHelper
    {
        /// <summary>
        /// Kept so DoVerticalAutoFillOverwrite can resolve the session instance, and through it the
        /// command processor.
        /// </summary>
        IWorkingContext m_WorkingContext;
        #region Construction and Destruction

        /// <summary>
        /// Constructor
        /// </summary>
        internal EditorAutoFillHelper(IWorkingContext workingContext)
            : base()
        {
            m_WorkingContext = workingContext;
        }

        /// <summary>
        /// Destructor
        /// </summary>
        ~EditorAutoFillHelper()
        {
            m_WorkingContext = null;
        }

        #endregion

        #region Internal methods

        /// <summary>
        /// Creates an editable empty row before a given browsable in the grid
        /// </summary>
        /// <param name="firstBrowsable"></param>
        /// <param name="rulesetGrid"></param>
        /// <param name="targetBrowsables"></param>
        internal void CreateEmptyRowBefore(IBrowsable firstBrowsable, IGrid rulesetGrid, List<IBrowsable> targetBrowsables)
        {
            rulesetGrid.GetService<IEditableEmptyRowOperations>().InsertEmptyRowBefore(firstBrowsable);
            // The firstBrowsable row is shifted down by the insert, so the new row sits one index
            // above it; for example, if firstBrowsable was at index 5, it is now at 6 and the
            // empty row is at 5.
            int numIdx = rulesetGrid.Body.GridData.IndexFromRow(firstBrowsable) - 1;
            targetBrowsables.Add((IBrowsable)rulesetGrid.Body.GridData.RowFromIndex(numIdx));
        }

        /// <summary>
        /// Creates an editable empty row after a given browsable in the grid
        /// </summary>
        /// <param name="lastBrowsable"></param>
        /// <param name="rulesetGrid"></param>
        /// <param name="targetBrowsables"></param>
        internal void CreateEmptyRowAfter(IBrowsable lastBrowsable, IGrid rulesetGrid, List<IBrowsable> targetBrowsables)
        {
            // When lastBrowsable is the grid's final row, the new row is placed above it through
            // CreateEmptyRowBefore and this method stops.
            if (isLastRow(lastBrowsable, rulesetGrid))
            {
                CreateEmptyRowBefore(lastBrowsable, rulesetGrid, targetBrowsables);
                return;
            }

            rulesetGrid.GetService<IEditableEmptyRowOperations>().InsertEmptyRowAfter(lastBrowsable);
            // The search starts at the row just below lastBrowsable.
            int numIdx = rulesetGrid.Body.GridData.IndexFromRow(lastBrowsable) + 1;
            IBrowsable targetRow = (IBrowsable)rulesetGrid.Body.GridData.RowFromIndex(numIdx);
            // Scans down until it meets an EmptyRow whose Name property is owned by a Ruleset
            // browsable; other rows between lastBrowsable and that row are passed over.
            while (targetRow.GetBrowsableType().TypeName != "Styleguide.Browsable.EmptyRow" ||
                ((IBrowsable)targetRow.GetService<IPropertyContainer>()["Name"].PropertyOwner).GetBrowsableType().TypeName != "Styleguide.Browsable.Ruleset")
            {
                numIdx++;
                targetRow = (IBrowsable)rulesetGrid.Body.GridData.RowFromIndex(numIdx);
            }

            targetBrowsables.Add(targetRow);
        }

        /// <summary>
        /// Do Overwrite Action
        /// </summary>
        /// <returns></returns>
        internal IEnumerable<IBrowsable> DoVerticalAutoFillOverwrite(AutoFillArea sourceArea, AutoFillArea targetArea, Func<IBrowsable, string, object, IBrowsable> emptyRowReplaceDelegate, Func<int, IEnumerable<IBrowsable>> insertEmptyRowsBeforeLastEditableEmptyRows)
        {
            // Targets that are also in the source selection are dropped, so the source rows are
            // not overwritten with their own values.
            var validTargetBrowsables = targetArea.Browsables.Where(targetBrowsable => !sourceArea.Browsables.Contains(targetBrowsable)).ToList();
            // Null entries mark target positions that have no row yet; each of them needs a new
            // empty row.
            var noValidTargetbrowsables = validTargetBrowsables.Where(targetBrowsable => targetBrowsable == null).ToList();

            if (noValidTargetbrowsables.Count > 0)
            {
                // Only the first null position matters; the row just before it is remembered so it
                // can be moved to the end of the list later.
                int index = validTargetBrowsables.IndexOf(noValidTargetbrowsables[0]);
                IBrowsable emptyBrowsable = null;

                // If the first null is at index 0, there is no row before it and nothing is moved.
                if (index - 1 >= 0)
                {
                    emptyBrowsable = validTargetBrowsables[index - 1];
                }

                // One new empty row is requested for each null, and the returned rows are appended
                // at the end.
                validTargetBrowsables.AddRange(insertEmptyRowsBeforeLastEditableEmptyRows(noValidTargetbrowsables.Count));
                foreach (var targetRemoveBrowsables in noValidTargetbrowsables)
                {
                    // List.Remove removes one matching entry per call, so removing once for each
                    // null entry clears all of them.
                    validTargetBrowsables.Remove(targetRemoveBrowsables);
                }

                if (emptyBrowsable != null)
                {
                    // Worked case: [A, B, null, null] gives [A, B, null, null, E1, E2] after the
                    // append, [A, B, E1, E2] after the removal, and [A, E1, E2, B] after B is
                    // moved to the end.
                    validTargetBrowsables.Remove(emptyBrowsable);
                    validTargetBrowsables.Add(emptyBrowsable);
                }
            }

            //Create an undo command to autofill a paste undo command
            MultiLanguageString Description = new MultiLanguageString(Common.EditorResource.AutoFillActionUndoDescription);
            // The command processor is looked up by its string key in the session's view working
            // context.
            ICommandProcessor commandProcessor = StyleguideManager.GetSessionInstance(m_WorkingContext).ViewWorkingContext.DlcResolver.Get<ICommandProcessor>("Siemens.Automation.CommonServices.CommandProcessor");
            IEnumerable<IBrowsable> affectedBrowsables = null;
            // The autofill runs as a command merged with the previous undo step; the lambda
            // captures the result, which is read once Execute returns.
            new ExecuteDataModifyingDelegateCommandData(() => { affectedBrowsables = PerformAutofill(sourceArea, validTargetBrowsables, emptyRowReplaceDelegate); }, Description, TargetUndoBehavior.MergeWithPrevious).Execute(commandProcessor);

            return affectedBrowsables;
        }

        /// <summary>
        /// Do Autofill
        /// </summary>
        /// <returns></returns>
        internal IEnumerable<IBrowsable> PerformAutofill(AutoFillArea sourceArea, List<IBrowsable> validTargetBrowsables, Func<IBrowsable, string, object, IBrowsable> emptyRowReplaceDelegate)
        {
            //Assign the new properties values for the current target browsable.
            List<IBrowsable> affectedBrowsables = new List<IBrowsable>();
            // The source rows are turned into a list so they can be reached by index while cycling
            // through them.
            var sourceBrowsables = sourceArea.Browsables.ToList();
            int sourceBrowsablesCount = sourceBrowsables.Count;
            var sourceColumnNames = sourceArea.ColumnNames.ToArray();
            // Index of the source row that feeds the current target; it repeats across the
            // targets.
            int currentSourceBrowsableIndex = 0;
            foreach (IBrowsable targetBrowsable in validTargetBrowsables)
            {
                IBrowsable targetBrowsableToUpdate = targetBrowsable;
                // Source rows are reused in turn; with sources [S1, S2] and five targets, the
                // targets receive S1, S2, S1, S2, S1.
                var sourceBrowsable = sourceBrowsables[currentSourceBrowsableIndex];

                bool replacedEmptyRow = false;

                // A null target throws here, so DoVerticalAutoFillOverwrite must remove every null
                // before it calls this method.
                if (targetBrowsableToUpdate == null)
                {
                    throw new ArgumentNullException("browsableToUpdate");
                }

                // If the target Browsable is an Empty Row and the source browsable is not, it will replace the Empty Row with a new browsable
                if (sourceBrowsable.GetBrowsableType().TypeName != "Styleguide.Browsable.EmptyRow" && targetBrowsable.GetBrowsableType().TypeName == "Styleguide.Browsable.EmptyRow")
                {
                    // Replacing the row with a chosen value is possible only when the copied
                    // columns include Name or Type.
                    if (ValidateAnyRowColumns(sourceColumnNames))
                    {
                        // With columns ["Type", "Comment"], the first column, Type, is used; when
                        // both Name and Type are copied, Name takes priority.
                        string propertyName = sourceColumnNames[0];
                        if (ValidateAllRowColumns(sourceColumnNames))
                        {
                            propertyName = "Name";
                        }

                        // The delegate may return a different browsable, and the copying below is
                        // applied to that returned row rather than to the empty row.
                        targetBrowsableToUpdate = emptyRowReplaceDelegate(targetBrowsableToUpdate, propertyName, GetPropertyAdapterValue(sourceBrowsable, propertyName));
                        // This flag reaches SetPropertyAdapterValue as isNameChanged and decides
                        // how an invalid value is handled there.
                        replacedEmptyRow = true;
                    }
                    else
                    {
                        // Without Name or Type in the selection, the empty row is still turned
                        // into a real row by setting its Type to NameContainsRule.
                        targetBrowsableToUpdate = emptyRowReplaceDelegate(targetBrowsableToUpdate, "Type", "NameContainsRule");
                    }
                }

                if (targetBrowsable.GetBrowsableType().TypeName == "Styleguide.Browsable.Rule" && sourceColumnNames.Contains("Name"))
                {
                    replacedEmptyRow = false;
                }

                // A source that is itself an empty row copies nothing and is left out of the
                // result, but it still moves the cycle forward.
                if (sourceBrowsable.GetBrowsableType().TypeName != "Styleguide.Browsable.EmptyRow")
                {
                    SetPropertyAdapterValue(targetBrowsableToUpdate, sourceBrowsable, sourceColumnNames, replacedEmptyRow);
                    affectedBrowsables.Add(targetBrowsableToUpdate);
                }

                //Repeat the Source Selection setting the new property values in all the Target alocated browsables
                if (currentSourceBrowsableIndex == sourceBrowsablesCount - 1)
                {
                    // Once the last source row has been used, the cycle starts again from the
                    // first.
                    currentSourceBrowsableIndex = 0;
                }
                else
                {
                    currentSourceBrowsableIndex++;
                }
            }

            return affectedBrowsables;
        }

        #endregion Internal methods

        #region Private methods

        /// <summary>
        /// Verify If the row is the last row inside the grid area
        /// </summary>
        /// <param name="selectedBrowsable"></param>
        /// <param name="rulesetGrid"></param>
        /// <returns></returns>
        private bool isLastRow(IBrowsable selectedBrowsable, IGrid rulesetGrid)
        {
            // The row count is taken from the grid body's Rows collection, while the index comes
            // from GridData.
            int rowCount = rulesetGrid.Body.Rows.Count;
            int currentIndex = rulesetGrid.Body.GridData.IndexFromRow(selectedBrowsable);
            // A row that is not in the grid has index -1 and is never treated as the last row.
            return currentIndex >= 0 && currentIndex == rowCount - 1;
        }

        /// <summary>
        /// Verify if source columns are existing and valido to insert a new Eempty Row
        /// </summary>
        /// <param name="sourceColumnNames"></param>
        /// <returns></returns>
        private bool ValidateAllRowColumns(string[] sourceColumnNames)
        {
            // True only when both Name and Type are among the copied columns.
            return new[] { "Name", "Type" }.All(emptyColumn => sourceColumnNames.Contains(emptyColumn));
        }

        /// <summary>
        /// Verify if source columns are existing and valido to insert a new Eempty Row
        /// </summary>
        /// <param name="sourceColumnNames"></param>
        /// <returns></returns>
        private bool ValidateAnyRowColumns(string[] sourceColumnNames)
        {
            // True when at least one of Name or Type is copied.
            return new[] { "Name", "Type" }.Any(emptyColumn => sourceColumnNames.Contains(emptyColumn));
        }

        /// <summary>
        /// Check if value is valid to set the desired browsable column
        /// </summary>
        /// <param name="propertyAdapter"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        private bool ValidateValue(IPropertyAdapter propertyAdapter, object value)
        {
            // An adapter without a validation service accepts any value.
            IPropertyValidateValue validation = propertyAdapter.GetService(typeof(IPropertyValidateValue)) as IPropertyValidateValue;

            if (validation == null)
            {
                return true;
            }

            IPETypeDescriptorContext context = new PETypeDescriptorContext(null, propertyAdapter);
            // Validation runs against the current thread's UI culture.
            return validation.ValidateValue(value, context, System.Threading.Thread.CurrentThread.CurrentUICulture, new RolloutInfo());
        }

        /// <summary>
        /// Gets the value of the given column from the browsable
        /// </summary>
        /// <param name="browsable"></param>
        /// <param name="columnName"></param>
        /// <returns></returns>
        private object GetPropertyAdapterValue(IBrowsable browsable, string columnName)
        {
            // Null arguments, and a column name that is empty or whitespace, throw
            // ArgumentNullException.
            if (browsable == null)
            {
                throw new ArgumentNullException(nameof(browsable));
            }

            if (string.IsNullOrEmpty(columnName?.Trim()))
            {
                throw new ArgumentNullException(nameof(columnName));
            }

            IPropertyContainer browsableProperties = browsable.GetService<IPropertyContainer>();
            if (browsableProperties == null)
            {
                // A browsable without a property container yields null, which
                // SetPropertyAdapterValue then does not write.
                return null;
            }

            if (!browsableProperties.Properties.Contains(columnName))
            {
                // A missing column gives an empty string rather than null, so copying it can
                // overwrite a target value with an empty string.
                return string.Empty;
            }
            else
            {
                return browsableProperties[columnName].PropertyValue;
            }
        }

        /// <summary>
        /// Set the values for the target browsable, according with available property inside it
        /// </summary>
        /// <param name="targetBrowsable"></param>
        /// <param name="sourceBrowsable"></param>
        /// <param name="columnNames"></param>
        /// <param name="isNameChanged"></param>
        private void SetPropertyAdapterValue(IBrowsable targetBrowsable, IBrowsable sourceBrowsable, string[] columnNames, bool isNameChanged)
        {
            if (targetBrowsable == null)
            {
                throw new ArgumentNullException(nameof(targetBrowsable));
            }

            if (sourceBrowsable == null)
            {
                throw new ArgumentNullException(nameof(sourceBrowsable));
            }

            if (columnNames == null)
            {
                throw new ArgumentNullException(nameof(columnNames));
            }

            // An empty column array is rejected with the same exception type as a null array.
            if (columnNames.Length == 0)
            {
                throw new ArgumentNullException(nameof(columnNames));
            }

            IPropertyContainer targetBrowsableProperties = targetBrowsable.GetService<IPropertyContainer>();

            if (targetBrowsableProperties == null)
            {
                // A target without a property container is left unchanged without an error.
                return;
            }

            // The domain-object names of every child of the source's ruleset form the set that a
            // generated unique name must avoid.
            var names = sourceBrowsable.GetRulesetBrowsable()
                .GetService<IBrowsableCollection>()
                .Cast<IBrowsable>()
                .Select(x => x.GetService<IDomainObject>().Name)
                .ToList();

            foreach (string columnName in columnNames)
            {
                object propertyValue = GetPropertyAdapterValue(sourceBrowsable, columnName);

                // Columns that the target does not have are skipped.
                if (targetBrowsableProperties.Properties.Contains(columnName))
                {
                    IPropertyAdapter propertyAdapter = targetBrowsableProperties[columnName];

                    if (propertyAdapter == null)
                    {
                        throw new System.InvalidOperationException("Property adapter for " + columnName + " is null");
                    }

                    object cleanedPropertyValue;

                    if (ValidateValue(propertyAdapter, propertyValue))
                    {

                        cleanedPropertyValue = propertyValue;
                    }
                    else
                    {
                        // When the row was just created from an empty row, the invalid value is
                        // dropped and the target's current value is written back instead.
                        if (isNameChanged)
                        {
                            cleanedPropertyValue = GetPropertyAdapterValue(targetBrowsable, columnName);
                        }
                        else
                        {
                            // Otherwise, a unique name is built from the value with the "_"
                            // separator, avoiding the collected names.
                            cleanedPropertyValue = NameProvider.GiveUniqueName(propertyValue?.ToString(), "_", names);
                            ValidateValue(propertyAdapter, cleanedPropertyValue);
                        }
                    }
                    // Read-only properties and null values are never written.
                    if (!propertyAdapter.ReadOnly && cleanedPropertyValue != null)
                    {
                        propertyAdapter.PropertyValue = cleanedPropertyValue;
                    }
                }
            }
        }
        #endregion Private methods
    }

}
