/*
 * Exposes a fixed set of named properties for a domain object handled as an external variable,
 * building each property adapter on demand from a static table that maps a property name to a
 * factory. Most factories first ask the target container for an adapter of the same name and only
 * fall back to a local adapter bound to the owner when that returns null. Names the table does not
 * yield go to CreateTargetAdapter, while GetNames reports only the table's keys.
 */
using System.Collections.Generic;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
 
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class PropertyContainerExternalVariable : PropertyContainerDomain<IDomainObject>
	{
		#region Private Constants

		private const int ExtVariableAddressInfo = 21801;
		private const int TargetObjectCommentInfo = 802;
		private const int ExtVariableTypeInfo = 807;

		#endregion //Private Constants

		#region Construction

		public PropertyContainerExternalVariable(IDomainObject extVariable)
			: base(extVariable)
		{
		}

		#endregion //Construction

		#region Overrides

		protected override IEnumerable<string> GetNames()
		{
			return s_Adapters.Keys;
		}

		protected override IPropertyAdapter CreateAdapter(string name)
		{
			// A null from the table lookup, including a factory that itself returns null, falls
			// through to the adapter supplied by the target.
			return CreateAdapter(s_Adapters, name, this) ?? CreateTargetAdapter(name);
		}

		#endregion //Overrides

		/// <summary>
		/// "FunctionCharts.LogicalPath" reuses whatever the indexer returns for
		/// "FunctionCharts.Name" rather than building its own adapter, and
		/// "FunctionCharts.OperandType" has no local fallback, so it yields null when the target
		/// container has none.
		/// </summary>
		private static readonly AdapterDictionary<PropertyContainerExternalVariable> s_Adapters = new AdapterDictionary<PropertyContainerExternalVariable>
		{
			{"FunctionCharts.Name", (name, ctr) => ctr.GetAdapterFromTargetContainer(name) ?? new PropertyAdapterGlobalOperand(name, ctr.Owner)},
			{"FunctionCharts.LogicalPath", (name, ctr) => ctr["FunctionCharts.Name"]},
			{"FunctionCharts.Address", (name, ctr)=> ctr.GetAdapterFromTargetContainer(name) ??  new PropertyAdapterObjectInfo(name, ctr.Owner, ExtVariableAddressInfo, typeof(string), null)},
			{"FunctionCharts.Comment",(name, ctr) => ctr.GetAdapterFromTargetContainer(name) ?? new PropertyAdapterObjectInfo(name, ctr.Owner, TargetObjectCommentInfo, typeof(string), null)},
			{"FunctionCharts.ProbeValue", (name, ctr) => new PropertyAdapterOnlineValue(name, new OnlineValueIdentifier(ctr.Owner), OnlineCycleType.Current, typeof(string), null)},
			{"FunctionCharts.Type", (name, ctr) => new PropertyAdapterDataType(name, ctr.Owner, null, null)},
			{"FunctionCharts.TypeInfo", (name, ctr) => ctr.GetAdapterFromTargetContainer(name) ?? new PropertyAdapterObjectInfo(name, ctr.Owner, ExtVariableTypeInfo, typeof(object), null)},
			{"FunctionCharts.SpecificHelp", (name, ctr) => new PropertyAdapterDataTypeHelp(name, ctr.Owner)},
			{"FunctionCharts.UnitFirstMember", (name, ctr) => new PropertyAdapterConstant(name, ctr.Owner, typeof(string), string.Empty) },
			{"FunctionCharts.OperandType", (name, ctr) => ctr.GetAdapterFromTargetContainer(name)},
			{"Icon", (name, ctr) => ctr.GetAdapterFromTargetContainer(name) ?? new PropertyAdapterIcon(name, ctr.Owner)}
		};
	}
}
