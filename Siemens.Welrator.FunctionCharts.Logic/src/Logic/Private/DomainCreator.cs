/*
 * Creates child domain objects from initializers as one batch. A builder is resolved per
 * initializer, and all builders must share one parent and one core target. The builders then
 * create their objects; after that the sequence is evaluated and the hook prepared. Outside
 * check-only mode, the parent is touched, every builder is persisted and consistency is
 * maintained. The hook is then collected and executed in both modes. On a failed result, the
 * finally block resets each builder's ObjectParams. The static helpers replace an initializer's
 * CreatedObject with the replacement a tracker reports.
 */
using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame;

using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.Replace;
using System.Collections.Generic;
using System.Linq;

using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  // internal copy context, now used also by bulk create
  internal sealed class DomainCreator
  {
    /// <summary>
    /// Passed unchanged to every builder's Persist.
    /// </summary>
    public object InstanceId { get; set; }

    private readonly bool m_CheckOnly;
    private readonly HookCallContext m_CallContext;

    /// <summary>
    /// Both values are handed to PrepareHook; checkOnly also skips Touch, persistence and
    /// consistency maintenance.
    /// </summary>
    public DomainCreator(bool checkOnly, HookCallContext callContext = HookCallContext.Edit)
    {
      m_CheckOnly = checkOnly;
      m_CallContext = callContext;
    }

    public IEsResult CreateInstance(DomainObject parent, ObjectParams initializer)
    {
      if (initializer == null)
      {
        return DomainHelper.InvalidInitializer<ObjectParams>();
      }

      // A null builder means the parent accepts no child with this type id.
      DomainBuilder childBuilder = parent.GetChildBuilder(initializer);
      if (childBuilder == null)
      {
        return DomainHelper.InvalidChildTypeId(parent.DomainType.Meta, initializer.TypeId);
      }

      return CreateInstance(childBuilder);
    }

    public IEsResult CreateInstance(DomainBuilder builder)
    {
      return CreateInstances(builder.Parent, new[] { builder });
    }

    /// <summary>
    /// Empty set of initializers is a noop and will return OK.
    /// </summary>
    public IEsResult CreateInstances(DomainObject parent, IEnumerable<ObjectParams> initializers)
    {
      // The creation parent comes from the builders rather than from the parent argument, and all
      // of them must agree on it.
      DomainObject commonParent = null;
      var childBuilders = new List<DomainBuilder>();

      if (initializers != null)
      {
        foreach (ObjectParams initializer in initializers)
        {
          if (initializer == null)
          {
            return DomainHelper.InvalidInitializer<ObjectParams>();
          }

          DomainBuilder childBuilder = parent.GetChildBuilder(initializer);
          if (childBuilder == null)
          {
            return DomainHelper.InvalidChildTypeId(parent.DomainType.Meta, initializer.TypeId);
          }

          childBuilders.Add(childBuilder);

          if (commonParent == null)
          {
            commonParent = childBuilder.Parent;
          }
          else if (!commonParent.Equals(childBuilder.Parent))
          {
            return EsResult.InvalidArgument("Objects must share the same parent");
          }
        }
      }

      // Null or empty initializers return OK without any write check.
      return commonParent == null ? EsResult.OK : CreateInstances(commonParent, childBuilders);
    }

    /// <summary>
    /// Empty set of builders is a noop.
    /// </summary>
    public IEsResult CreateInstances(DomainObject parent, IReadOnlyCollection<DomainBuilder> builders)
    {
      // The write check runs even when no builders are given.
      IEsResult result = parent.WriteCheck(AccessArea.Logic);
      if (!result.IsOK)
      {
        return result;
      }

      if (builders != null && builders.Count > 0)
      {
        try
        {
          var hookContext = new CreateHookContext { CommonParent = parent };

          ICoreObject targetObject = null;
          foreach (var builder in builders)
          {
            // IsNullOrOK treats a null result as success.
            result = builder.CreateDomainObject(hookContext);
            if (!result.IsNullOrOK())
            {
              return result;
            }

            // Targets are compared by reference.
            ICoreObject cur = builder.DomainObject.GetCoreTarget();
            if (targetObject == null)
            {
              targetObject = cur;
            }
            else if (targetObject != cur)
            {
              return EsResult.InvalidArgument("Objects must share the same target");
            }
          }

          // The sequence is evaluated only after every builder has created its object.
          result = DomainHelper.EvaluateSequence(parent, builders);
          if (!result.IsNullOrOK())
          {
            return result;
          }
          // targetObject is the target shared by all builders.
          TargetProxy target = parent.Factory.TargetBroker.GetTargetSystem(targetObject);

          result = hookContext.PrepareHook(target, m_CallContext, m_CheckOnly);
          if (!result.IsOK)
          {
            return result;
          }

          if (!m_CheckOnly)
          {
            result = parent.Touch(AccessArea.Logic);
            if (!result.IsOK)
            {
              return result;
            }

            foreach (DomainBuilder builder in builders)
            {
              result = builder.Persist(InstanceId);
              if (!result.IsNullOrOK())
              {
                return result;
              }
            }

            // Consistency maintenance happens only if the parent implements
            // IConsistencyMaintainer, and then once for the whole batch.
            var parentLogic = parent as IConsistencyMaintainer;
            if (parentLogic != null)
            {
              parentLogic.MaintainConsistency(MaintenanceTriggers.CreateChild,
                builders.Select(builder => builder.DomainObject));
            }
          }

          hookContext.CollectHookObjects();
          result = hookContext.ExecuteHook();
          if (!result.IsOK)
          {
            return result;
          }
        }
        finally
        {
          // Each early return leaves its failing result in this variable, so the reset runs
          // exactly for those exits.
          if (!result.IsNullOrOK())
          {
            foreach (DomainBuilder builder in builders)
            {
              builder.ObjectParams.Reset();
            }
          }
        }
      }

      return EsResult.OK;
    }

    public static void ReplaceCreatedObject(IReplacementTracker replacementTracker, ObjectParams initializer)
    {
      if (initializer != null)
      {
        // The replacement is kept only if it is an IDomainObject.
        var replacedObject = replacementTracker.GetReplacement(initializer.CreatedObject) as IDomainObject;
        if (replacedObject != null)
        {
          initializer.CreatedObject = replacedObject;
        }
      }
    }

    public static void ReplaceCreatedObjects(IReplacementTracker replacementTracker, IEnumerable<ObjectParams> initializers)
    {
      // Without replacements the loop is skipped entirely.
      if (initializers != null && replacementTracker.HasReplacements)
      {
        foreach (ObjectParams initializer in initializers)
        {
          ReplaceCreatedObject(replacementTracker, initializer);
        }
      }
    }
  }
}
