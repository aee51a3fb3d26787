/*
 * Provides properties for a sub-chart by combining its own name and comment adapters with every
 * property of a given chart container. The property list is the union of both name sets without
 * duplicates. A lookup uses the local adapter when the name is defined here and otherwise defers
 * to the chart container.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	/// <summary>
	/// Property container for a sub-chart.
	/// </summary>
	internal sealed class PropertyContainerCfcPartition : PropertyContainerDomain<IDomainObject>
	{
		#region private static
		
		static readonly AdapterDictionary<PropertyContainerCfcPartition> s_Adapters = new AdapterDictionary<PropertyContainerCfcPartition>
			{
				// Name (in addition to GS value display (AdditionalCustomPropertyPage))
				{ "FunctionCharts.PartitionName", (name, ctr) => new PropertyAdapterDomain(name, ctr.Owner, 1, typeof(string), "UndoName") },
				// Comment (in addition to GS value display (AdditionalCustomPropertyPage))
				{ "FunctionCharts.PartitionComment", (name, ctr) => new PropertyAdapterComment(name, ctr.Owner, null, "UndoComment") }
			};

		#endregion

		readonly IPropertyContainer m_CfcContainer;

		public PropertyContainerCfcPartition(IDomainObject cfcPartition, IPropertyContainer cfcContainer)
			: base(cfcPartition)
		{
			m_CfcContainer = cfcContainer;
		}

		protected override IEnumerable<string> GetNames()
		{
			return System.Linq.Enumerable.Concat(
						s_Adapters.Keys,
						m_CfcContainer.Properties).Distinct();
		}

		protected override IPropertyAdapter CreateAdapter(string name)
		{
			// Local entries take precedence: a name present in both sets resolves to the
			// partition's own adapter, not the chart's.
			if (!s_Adapters.TryGetValue(name, out Func<string, PropertyContainerCfcPartition, IPropertyAdapter> ctr))
				return m_CfcContainer[name];

			return ctr?.Invoke(name, this);
		}
	}
}
