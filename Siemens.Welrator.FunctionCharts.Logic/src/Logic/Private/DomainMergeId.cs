/*
 * Abstract merge identifier: subclasses must define value equality, hashing and Resolve, and the
 * interface Resolve forwards to the typed one so callers get the DomainObject.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.AdvancedServices;
using System;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal abstract class DomainMergeId : IDomainMergeId
  {
    public abstract override Boolean Equals(Object obj);
    public abstract override Int32 GetHashCode();
    public abstract DomainObject Resolve(ICorePersistence persistence);


    IDomainObject IDomainMergeId.Resolve(ICorePersistence persistence)
    {
      return this.Resolve(persistence);
    }
  }
}
