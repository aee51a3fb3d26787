/*
 * Captures what is needed to recreate an invocation with a different block type. That covers the
 * creation parameters for the new variable root and statement, the main task mode, the linked
 * tasks and the target-system snapshot data. Restore rebuilds the invocation in the original
 * parent through a DomainCreator. Outside check mode it then reattaches the new invocation to the
 * buffered tasks.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private.Replace;

using System.Collections.Generic;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;

internal sealed class BufferedInvocation
{
    const int AttrName            = 1;
    const int AttrComment         = 3;
    const int AttrUploadId        = 18;
    const int AttrComponentInfo   = 19;
    const int AttrPartitionId     = 24;
    const int AttrMainTaskMode    = 36001;
    const int TaskRef             = 36502;
    const int InvocationStatement = 503;

    readonly DomainObject                             m_Parent;
    readonly StatementParams                          m_StatementParams;
    readonly MainTaskMode                             m_MainTaskMode;
    readonly List<Task>                               m_Tasks;

    public BufferedInvocation(Invocation invocation, IDomainObject newBlockType)
    {
      // The new invocation is created under this same parent.
      m_Parent          = invocation.Parent;
      // The new variable root gets the new block type but keeps the old root's name and comment.
      var variableCreationParams   = new VariableParams
      {
        TypeObject = newBlockType
      };
      variableCreationParams.CopyAttribute(AttrName, invocation.VariableRoot);
      variableCreationParams.CopyAttribute(AttrComment, invocation.VariableRoot);
      m_StatementParams = new StatementParams
      {
        AssociatedObject = variableCreationParams
      };
      m_StatementParams.CopyAttribute(AttrPartitionId, invocation);
      m_StatementParams.CopyAttribute(AttrUploadId, invocation);
      m_StatementParams.CopyAttribute(AttrComponentInfo, invocation);

      // Position data is copied only when the parent supports insert positions; KeepInsertPosition
      // is true when the old invocation was not the insert position.
      if (Cfc.SupportsInsertPosition(m_Parent.CoreObject))
      {
        m_StatementParams.Index = invocation.GetIndex();
        m_StatementParams.KeepInsertPosition = !invocation.IsInsertPosition();
      }

      m_MainTaskMode     = (MainTaskMode)invocation.GetAttribute(AttrMainTaskMode);

      using (var tasks = invocation.GetLinkedObjects(TaskRef))
      {
        m_Tasks = new List<Task>(tasks.Count);

        foreach (Task task in tasks)
        {
          m_Tasks.Add(task);
        }
      }

      TargetProxy targetSystem = invocation.GetTargetSystem();

      if (targetSystem != null)
      {
        // Target-specific attributes and data are taken from the old variable root and handed to
        // the new variable's creation.
        var context = new SnapshotContext(HookCallContext.ReplaceBlockType, invocation.VariableRoot);
        targetSystem.ContributeToSnapshot(context);
        variableCreationParams.TargetAttributes = context.TargetAttributes;
        variableCreationParams.TargetSystemData = context.TargetSystemData;
      }
    }

    public IEsResult Restore(bool checkOnly, out Invocation invocation)
    {
      var builder = new Invocation.Builder(m_StatementParams, m_Parent, InvocationStatement);
      var creator = new DomainCreator(checkOnly, HookCallContext.ReplaceBlockType);
      IEsResult result = creator.CreateInstance(builder);

      if (!result.IsOK)
      {
        invocation = null;
        return result;
      }

      // CreatedObject is read in check mode too, and VariableRootReplacer then reads VariableRoot
      // from the result.
      invocation = (Invocation)m_StatementParams.CreatedObject;

      if (!checkOnly)
      {
        Task firstFunction = null;

        var index = 0;

        // In Flexible mode the first buffered task goes to SetMainTask and the AddToTask loop
        // starts at the second; in other modes all tasks go through the loop.
        if (m_MainTaskMode == MainTaskMode.Flexible)
        {
          firstFunction = m_Tasks[0];
          index = 1;
        }

        // Unassigned skips SetMainTask entirely.
        if (m_MainTaskMode != MainTaskMode.Unassigned)
        {
          result = invocation.SetMainTask(m_MainTaskMode, firstFunction, HookCallContext.InternalUse);

          if (!result.IsOK)
          {
            return result;
          }
        }

        // The first failing AddToTask ends the loop, and its result is returned.
        while (index < m_Tasks.Count)
        {
          result = invocation.AddToTask(m_Tasks[index], HookCallContext.InternalUse);

          if (!result.IsOK)
          {
            return result;
          }

          index++;
        }
      }

      return EsResult.OK;
    }
}
