/*
 * Defines the loupe form of a function chart invocation through nested attribute and relation
 * implementations, keyed by Implements ids. Location and size default to -1 components, pass
 * validation through SetValue, and are stored in micro attributes through ulong converters. The
 * partition id accepts only a byte or null. The constructor attaches a new VariableRootLoupe, and
 * moving to another partition is accepted without doing anything.
 */
using System.Drawing;
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Expression;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;
using Siemens.Welrator.FunctionCharts.MicroModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private;

internal sealed class FcInvocationLoupe : Invocation
{
    [Implements(36001)]
    private sealed class MainTaskModeAttribute : DomainAttribute
    {
        public override object DefaultValue => MainTaskMode.Undefined;
    }

    [Implements(18)]
    private sealed class LocationAttribute : DomainAttribute
    {
        /// <summary>
        /// A (-1, -1) default gives an unplaced statement a value that cannot be mistaken for a
        /// real position.
        /// </summary>
        public override object DefaultValue => new Point(-1, -1);

        public override IEsResult ValidateValue(AttributeContext context, object value)
        {
            return SetValue<Point>(context, value);
        }

        public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
        {
            // The point is packed into the micro attribute's ulong storage with one converter and
            // unpacked with the other.
            return new MicroAttributeAccess(LoupeStatementData.Attributes.Location, DataHelper.AutoPointToULong, DataHelper.ULongToAutoPoint);
        }
    }

    [Implements(19)]
    private sealed class SizeAttribute : DomainAttribute
    {
        public override object DefaultValue => new Size(-1, -1);

        public override IEsResult ValidateValue(AttributeContext context, object value)
        {
            return SetValue<Size>(context, value);
        }

        public override AttributeDataAccess CreateDataAccess(IWorkingContext workingContext)
        {
            return new MicroAttributeAccess(LoupeStatementData.Attributes.Size, DataHelper.AutoSizeToULong, DataHelper.ULongToAutoSize);
        }
    }

    [Implements(24)]
    private sealed class PartitionIdAttribute : DomainAttribute
    {
        public override object DefaultValue => WiringChart.InvalidPartitionId;

        public override IEsResult ValidateValue(AttributeContext context, object value)
        {
            // Null and byte values pass with no result; any other type yields InvalidType naming
            // System.Byte.
            if (value != null && !(value is byte))
            {
                return new EsResult(ResultCode.InvalidType, typeof(byte).FullName);
            }
            return null;
        }
    }

    /// <summary>
    /// Declares no overrides, so all behavior, including data access, comes from DomainRelation.
    /// </summary>
    [Implements(36502)]
    private sealed class AssociatedTasksRelation : DomainRelation
    {
    }

    /// <summary>
    /// Each invocation gets its own new variable root passed to the Invocation base.
    /// </summary>
    public FcInvocationLoupe()
        : base(new VariableRootLoupe())
    {
    }

    /// <summary>
    /// Always reports success without changing anything, whatever partition id is given.
    /// </summary>
    public override IEsResult MoveToPartition(object partitionId)
    {
        return EsResult.OK;
    }
}
