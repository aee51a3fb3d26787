/*
 * Merge service for CFC programs. Each phase builds a new MergeController over the merge context
 * and runs a new ProgramCfcLogic with it. Deletion passes no pending-merge check, while edit and
 * creation pass the matching ProgramCfcLogic phase predicate. HasIdentity grants identity only to
 * objects that have no parent program.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Multiuser.Merging;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.Merge
{
  /// <summary>
  /// Implements the Service API interface for CfcMerging.
  /// </summary>
  [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses",
    Justification = "Class is instantiated dynamically through reflection.")]
  internal sealed class CfcMergeService : MergeServiceBase
  {
    /// <summary>
    /// Private constructor; the suppression attribute notes that instances are created through
    /// reflection.
    /// </summary>
    private CfcMergeService()
      : base()
    {
    }

    /// <summary>
    /// An object that sits inside a program has no identity of its own, so this returns false for
    /// it; top-level objects return true.
    /// </summary>
    protected override bool HasIdentity(ICoreObject coreObject)
    {
      return Program.GetParentProgram(coreObject) == null;
    }

    protected override void ExecuteDeletionLogic(IReadOnlyCollection<ICoreObject> targetObjects, MergeContext context)
    {
      // Deletion passes null where the edit and creation phases pass a pending-merge predicate.
      MergeController controller = new MergeController(context, null);
      ProgramCfcLogic domainMerger = new ProgramCfcLogic(controller);
      domainMerger.Delete(targetObjects);
    }

    protected override void ExecuteEditLogic(IReadOnlyCollection<ICoreObject> sourceObjects, IReadOnlyCollection<ICoreObject> targetObjects, MergeContext context)
    {
      // The edit-phase predicate is tied to this controller only, so edit and creation checks stay
      // separate.
      MergeController controller = new MergeController(context, ProgramCfcLogic.HasPendingMergeInEditPhase);
      ProgramCfcLogic domainMerger = new ProgramCfcLogic(controller);
      domainMerger.Edit (sourceObjects, targetObjects);
    }

    protected override void ExecuteCreationLogic(IReadOnlyCollection<ICoreObject> sourceObjects, ICoreObject sourceParent, MergeContext context)
    {
      // Creation passes the source parent so new objects are placed under the matching destination
      // parent.
      MergeController controller = new MergeController(context, ProgramCfcLogic.HasPendingMergeInCreationPhase);
      ProgramCfcLogic domainMerger = new ProgramCfcLogic(controller);
      domainMerger.Create(sourceObjects, sourceParent);
    }
  }
}
