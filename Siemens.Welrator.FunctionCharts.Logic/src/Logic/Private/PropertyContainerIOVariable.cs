/*
 * Exposes the bindable properties of an IO variable expression by mapping each property name to a
 * factory that builds a property adapter over the owning domain object. Lookups go through
 * CreateAdapter, which tries the static adapter table first, then the target container, and
 * finally a name-prefix rule for new operand connections. Several table entries reuse other
 * entries through the container indexer, so aliases such as the core Name attribute resolve
 * through the FunctionCharts.Name entry. Helper methods choose the name adapter and the path
 * context that the operand and connection adapters share.
 */
using System;
using System.Collections.Generic;
using System.Drawing;

using Siemens.Automation.Basics.DataBinding;

using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class PropertyContainerIOVariable : PropertyContainerDomain<IExpression>
	{
		#region Private Fields

		/// <summary>
		/// Each factory receives the requested name and this container, and entries that call
		/// ctr[...] delegate to another entry instead of building their own adapter. The
		/// FirstMember entries wrap a base entry in a main-member adapter. OnlineValue,
		/// OnlineValueIgnoreForTest and ProbeValue each build a fresh hybrid adapter with their own
		/// cycle type and flags rather than reusing FunctionCharts.Value. Negation yields null when
		/// the owner is a connector source, and Comment and Icon use an adapter from the target
		/// container when one exists.
		/// </summary>
		private static readonly AdapterDictionary<PropertyContainerIOVariable> s_Adapters = new AdapterDictionary<PropertyContainerIOVariable>
		{
			{"Siemens.Automation.ObjectFrame.ICoreAttributes.Name", (name, ctr) => ctr["FunctionCharts.Name"]},
			{"FunctionCharts.Name", (name, ctr) => ctr.GetNameAdapter(name)},
			{"FunctionCharts.LogicalPath", (name, ctr) => new PropertyAdapterLogicalPath(name, ctr.Owner)},
			{"FunctionCharts.Comment", (name, ctr) => ctr.GetAdapterFromTargetContainer(name) ?? new PropertyAdapterComment(name, ctr.Owner, null, "UndoComment")},
			{"FunctionCharts.CommentInstanceOrType", (name, ctr) => ctr["FunctionCharts.Comment"]},
			{"FunctionCharts.CommentInstanceOrTypeOrName", (name, ctr) => new PropertyAdapterInstanceOrTypeOrName(name, ctr["FunctionCharts.Comment"], null, ctr["FunctionCharts.Name"])},

			{"FunctionCharts.Type", (name, ctr) => new PropertyAdapterDataType(name, ctr.Owner, "UndoDataType", new DataTypeConverter(ctr.Owner.GetParent(), (SectionType)ctr.Owner.GetAttribute(11)))},
			{"FunctionCharts.SectionType", (name, ctr) => new PropertyAdapterDomainConv(name, (IDomainObject)ctr.Owner, 11, typeof(SectionType), "UndoIdChangeTo", new SectionTypeConverter())},
			{"FunctionCharts.Value", (name, ctr) => new PropertyAdapterHybridValue(name, ctr.Owner, OnlineCycleType.Present, true, true)},
			{"FunctionCharts.ValueFirstMember", (name, ctr) => new PropertyAdapterMainMember(name, ctr.Owner, ctr["FunctionCharts.Value"])},
			{"FunctionCharts.OfflineValue", (name, ctr) => new PropertyAdapterHybridValue(name, ctr.Owner, OnlineCycleType.Configured, true, false)},
			{"FunctionCharts.OfflineValueFirstMember", (name, ctr) => new PropertyAdapterMainMember(name, ctr.Owner, ctr["FunctionCharts.OfflineValue"])},
			{"FunctionCharts.OnlineValue", (name, ctr) => new PropertyAdapterMainMember(name, ctr.Owner, new PropertyAdapterHybridValue(name, ctr.Owner, OnlineCycleType.Present, false, true))},
			{
				"FunctionCharts.OnlineValueIgnoreForTest", (name, ctr) =>
				               new PropertyAdapterMainMember(name, ctr.Owner, new PropertyAdapterHybridValue(name, ctr.Owner, OnlineCycleType.Present, false, false))
			},
			{
				"FunctionCharts.ProbeValue", (name, ctr) =>
				                 new PropertyAdapterMainMember(name, ctr.Owner, new PropertyAdapterHybridValue(name, ctr.Owner, OnlineCycleType.Probe, false, false))
			},
			{"FunctionCharts.Unit", (name, ctr) => new PropertyAdapterVariableUnit(name, ctr.Owner)},
			{"FunctionCharts.UnitFirstMember", (name, ctr) => new PropertyAdapterMainMember(name, ctr.Owner, ctr["FunctionCharts.Unit"])},

			{"FunctionCharts.ForTest", (name, ctr) => new PropertyAdapterDomain(name, ctr.Owner, 15, typeof(bool), "UndoForTest")},
			{"FunctionCharts.ForTestFirstMember", (name, ctr) => new PropertyAdapterMainMember(name, ctr.Owner, ctr["FunctionCharts.ForTest"])},
			{"FunctionCharts.Invisible", (name, ctr) => new PropertyAdapterDomain(name, ctr.Owner, 14, typeof(bool), "UndoInvisible")},
			{"FunctionCharts.Parameterizable", (name, ctr) => new PropertyAdapterParameterizable(name, ctr.Owner)},
			{"FunctionCharts.Assignable", (name, ctr) => new PropertyAdapterDomain(name, ctr.Owner, 16, typeof(bool), "UndoIdChangeTo")},
			{"FunctionCharts.NewConnectionToOperand", (name, ctr) => ctr.GetNewConnectionAdapter(name, "*")},
			{"FunctionCharts.NewConnectionToChart", (name, ctr) => ctr.GetNewConnectionAdapter(name, null)},

			{
				"FunctionCharts.ForcingEnabled", (name, ctr) =>
				                 new PropertyAdapterDomainConv(name, ctr.Owner, DomainObjectIds.IOVariable.Attributes.ForcingEnabled, typeof(bool), "UndoForcingEnabled", new BoolToEmptyStringConverter())
			},
			{"FunctionCharts.ForcingEnabledFirstMember", (name, ctr) => new PropertyAdapterMainMember(name, ctr.Owner, ctr["FunctionCharts.ForcingEnabled"])},
			{
				"FunctionCharts.ForcingActive", (name, ctr) =>
				                 new PropertyAdapterDomainConv(name, ctr.Owner, DomainObjectIds.IOVariable.Attributes.ForcingActive, typeof(bool), "UndoForcingActive", new BoolToEmptyStringConverter())
			},
			{"FunctionCharts.ForcingActiveFirstMember", (name, ctr) => new PropertyAdapterMainMember(name, ctr.Owner, ctr["FunctionCharts.ForcingActive"])},
			{
				"FunctionCharts.ForceValue", (name, ctr) =>
				                 new PropertyAdapterDomain(name, ctr.Owner, DomainObjectIds.IOVariable.Attributes.ForceValue, typeof(string), "UndoForceValue")
			},
			{
				"FunctionCharts.LabelTextForceValue", (name, ctr) =>
				                 new PropertyAdapterLabelText(name, ctr.Owner, DomainObjectIds.IOVariable.Attributes.ForceValue, "ControlTextForceValue")
			},

			{"FunctionCharts.Location", (name, ctr) => new PropertyAdapterDomain(name, ctr.Owner, 18, typeof(Point), "UndoLocation")},
			{"FunctionCharts.Size", (name, ctr) => new PropertyAdapterDomain(name, ctr.Owner, 19, typeof(Size), "UndoSize")},
			{"FunctionCharts.AutoPos", (name, ctr) => PropertyAdapterAutoPos.Create(name, ctr.Owner)},
			{"FunctionCharts.Negation", (name, ctr) => ConnectorHelper.IsSource(ctr.Owner) ? null : new PropertyAdapterVariableNegation(name, ctr.Owner)},

			{"FunctionCharts.VariableFirstMember", (name, ctr) => new PropertyAdapterMainMember(name, ctr.Owner, new PropertyAdapterConstant(name, ctr.Owner, typeof(IDomainObject), ctr.Owner))},

			{"Icon", (name, ctr) => ctr.GetAdapterFromTargetContainer(name) ?? new PropertyAdapterIcon(name, (IDomainObject)ctr.Owner)},

			{"ControlFlow.Statement", (name, ctr) => ctr["FunctionCharts.Name"]},
			{"ControlFlow.Position", (name, ctr) => new PropertyAdapterConstant(name, ctr.Owner, typeof(string), string.Empty)},
			{"ControlFlow.VariableOperand", (name, ctr) => new PropertyAdapterControlFlowOperand(name, ctr.Owner, ctr.GetPathContext())},
			{"ControlFlow.IsInputAssignment", (name, ctr) => new PropertyAdapterIsInputAssignment(name, ctr.Owner)},
		};

		#endregion

		#region Constructor

		public PropertyContainerIOVariable(IExpression ioVariable)
			: base(ioVariable)
		{
		}

		#endregion

		#region Private Methods

		// === PropertyContainerBase<> ===
		protected override IEnumerable<string> GetNames()
		{
			// Only the fixed table keys are listed, so suffixed NewConnectionToOperand names
			// handled in CreateAdapter can be resolved but are never enumerated.
			return s_Adapters.Keys;
		}

		// === PropertyContainerBase<> ===
		protected override IPropertyAdapter CreateAdapter(string name)
		{
			// The table wins over the target container. If a table factory returns null, as
			// Negation does on a source, the lookup falls through to the target container.
			IPropertyAdapter adapter = CreateAdapter(s_Adapters, name, this) ?? CreateTargetAdapter(name);
			// This is reached only when neither source produced an adapter. For example,
			// "FunctionCharts.NewConnectionToOperand.X" passes "X" as the operand type, whereas
			// the exact table key without a suffix passes "*".
			if (adapter == null && name.StartsWith("FunctionCharts.NewConnectionToOperand.", StringComparison.Ordinal))
			{
				return GetNewConnectionAdapter(name, name.Substring("FunctionCharts.NewConnectionToOperand.".Length));
			}
			return adapter;
		}

		/// <summary>
		/// Picks the name adapter in three steps. When the representative is an IfLine or
		/// CaseStatement, a target-container adapter takes precedence. Otherwise, or if that
		/// adapter is null, skip-member variables take their name from an array-element adapter on
		/// the parent. All other variables edit attribute 1 as a string with the UndoName undo
		/// text.
		/// </summary>
		private IPropertyAdapter GetNameAdapter(string name)
		{
			IDomainObject repObject = Owner.GetRepresentative();
			if (null != repObject)
			{
				int type = repObject.GetObjectType().Id;
				if (type == (int)ObjectTypeIds.IfLine || type == (int)ObjectTypeIds.CaseStatement)
				{
					IPropertyAdapter adapter = GetAdapterFromTargetContainer(name);
					if (null != adapter)
					{
						return adapter;
					}
				}
			}

			// Attribute 20 is read as VariableFlags bits, and only the IsSkipMemberVariable bit is
			// tested.
			var flags = (VariableFlags)Owner.GetAttribute(20);
			// skip-variables have no name in operands
			if ((flags & VariableFlags.IsSkipMemberVariable) != 0)
			{
				IDomainObject parent = Owner.GetParent();
				return new PropertyAdapterArrayElementName(name, parent, 1);
			}
			return new PropertyAdapterDomain(name, Owner, 1, typeof(string), "UndoName", true);
		}

		/// <summary>
		/// Serves both NewConnection table entries and the suffixed names. The direction comes from
		/// whether the owner is a connector source, and operandType is passed through unchanged, so
		/// null, "*" or a suffix reaches the adapter exactly as given.
		/// </summary>
		private IPropertyAdapter GetNewConnectionAdapter(string name, string operandType)
		{
			return new PropertyAdapterDataFlowOperand(
				name,
				Owner,
				ConnectorHelper.IsSource(Owner),
				GetPathContext(),
				null,
				operandType,
				"UndoConnectorName");
		}

		/// <summary>
		/// Returns the enclosing IfStatement when the representative's parent is one, and otherwise
		/// the representative itself. ControlFlow.VariableOperand and the connection adapters use
		/// this object as their path context. Unlike GetNameAdapter, it calls GetParent on the
		/// representative without a null check, so it expects the owner to have one.
		/// </summary>
		private IDomainObject GetPathContext()
		{
			IDomainObject repObject = Owner.GetRepresentative();
			IDomainObject parent = repObject.GetParent();
			return (parent != null && parent.GetObjectType().Id == (int)ObjectTypeIds.IfStatement) ? parent : repObject;
		}

		#endregion
	}
}
