/*
 * Handles the shared delete command for the styleguide rules grid. It enables the command only
 * when at least one selected cell is editable; on execution it clears cell data or removes whole
 * rules and additional properties. OnUpdateCommandUi must run before OnExecute, because it fills
 * the fields holding the ruleset, its grid control and its view, and the execute path reads them
 * without checks. The grid's current selection areas decide what is deleted, not the command
 * objects. Each area's rows and columns are sorted into whole-row deletions and per-row column
 * lists, which then go to the rule and additional-property delete handlers.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Basics.Extensions;
using Siemens.Automation.CommonServices;
using Siemens.Automation.FrameApplication;
using Siemens.Automation.FrameApplication.BrowsableGridSupport.EditableEmptyRowSupport;
using Siemens.Automation.UI.Controls.Grid;
using Siemens.Welrator.Testsuite.Base.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Base.UIL.Component.Browsable;
using Siemens.Welrator.Testsuite.Base.UIL.Component.PropertyAdapter;
using Siemens.Welrator.Testsuite.Common.Licensing;
using Siemens.Welrator.Testsuite.Common.PlatformEntity.Command;
using Siemens.Welrator.Testsuite.Common.SplInjection;
using Siemens.Welrator.Testsuite.Styleguide.BL.DomainLogic.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.AppManagement;
using Siemens.Welrator.Testsuite.Styleguide.UIL.BrowsableMgmt.Browsable;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control;
using Siemens.Welrator.Testsuite.Styleguide.UIL.View.Control.BrowsableGrid.Internal;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic;
using Siemens.Welrator.Testsuite.Styleguide.UIL.ViewLogic.CommandHandlingLogic;

namespace Siemens.Welrator.Testsuite.Styleguide.UIL.View.CommandHandler
{
   /// <summary>
   /// Registered as a handler add-in behind the styleguide feature authorization; the fields below
   /// keep their values between calls on the same instance.
   /// </summary>
   [AddinHandler(AddinType = AddinTypes.Handler, AuthorizationId = Features.Styleguide)]
   internal class DeleteRule : BaseCommandHandler
   {
      /// <summary>
      /// Ruleset whose grid is cached; the grid lookup is redone only when a selected object
      /// belongs to a ruleset whose domain-object Id differs from this one.
      /// </summary>
      private IBrowsable       m_RulesetBrowsable;
      /// <summary>
      /// Grid resolved from the cached ruleset; its body supplies the selection areas, rows and row
      /// indexes used by every check and delete step.
      /// </summary>
      private IGrid            m_GridControl;
      /// <summary>
      /// View from the same lookup; it is cast to IGridViewOperation to move the selection after an
      /// empty row is removed.
      /// </summary>
      private IView            m_RulesetView;
      /// <summary>
      /// These three lists are rebuilt on every UI update and filled by AddToBrowsableCollection
      /// according to the browsable type name.
      /// </summary>
      private List<IBrowsable> m_RuleBrowsables;
      private List<IBrowsable> m_RulePropertyBrowsables;
      private List<IBrowsable> m_EmptyRowBrowsables;
      /// <summary>
      /// Number of column identifiers in a selection area when a whole row is selected; an
      /// additional-property row selected with exactly this many columns is deleted whole instead
      /// of having its cells cleared.
      /// </summary>
      private const int        s_ColumnCountIfEntireRowSelected = 7; 
      /// <summary>
      /// Claims only Common.Delete; a null command, or a CommandID that is null, empty or only
      /// whitespace, throws instead of returning false.
      /// </summary>
      protected override bool OnIsResponsible(ICommand command)
      {
         if (command == null)
         {
            throw new ArgumentNullException("command");
         }
         if (string.IsNullOrEmpty(command.CommandID?.Trim()))
         {
            throw new ArgumentException("CommandID");
         }
         return command.CommandID == "Common.Delete" ;
      }
      protected override bool OnUpdateCommandUi(ICommand command, ICommandUIUpdate updateUi)
      {
         if (updateUi == null)
         {
            throw new ArgumentNullException("updateUi");
         }
         if (command == null)
         {
            throw new ArgumentNullException("command");
         }
         if (string.IsNullOrEmpty(command.CommandID?.Trim()))
         {
            throw new ArgumentException("CommandID");
         }
         if (command.CommandObjects == null)
         {
            throw new ArgumentException("CommandObjects");
         }
         // Returns false for any other command before the cached lists, ruleset or grid are
         // touched.
         if (!OnIsResponsible(command))
         {
            return false;
         }
         // New lists on each update, so entries from an earlier selection do not pile up.
         m_RuleBrowsables = new List<IBrowsable>();
         m_RulePropertyBrowsables = new List<IBrowsable>();
         m_EmptyRowBrowsables = new List<IBrowsable>();

         foreach (IBrowsable selectedBrowsable in command.CommandObjects)
         {
            AddToBrowsableCollection(selectedBrowsable);
            IBrowsable rulesetBrowsable = RulesetBrowsableUtility.GetRulesetBrowsable(selectedBrowsable);
            // The grid and view are fetched again when nothing is cached, when the cached grid has
            // no body, or when this object's ruleset has a different Id. With objects from several
            // rulesets, the last ruleset that differed stays cached.
            if (m_GridControl?.Body == null ||
                m_RulesetBrowsable == null ||
                !(m_RulesetBrowsable.GetService<IDomainObject>().Id == rulesetBrowsable.GetService<IDomainObject>().Id))
            {
               m_RulesetBrowsable = rulesetBrowsable;
               
               // The out view frame supplies the view used later by DeleteEmptyRow.
               m_GridControl = BrowsableGridUtility.GetGridControl(rulesetBrowsable, StyleguideManager.GetSessionInstance(command.WorkingContext), out var viewFrame);
               m_RulesetView = viewFrame.View;
            }
         }
         // When every selected cell is read-only, true is returned and Enabled is left as updateUi
         // already had it.
         if (!CanEnableDelete())
         {
            return true;
         }
         // The assignment sets Enabled and also yields its value, so this returns true.
         return updateUi.Enabled = true;
      }
      protected override CommandResult OnExecute(ICommand command)
      {
         // Ok only when the whole-row removals succeed; the cell clearing inside
         // DeleteSelectedCells has no effect on this result.
         return new CommandResult(
            DeleteSelectedCells()
               ? CommandReturnCodes.Ok
               : CommandReturnCodes.Error
         );
      }
      /// <summary>
      /// Enabled as soon as one cell in the grid selection is editable.
      /// </summary>
      private bool CanEnableDelete()
      {
         return !IsCellReadOnly();
      }
      private void AddToBrowsableCollection(IBrowsable selectedBrowsable)
      {
         // Each type name is tested separately; a browsable of any other type goes into none of
         // the lists.
         if (selectedBrowsable.GetBrowsableType().TypeName == "Styleguide.Browsable.Rule")
         {
            m_RuleBrowsables.Add(selectedBrowsable);
         }
         if (selectedBrowsable.GetBrowsableType().TypeName == "Styleguide.Browsable.RuleProperty")
         {
            m_RulePropertyBrowsables.Add(selectedBrowsable);
         }
         if (selectedBrowsable.GetBrowsableType().TypeName == "Styleguide.Browsable.EmptyRow")
         {
            m_EmptyRowBrowsables.Add(selectedBrowsable);
         }
      }
      /// <summary>
      /// Returns false at the first row whose selected columns are not all read-only. It returns
      /// true only when every row of every area is read-only, and also when there are no selection
      /// areas at all.
      /// </summary>
      private bool IsCellReadOnly()
      {
         foreach (SelectionDescription areaDescription in m_GridControl.Body.SelectionManager.Selection.SelectionAreaList)
         {
            string[] columnIdentifiers = areaDescription.ColumnIdentifiers;

            // RowIdentifiers is cast to object[] and each element to IBrowsable; an element of
            // another type throws InvalidCastException.
            foreach (var selectedBrowsable in ((object[])areaDescription.RowIdentifiers).Cast<IBrowsable>().ToList())
            {
               if (!IsCellReadOnly(columnIdentifiers, selectedBrowsable))
               {
                  return false;
               }
            }
         }
         return true;
      }
      private bool IsCellReadOnly(string[] columnIdentifiers, IBrowsable selectedBrowsable)
      {
         // Dispatches on the row's type name. An unknown type counts as editable, so a single such
         // row is enough to enable Delete.
         switch (selectedBrowsable.GetBrowsableType().TypeName)
         {
            case "Styleguide.Browsable.EmptyRow":
            {
               return CheckReadOnlyCellForEmptyRow(columnIdentifiers, selectedBrowsable);
            }
            case "Styleguide.Browsable.Rule":
            {
               return CheckReadOnlyCellForRule(columnIdentifiers);
            }
            case "Styleguide.Browsable.RuleProperty":
            {
               return CheckReadOnlyCellForRuleProperty(columnIdentifiers, selectedBrowsable);
            }
            case "Styleguide.Browsable.AdditionalPropertyAttribute":
            case "Styleguide.Browsable.AdditionalProperty":
            {
               return CheckReadOnlyCellForAdditionalPropertyAttribute(columnIdentifiers, selectedBrowsable);
            }
            default:
            {
               return false;
            }
         }
      }
      /// <summary>
      /// An additional property row is editable only when Type is among the selected columns and
      /// the row's Type property adapter is not ReadOnly.
      /// </summary>
      private bool CheckReadOnlyCellForAdditionalPropertyAttribute(string[] columnIdentifiers, IBrowsable selectedBrowsable)
      {
         bool contains = columnIdentifiers.Contains("Type");
         int columnCount = columnIdentifiers.Length;
         return !contains || columnCount < 1 ||
                selectedBrowsable.GetService<IPropertyContainer>()["Type"].ReadOnly;
      }
      private bool CheckReadOnlyCellForEmptyRow(string[] columnIdentifiers, IBrowsable selectedBrowsable)
      {
         // The final grid row is read-only. For example, with 10 rows the empty row at index 9 is
         // protected. An index of -1 means the row was not found, and this check is then skipped.
         int totalRowCount = m_GridControl.Body.Rows.Count ;
         int emptyRowIndex = m_GridControl.Body.GridData.IndexFromRow(selectedBrowsable);
         if (emptyRowIndex >= 0 && emptyRowIndex == totalRowCount - 1)
         {
            return true;
         }

         string[] colId = { "Name", "Type" };
         bool returnValue = true;
         // The first column decides. If it is neither Name nor Type, the row is read-only at once;
         // otherwise returnValue stays false and the row ends up editable. [Target, Name] gives
         // read-only, [Name, Target] gives editable, and no columns gives editable.
         foreach (var columnIdentifier in columnIdentifiers)
         {
            returnValue &= !(colId.Contains(columnIdentifier));
            if (returnValue)
            {
               return true;
            }
         }

         return false;
      }
      /// <summary>
      /// Target and Enabled alone do not make a rule row editable, because each is taken off the
      /// count once: [Target, Enabled] gives 0 and read-only, while [Name, Target] gives 1 and
      /// editable.
      /// </summary>
      private bool CheckReadOnlyCellForRule(string[] columnIdentifiers)
      {
         bool containsTarget = columnIdentifiers.Contains("Target");
         bool containsEnabled = columnIdentifiers.Contains("Enabled");
         int columnCount = columnIdentifiers.Length;
         if (containsTarget)
         {
            columnCount = columnCount - 1;
         }
         if (containsEnabled)
         {
            columnCount = columnCount - 1;
         }
         return columnCount <= 0;
      }
      /// <summary>
      /// A rule property row is read-only unless Type is selected. If it is, rows whose parent
      /// rule's Type attribute is anything but MetaDataRule are editable. For MetaDataRule, the row
      /// is read-only only when the Type adapter is named Value and is ReadOnly.
      /// </summary>
      private bool CheckReadOnlyCellForRuleProperty(string[] columnIdentifiers, IBrowsable selectedBrowsable)
      {
         bool contains = columnIdentifiers.Contains("Type");
         int columnCount = columnIdentifiers.Length;
         if (contains && columnCount >= 1)
         {
            if (selectedBrowsable.GetService<ParentBrowsable>().Parent.GetService<IRuleDO>().Attributes["Type"] != "MetaDataRule")
            {
               return false;
            }
            IPropertyAdapter typeProperty = selectedBrowsable.GetService<IPropertyContainer>()["Type"];
            return typeProperty.GetService<IAdapterInternalInformation>().PropertyAdapterName == "Value" && typeProperty.ReadOnly;
         }
         return true;
      }
      /// <summary>
      /// Removes rules in two calls: RuleDeleteHandler.DeleteRule with the ruleset browsable and
      /// session, then Delete on the ruleset's browsable collection, cast to RuleCollection, whose
      /// return value is the result. An empty list returns true with no work.
      /// </summary>
      private bool DeleteRuleBrowsable(List<IBrowsable> ruleBrowsables)
      {
         if (ruleBrowsables.Count > 0)
         {
            RuleDeleteHandler ruleDeleteHandler = new RuleDeleteHandler();
            ruleDeleteHandler.DeleteRule(ruleBrowsables, m_RulesetBrowsable,
                                             StyleguideManager.GetSessionInstance(m_RulesetBrowsable.GetService<IWorkingContextProvider>().WorkingContext));

            RuleCollection selectedRuleCollection = (RuleCollection)m_RulesetBrowsable.GetService<IBrowsableCollection>();
            return selectedRuleCollection.Delete(ruleBrowsables);
         }
         return true;
      }
      /// <summary>
      /// Reads the live grid selection again at execute time. Areas can overlap, so
      /// deletedBrowsables stops a row from being queued twice and cellsToDelete is keyed by row.
      /// </summary>
      private bool DeleteSelectedCells()
      {
         ArrayList selectionAreaList = m_GridControl.Body.SelectionManager.Selection.SelectionAreaList;
         List<IBrowsable> deletedBrowsables = new List<IBrowsable>();
         Dictionary<IBrowsable, IList<string>> cellsToDelete = new Dictionary<IBrowsable, IList<string>>();
         foreach (SelectionDescription areaDescription in selectionAreaList)
         {
            var columnIdentifiers = areaDescription.ColumnIdentifiers;
            foreach (var rowIdentifier in ((object[])areaDescription.RowIdentifiers).Cast<IBrowsable>().ToList())
            {
               GetSelectedCellsAndBrowsablesToBeDeleted(rowIdentifier, columnIdentifiers, deletedBrowsables, cellsToDelete);
            }
         }
         return DeleteSelectedCells(cellsToDelete, deletedBrowsables);
      }
      private void GetSelectedCellsAndBrowsablesToBeDeleted(IBrowsable rowIdentifier, string[] columnIdentifiers,
                                                            IList<IBrowsable> deletedBrowsables, IDictionary<IBrowsable, IList<string>> selectedCellsToDelete)
      {
         // An additional property row selected over all column identifiers is queued for whole
         // deletion, and none of its cells are cleared.
         if (rowIdentifier.GetBrowsableType().TypeName == "Styleguide.Browsable.AdditionalProperty" &&
             columnIdentifiers.Length == s_ColumnCountIfEntireRowSelected && !deletedBrowsables.Contains(rowIdentifier))
         {
            deletedBrowsables.Add(rowIdentifier);
            return;
         }

         List<string> colList = new List<string>();
         // The Name/Type test looks at the whole area, not the current column, so it gives the
         // same answer for every column of this row.
         foreach (var columnIdentifier in columnIdentifiers)
         {
            // With Name or Type in the area, empty rows are removed at once and rule rows are
            // queued whole; rows of other types still get per-column clearing.
            if(columnIdentifiers.Contains("Name") || columnIdentifiers.Contains("Type"))
            {
               switch (rowIdentifier.GetBrowsableType().TypeName)
               {
                  case "Styleguide.Browsable.EmptyRow":
                     if (deletedBrowsables.Contains(rowIdentifier))
                     {
                        // continue moves on to the next column, so a row already handled is
                        // skipped for all its remaining columns.
                        continue;
                     }
                     // Empty rows are deleted here, during collection, and not in the later delete
                     // phase.
                     DeleteEmptyRow(rowIdentifier);
                     deletedBrowsables.Add(rowIdentifier);
                     break;
                  case "Styleguide.Browsable.Rule":
                     if (deletedBrowsables.Contains(rowIdentifier))
                     {
                        continue;
                     }
                     deletedBrowsables.Add(rowIdentifier);
                     break;
                  default:
                     AddCellsToBeDeleted(rowIdentifier, deletedBrowsables, selectedCellsToDelete, columnIdentifier, colList);
                     break;
               }
            }
            else if(rowIdentifier.GetBrowsableType().TypeName != "Styleguide.Browsable.EmptyRow")
            {
               AddCellsToBeDeleted(rowIdentifier, deletedBrowsables, selectedCellsToDelete, columnIdentifier, colList);
            }
         }
         // If this row entered the dictionary in this call, colList is the stored list and already
         // holds every column. If an earlier area added the row, the columns went to that earlier
         // list, colList stays empty, and nothing is replaced.
         GetSelectedCellsToBeDeleted(rowIdentifier, selectedCellsToDelete, colList);
      }

      private void AddCellsToBeDeleted(IBrowsable rowIdentifier, IList<IBrowsable> deletedBrowsables,
                                       IDictionary<IBrowsable, IList<string>> cellsToDelete, string columnIdentifier, IList<string> columnList)
      {
         // Cells are skipped when the row's parent is already queued for whole deletion or when
         // the parent is an empty row.
         if (!deletedBrowsables.Contains(rowIdentifier.GetService<ParentBrowsable>().Parent) &&
             rowIdentifier.GetService<ParentBrowsable>().Parent.GetBrowsableType().TypeName != "Styleguide.Browsable.EmptyRow")
         {
            // Once a row is a key, later columns go to its stored list; the first column goes into
            // columnList, which then becomes that stored list.
            if (cellsToDelete.ContainsKey(rowIdentifier))
            {
               cellsToDelete[rowIdentifier].Add(columnIdentifier);
            }
            else
            {
               columnList.Add(columnIdentifier);
               cellsToDelete.Add(rowIdentifier, columnList);
            }
         }
      }
      private static void GetSelectedCellsToBeDeleted(IBrowsable rowIdentifier,
                                                      IDictionary<IBrowsable, IList<string>> selectedCellsToDelete, IList<string> colList)
      {
         // An empty list leaves the dictionary unchanged.
         if (colList.Any())
         {
            if (!selectedCellsToDelete.ContainsKey(rowIdentifier))
            {
               selectedCellsToDelete.Add(rowIdentifier, colList);
            }
            else
            {
               selectedCellsToDelete[rowIdentifier] = colList;
            }
         }
      }
      /// <summary>
      /// Clears cell data first, passing one single-entry dictionary per row, then removes whole
      /// additional properties and rules; only those whole-row removals feed the returned value.
      /// </summary>
      private bool DeleteSelectedCells(Dictionary<IBrowsable, IList<string>> selectedCellsToDelete,
                                       List<IBrowsable> deletedBrowsables)
      {
         foreach (KeyValuePair<IBrowsable, IList<string>> selectedCell in selectedCellsToDelete)
         {
            if (selectedCell.Key.GetBrowsableType().TypeName == "Styleguide.Browsable.AdditionalPropertyAttribute" ||
                selectedCell.Key.GetBrowsableType().TypeName == "Styleguide.Browsable.AdditionalProperty")
            {
               DeleteAdditionalPropertyCellData(new Dictionary<IBrowsable, IList<string>>
               {
                  { selectedCell.Key, selectedCell.Value }
               });
            }

            if (selectedCell.Key.GetBrowsableType().TypeName == "Styleguide.Browsable.RuleProperty" || 
                selectedCell.Key.GetBrowsableType().TypeName == "Styleguide.Browsable.Rule")
            {
               DeleteRuleCellData(new Dictionary<IBrowsable, IList<string>>
               {
                  { selectedCell.Key, selectedCell.Value }
               });
            }
         }

         bool additionalPropResult = true;
         bool ruleResult = true;
         // Only AdditionalProperty and Rule entries are removed here; empty rows in the list were
         // already deleted during collection.
         var additionalPropertyBrowsables = deletedBrowsables.Where(x =>x.GetBrowsableType().TypeName == "Styleguide.Browsable.AdditionalProperty").ToList();
         var ruleBrowsables = deletedBrowsables.Where(x => x.GetBrowsableType().TypeName == "Styleguide.Browsable.Rule").ToList();
         if (additionalPropertyBrowsables.Any())
         {
            additionalPropResult = DeleteAdditionalPropertyBrowsable(additionalPropertyBrowsables);
         }
         if(ruleBrowsables.Any()) 
         {
            ruleResult = DeleteRuleBrowsable(ruleBrowsables);
         }
         return additionalPropResult && ruleResult;
      }
      /// <summary>
      /// Removes the row through the grid's editable-empty-row service, then selects the Name cell
      /// of the row now found at the old index.
      /// </summary>
      private void DeleteEmptyRow(IBrowsable emptyRow)
      {
         if (emptyRow == null)
         {
            return;
         }
         // The index is read before the deletion, so afterwards it refers to the row that followed
         // the removed one.
         int rowIndex = m_GridControl.Body.GridData.IndexFromRow(emptyRow);
         m_GridControl.GetService<IEditableEmptyRowOperations>().DeleteEmptyRow(emptyRow);
         ((IGridViewOperation)m_RulesetView).CreateSelection(new[] { "Name" }, new[] { m_GridControl.Body.GridData.RowFromIndex(rowIndex) }, true);
      }

      /// <summary>
      /// The handler hands back the affected property adapters. Those that are not ReadOnly get an
      /// empty string, which is how the selected cells are cleared; the return value is only used
      /// to gate that step.
      /// </summary>
      private void DeleteRuleCellData(Dictionary<IBrowsable, IList<string>> cellsToDelete)
      {
         IList<IPropertyAdapter> readOnlyList = null;
         RuleDeleteHandler ruleDeleteHandler = new RuleDeleteHandler();
         // The target passed as the empty row is the ruleset's parent, unless the cached browsable
         // is itself of the styleguide folder type, in which case it is used directly.
         IBrowsable emptyRowBrowsable = m_RulesetBrowsable.GetBrowsableType().TypeName != "Siemens.Automation.DomainModel.FolderData.StyleguideFolder" ? m_RulesetBrowsable.GetService<ParentBrowsable>().Parent : m_RulesetBrowsable;
         var sessionInformation = StyleguideManager.GetSessionInstance(m_RulesetBrowsable.GetService<IWorkingContextProvider>().WorkingContext);
         var cellDeletedSuccessful = ruleDeleteHandler.DeleteRuleData(cellsToDelete, emptyRowBrowsable,sessionInformation, out readOnlyList);
         if (cellDeletedSuccessful && readOnlyList != null)
         {
            foreach (IPropertyAdapter property in readOnlyList)
            {
               if (!property.ReadOnly)
               {
                  property.PropertyValue = string.Empty;
               }
            }
         }
      }
      /// <summary>
      /// An empty list returns true without creating a handler; otherwise the handler's result is
      /// returned.
      /// </summary>
      private bool DeleteAdditionalPropertyBrowsable(List<IBrowsable> additionalPropertyBrowsables)
      {
         if (additionalPropertyBrowsables.Count > 0)
         {
            AdditionalPropertyDeleteHandler additionalPropertyDeleteHandler = new AdditionalPropertyDeleteHandler();
            return additionalPropertyDeleteHandler.DeleteAdditionalProperty(additionalPropertyBrowsables, 
                                         StyleguideManager.GetSessionInstance(m_RulesetBrowsable.GetService<IWorkingContextProvider>().WorkingContext));
         }
         return true;
      }
      /// <summary>
      /// Same flow as DeleteRuleCellData but through AdditionalPropertyDeleteHandler; writable
      /// adapters it returns are set to an empty string.
      /// </summary>
      private void DeleteAdditionalPropertyCellData(Dictionary<IBrowsable, IList<string>> cellsToDelete)
      {
         IList<IPropertyAdapter> readOnlyList = null;
         AdditionalPropertyDeleteHandler additionalPropertyDeleteHandler = new AdditionalPropertyDeleteHandler();
         IBrowsable emptyRowBrowsable = m_RulesetBrowsable.GetBrowsableType().TypeName != "Siemens.Automation.DomainModel.FolderData.StyleguideFolder"?
                   m_RulesetBrowsable.GetService<ParentBrowsable>().Parent : m_RulesetBrowsable;
         var sessionInformation = StyleguideManager.GetSessionInstance(m_RulesetBrowsable.GetService<IWorkingContextProvider>().WorkingContext);
         var cellDeletedSuccessful = additionalPropertyDeleteHandler.DeleteAdditionalPropertyData(cellsToDelete, emptyRowBrowsable, sessionInformation, out readOnlyList);
         if (cellDeletedSuccessful && readOnlyList != null)
         {
            foreach (IPropertyAdapter property in readOnlyList)
            {
               if (!property.ReadOnly)
               {
                  property.PropertyValue = string.Empty;
               }
            }
         }
      }
   }
}
