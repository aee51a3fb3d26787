/*
 * Supplies the bindable properties of a loupe. It adds page size, rows, columns and margin
 * settings to the properties of the base org-unit container. Those settings are read and written
 * on a separate loupe chart object given at construction, not on the loupe itself. The static
 * table maps each property name to a factory that receives the container, so an adapter is built
 * only when its name is requested. When the table gives no adapter for a name, the base container
 * is asked.
 */
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.Data;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Editor.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.MicroModel;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class PropertyContainerLoupe : PropertyContainerOrgUnit
	{
		/// <summary>
		/// Shared by all instances. Every factory except LogicalPath binds to m_LoupeChart, using
		/// attribute ids 10001 to 10005 and an undo label per entry. Rows and Columns share the
		/// "UndoPageLayout" label, and MarginTwoLine uses its own adapter type.
		/// </summary>
		private static readonly AdapterDictionary<PropertyContainerLoupe> s_Adapters = new AdapterDictionary<PropertyContainerLoupe>
		{
			{
				"FunctionCharts.LogicalPath",
				(string name, PropertyContainerLoupe ctr) => new PropertyAdapterLogicalPath(name, ctr.Owner)
			},
			{
				"FunctionCharts.PageSize",
				(string name, PropertyContainerLoupe ctr) => new PropertyAdapterDomainConv(name, ctr.m_LoupeChart, 10001, typeof(PageSize), "UndoPageSize", new ExtendedEnumConverter(typeof(PageSize)))
			},
			{
				"FunctionCharts.Rows",
				(string name, PropertyContainerLoupe ctr) => new PropertyAdapterDomain(name, ctr.m_LoupeChart, 10002, typeof(int), "UndoPageLayout")
			},
			{
				"FunctionCharts.Columns",
				(string name, PropertyContainerLoupe ctr) => new PropertyAdapterDomain(name, ctr.m_LoupeChart, 10003, typeof(int), "UndoPageLayout")
			},
			{
				"FunctionCharts.MarginMode",
				(string name, PropertyContainerLoupe ctr) => new PropertyAdapterDomainConv(name, ctr.m_LoupeChart, 10004, typeof(MarginMode), "UndoMargin", new MarginModeTypeConverter())
			},
			{
				"FunctionCharts.MarginSize",
				(string name, PropertyContainerLoupe ctr) => new PropertyAdapterDomain(name, ctr.m_LoupeChart, 10005, typeof(int), "UndoMarginSize")
			},
			{
				"FunctionCharts.MarginTwoLine",
				(string name, PropertyContainerLoupe ctr) => new PropertyAdapterMarginTwoLine(name, ctr.m_LoupeChart)
			}
		};

		public PropertyContainerLoupe(IDomainObject loupe, IDomainObject loupeChart)
			: base(loupe)
		{
			m_LoupeChart = loupeChart;
		}

		protected override IEnumerable<string> GetNames()
		{
			// The table names come first, then the base container's names; no duplicates are
			// removed here.
			return PropertyContainerLoupe.s_Adapters.Keys.Concat(base.GetNames());
		}

		protected override IPropertyAdapter CreateAdapter(string name)
		{
			// The base container is only consulted when the table lookup yields null.
			return CreateAdapter<PropertyContainerLoupe>(PropertyContainerLoupe.s_Adapters, name, this) ?? base.CreateAdapter(name);
		}

		private readonly IDomainObject m_LoupeChart;
	}
}
