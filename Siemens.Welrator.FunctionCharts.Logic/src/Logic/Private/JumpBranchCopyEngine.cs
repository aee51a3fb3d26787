/*
 * Copies jump branches, choosing the aggregation relation from the kind of source. A Jump is
 * registered under the Jumps relation with its parent as origin, and both sequence ids are set to
 * 62502. Any other source uses the Step relation and goes through the base checks for the step
 * type. Once a relation has been chosen, a source that needs the other relation is refused with
 * InvalidArgument.
 */
using Siemens.Automation.MicroFrame;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.ExtensionMethods;
using Siemens.Automation.ObjectFrame.LinkTypeEnum;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.MicroModel;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private;
using Siemens.Welrator.FunctionCharts.Logic.Common;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class JumpBranchCopyEngine : MicroBasedCopyEngine
    {
        #region Construction

        public JumpBranchCopyEngine(DomainCopyContext context)
            : base(context, StepData.TypeId)
        {
        }

        public override IEsResult AddSource(IDomainObject source)
        {
            Jump jump = source as Jump;
            if (jump != null)
            {
                // Use the jump itself if we have a jump
                if (!SetAggregationId(JumpBranchData.Relations.Jumps))
                    return new EsResult(ResultCode.InvalidArgument);
                // Both sequence ids are overwritten on every Jump added, so they end up identical
                // on the source and destination side.
                m_SourceSequenceId = 62502;
                m_DestinationSequenceId = 62502;

                return m_Context.AddSource(jump, jump.Parent);
            }
            if (!SetAggregationId(JumpBranchData.Relations.Step))
                return new EsResult(ResultCode.InvalidArgument);

            return base.AddSource(source);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Accepts the relation if none is set yet (InvalidId) or if it matches the one already
        /// set, which keeps all sources of one copy under a single relation. Example: a Jump sets
        /// Jumps; a later step asks for Step, the check fails, and AddSource returns
        /// InvalidArgument.
        /// </summary>
        private bool SetAggregationId(MicroRelationId relationId)
        {
            if (m_AggregationId != MicroRelationId.InvalidId && m_AggregationId != relationId)
                return false;
            m_AggregationId = relationId;
            return true;
        }

        #endregion
    }
}
