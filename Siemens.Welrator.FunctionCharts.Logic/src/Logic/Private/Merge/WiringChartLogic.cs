using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.TypeManagement;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.Merge
{
  /// <summary>
  /// Provides logic for merging function charts.
  /// </summary>
  internal sealed class WiringChartLogic : DomainMergeLogic
  {
    private readonly DomainMergeLogic m_BasicMergeLogic;

    /// <summary>
    /// Initializes a new instance.
    /// </summary>
    /// <param name="controller">The controller.</param>
    /// <param name="basicMergeLogic">The basic merge logic.</param>
    public WiringChartLogic(MergeController controller, DomainMergeLogic basicMergeLogic)
      : base(controller)
    {
      m_BasicMergeLogic = basicMergeLogic;
    }

    public override void ProcessExternalReference(IDomainObject source)
    {
      m_BasicMergeLogic.ProcessExternalReference(source);
    }

    public void Reconcile(
      DomainObject sourceChart,
      DomainObject destinationChart)
    {
      // Chart attributes are reconciled before the children, which are reconciled in two passes:
      // statements first, then text blocks.
      ReconcileAttributes(sourceChart, destinationChart);
      // Read once here and used twice: to keep statement order in the first pass and to queue the
      // insert-position job at the end.
      bool hasInsertPosition = Cfc.SupportsInsertPosition(destinationChart.CoreObject);

      Reconcile(
        sourceChart,
        destinationChart,
        503,
        hasInsertPosition,
        DeleteObjects,
        (Statement source, Statement destination) =>
        {
          var invocationSrc = source as Invocation;
          if (invocationSrc != null)
          {
            // Invocation objects.
            var invocationDst = (Invocation)destination;
            // The source and destination of a pair are assumed to be the same statement type, so
            // this cast throws when they differ.
            ReconcileInvocation(invocationSrc, invocationDst);
            return;
          }

          var programInclusionSrc = source as ProgramInclusion;
          if (programInclusionSrc != null)
          {
            // Program inclusion objects.
            // To reconcile the text of a program cfc it is not enough to reconcile the program inclusion.  
            // The 'called' program cfc objects are children of the cfc area. Therefore they must be reconciled as well.
            ReconcileAttributes((DomainObject)source, (DomainObject)destination);
            // The same link is read on both sides. The called program's content sits outside the
            // inclusion object, so it is reconciled here as well.
            var workProgCfcSource = (ProgramCfc)programInclusionSrc.GetLinkedObject(40501);
            var workProgCfcDestination = (ProgramCfc)destination.GetLinkedObject(40501);
            var logic = new ProgramCfcLogic(m_Controller);
            logic.ReconcileContent(workProgCfcSource, workProgCfcDestination);
            return;
          }

          // Not supported object type.
          string result = m_Controller.LogCriticalError(null, TypeError(source.DomainType.Name), new[] { sourceChart });
          // Any other statement type stops the whole reconcile after a critical error is logged
          // against the source chart.
          throw new MergeException(result);
        },
        (Statement source, int index) =>
        {
          // Copies are queued as Create-phase jobs instead of being made now, so the destination
          // is not changed while it is being compared.
          m_Controller.AddJob(MergeController.Phase.Create, () =>
          {
            // Copy object.
            CopyObjects(new[] {
                  source
                },
                destinationChart,
                index, // Copy stamp at same index
                CopyMoveConflictBehavior.Modified, // Let database do stupid conflict management!!!
                true);
          });
        });

      Reconcile(
        sourceChart,
        destinationChart,
        10503,
        false,
        DeleteObjects,
        ReconcileAttributes,
        (TextBlock source, int index) =>
        {
          // Text blocks are appended rather than placed by index, because this pass does not use
          // insert positions.
          m_Controller.AddJob(MergeController.Phase.Create, () =>
          {
            // Copy object.
            CopyObjects(new[] {
                  source
                },
                destinationChart,
                -1, // Append
                CopyMoveConflictBehavior.Modified, // Let database do stupid conflict management!!!
                true);
          });
        });

      if (hasInsertPosition)
      {
        // Queued as a job because the source insert position may point to a statement whose
        // destination copy is only made by a Create job. The lookup depends on that copy existing
        // when this job runs.
        m_Controller.AddJob(MergeController.Phase.LocalReference, () =>
        {
          ICoreObject sourceInsertPosition = Cfc.GetInsertPosition(sourceChart.CoreObject);
          ICoreObject destinationInsertPosition = LookupDestinationObject(sourceInsertPosition);
          Cfc.SetInsertPosition(destinationChart.CoreObject, destinationInsertPosition);
        });
      }
    }

    private void ReconcileInvocation(Invocation source, Invocation destination)
    {
      // The interface check runs only once per interface. After a match it is marked resolved, so
      // later invocations of the same interface skip it.
      DomainObject iSource = source.VariableRoot.GetLinkedObject(25501);
      if (!m_Controller.IsDependencyResolved(iSource))
      {
        // Since interfaces do not have a unique ID use the interface name instead.
        DomainObject iDestination = destination.VariableRoot.GetLinkedObject(25501);
        // A mismatch raises InvalidUnmergableUdtCall with both interface names, which stops this
        // invocation's reconcile.
        if (!TypeManagementHelper.CompareInterface(iSource, iDestination, false, true))
        {
          m_Controller.ThrowOnError(new EsResult(
            ResultCode.InvalidUnmergableUdtCall,
            iSource.Name,
            iDestination.Name), source);
        }

        m_Controller.SetResolvedDependency(iSource);
      }

      // Order: interface check, invocation attributes, pin attributes, variable members, task
      // association, then the merge hook last.
      ReconcileAttributes(source, destination);

      // Reconcile the invocation pin object.
      ReconcileAttributes(source.VariableRoot, destination.VariableRoot);

      // Reconcile instance count and addtional inputs.
      ReconcileVariableMembers(source.VariableRoot, destination.VariableRoot);

      // Reconcile main task association
      if (destination.AllowsTaskAssociation())
      {
        // Disposed at the end of the block, so the source task list must not be used after it.
        using (var sourceMainTasks = source.GetLinkedObjects(36502))
        {
          // Get association mode: Is the invocation associated to a task or to the default task?
          MainTaskMode mode = (MainTaskMode)source.GetAttribute(36001);
          // In Task mode the first linked task is taken as the default task, so that mode expects
          // at least one linked task.
          string defaultTask = mode == MainTaskMode.Task ? sourceMainTasks[0].Name : null;
          IEsResult result = destination.SetMainTask(mode, defaultTask);
          m_Controller.ThrowOnError(result, source);

          // Remove associations to tasks that do not exist in other project.
          using (var destinationMainTasks = destination.GetLinkedObjects(36502, DomainCollectionKind.LinkTarget))
          {
            // Make a copy of the object names in the other project
            var names = new System.Collections.Generic.HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // The source task names form a set, compared without regard to case. Names that match
            // a destination task are removed from it, and the names left over are added. For
            // example, source {A,B} and destination {b,C} remove C and add A.
            foreach (var mainTask in sourceMainTasks)
              names.Add(mainTask.Name);

            // Remove associations to tasks that do not exist in other project
            foreach (var destinationTask in destinationMainTasks)
            {
              // A destination task is kept only when its name is still in the set. Remove also
              // consumes the name, so it is not added again.
              if (!names.Remove(destinationTask.Name))
              {
                result = destination.RemoveFromTask(destinationTask);
                m_Controller.ThrowOnError(result, source);
              }
            }

            // Create associations to tasks that did not exist before.
            foreach (var name in names)
            {
              result = destination.AddToTask(name);
              m_Controller.ThrowOnError(result, source);
            }
          }
        }
      }

      // Reconcile userdata.
      CallMergeHook(source.VariableRoot, destination.VariableRoot);
    }

    private void ReconcileVariableMembers(Variable source, Variable destination)
    {
      // A null instance count skips this step. The member pass below still runs.
      IReadOnlyList<KeyValuePair<int, int>> instanceCount = source.GetInstanceCount();
      if (instanceCount != null)
      {
        using (var inputsDestination = destination.GetIOVariables())
        {
          foreach (var item in instanceCount)
          {
            // Each key is used as an index into the destination's IO variables, so both sides must
            // list their inputs in the same order.
            IOVariable input = (IOVariable)inputsDestination[item.Key];
            var result = destination.SetInstanceCount(false, input, item.Value);
            m_Controller.ThrowOnError(result, source);
          }
        }
      }

      using (var membersSource = source.GetLinkedObjects(502))
      using (var membersDestination = destination.GetLinkedObjects(502))
      {
        // Reconcile additional inputs
        foreach (var pair in membersSource.Pair(membersDestination))
        {
          var memberSource = (VariableMember)pair.Key;
          var memberDestination = (VariableMember)pair.Value;

          var result = ReconcileAttributes((DomainObject)memberSource, (DomainObject)memberDestination,
            s_VariableMemberAttributes);
          // A failure on the ordinary member attributes always stops the merge.
          m_Controller.ThrowOnError(result, memberSource);

          result = ReconcileAttributes((DomainObject)memberSource, (DomainObject)memberDestination,
            s_ForcingAttributes);

          // Setting the forcing attributes could fail in certain situations.
          // E.g. setting friendly invocation pin forcing it is not supported.
          if (!EsResultHelper.IsNullOrOK(result) && !EsResult.HasCode(result, ResultCode.OperationNotSupported))
          {
            // Forcing failures stop the merge only when the result is neither OK nor
            // OperationNotSupported.
            m_Controller.ThrowOnError(result, memberSource);
          }

          // Recurses so that nested members are reconciled at every depth.
          ReconcileVariableMembers(memberSource, memberDestination);
        }
      }
    }

    private static readonly int[] s_VariableMemberAttributes = new int[]
      {
        3,
        22,
        12,
        13,
        14,
        15,
        27001
      };

    private static readonly int[] s_ForcingAttributes = new int[]
      {
        15001,
        15002,
        15003,
      };
  }
}
