/*
 * Queues deferred work on one attribute of a domain object through the object's monitor, and later
 * runs it. ImplicitChange and NewValue each fetch the arguments already scheduled for this job,
 * set a flag and schedule them again, so repeated calls merge into one JobArgs. Because Equals and
 * GetHashCode compare only the object and the attribute id, a second AttributeJob for the same
 * pair finds the arguments of the first. Execute skips deleted objects and runs the attribute hook
 * before writing any new value.
 */
using System;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal sealed class AttributeJob : MaintenanceJob<DomainObject>
  {
    public AttributeJob(DomainObject obj, Int32 attributeId)
      : base(obj)
    {
      m_AttributeId = attributeId;
    }


    /// <summary>
    /// Marks the job so Execute calls the attribute hook; a value scheduled earlier through
    /// NewValue is kept.
    /// </summary>
    public void ImplicitChange()
    {
      JobArgs args = GetArgs();
      args.ImplicitChange = true;
      SetArgs(args);
    }


    /// <summary>
    /// A later call replaces the value of an earlier one, while an ImplicitChange flag set before
    /// stays.
    /// </summary>
    public void NewValue(Object value)
    {
      JobArgs args = GetArgs();
      args.NewValue = true;
      args.Value = value;
      SetArgs(args);
    }


    public override Boolean Equals(Object obj)
    {
      AttributeJob other = (obj as AttributeJob);

      return (other != null && m_Object.Equals(other.m_Object) && m_AttributeId == other.m_AttributeId);
    }


    /// <summary>
    /// Equal jobs have the same object and id, so they always get the same sum.
    /// </summary>
    public override Int32 GetHashCode()
    {
      return m_Object.GetHashCode() + m_AttributeId;
    }


    public override IEsResult Execute(Object args)
    {
      if (m_Object.IsDeleted)
        return EsResult.OK;

      JobArgs jobArgs = (args as JobArgs);
      if (jobArgs == null)
        return EsResult.OK;

      // The hook runs before the value write; a failing hook result is returned at once and no new
      // value is written.
      if (jobArgs.ImplicitChange)
      {
        IEsResult result = CallHook();
        if (!result.IsOK)
          return result;
      }

      // The write only happens when the value differs by Object.Equals, so setting the current
      // value again does nothing.
      if (jobArgs.NewValue && !Object.Equals(jobArgs.Value, m_Object.GetAttribute(m_AttributeId)))
        ((IDomainObject)m_Object).SetAttribute(m_AttributeId, jobArgs.Value);

      return EsResult.OK;
    }


    private JobArgs GetArgs()
    {
      // Gives a fresh JobArgs when nothing is scheduled for this job or the stored argument is of
      // another type.
      return (m_Object.Monitor.GetMaintenanceJobArguments(this) as JobArgs) ?? new JobArgs();
    }


    private void SetArgs(JobArgs args)
    {
      m_Object.Monitor.ScheduleMaintenanceJob(this, args);
    }


    /// <summary>
    /// Prepares the hook for checking with the current value, then executes it inside a write
    /// context that carries object, attribute id and previous value, and returns what CommitOrAbort
    /// makes of the hook result.
    /// </summary>
    private IEsResult CallHook()
    {
      Object prevValue = m_Object.GetAttribute(m_AttributeId);
      TargetProxy target = m_Object.GetTargetSystem();
      AttributeHookContext hook = new AttributeHookContext(m_Object, m_AttributeId);
      hook.Value = prevValue;

      IEsResult result = hook.PrepareHook(target, HookCallContext.Checking, false);
      if (!result.IsOK)
        return result;

      using (OperationMonitor.WriteContext writeContext = m_Object.Monitor.EnterWriteContext(OperationConstraints.None, args: (m_Object, m_AttributeId, prevValue)))
      {
        result = hook.ExecuteHook();
        return writeContext.CommitOrAbort(result);
      }
    }


    private readonly Int32 m_AttributeId;


    #region Nested Types

    private sealed class JobArgs
    {
      public Boolean ImplicitChange;
      public Boolean NewValue;
      public Object Value;
    }

    #endregion
  }
}
