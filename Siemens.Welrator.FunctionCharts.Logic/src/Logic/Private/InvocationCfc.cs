/*
 * Base for CFC invocations. Each one gets a new VariableRootCfc and allows task association.
 * Moving to another partition sets the PartitionId attribute and, on success, resets member
 * connector locations of the variable root. Committing that attribute outside initialization also
 * updates the member connectors, so new invocations leave connectors untouched.
 */
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Automation.Basics.DataBinding;
using Siemens.Automation.Utilities.Diagnostics;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
	abstract class InvocationCfc : Invocation
	{
		protected InvocationCfc()
			: base(new VariableRootCfc())
		{
		}

		/// <inheritdoc />
		public override bool AllowsTaskAssociation()
		{
			return true;
		}

		public override IEsResult MoveToPartition(object partitionId)
		{
			var result = ((IDomainObject)this).SetAttribute(DomainObjectIds.Invocation.Attributes.PartitionId, partitionId);
			if (result.IsOK)
			{
				// Connector locations are reset only after the partition change succeeded.
				ConnectorHelper.ResetMemberConnectorLocations(this.VariableRoot, 505);
			}

			return result;
		}

		[Implements(DomainObjectIds.Invocation.Attributes.PartitionId)]
		private sealed class PartitionIdAttribute : PartitionIdAttributeBase
		{
			public override IEsResult CommitValue(AttributeContext context, object value)
			{
				var result = base.CommitValue(context, value);
				// A null result counts as success. Init mode is skipped so that creation doesn't
				// update connectors.
				if (result.IsNullOrOK() && context.Mode != AttributeMode.Init)
				{
					var invocation = (InvocationCfc)context.Object;
					var varRoot = invocation.VariableRoot;
					ConnectorHelper.UpdateMemberConnectors(varRoot, 505);
				}

				return result;
			}
		}
	}
}
