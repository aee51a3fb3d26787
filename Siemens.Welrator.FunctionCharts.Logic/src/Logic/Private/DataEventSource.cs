/*
 * Abstract source of data-change notifications for one domain object, switched on with Enable and
 * off with Disable. Listeners get the object, a combination of Reasons flags, the attribute
 * changes and the ids of changed links; for example AttributeChanged | LinkChanged gives 12.
 */
using Siemens.Welrator.ES.Interfaces;
using System;
using System.Collections.Generic;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal abstract class DataEventSource
  {
    [Flags]
    public enum Reasons
    {
      None = 0,
      ObjectCreated = 1,
      ObjectDeleted = 2,
      AttributeChanged = 4,
      LinkChanged = 8,
    };


    public delegate void Callback(IDomainObject obj, Reasons reasons,
                                  IEnumerable<DomainAttributeEventArgs> attributeChanges,
                                  IEnumerable<Int32> linkChanges);


    public abstract void Enable(DomainObject obj);
    public abstract void Disable();
    public abstract void AddListener(Callback callback);
    public abstract Boolean RemoveListener(Callback callback);
  }
}
