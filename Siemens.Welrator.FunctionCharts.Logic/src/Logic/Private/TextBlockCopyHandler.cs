using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.MicroModel;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// Copy handler for text blocks. It sets the partition id of the copy, then hands over to
    /// TextBlock.OnCopy.
    /// </summary>
    internal sealed class TextBlockCopyHandler : CopyObjectHandler
    {
        private readonly DomainObject m_Source;

        public TextBlockCopyHandler(DomainObject source)
        {
            m_Source = source;
        }

        public override IEsResult PostCopy(DomainCopyContext context)
        {
            DomainObject copiedTextBlock = context.GetCopy(m_Source);
            // If the textblock takes part of a move operation with a known partiton we should update its value
            // to the target it has been moved into (ticket 61420)
            var wiringChart = copiedTextBlock.Parent as WiringChart;
            // A PartitionId argument of the copy takes precedence over the stored value. Outside a
            // wiring chart, or when no id results, InvalidPartitionId is written.
            object partitionId = wiringChart?.PreparePartitionId(context.Params.GetArgument<byte?>("PartitionId") ?? copiedTextBlock.ReadValue(Interfaces.DomainObjectIds.TextBlock.Attributes.PartitionId));
            copiedTextBlock.WriteValue(Interfaces.DomainObjectIds.TextBlock.Attributes.PartitionId, partitionId ?? WiringChart.InvalidPartitionId);

            TextBlock.OnCopy(m_Source.MicroObject, copiedTextBlock.MicroObject, context);

            return EsResult.OK;
        }
    }
}
