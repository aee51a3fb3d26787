/*
 * Supplies the bindable properties of an SFC transition. Name, comment, logical path and a
 * parameterized flag are bound to the transition object through a static table. Online sub-values
 * for SfcTransitionSubAddressIdentifier are added after them. Lookup tries the table and then the
 * online container, and never consults the base container.
 */
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.Data;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal class PropertyContainerTransition : PropertyContainerDomain<IDomainObject>
	{
		private static readonly AdapterDictionary<PropertyContainerTransition> s_Adapters = new AdapterDictionary<PropertyContainerTransition>
		{
			{
				"FunctionCharts.Name",
				(string name, PropertyContainerTransition ctr) => new PropertyAdapterDomain(name, ctr.Owner, 1, typeof(string), "UndoName")
			},
			{
				"FunctionCharts.LogicalPath",
				(string name, PropertyContainerTransition ctr) => new PropertyAdapterLogicalPath(name, ctr.Owner)
			},
			{
				"FunctionCharts.Comment",
				(string name, PropertyContainerTransition ctr) => new PropertyAdapterComment(name, ctr.Owner, null, "UndoComment")
			},
			{
				"FunctionCharts.Parameterized",
				(string name, PropertyContainerTransition ctr) => new PropertyAdapterParameterized(name, ctr.Owner, PropertyContainerTransition.s_ParameterizedAttributes, PropertyContainerTransition.s_LoupeRelations)
			}
		};

		/// <summary>
		/// Unlike a step, only attribute 3 and the single relation 58501 are passed to the
		/// Parameterized adapter.
		/// </summary>
		private static readonly int[] s_ParameterizedAttributes = new int[] { 3 };

		private static readonly int[] s_LoupeRelations = new int[] { 58501 };

		public PropertyContainerTransition(IDomainObject transition)
			: base(transition)
		{
			m_OnlineContainer = new PropertyContainerOnlineSubValues<SfcTransitionSubAddressIdentifier>(transition);
		}

		protected override IEnumerable<string> GetNames()
		{
			// The online names are appended after the four table names, in the declaration order
			// of the enum members.
			return PropertyContainerTransition.s_Adapters.Keys.Concat(m_OnlineContainer.GetNames());
		}

		protected override IPropertyAdapter CreateAdapter(string name)
		{
			// Names unknown to both sources yield null.
			return CreateAdapter(PropertyContainerTransition.s_Adapters, name, this) ?? m_OnlineContainer.CreateAdapter(name, null);
		}

		private readonly PropertyContainerOnlineSubValues<SfcTransitionSubAddressIdentifier> m_OnlineContainer;
	}
}
