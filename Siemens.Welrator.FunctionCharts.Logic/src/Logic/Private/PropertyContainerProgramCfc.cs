/*
 * Extends the program property container with chart layout properties stored on a separate chart
 * object, while the optimize flag and the protection checks stay on the program owner. Listed
 * names are this table's keys followed by the base names. Lookup tries this table first and then
 * the base container.
 */
using System;
using System.Collections.Generic;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
  /// <summary>
  /// Property container for a program combined with a cfc.
  /// </summary>
  internal sealed class PropertyContainerProgramCfc : PropertyContainerProgram
  {
    /// <summary>
    /// This domain object holds the page and margin attributes; the program itself is Owner.
    /// </summary>
    private readonly IDomainObject m_Cfc;

    #region Constructor

    public PropertyContainerProgramCfc(IDomainObject program, IDomainObject cfc) : base(program)
    {
      m_Cfc = cfc;
    }

    #endregion

    #region Base class overrides
    protected override IEnumerable<string> GetNames()
    {
      // This table's names come first, and the sequence is recomputed on every Properties call.
      return System.Linq.Enumerable.Concat(s_Adapters.Keys, base.GetNames());
    }

    protected override IPropertyAdapter CreateAdapter(string name)
    {
      // Entries here override base entries of the same name; a null result falls back to the base
      // container.
      return CreateAdapter(s_Adapters, name, this) ?? base.CreateAdapter(name);
    }

    #endregion

    #region Private members & methods

    /// <summary>
    /// Type asks GetAdapterFromTargetContainer first and otherwise shows the constant "CFC". Rows
    /// and Columns edit the chart's page attributes through a PropertyAdapterProtectionBridge bound
    /// to the program with AutomationProtection.Read. PageSize and MarginMode go through enum
    /// converters, and both page layout entries share one undo text.
    /// </summary>
    private static readonly AdapterDictionary<PropertyContainerProgramCfc> s_Adapters
        = new()
        {
          { "FunctionCharts.Type", (name, ctr) => ctr.GetAdapterFromTargetContainer(name) ?? new PropertyAdapterConstant(name, ctr.m_Cfc, typeof(string), "CFC") },
          { "FunctionCharts.OptimizeChartEnable", (name, ctr) => new PropertyAdapterDomain(name, ctr.Owner, DomainAttributes.IOptimizeChartEnable, typeof(bool), "UndoOptimizeChart") },
          { "FunctionCharts.PageSize", (name, ctr) => new PropertyAdapterDomainConv(name, ctr.m_Cfc, DomainAttributes.IPageType, typeof (PageSize), "UndoPageSize", new ExtendedEnumConverter(typeof (PageSize)))},
          { "FunctionCharts.Rows", (name, ctr) => new PropertyAdapterProtectionBridge(name, ctr.Owner, AutomationProtection.Read, new PropertyAdapterDomain(name, ctr.m_Cfc, DomainAttributes.IPageRows, typeof(int), "UndoPageLayout"))},
          { "FunctionCharts.Columns", (name, ctr) => new PropertyAdapterProtectionBridge(name, ctr.Owner, AutomationProtection.Read, new PropertyAdapterDomain(name, ctr.m_Cfc, DomainAttributes.IPageColumns, typeof(int), "UndoPageLayout"))},
          { "FunctionCharts.MarginMode", (name, ctr) => new PropertyAdapterDomainConv(name, ctr.m_Cfc, DomainAttributes.IMarginMode, typeof (MarginMode), "UndoMargin", new MarginModeTypeConverter()) },
          { "FunctionCharts.MarginSize", (name, ctr) => new PropertyAdapterDomain(name, ctr.m_Cfc, DomainAttributes.IMarginSize, typeof(int), "UndoMarginSize") },
          { "FunctionCharts.MarginTwoLine", (name, ctr) => new PropertyAdapterMarginTwoLine(name, ctr.m_Cfc) },
        };

    #endregion
  }
}
