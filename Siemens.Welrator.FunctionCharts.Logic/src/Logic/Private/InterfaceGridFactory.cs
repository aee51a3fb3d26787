using System;
using Siemens.Automation.Basics.Browsing;
using Siemens.Automation.CommonServices;
using Siemens.Automation.DomainServices;
using Siemens.Welrator.ES.Common.Templates;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private {
  /// <summary>
  /// Implementation of the IDomainGridObjectFactory for the InterifaceGrid
  /// </summary>
  internal sealed class InterfaceGridFactory : FunctionChartsCommandTarget,
      IDomainGridObjectFactory {

    #region Constructor

    /// <summary>
    /// Constructor
    /// </summary>
    private InterfaceGridFactory () {
    }
    #endregion

    #region Implementation of IDomainGridObjectFactory

    /// <summary>
    /// Return the id of the editor in the EditorManager that can display the refered domain object.
    /// </summary>
    public string GetEditorId (string segment, string colId, int rowId) {
      // Every cell opens in the same interface editor, whatever the segment, column or row.
      return "FunctionCharts.InterfaceEditor";
    }

    /// <summary>
    /// Returns a sort condition that translates the sorting into collation operations on
    /// a table.
    /// </summary>
    /// <param name="sortOrders">This DomainGridObjectCollection built a corresponding
    //  ISortCondition for the given SortOrder[] and passes it into this function.</param>
    /// <param name="context">Should normally be the context of the IDomainGridObjectCollection.</param>
    /// <param name="policy">Additional filtering policy for this operation.</param>
    /// <comments>The SortOrders[] should normally contain exactly ONE entry. A table can
    /// only be sorted in one collation sequence, there can be no hierachies.</comments>
    public object CreateSortCondition (SortOrder[] sortOrders, object context,
      string policy) {
      // Sorting is not offered by this grid; any call throws.
      throw new NotSupportedException ();
    }

    /// <summary>
    /// Get or create the root niode of the associated document/collection tree.
    /// </summary>
    /// <param name="context">Context for Folders.Folder.OpenToBrowse</param>
    /// <param name="policy">Policy desired for this collection</param>
    public IDomainGridObjectCollection GetRootItems (object context,
      string policy, IDomainGridObjectCollectionContext domainGridContext) {
      // Root rows exist only for a domain object whose representative has a linked function
      // interface. Otherwise this returns null.
      var linkObj = context as IDomainObject;
      if (linkObj != null) {
        var baseObj = linkObj.GetRepresentative ();
        if (baseObj != null) {
          var intf = baseObj.GetLinkedObject (DomainObjectIds.OrganizationUnit.Relations.IOVarDeclaration);
          if (intf != null)
            return new InterfaceRootItemCollection (intf);
        }
      }

      return null;
    }

    /// <summary>
    /// Initialize the GridFactory. 
    /// </summary>
    /// <param name="policy">Policy activated in the browser.</param>
    public void Initialize (string policy) {
    }

    /// <summary>
    /// Return true if the grid could create the item.
    /// </summary>
    /// <param name="item">Item which is created already.</param>
    /// <returns>True if the grid
    /// would or has created this object.</returns>
    public bool IsResponsibleForItem (IDomainGridObject item) {
      // Any call throws.
      throw new NotSupportedException ();
    }

    /// <summary>
    /// Create/Load and get the IDomainGridObject of the item of the IDomainGridObjectFactory.
    /// </summary>
    /// <param name="id">The identifier for the item. This can be a string or a context object.</param>
    /// <returns>IDomainGridObject of the item.</returns>
    public IDomainGridObject Lookup (object context, object id) {
      // Lookup by id is not offered; any call throws.
      throw new NotSupportedException ();
    }

    /// <summary>
    /// Returns true if the target is responsible for the command.
    /// </summary>
    public override bool IsResponsible (ICommand command) {
      // Delete is the only command this target handles.
      switch (command.CommandID) {
      case "Common.Delete":
        return true;
      default:
        return false;
      }
    }

    /// <summary>
    /// Updates the user-interface state of the command.
    /// </summary>
    /// <remarks>IsResponsible has been called for the command before.
    /// Extenders may override this method directly, because this will
    /// be called a magnitude less often than IsResponsible.</remarks>
    public override bool UpdateCommandUI (ICommand command,
      ICommandUIUpdate updateUi) {
      switch (command.CommandID) {
      case "Common.Delete":
        // Delete is always enabled, whatever the selection. Rows that are not interface items are
        // skipped when the command runs.
        updateUi.Enabled = true;
        return true;

      default:
        return false;
      }
    }

    /// <summary>
    /// Handles execution of commands.
    /// </summary>
    /// <param name="command">Command which is just executed.</param>
    /// <returns>Result of the command execution.</returns>
    protected override CommandResult ExecuteProtected (ICommand command) {
      switch (command.CommandID) {
      case "Common.Delete":
        foreach (var obj in AbstractCommandTargetBase.GetCommandObjects (
            command)) {
          // Objects that are not interface items are ignored. The result is Default even when
          // nothing was deleted.
          if (obj is InterfaceItem item)
            item.Delete ();
        }
        return new CommandResult (CommandReturnCodes.Default);

      default:
        // Unchanged tells the caller this target did nothing with other commands.
        return new CommandResult (CommandReturnCodes.Unchanged);
      }
    }
    #endregion
  }
}
