/*
 * Supplies the bindable properties of a sequencer by layering its own table over an SFC property
 * container passed in. The table holds three kinds of entries. Some are factories bound to the
 * sequencer object itself. Some are null and hide a name. The rest are ".Sfc" aliases that return
 * a named property of the SFC container. Names absent from the table are forwarded unchanged to
 * the SFC container, and its names are merged into the listed names.
 */
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.Data;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.MicroModel;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class PropertyContainerSequencer : PropertyContainerDomain<IDomainObject>
	{
		/// <summary>
		/// A null factory makes CreateAdapter return null instead of falling through to the SFC
		/// container, so those SFC properties are blocked under their plain names. Task and
		/// EnableChart stay reachable through their ".Sfc" aliases; ReductionRatio, PhaseOffset and
		/// OptimizeChartEnable have no alias. CommentInstanceOrType returns whatever the
		/// container's own indexer gives for "FunctionCharts.Comment".
		/// </summary>
		private static readonly AdapterDictionary<PropertyContainerSequencer> s_Adapters = new AdapterDictionary<PropertyContainerSequencer>
		{
			{
				"FunctionCharts.Name",
				(string name, PropertyContainerSequencer ctr) => new PropertyAdapterDomain(name, ctr.Owner, 1, typeof(string), "UndoName")
			},
			{
				"FunctionCharts.Type",
				(string name, PropertyContainerSequencer ctr) => new PropertyAdapterConstant(name, ctr.Owner, typeof(string), "Sequencer")
			},
			{
				"FunctionCharts.LogicalPath",
				(string name, PropertyContainerSequencer ctr) => new PropertyAdapterLogicalPath(name, ctr.Owner)
			},
			{
				"FunctionCharts.Comment",
				(string name, PropertyContainerSequencer ctr) => new PropertyAdapterComment(name, ctr.Owner, null, "UndoComment")
			},
			{
				"FunctionCharts.CommentInstanceOrType",
				(string name, PropertyContainerSequencer ctr) => ctr["FunctionCharts.Comment"]
			},
			{
				"FunctionCharts.Priority",
				(string name, PropertyContainerSequencer ctr) => new PropertyAdapterDomain(name, ctr.Owner, 50001, typeof(int), "UndoValue", listenForEnvEvents: true)
			},
			{
				"ControlFlow.Position",
				(string name, PropertyContainerSequencer ctr) => new PropertyAdapterPosition(name, ctr.Owner, 11501, "UndoReorderSequencers")
			},
			{
				"ControlFlow.Task",
				null
			},
			{
				"ControlFlow.AdditionalTasksString",
				null
			},
			{
				"FunctionCharts.EnableChart",
				null
			},
			{
				"FunctionCharts.ReductionRatio",
				null
			},
			{
				"FunctionCharts.PhaseOffset",
				null
			},
			{
				"FunctionCharts.OptimizeChartEnable",
				null
			},
			{
				"FunctionCharts.Name.Sfc",
				(string name, PropertyContainerSequencer ctr) => ctr.m_SfcContainer["FunctionCharts.Name"]
			},
			{
				"FunctionCharts.Type.Sfc",
				(string name, PropertyContainerSequencer ctr) => ctr.m_SfcContainer["FunctionCharts.Type"]
			},
			{
				"FunctionCharts.Comment.Sfc",
				(string name, PropertyContainerSequencer ctr) => ctr.m_SfcContainer["FunctionCharts.Comment"]
			},
			{
				"ControlFlow.Task.Sfc",
				(string name, PropertyContainerSequencer ctr) => ctr.m_SfcContainer["ControlFlow.Task"]
			},
			{
				"FunctionCharts.EnableChart.Sfc",
				(string name, PropertyContainerSequencer ctr) => ctr.m_SfcContainer["FunctionCharts.EnableChart"]
			}
		};

		public PropertyContainerSequencer(IDomainObject sequencer, IPropertyContainer sfcContainer)
			: base(sequencer)
		{
			m_SfcContainer = sfcContainer;
		}

		protected override IEnumerable<string> GetNames()
		{
			// Distinct removes names that appear both in the table and among the SFC container's
			// properties. Table names keep their precedence, and hidden names still appear in the
			// list.
			return PropertyContainerSequencer.s_Adapters.Keys.Concat(m_SfcContainer.Properties).Distinct<string>();
		}

		protected override IPropertyAdapter CreateAdapter(string name)
		{
			Func<string, PropertyContainerSequencer, IPropertyAdapter> func;
			// A name missing from the table goes straight to the SFC container. A name present
			// with a null factory yields null. Any other name is built by its factory.
			if (!PropertyContainerSequencer.s_Adapters.TryGetValue(name, out func))
			{
				return m_SfcContainer[name];
			}
			if (func == null)
			{
				return null;
			}
			return func(name, this);
		}

		private readonly IPropertyContainer m_SfcContainer;
	}
}
