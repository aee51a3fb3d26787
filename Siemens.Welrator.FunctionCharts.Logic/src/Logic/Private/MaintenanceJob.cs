/*
 * Base for maintenance jobs that each act on one target object; subclasses supply Execute, and
 * equality and hashing follow that object.
 */
using System;
using System.Collections.Generic;
using Siemens.Welrator.ES.ErrorHandling;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal abstract class MaintenanceJob<TObject> : IMaintenanceJob
  {
    protected readonly TObject m_Object;

    protected MaintenanceJob(TObject obj)
    {
      m_Object = obj;
    }

    #region IMaintenanceJob Members

    public abstract IEsResult Execute(object args);

    #endregion

    /// <summary>
    /// Jobs are equal only when they have the same concrete type and equal objects; a null m_Object
    /// makes this throw.
    /// </summary>
    public override bool Equals(object obj) => obj is MaintenanceJob<TObject> other && GetType() == other.GetType() && m_Object.Equals(other.m_Object);

    public override int GetHashCode() => m_Object.GetHashCode();

    public bool Deferrable => false;

    public virtual IEnumerable<object> GetInconsistentObjects()
    {
      return null;
    }
  }
}
