/*
 * Copy handler that gives a copied inclusion object a partition id after copying. PostCopy finds
 * the copy of the source passed to the constructor and takes the PartitionId argument of the copy
 * parameters, or else the copy's stored value. It passes that value through the parent chart's
 * PreparePartitionId and writes the result back.
 */
using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame.Meta.Builders;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Welrator.FunctionCharts.Targets;
using Siemens.Automation.ObjectFrame.Meta;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.DataExchange;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class ProgramInclusionCopyHandler : CopyObjectHandler
    {
        /// <summary>
        /// Same attribute identifier that CfcPartitioner writes partition ids to.
        /// </summary>
        private const int PartitionIdAttributeId = 24;

        private readonly DomainObject m_Source;

        public ProgramInclusionCopyHandler(DomainObject source)
        {
            m_Source = source;
        }

        // Called only from DomainCopier::PostCopy of inst in Hook.
        public override IEsResult PostCopy(DomainCopyContext context)
        {
            DomainObject copiedIncl = context.GetCopy(m_Source);

            var wiringChart = copiedIncl.Parent as WiringChart;
            // When the copy's parent is not a WiringChart, or PreparePartitionId returns null,
            // WiringChart.InvalidPartitionId is written instead; PostCopy returns OK in every
            // case.
            object partitionId = wiringChart?.PreparePartitionId(context.Params.GetArgument<byte?>("PartitionId") ?? copiedIncl.ReadValue(PartitionIdAttributeId))
                                 ?? WiringChart.InvalidPartitionId;

            copiedIncl.WriteValue(PartitionIdAttributeId, partitionId);
            return EsResult.OK;
        }
    }
}
