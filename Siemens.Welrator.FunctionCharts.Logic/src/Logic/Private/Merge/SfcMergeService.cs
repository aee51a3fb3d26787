/*
 * Merge service for SFC programs, built like CfcMergeService. Each phase creates a new
 * MergeController over the merge context and runs a new ProgramSfcLogic with it. Edit and creation
 * pass the matching ProgramSfcLogic pending-merge predicate; deletion passes none. HasIdentity is
 * not overridden here, so the base rule applies.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.Multiuser.Merging;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.Merge
{
  /// <summary>
  /// Implements the Service API interface for SfcMerging.
  /// </summary>
  [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses",
    Justification = "Class is instantiated dynamically through reflection.")]
  internal sealed class SfcMergeService : MergeServiceBase
  {
    /// <summary>
    /// Private constructor; the suppression attribute notes that instances are created through
    /// reflection.
    /// </summary>
    private SfcMergeService()
      : base()
    {
    }

    protected override void ExecuteDeletionLogic(IReadOnlyCollection<ICoreObject> targetObjects, MergeContext context)
    {
       // Deletion gets no pending-merge predicate, unlike the edit and creation phases.
       MergeController controller = new MergeController(context, null);
       ProgramSfcLogic domainMerger = new ProgramSfcLogic(controller);
       domainMerger.Delete(targetObjects);
    }

    protected override void ExecuteEditLogic(IReadOnlyCollection<ICoreObject> sourceObjects, IReadOnlyCollection<ICoreObject> targetObjects, MergeContext context)
    {
      // Edit pairs source objects with target objects and uses the edit-phase pending check.
      MergeController controller = new MergeController(context, ProgramSfcLogic.HasPendingMergeInEditPhase);
      ProgramSfcLogic domainMerger = new ProgramSfcLogic(controller);
      domainMerger.Edit (sourceObjects, targetObjects);
    }

    protected override void ExecuteCreationLogic(IReadOnlyCollection<ICoreObject> sourceObjects, ICoreObject sourceParent, MergeContext context)
    {
      // Creation copies source objects under the destination that matches sourceParent, using the
      // creation-phase pending check.
      MergeController controller = new MergeController(context, ProgramSfcLogic.HasPendingMergeInCreationPhase);
      ProgramSfcLogic domainMerger = new ProgramSfcLogic(controller);
      domainMerger.Create(sourceObjects, sourceParent);
    }
  }
}
