/*
 * Supplies the named properties of an IO assignment object, combining a static name-to-factory
 * table, adapters from the target, and online sub-values. Online sub-values exist only when the
 * assignment's parent is of the container instruction type. A lookup tries the table first, then
 * CreateTargetAdapter, then the online container. Most operand and path properties resolve the
 * expression assigned to one end of the assignment through ConnectorHelper, and a boolean flag
 * picks which end.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Automation.Basics;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	internal sealed class PropertyContainerIOAssignment : PropertyContainerDomain<IDomainObject>
	{
		#region Private Constants

		private const int ContainerInstructionClassId = 14;
		private const int VariablePathClassId = 21;
		private const int OutputAssignmentClassId = 32;
		private const int Source2DataFlowLink = 30501;
		private const int Destination2DataFlowLink = 30502;
		private const int IOAssignment2ContainerLink = 30503;
		private const int NegationProperty = 30001;

		#endregion //Private Constants

		#region Private Fields

		/// <summary>
		/// Stays null unless the parent's type id equals ContainerInstructionClassId; GetNames and
		/// CreateAdapter both check for null before using it.
		/// </summary>
		private readonly PropertyContainerOnlineSubValues<IOAssignmentSubAddressIdentifier> m_OnlineContainer;

		#endregion //Private Fields

		#region Construction

		public PropertyContainerIOAssignment(IDomainObject assignment)
			: base(assignment)
		{
			var container = assignment.GetParent();
			// A missing parent leaves the online container unset, so only table and target
			// properties are offered.
			if (container != null && container.GetObjectType().Id == ContainerInstructionClassId)
			{
				m_OnlineContainer = new PropertyContainerOnlineSubValues<IOAssignmentSubAddressIdentifier>(assignment);
			}
		}
		#endregion //Construction

		#region Overrides

		protected override IEnumerable<string> GetNames()
		{
			return m_OnlineContainer == null ? s_Adapters.Keys : s_Adapters.Keys.Concat(m_OnlineContainer.GetNames());
		}

		protected override IPropertyAdapter CreateAdapter(string name)
		{
			IPropertyAdapter result = CreateAdapter(s_Adapters, name, this);
			if (result == null)
			{
				result = CreateTargetAdapter(name);
				if (result == null)
				{
					// ProvideOnlineProxy is passed as a callback, so the online proxy is only
					// resolved when a sub-value adapter needs it.
					return m_OnlineContainer != null ? m_OnlineContainer.CreateAdapter(name, ProvideOnlineProxy) : null;
				}
			}

			return result;
		}

		#endregion //Overrides

		#region Private Functions

		private IPropertyAdapter GetNameAdapter(string name)
		{
			// Falls back to an empty string when the resource lookup yields null.
			return new PropertyAdapterConstant(name, Owner, typeof(string), PropertyResource.GetString("SectionTreeConnection")?.ToString() ?? string.Empty);
		}

		/// <summary>
		/// The flag selects which end's assigned expression is turned into a path adapter: true
		/// reads the source end, false the sink end.
		/// </summary>
		private IPropertyAdapter GetPathAdapter(bool source)
		{
			var expression =  ConnectorHelper.GetAssignedExpression(Owner, source);
			return PathHelper.GetPathAdapter(expression);
		}

		private IPropertyAdapter GetVariableOperandAdapter(string name)
		{

			// Always reads the source end, and the context comes from the source-side lookup of
			// GetOperandContextObject.
			IExpression operand = (IExpression) ConnectorHelper.GetAssignedExpression(Owner, true);
			return operand == null ? null : new PropertyAdapterOperand(name, operand, true, GetOperandContextObject(true), Owner, null, "UndoConnectorName");
		}

		private IPropertyAdapter GetDataFlowOperandAdapter(string name, bool expressionIsSource, IDomainObject contextObject)
		{
			var operand = (IExpression)ConnectorHelper.GetAssignedExpression(Owner, expressionIsSource);
			return operand == null ? null : new PropertyAdapterDataFlowOperand(name, operand, expressionIsSource, contextObject, Owner, null, "UndoConnectorName");
		}

		private IPropertyAdapter GetStickyOperandAdapter(string name, bool expressionIsSource, IDomainObject contextObject)
		{
			var operand = (IExpression)ConnectorHelper.GetAssignedExpression(Owner, expressionIsSource);
			return operand == null ? null : new PropertyAdapterStickyOperand(name, operand, expressionIsSource, contextObject, Owner, null, "UndoConnectorName");
		}

		private IDomainObject GetOperandContextObject(bool source)
		{
			// For the source side the source data-flow link is preferred and the destination link
			// is the fallback; for the sink side only the destination link is consulted, so a sink
			// lookup returns null whenever that link is absent.
			var context = (source ? Owner.GetLinkedObject(Source2DataFlowLink) : null) ?? Owner.GetLinkedObject(Destination2DataFlowLink);
			return context?.GetRepresentative();
		}

		private IPropertyAdapter GetStatusAdapter(string name)
		{
			// An output assignment reads its sink-end expression and any other assignment reads
			// its source end; a status adapter results only when that expression is a variable
			// path whose property container offers "FunctionCharts.Name".
			var expression = ConnectorHelper.GetAssignedExpression(Owner, !IsOutputAssignment());
			if (expression != null && expression.GetObjectType().Id == VariablePathClassId)
			{
				var propContainer = Tools.GetService<IPropertyContainer>(expression);
				var variableNameAdapter = propContainer?["FunctionCharts.Name"];
				if (variableNameAdapter != null)
				{
					return new PropertyAdapterStatus(name, Owner, variableNameAdapter);
				}
			}

			return null;
		}


		private bool IsOutputAssignment()
		{
			return Owner.GetObjectType().Id == OutputAssignmentClassId;
		}


		private OnlineTargetProxy ProvideOnlineProxy(SubIdentifierAttribute subIdentifierAttribute)
		{
			// A proxy is produced only for attributes flagged with SourceContext; it targets the
			// container object reached through IOAssignment2ContainerLink.
			if (subIdentifierAttribute != null && subIdentifierAttribute.SourceContext)
			{
				var container = Owner.GetLinkedObject(IOAssignment2ContainerLink);
				var al = TargetBroker.Load(WorkingContext);
				return al.GetOnlineTargetProxy(container);
			}
			return null;
		}
		#endregion //Private Functions

		/// <summary>
		/// The core name attribute is an alias for "FunctionCharts.Name".
		/// "FunctionCharts.SourceConnectorName" passes false for the expression side and
		/// "FunctionCharts.SinkConnectorName" passes true. The operand and chart connector names
		/// read the source end only for output assignments.
		/// </summary>
		private static readonly AdapterDictionary<PropertyContainerIOAssignment> s_Adapters = new AdapterDictionary<PropertyContainerIOAssignment>
		{
			{"Siemens.Automation.ObjectFrame.ICoreAttributes.Name", (name, ctr) => ctr["FunctionCharts.Name"]},
			{"FunctionCharts.Name", (name, ctr) => ctr.GetNameAdapter(name)},
			{"FunctionCharts.Source", (name, ctr) => ctr.GetPathAdapter(true)},
			{"FunctionCharts.Sink", (name, ctr) => ctr.GetPathAdapter(false)},
			{"FunctionCharts.Negation", (name, ctr) => new PropertyAdapterDomain(name, ctr.Owner, NegationProperty, typeof(bool), "UndoNegation")},
			{"ControlFlow.VariableOperand", (name, ctr) => ctr.GetVariableOperandAdapter(name)},
			{"FunctionCharts.SourceConnectorName", (name, ctr) => ctr.GetDataFlowOperandAdapter(name, false, ctr.GetOperandContextObject(false))},
			{"FunctionCharts.SinkConnectorName", (name, ctr) => ctr.GetDataFlowOperandAdapter(name, true, ctr.GetOperandContextObject(true))},
			{"FunctionCharts.OperandConnectorName", (name, ctr) => ctr.GetStickyOperandAdapter(name, ctr.IsOutputAssignment(), null)},
			{"FunctionCharts.ChartConnectorName", (name, ctr) => ctr.GetPathAdapter(ctr.IsOutputAssignment())},
			{"FunctionCharts.Status", (name, ctr) => ctr.GetStatusAdapter(name)}
		};
	}
}
