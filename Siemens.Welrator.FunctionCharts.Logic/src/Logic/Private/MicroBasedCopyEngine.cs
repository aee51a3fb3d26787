/*
 * Copies micro-model objects of one configured type. AddSource accepts only objects of that type
 * that the destination root does not already aggregate. ExecuteCopy copies all ordered sources in
 * one CopyObjects call under the configured aggregation relation, at the context's destination
 * index, and then records each copy against its source. GetSequenceInfo pairs the source and
 * destination roots with their sequence ids. Derived engines set the relation and the ids through
 * the protected fields.
 */
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.ObjectFrame;
using Siemens.Automation.MicroFrame;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;

using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal class MicroBasedCopyEngine : CopyEngine
    {
        #region Construction

        public MicroBasedCopyEngine(DomainCopyContext context, MicroTypeId sourceTypeId, MicroRelationId aggregationId,
            int sourceSequenceId, int destinationSequenceId)
            : this(context, sourceTypeId)
        {
            m_AggregationId = aggregationId;
            m_SourceSequenceId = sourceSequenceId;
            m_DestinationSequenceId = destinationSequenceId;
        }

        /// <summary>
        /// Leaves the relation and sequence ids at their defaults, for derived engines that set
        /// them later, as JumpBranchCopyEngine does in AddSource.
        /// </summary>
        protected MicroBasedCopyEngine(DomainCopyContext context, MicroTypeId sourceTypeId)
        {
            m_Context = context;
            m_SourceTypeId = sourceTypeId;
        }

        public override DomainObject GetDestinationRoot(IDomainObject destination)
        {
            return (DomainObject)destination;
        }

        public override IEsResult AddSource(IDomainObject source)
        {
            DomainObject domObj = source as DomainObject;
            var micro = domObj?.MicroObject;
            // Sources that are not domain objects, that have no micro object or whose micro object
            // is of another type all give InvalidArgument.
            if (micro == null || !micro.IsTypeOf(m_SourceTypeId))
            {
                return new EsResult(ResultCode.InvalidArgument);
            }

            // An object that the destination root already aggregates is refused with
            // SymbolicRefCopyOfCyclicStructureOrder before it is registered.
            if (DomainObjectTools.IsAggregated(m_Context.DestinationRoot, source)) // if already aggregated
            {
                return new EsResult(ResultCode.SymbolicRefCopyOfCyclicStructureOrder);
            }

            return m_Context.AddSource(domObj, domObj.Parent);
        }

        public override SequenceInfo GetSequenceInfo()
        {
            return new SequenceInfo(m_Context.SourceRoot, m_SourceSequenceId, m_Context.DestinationRoot, m_DestinationSequenceId);
        }

        public override IEsResult ExecuteCopy(bool checkOnly, Progress progress)
        {
            IEnumerable<IMicroObject> copiedMicros = null;
            if (!checkOnly)
            {
                IMicroObject destinationMicro = m_Context.DestinationRoot.MicroObject;
                // Copies are inserted at m_Context.DestinationIndex under m_AggregationId.
                var copyParams = new MicroCopyParams(destinationMicro, m_AggregationId, m_Context.DestinationIndex);
                copyParams.AddSources(m_Context.OrderedSources.Select(source => source.MicroObject));
                copyParams.MergeCopy = m_Context.Operation == HookCallContext.MergeCopy;
                copyParams.CustomHandleObject = m_Context;
                // this also deals with the possibly ordered movements!
                destinationMicro.Context.CopyObjects(copyParams);
                // The Select is lazy: each copy is looked up when AddCopies enumerates the
                // sequence, which is after CopyObjects has run. In a check-only pass the sequence
                // stays null.
                copiedMicros = m_Context.OrderedSources.Select(source => copyParams.GetCopy(source.MicroObject));
            }
            // after movement, we need to do this with the original order in the loop too
            // these DomainObjects are the orig sources!
            m_Context.AddCopies(m_Context.OrderedSources, copiedMicros, m_Context.DestinationRoot);

            return EsResult.OK;
        }

        #endregion

        #region Protected fields

        protected readonly DomainCopyContext m_Context;
        protected readonly MicroTypeId m_SourceTypeId;
        /// <summary>
        /// The relation the copies are added under; it is not readonly because derived engines
        /// choose it per source.
        /// </summary>
        protected MicroRelationId m_AggregationId;
        protected int m_SourceSequenceId;
        protected int m_DestinationSequenceId;

        #endregion
    }
}
