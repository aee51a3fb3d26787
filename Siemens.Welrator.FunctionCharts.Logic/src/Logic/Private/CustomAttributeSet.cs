/*
 * Stores a numbered set of custom attributes on a DomainObject, with subclasses supplying the
 * storage through the abstract Refresh, Read, Write, Clear, CreateBinaryData and GetEnumerator
 * members. Every read path calls Refresh(false), and every write path calls Refresh(true) just
 * before touching storage. A write runs a fixed sequence: look up the access area the target
 * system configures for the name, run WriteCheck, prepare before-hooks, Touch the object, write,
 * then execute after-hooks. The interface setters wrap this sequence in a monitor write context
 * that commits or aborts on the result. The Validate variants run the same sequence with checkOnly
 * set and no write context.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;


namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  [System.Diagnostics.DebuggerTypeProxy(typeof(CustomAttributeSetDebugView))]
  internal abstract class CustomAttributeSet : ICustomAttributeSet, IEnumerable<KeyValuePair<string, object>>, System.Collections.IEnumerable
  {
    /// <summary>
    /// The owning object supplies the target system lookup, WriteCheck, Touch and the operation
    /// monitor used by every write.
    /// </summary>
    protected readonly DomainObject  m_DomainObject;
    /// <summary>
    /// Identifies this set in hook contexts and, together with the owner's type id, in GetArea's
    /// settings lookup.
    /// </summary>
    protected readonly int           m_AttributeSetId;

    public CustomAttributeSet(DomainObject obj, int attributeSetId)
    {
      m_DomainObject = obj;
      m_AttributeSetId = attributeSetId;
    }

    public override string  ToString()
    {
      Refresh(false);
      return  string.Format("ICustomAttributeSet (Count={0})", ReadCount());
    }

    protected abstract void  Refresh(bool forWrite);

    protected abstract int    ReadCount();
    protected abstract ICollection<string>  ReadNames();
    protected abstract object ReadValue(string name);
    protected abstract void   WriteValue(string name, object value);

    /// <summary>
    /// Writes straight to storage without WriteCheck, Touch, hooks or a write context. With clear
    /// true, existing values are removed first, so the dictionary replaces the set. With clear
    /// false, values not named in attributes stay. Null attributes with clear true just empties the
    /// set.
    /// </summary>
    public void  InitAttributes(bool clear, IDictionary<string, object> attributes)
    {
      Refresh(true);

      if (clear)
      {
        ClearValues();
      }

      if (attributes != null)
      {
        foreach (KeyValuePair<string, object> pair in attributes)
        {
          WriteValue(pair.Key, pair.Value);
        }
      }
    }

    /// <summary>
    /// With checkOnly true, the write check and before-hooks still run but Touch and WriteValue are
    /// skipped. ExecuteHook is still called whenever a hook context exists. Any failing step
    /// returns at once, so later steps do not run.
    /// </summary>
    public IEsResult  SetAttribute(bool checkOnly, string name, object value, HookCallContext callContext, object targetSystemData)
    {
      TargetProxy     targetSystem = m_DomainObject.GetTargetSystem();
      AccessArea      area = GetArea(targetSystem, name);

      IEsResult  result = m_DomainObject.WriteCheck(area);
      if (!result.IsOK)
      {
        return  result;
      }

      AttributeHookContext  hookContext = null;
      // A hook context is built only for a non-zero area from GetArea, which means a target system
      // setting matched this type, set and name.
      if (area != 0)
      {
        hookContext = new AttributeHookContext(m_DomainObject, m_AttributeSetId, name);
        hookContext.Value = value;
        hookContext.TargetSystemData = targetSystemData;
        result = hookContext.PrepareHook(targetSystem, callContext, checkOnly);
        if (!result.IsOK)
        {
          return  result;
        }
      }

      if (!checkOnly)
      {
        result = m_DomainObject.Touch(area, targetSystemData);
        if (!result.IsOK)
        {
          return  result;
        }

        // Storage is refreshed and written only after the write check, the hook preparation and
        // Touch have all succeeded, so a rejected write leaves storage unchanged.
        Refresh(true);
        WriteValue(name, value);
      }

      // Call after hooks.
      return  hookContext != null ? hookContext.ExecuteHook() : EsResult.OK;
    }

    /// <summary>
    /// Batch form of SetAttribute. The write check and Touch use the largest area among all names,
    /// never less than AccessArea.DomainObject, so one check and one Touch cover the whole
    /// dictionary. A null dictionary returns OK without doing anything. An empty one still runs
    /// WriteCheck and, when not checking only, Touch.
    /// </summary>
    public IEsResult  SetAttributes(bool checkOnly, IDictionary<string, object> attributes, HookCallContext callContext, object targetSystemData)
    {
      if (attributes != null)
      {
        TargetProxy     targetSystem = m_DomainObject.GetTargetSystem();
        AccessArea      maxArea = AccessArea.DomainObject;
        List<AttributeHookContext>  hookContexts = null;
        foreach (KeyValuePair<string, object> pair in attributes)
        {
          AccessArea      area = GetArea(targetSystem, pair.Key);
          if (area != 0)
          {
            AttributeHookContext  hookContext = new AttributeHookContext(m_DomainObject, m_AttributeSetId, pair.Key);
            hookContext.Value = pair.Value;
            hookContext.TargetSystemData = targetSystemData;
            Tools.AddToList(ref hookContexts, hookContext);
          }
          if (area > maxArea)
          {
            maxArea = area;
          }
        }
        
        IEsResult  result;

        // Call before hooks.
        result = m_DomainObject.WriteCheck(maxArea);
        if (!result.IsOK)
        {
          return  result;
        }
        // Every before-hook is prepared before any value is written. The first failure returns its
        // result, and the remaining hooks are neither prepared nor executed.
        if (hookContexts != null)
        {
          foreach (AttributeHookContext hookContext in hookContexts)
          {
            result = hookContext.PrepareHook(targetSystem, callContext, checkOnly);
            if (!result.IsOK)
            {
              return  result;
            }
          }
        }

        if (!checkOnly)
        {
          result = m_DomainObject.Touch(maxArea, targetSystemData);
          if (!result.IsOK)
          {
            return  result;
          }

          Refresh(true);
          foreach (KeyValuePair<string, object> pair in attributes)
          {
            WriteValue(pair.Key, pair.Value);
          }
        }

        // Call after hooks.
        if (hookContexts != null)
        {
          // After-hooks run in dictionary order and stop at the first failure, whose result is
          // returned; the values have already been written at this point.
          foreach (AttributeHookContext hookContext in hookContexts)
          {
            result = hookContext.ExecuteHook();
            if (!result.IsOK)
            {
              return  result;
            }
          }
        }
      }
      return  EsResult.OK;
    }

    protected abstract void  ClearValues();

    /// <summary>
    /// Converts a caller's value to storage form. BinaryData is unwrapped to its CoreBlob, a raw
    /// byte[] is wrapped in a new CoreBlob, and anything else, including null, passes through
    /// unchanged.
    /// </summary>
    protected static object  ToDataValue(object value)
    {
      BinaryData  binaryData = value as BinaryData;
      if (binaryData != null)
      {
        return  binaryData.CoreBlob;
      }

      byte[] array = value as byte[];
      if (array != null)
      {
        return  new CoreBlob(array);
      }

      return  value;
    }

    /// <summary>
    /// Reverse of ToDataValue for reads. A stored CoreBlob comes back inside a new BinaryData, and
    /// every other value is returned as stored.
    /// </summary>
    protected static object  ToDomainValue(object value)
    {
      CoreBlob  coreBlob = value as CoreBlob;
      if (coreBlob != null)
      {
        return  new BinaryData(coreBlob);
      }
      return  value;
    }

    #region ICustomAttributeSet

    public ICollection<string>  Names
    {
      get
      {
        Refresh(false);
        return  ReadNames();
      }
    }

    public object  GetAttribute(string name)
    {
      Refresh(false);
      return  ReadValue(name);
    }

    #endregion // ICustomAttributeSet

    #region Write operation

    /// <summary>
    /// Validation calls SetAttribute with checkOnly true and opens no write context, so only the
    /// checks and hooks run.
    /// </summary>
    IEsResult  ICustomAttributeSet.ValidateValue(string name, object value)
    {
      return  SetAttribute(true, name, value, HookCallContext.Standard, null);
    }

    IEsResult  ICustomAttributeSet.ValidateValue(string name, object value, object targetSystemData)
    {
      return  SetAttribute(true, name, value, HookCallContext.Standard, targetSystemData);
    }

    IEsResult  ICustomAttributeSet.SetAttribute(string name, object value)
    {
      // The write context is opened with SkipAccessCheck and receives the object, name and value
      // as args. CommitOrAbort gets the result of the whole check-hook-touch-write sequence.
      using (OperationMonitor.WriteContext scope = m_DomainObject.Monitor.EnterWriteContext(OperationConstraints.SkipAccessCheck, args: (m_DomainObject, name, value)))
      {
        IEsResult  result = SetAttribute(false, name, value, HookCallContext.Standard, null);
        return scope.CommitOrAbort(result);
      }
    }

    IEsResult  ICustomAttributeSet.SetAttribute(string name, object value, object targetSystemData)
    {
      using (OperationMonitor.WriteContext scope = m_DomainObject.Monitor.EnterWriteContext(OperationConstraints.SkipAccessCheck, args: (m_DomainObject, name, value, targetSystemData)))
      {
        IEsResult  result = SetAttribute(false, name, value, HookCallContext.Standard, targetSystemData);
        return scope.CommitOrAbort(result);
      }
    }

    IEsResult  ICustomAttributeSet.ValidateValues(IDictionary<string, object> attributes)
    {
      return  SetAttributes(true, attributes, HookCallContext.Standard, null);
    }

    IEsResult  ICustomAttributeSet.ValidateValues(IDictionary<string, object> attributes, object targetSystemData)
    {
      return  SetAttributes(true, attributes, HookCallContext.Standard, targetSystemData);
    }

    IEsResult  ICustomAttributeSet.SetAttributes(IDictionary<string, object> attributes)
    {
      using (OperationMonitor.WriteContext scope = m_DomainObject.Monitor.EnterWriteContext(OperationConstraints.SkipAccessCheck, args: (m_DomainObject, attributes)))
      {
        IEsResult  result = SetAttributes(false, attributes, HookCallContext.Standard, null);
        return scope.CommitOrAbort(result);
      }
    }

    IEsResult  ICustomAttributeSet.SetAttributes(IDictionary<string, object> attributes, object targetSystemData)
    {
      using (OperationMonitor.WriteContext scope = m_DomainObject.Monitor.EnterWriteContext(OperationConstraints.SkipAccessCheck, args: (m_DomainObject, attributes, targetSystemData)))
      {
        IEsResult  result = SetAttributes(false, attributes, HookCallContext.Standard, targetSystemData);
        return scope.CommitOrAbort(result);
      }
    }

    /// <summary>
    /// Checks and touches only AccessArea.DomainObject and runs no hooks, whatever the
    /// per-attribute target settings say. If either step fails, the scope is aborted and nothing is
    /// cleared.
    /// </summary>
    IEsResult  ICustomAttributeSet.Clear()
    {
      using (OperationMonitor.WriteContext scope = m_DomainObject.Monitor.EnterWriteContext(OperationConstraints.SkipAccessCheck, args: m_DomainObject))
      {
        IEsResult  result = m_DomainObject.WriteCheck(AccessArea.DomainObject);
        if (!result.IsOK)
        {
          return  scope.Abort(result);
        }
        result = m_DomainObject.Touch(AccessArea.DomainObject, null);
        if (!result.IsOK)
        {
          return  scope.Abort(result);
        }

        Refresh(true);
        ClearValues();
        scope.Commit();
        return  EsResult.OK;
      }
    }

    IBinaryData  ICustomAttributeSet.CreateBinaryData()
    {
      return  CreateBinaryData();
    }

    #endregion

    #region IEnumerable<KeyValuePair<string,object>>, IEnumerable

    /// <summary>
    /// Both enumerator entry points refresh for reading before handing off to the subclass's
    /// enumerator.
    /// </summary>
    System.Collections.Generic.IEnumerator<KeyValuePair<string,object>> IEnumerable<KeyValuePair<string,object>>.GetEnumerator()
    {
      Refresh(false);
      return GetEnumerator();
    }

    System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
    {
      Refresh(false);
      return GetEnumerator();
    }

    #endregion

    protected abstract IBinaryData  CreateBinaryData();
    protected abstract IEnumerator<KeyValuePair<string, object>>  GetEnumerator();

    /// <summary>
    /// Returns the Area of the first target system setting that matches the owner's type id, this
    /// set's id and the name. With no target system or no matching setting it returns
    /// AccessArea.None.
    /// </summary>
    private AccessArea  GetArea(TargetProxy targetSystem, string name)
    {
      if (targetSystem != null)
      {
        int  typeId = m_DomainObject.DomainType.Id;
        foreach (Targets.Config.CustomAttributeSettings settings in targetSystem.CustomAttributeSettings)
        {
          if (settings.Equals(typeId, m_AttributeSetId, name))
          {
            return  settings.Area;
          }
        }
      }
      return  AccessArea.None;
    }
  }
}
