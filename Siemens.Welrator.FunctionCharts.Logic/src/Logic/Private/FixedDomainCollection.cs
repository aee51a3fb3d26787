/*
 * Wraps a fixed list of domain objects as a read-only IDomainObjectCollection that carries a
 * collection kind. The content never changes, so change events do nothing and Dispose releases
 * nothing.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  [DebuggerTypeProxy(typeof (DomainObjectCollectionDebugView))]
  internal sealed class FixedDomainCollection : ReadOnlyCollection<IDomainObject>, IDomainObjectCollection
  {
    /// <summary>
    /// A single empty Temporary instance is shared, since an empty read-only collection holds no
    /// state.
    /// </summary>
    private static readonly FixedDomainCollection s_EmptyTemporaryCollection = new FixedDomainCollection(new IDomainObject[0], DomainCollectionKind.Temporary);
    private readonly DomainCollectionKind m_Kind;

    public FixedDomainCollection(IList<IDomainObject> list, DomainCollectionKind kind) : base(list)
    {
      m_Kind = kind;
    }

    /// <summary>
    /// A null object yields an empty collection, not one that holds null.
    /// </summary>
    public FixedDomainCollection(IDomainObject singleObject, DomainCollectionKind kind) : base(singleObject != null ? new[] { singleObject } : new IDomainObject[0])
    {
      m_Kind = kind;
    }

    public static FixedDomainCollection GetEmptyCollection(DomainCollectionKind kind)
    {
      // Only the Temporary kind reuses the shared instance; other kinds get a new empty collection
      // on each call.
      if (kind == DomainCollectionKind.Temporary)
      {
        return s_EmptyTemporaryCollection;
      }
      return new FixedDomainCollection(new IDomainObject[0], kind);
    }
    
    public override string ToString()
    {
      return String.Format("{0}(Count={1})", GetType().Name, Count);
    }

    public DomainCollectionKind Kind
    {
      get { return m_Kind; }
    }

    // The content never changes, so change subscriptions are no-ops.
    public event EventHandler<DomainObjectCollectionChangedEventArgs> CollectionChangedEvent
    {
      add { }
      remove { }
    }

    public void Dispose()
    {
    }
  }
}
