/*
 * Base property container for domain objects. Names starting with "Target." go to a container
 * supplied by the owner's target system, and ObjectChanged subscriptions are routed to that
 * container. The target container is looked up on first need and cached once found.
 */
using System;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal abstract class PropertyContainerDomain<TOwner> : PropertyContainerBase<TOwner> where TOwner : IDomainObject
  {
    private IPropertyContainer m_TargetContainer;

    public PropertyContainerDomain(TOwner owner)
      : base(owner)
    {
    }

    public override event EventHandler ObjectChanged
    {
      add
      {
        // Adding a handler resolves the target container; with no target system the handler is not
        // registered anywhere.
        IPropertyContainer targetContainer = GetTargetContainer();
        if (targetContainer != null)
        {
          targetContainer.ObjectChanged += value;
        }
      }
      remove
      {
        // Removal uses only the cached container, so it never starts a lookup.
        if (m_TargetContainer != null)
        {
          m_TargetContainer.ObjectChanged -= value;
        }
      }
    }

    protected IPropertyAdapter GetAdapterFromTargetContainer(string name)
    {
      return GetTargetContainer()?[name];
    }

    protected IPropertyAdapter CreateTargetAdapter(string name)
    {
      // Only names with the "Target." prefix, compared ordinally, go to the target container; any
      // other name, including null, yields null.
      if (name != null && name.StartsWith("Target.", StringComparison.Ordinal))
      {
        return GetAdapterFromTargetContainer(name);
      }

      return null;
    }

    private IPropertyContainer GetTargetContainer()
    {
      // A failed lookup leaves the field null, so the lookup runs again on the next call. The
      // target system is cast to TargetModule to obtain the container.
      if (m_TargetContainer == null)
      {
        TargetSystem service = Owner.GetService<TargetSystem>();
        if (service != null)
        {
          m_TargetContainer = ((TargetModule)service).GetPropertyContainer(Owner);
        }
      }

      return m_TargetContainer;
    }
  }
}
