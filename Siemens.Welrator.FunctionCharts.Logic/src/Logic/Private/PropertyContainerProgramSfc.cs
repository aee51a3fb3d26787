/*
 * Supplies the bindable properties of a program whose sequence settings live on a separate SFC
 * object. Table entries bind those settings to that object. The remaining names come from the base
 * program container and then from an online sub-value container for SfcSubAddressIdentifier, also
 * targeting the SFC object. CreateAdapter tries the three sources in the same order that GetNames
 * lists them, taking the first non-null adapter. A nested converter narrows the step control modes
 * offered according to the SFC's current operating mode.
 */
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.Data;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal class PropertyContainerProgramSfc : PropertyContainerProgram
	{
		/// <summary>
		/// Every entry but Type is marked to listen for environment events and uses the "UndoValue"
		/// undo label. Enum settings are displayed through EnumDisplayConverter with
		/// PropertyResource texts. Type prefers an adapter from the target container and only
		/// otherwise reports the constant "SFC".
		/// </summary>
		private static readonly AdapterDictionary<PropertyContainerProgramSfc> s_Adapters = new AdapterDictionary<PropertyContainerProgramSfc>
		{
			{
				"FunctionCharts.Type",
				(string name, PropertyContainerProgramSfc ctr) => ctr.GetAdapterFromTargetContainer(name) ?? new PropertyAdapterConstant(name, ctr.m_Sfc, typeof(string), "SFC")
			},
			{
				"FunctionCharts.OperatingMode",
				(string name, PropertyContainerProgramSfc ctr) => new PropertyAdapterDomainConv(name, ctr.m_Sfc, DomainObjectIds.Sfc.Attributes.OperatingMode, typeof(SfcOperatingMode), "UndoValue", new EnumDisplayConverter(typeof(SfcOperatingMode), typeof(PropertyResource)), listenForEnvEvents: true)
			},
			{
				"FunctionCharts.RestartMode",
				(string name, PropertyContainerProgramSfc ctr) => new PropertyAdapterDomainConv(name, ctr.m_Sfc, 11002, typeof(SfcRestartMode), "UndoValue", new EnumDisplayConverter(typeof(SfcRestartMode), typeof(PropertyResource)), listenForEnvEvents: true)
			},
			{
				"FunctionCharts.Autostart",
				(string name, PropertyContainerProgramSfc ctr) => new PropertyAdapterDomain(name, ctr.m_Sfc, 11003, typeof(bool), "UndoValue", listenForEnvEvents: true)
			},
			{
				"FunctionCharts.UseDefaultsOnStart",
				(string name, PropertyContainerProgramSfc ctr) => new PropertyAdapterDomain(name, ctr.m_Sfc, 11004, typeof(bool), "UndoValue", listenForEnvEvents: true)
			},
			{
				"FunctionCharts.StepControlMode",
				(string name, PropertyContainerProgramSfc ctr) => new PropertyAdapterDomainConv(name, ctr.m_Sfc, 11005, typeof(StepControlMode), "UndoValue", new PropertyContainerProgramSfc.StepControlModeTypeConverter(ctr.m_Sfc), listenForEnvEvents: true)
			},
			{
				"FunctionCharts.CommandOutput",
				(string name, PropertyContainerProgramSfc ctr) => new PropertyAdapterDomain(name, ctr.m_Sfc, 11006, typeof(bool), "UndoValue", listenForEnvEvents: true)
			},
			{
				"FunctionCharts.CyclicOperation",
				(string name, PropertyContainerProgramSfc ctr) => new PropertyAdapterDomain(name, ctr.m_Sfc, 11007, typeof(bool), "UndoValue", listenForEnvEvents: true)
			},
			{
				"FunctionCharts.TimeMonitoring",
				(string name, PropertyContainerProgramSfc ctr) => new PropertyAdapterDomain(name, ctr.m_Sfc, 11008, typeof(bool), "UndoValue", listenForEnvEvents: true)
			}
		};

		public PropertyContainerProgramSfc(IDomainObject program, IDomainObject sfc)
			: base(program)
		{
			m_Sfc = sfc;
			// Online values are addressed on the SFC object, not on the program passed to the
			// base.
			m_OnlineContainer = new PropertyContainerOnlineSubValues<SfcSubAddressIdentifier>(sfc);
		}

		protected override IEnumerable<string> GetNames()
		{
			// The three name sources are concatenated without Distinct, so a name present in more
			// than one source is listed more than once.
			return s_Adapters.Keys.Concat(base.GetNames()).Concat(m_OnlineContainer.GetNames());
		}

		protected override IPropertyAdapter CreateAdapter(string name)
		{
			// A name matched by the table never reaches the base or online containers, even when
			// they know it too.
			return CreateAdapter(s_Adapters, name, this) ?? base.CreateAdapter(name) ?? m_OnlineContainer.CreateAdapter(name, null);
		}

		private readonly IDomainObject m_Sfc;

		private readonly PropertyContainerOnlineSubValues<SfcSubAddressIdentifier> m_OnlineContainer;

		/// <summary>
		/// Offers a reduced set of StepControlMode values when the SFC runs in Hardware operating
		/// mode.
		/// </summary>
		private sealed class StepControlModeTypeConverter : EnumDisplayConverter
		{
			public StepControlModeTypeConverter(IDomainObject sfc)
				: base(typeof(StepControlMode), typeof(PropertyResource))
			{
				m_Sfc = sfc;
			}

			public override TypeConverter.StandardValuesCollection GetStandardValues(ITypeDescriptorContext context)
			{
				// The mode is read on each call, so the offered list follows later changes to
				// OperatingMode without rebuilding the adapter. In Hardware mode only two values
				// are offered; in any other mode the base converter's full list is used.
				if (SfcOperatingMode.Hardware.Equals(m_Sfc.GetAttribute(DomainObjectIds.Sfc.Attributes.OperatingMode)))
				{
					return new TypeConverter.StandardValuesCollection(new StepControlMode[]
					{
						StepControlMode.QualifiedStepActivation,
						StepControlMode.StepEventControl
					});
				}
				return base.GetStandardValues(context);
			}

			private readonly IDomainObject m_Sfc;
		}
	}
}
