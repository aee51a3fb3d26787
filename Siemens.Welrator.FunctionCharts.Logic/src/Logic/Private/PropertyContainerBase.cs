using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  /// Base class for property container.
  /// </summary>
  internal abstract class PropertyContainerBase : IPropertyContainer, IPropertyContainerExtender
  {
    /// <summary>
    /// Maps a property name to a factory that gets the name and the concrete container. A factory
    /// may return null.
    /// </summary>
    protected sealed class AdapterDictionary<TContainer> : Dictionary<string, Func<string, TContainer, IPropertyAdapter>>
      where TContainer : PropertyContainerBase
    {
    }

    public abstract IWorkingContext WorkingContext { get; }

    /// <summary>
    /// Map a coreobject to the corresponding property adapter
    /// </summary>
    /// <param name="name">Name of the property adapter.</param>
    /// <param name="obj">Object to map</param>
    protected static IPropertyAdapter GetAdapterFromObjectFrame(string name, object obj)
    {
      // Returns null when the object cannot be mapped or offers no property container service.
      var coreObject = Tools.MapToCoreObject(obj);
      if (coreObject is object)
      {
        var propContainer = coreObject.GetCoreService(typeof(IPropertyContainer)) as IPropertyContainer;
        if (propContainer is object)
        {
          // Goes through the indexer, so the target container may create and cache its adapter
          // here.
          return propContainer[name];
        }
      }
      return null;
    }
    #region IPropertyContainer Members

    /// <summary>
    /// Rebuilt on every access from GetNames.
    /// </summary>
    public IList<string> Properties => MakePropertiesList();

    /// <summary>
    /// Empty accessors: subscriptions are dropped, and the event is never raised at this level.
    /// </summary>
    public virtual event EventHandler ObjectChanged { add { } remove { } }

    /// <summary>
    /// Return the property adapter for the given name. Created adapters are cached.
    /// </summary>
    /// <param name="name">Name of the property adapter.</param>
    public IPropertyAdapter this[string name]
    {
      get
      {
        // Only non-null adapters are cached, so a name that yields null is retried on every
        // access. The dictionary is created on first use.
        if (m_Adapters == null || !m_Adapters.TryGetValue(name, out var adapter))
        {
          adapter = CreateAdapter(name);
          if (adapter != null)
          {
            if (m_Adapters == null)
            {
              m_Adapters = new Dictionary<string, IPropertyAdapter>();
            }
            m_Adapters[name] = adapter;
          }
        }
        return adapter;
      }
    }

    #endregion

    #region Protected methods

    /// <summary>
    /// Return names of supported properties.
    /// </summary>
    protected abstract IEnumerable<string> GetNames();

    /// <summary>
    /// Create adapter for given name.
    /// </summary>
    /// <param name="name">Name of the property adapter.</param>
    /// <returns>Property adapter</returns>
    protected abstract IPropertyAdapter CreateAdapter(string name);

    protected IPropertyAdapter CreateAdapter<TContainer>(PropertyContainerBase.AdapterDictionary<TContainer> factories, string name, TContainer container)
        where TContainer : PropertyContainerBase
    {
      // An unknown name leaves fac null, and the result is null.
      factories.TryGetValue(name, out var fac);

      // Return null and not the adapter from the target container: It is possible that we can not create an adapter
      // for a property, but one of a contained object. The next adapter factory will be queried (if any).
      return fac?.Invoke(name, container);
    }

    #endregion

    #region Private members & methods

    Dictionary<string, IPropertyAdapter> m_Adapters;
    protected ICollection<KeyValuePair<string, IPropertyAdapter>> CreatedAdapters
    {
      // When nothing has been created yet, a new empty dictionary is returned. Adding to it does
      // not affect the cache.
      get { return m_Adapters ?? new Dictionary<string, IPropertyAdapter>(); }
    }

    private IList<string> MakePropertiesList()
    {
      var names = GetNames();
      // Avoids a copy when GetNames already returns a list.
      return names as IList<string> ?? new List<string>(names);
    }

    #endregion
  }

  /// <summary>
  /// Base class for property container for an owner.
  /// </summary>
  /// <typeparam name="TOwner">Type of the owner</typeparam>
  internal abstract class PropertyContainerBase<TOwner> : PropertyContainerBase
      where TOwner : IServiceProvider
  {
    private readonly TOwner m_Owner;

    protected PropertyContainerBase(TOwner owner)
    {
      m_Owner = owner;
    }

    /// <summary>
    /// Resolved from the owner on every access.
    /// </summary>
    public override IWorkingContext WorkingContext => Tools.GetWorkingContext(m_Owner);


    public TOwner Owner => m_Owner;

    protected static IPropertyAdapter GetAdapterFromObjectFrame(string name, PropertyContainerBase<TOwner> container)
    {
      return GetAdapterFromObjectFrame(name, container.Owner);
    }
  }
}
