/*
 * Bridge adapter that exposes the wrapped adapter while the org unit's chart logic is unlocked and
 * a constant fallback value while it is locked, choosing the source again on every state change of
 * the chart logic.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Targets;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal sealed class PropertyAdapterProtectionBridge : PropertyAdapterBridge
  {
    private readonly IChartLogic m_ChartLogic;
    private readonly object m_FallbackValue;
    private readonly IPropertyAdapter m_Adapter;

    public PropertyAdapterProtectionBridge(string name, IDomainObject orgUnit, object fallbackValue, IPropertyAdapter adapter)
      : base(name)
    {
      m_ChartLogic = orgUnit.GetService<IChartLogic>();
      m_FallbackValue = fallbackValue;
      m_Adapter = adapter;
    }

    protected override void EnableEvent()
    {
      // The state handler is added before the base enables its events and removed after the base
      // disables them, so source swaps are caught for as long as the bridge is active.
      m_ChartLogic.StateChangedEvent += ChartLogic_StateChangedEvent;
      base.EnableEvent();
    }

    protected override void DisableEvent()
    {
      base.DisableEvent();
      m_ChartLogic.StateChangedEvent -= ChartLogic_StateChangedEvent;
    }

    protected override IPropertyAdapter DetermineSource()
    {
      if (!m_ChartLogic.IsUnlocked())
      {
        // The constant keeps the wrapped adapter's name, owner and type, so only the value
        // differs. Its owner is cast to IServiceProvider.
        return new PropertyAdapterConstant(m_Adapter.PropertyName, (IServiceProvider)m_Adapter.PropertyOwner, m_Adapter.PropertyType, m_FallbackValue);
      }

      return m_Adapter;
    }

    private void ChartLogic_StateChangedEvent(object sender, EventArgs e)
    {
      // Each state change builds a new source; when locked, that is a new constant adapter.
      Source = DetermineSource();
    }
  }
}
