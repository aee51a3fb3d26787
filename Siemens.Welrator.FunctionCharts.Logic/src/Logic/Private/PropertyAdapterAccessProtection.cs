/*
 * Property adapter that presents, as a localized text, whether the access-protection object
 * reports itself protected, and notifies listeners whenever that object's environment changes.
 */
using System;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  internal sealed class PropertyAdapterAccessProtection : PropertyAdapterBase
  {
    private readonly IAccessProtection m_AccessProtection;

    public PropertyAdapterAccessProtection(string name, IAccessProtection accessProtection)
      : base(name, typeof(MultiLanguageString))
    {
      m_AccessProtection = accessProtection;
    }

    public override object PropertyOwner => m_AccessProtection;

    /// <summary>
    /// Recomputed on every read by choosing one of two resource texts from IsProtected, so nothing
    /// is cached.
    /// </summary>
    public override object PropertyValue => PropertyResource.GetString(m_AccessProtection.IsProtected() ? "ControlTextChartIsProtected" : "ControlTextChartIsNotProtected");

    protected override void EnableEvent()
    {
      // The handler is attached only while the base class has events enabled; DisableEvent removes
      // the same handler, so the protection object stops referencing this adapter.
      m_AccessProtection.EnvironmentChangedEvent += OnStateChangedEvent;
    }

    protected override void DisableEvent()
    {
      m_AccessProtection.EnvironmentChangedEvent -= OnStateChangedEvent;
    }

    private void OnStateChangedEvent(object sender, EventArgs e)
    {
      OnPropertyChanged(true);
    }
  }
}
