/*
 * Supplies the bindable properties of an SFC step. Name, comment, logical path, activity time
 * limits, acknowledge request and a parameterized flag are bound to the step object through the
 * static table. Online sub-values for SfcStepSubAddressIdentifier are appended. Lookup tries the
 * table and then the online container; the base container's own names and adapters are never
 * consulted.
 */
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.Data;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class PropertyContainerStep : PropertyContainerDomain<IDomainObject>
	{
		/// <summary>
		/// MinActivityTime and MaxActivityTime are bound as strings, AckRequest as bool. All three
		/// listen for environment events and share the "UndoValue" label.
		/// </summary>
		private static readonly AdapterDictionary<PropertyContainerStep> s_Adapters = new AdapterDictionary<PropertyContainerStep>
		{
			{
				"FunctionCharts.Name",
				(string name, PropertyContainerStep ctr) => new PropertyAdapterDomain(name, ctr.Owner, 1, typeof(string), "UndoName")
			},
			{
				"FunctionCharts.LogicalPath",
				(string name, PropertyContainerStep ctr) => new PropertyAdapterLogicalPath(name, ctr.Owner)
			},
			{
				"FunctionCharts.Comment",
				(string name, PropertyContainerStep ctr) => new PropertyAdapterComment(name, ctr.Owner, null, "UndoComment")
			},
			{
				"FunctionCharts.Parameterized",
				(string name, PropertyContainerStep ctr) => new PropertyAdapterParameterized(name, ctr.Owner, PropertyContainerStep.s_ParameterizedAttributes, PropertyContainerStep.s_LoupeRelations)
			},
			{
				"FunctionCharts.MinActivityTime",
				(string name, PropertyContainerStep ctr) => new PropertyAdapterDomain(name, ctr.Owner, 57001, typeof(string), "UndoValue", listenForEnvEvents: true)
			},
			{
				"FunctionCharts.MaxActivityTime",
				(string name, PropertyContainerStep ctr) => new PropertyAdapterDomain(name, ctr.Owner, 57002, typeof(string), "UndoValue", listenForEnvEvents: true)
			},
			{
				"FunctionCharts.AckRequest",
				(string name, PropertyContainerStep ctr) => new PropertyAdapterDomain(name, ctr.Owner, 57003, typeof(bool), "UndoValue", listenForEnvEvents: true)
			}
		};

		/// <summary>
		/// These attribute ids, together with the loupe relations below, are passed to the
		/// Parameterized adapter. 57001 to 57003 are the same ids bound by the time and acknowledge
		/// entries in the table.
		/// </summary>
		private static readonly int[] s_ParameterizedAttributes = new int[] { 3, 57001, 57002, 57003 };

		private static readonly int[] s_LoupeRelations = new int[] { 57501, 57502, 57503 };

		public PropertyContainerStep(IDomainObject step)
			: base(step)
		{
			m_OnlineContainer = new PropertyContainerOnlineSubValues<SfcStepSubAddressIdentifier>(step);
		}

		protected override IEnumerable<string> GetNames()
		{
			// Table names come first, then one "FunctionCharts.Online." name per step identifier
			// member.
			return PropertyContainerStep.s_Adapters.Keys.Concat(m_OnlineContainer.GetNames());
		}

		protected override IPropertyAdapter CreateAdapter(string name)
		{
			// A null from the table sends the name to the online container, which itself returns
			// null for any name outside its list.
			return CreateAdapter(PropertyContainerStep.s_Adapters, name, this) ?? m_OnlineContainer.CreateAdapter(name, null);
		}

		private readonly PropertyContainerOnlineSubValues<SfcStepSubAddressIdentifier> m_OnlineContainer;
	}
}
