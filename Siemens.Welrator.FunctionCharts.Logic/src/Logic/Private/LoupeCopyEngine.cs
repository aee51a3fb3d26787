/*
 * Copies loupe content. Invocation loupes and text blocks become sources, and IO assignments go to
 * the assignment handling of the base class. Prepare creates a copy lookup that records sources
 * and their copies, and collects references of each invocation source. ExecuteCopy copies the
 * ordered sources into the destination loupe's statements and records each invocation and its
 * variable root in the context. It then copies the text blocks in a separate call. In a check-only
 * pass no new lookup is created and no micro copy is made, so the recorded copies are null.
 */
using System.Linq;

using Siemens.Automation.ObjectFrame;
using Siemens.Automation.ObjectFrame.ExtensionMethods;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.CoreModel;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Private;
using Siemens.Welrator.FunctionCharts.MicroModel;
using DomainHelper = Siemens.Welrator.FunctionCharts.Logic.Private.DomainHelper;
using Siemens.Automation.MicroFrame;
using Siemens.Automation.MicroFrame.Util;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class LoupeCopyEngine : AssignmentCopyEngine
    {
        #region Public methods

        public LoupeCopyEngine(DomainCopyContext context)
            :base (context)
        {
        }

        /// <summary>
        /// The destination is replaced by its representative, so all later casts of DestinationRoot
        /// to Loupe depend on that representative being a Loupe.
        /// </summary>
        public override DomainObject GetDestinationRoot(IDomainObject destination)
        {
            return ((DomainObject)destination).GetRepresentative();
        }

        public override IEsResult AddSource(IDomainObject source)
        {
            // A VariableRootLoupe source is replaced by its statement, so selecting either the
            // variable root or the statement copies the same object.
            DomainObject sourceObject = (source is VariableRootLoupe) ? ((VariableRootLoupe)source).Statement : source as DomainObject;
            
            if ((sourceObject is FcInvocationLoupe) ||
                (sourceObject is TextBlock))
            {
                DomainObject originalParent = sourceObject.Parent.GetRepresentative();
                return m_Context.AddSource(sourceObject, originalParent);
            }

            IOAssignment iaSource;
            if ((iaSource = sourceObject as IOAssignment) != null)
            {
                // IO assignments are not added as context sources; AddConnectorSource from the
                // base class takes them, and the result here is always OK.
                AddConnectorSource(iaSource);
                return EsResult.OK;
            }

            // Any other source, including null, is refused.
            return new EsResult(ResultCode.InvalidArgument);
        }

        public override SequenceInfo GetSequenceInfo()
        {
            var fo = m_Context.SourceRoot as OrganizationUnit;
            // The source side uses the organization unit's body with sequence id 503, and the
            // destination side has no root and id 0. If the source root is not an
            // OrganizationUnit, the source body is null as well.
            return new SequenceInfo(fo?.Body, 503, null, 0);
        }

        public override void Prepare(bool checkOnly, Progress progress)
        {
            // special handling for LocalIOVariables in Invocation content!
            if (!checkOnly)
                m_CopyLookup = new MicroCopyLookupContainer();
            base.Prepare(checkOnly, progress);
            foreach (var invocation in m_Context.Sources.OfType<Invocation>())
            {
                CollectReferencesOfInvocation(invocation.MicroObject);
            }
        }
        #endregion

        #region Protected methods

        public override IEsResult ExecuteCopy(bool checkOnly, Progress progress)
        {
            // handle all selected Loupes and/or TextBlocks
            var loupeParent = ((Loupe)m_Context.DestinationRoot).Body;

            if (m_Context.OrderedSources.Count > 0)
            {
                if (!checkOnly)
                {
                    IMicroObject destinationMicro = GetDestination();

                    // All ordered sources are copied in one call into the Statements relation.
                    // MergeCopy is set only for merge-copy operations, the context is passed as
                    // the custom handle, and m_CopyLookup records each copy so it can be found per
                    // source afterwards.
                    MicroCopyParams copyParams = new MicroCopyParams(destinationMicro, MicroModel.LoupeData.Relations.Statements);
                    copyParams.AddSources(m_Context.OrderedSources.Select(obj => obj.MicroObject));
                    copyParams.MergeCopy = m_Context.Operation == HookCallContext.MergeCopy;
                    copyParams.CustomHandleObject = m_Context;
                    copyParams.CopyLookupContainer = m_CopyLookup;
                    destinationMicro.Context.CopyObjects(copyParams);
                }

                // The invocations
                foreach (Invocation source in m_Context.OrderedSources)
                {
                    // When the lookup is null or has no copy, newInvocation is null. The null copy
                    // is still recorded, and the object is not marked as new.
                    Invocation newInvocation = DomainFactory.Map<Invocation>(m_CopyLookup?.GetCopy(source.MicroObject), false);
                    // The variable root is recorded under the loupe's VarDeclaration and the
                    // invocation itself under the loupe body, so each source yields two entries in
                    // the context.
                    m_Context.AddCopy(source.VariableRoot, newInvocation?.VariableRoot, ((Loupe)m_Context.DestinationRoot).VarDeclaration);
                    m_Context.AddCopy(source, newInvocation, loupeParent);

                    if (newInvocation != null)
                        DomainHelper.MarkAsNewObject(newInvocation);
                }
            }

            // The remaining nested TextBlocks
            var textBlocks = m_Context.Sources.OfType<TextBlock>().ToList();

            if (textBlocks.Count > 0)
            {
                IMicroObject[] textBlockCopies = null;
                if (!checkOnly)
                {
                    var destinationMicro = GetDestination();
                    textBlockCopies = destinationMicro.Context.CopyObjects(
                        textBlocks.Select(obj => obj.MicroObject),
                        destinationMicro,
                        WiringChartData.Relations.TextBlocks);
                }
                m_Context.AddCopies(textBlocks, textBlockCopies, loupeParent);
            }

            return EsResult.OK;
        }

        protected override DomainObject GetAssignmentParent()
        {
            return ((Loupe)m_Context.DestinationRoot).Body;
        }

        /// <summary>
        /// Only parameters belong to the copy cloud, and only when their enclosing call is one of
        /// the sources. Example: a parameter of a copied call returns true; a parameter of a call
        /// that is not copied returns false, as does any object that is not a parameter.
        /// </summary>
        protected override bool IsInCopyCloud(IMicroObject obj)
        {
            if (!obj.IsTypeOf(ParameterData.TypeId))
                return false;
            
            var call = obj.FindParent(CallData.TypeId);
            return m_Context.Sources.Any(source => call.Equals(source.MicroObject));
        }

        protected override void RegisterSource(IMicroObject source)
        {
            m_CopyLookup?.RegisterSource(source);
        }

        protected override IMicroObject GetCopy(IMicroObject source)
        {
            return m_CopyLookup?.GetCopy(source);
        }
        
        protected override bool CopyLostAssignmentsAsSymbolicReferences()
        {
            return false;
        }

        /// <summary>
        /// Only IOVariable endpoints are mapped. A variable whose representative is a loupe maps to
        /// the local IOVariable of the destination loupe. A variable belonging to the source root's
        /// main organization unit maps into the destination's main unit. Every other case returns
        /// null and leaves the base behaviour in place.
        /// </summary>
        protected override Expression SubstituteAssignmentEndpoint(Expression outExpression)
        {
            if (outExpression is IOVariable)
            {
                var rootRepresentative = outExpression.GetRepresentative();

                // LocalSymbolAccesses should always point to local IOVariables regardless of wether they are copied from a loupe or an organization
                if (rootRepresentative is Loupe)
                {
                    // If the destination root is not a Loupe, the `as` cast passes null as the
                    // target.
                    return Loupe.MapToLocalIOVariable(outExpression, m_Context.DestinationRoot as Loupe);
                }
                else
                {
                    // mapping from LocalRoot to DestinationRoot is inherited for nested functions etc
                    var sourceRoot = m_Context.SourceRoot.Find<OrganizationUnitMain>(false);
                    if (Equals(rootRepresentative, sourceRoot))
                    {
                        var destRoot = m_Context.DestinationRoot.Find<OrganizationUnitMain>(false);
                        return Loupe.MapToLocalIOVariable(outExpression, destRoot);
                    }
                }
            }

            return null; // default behaviour of base class
        }
        #endregion

        #region Private methods

        /// <summary>
        /// Resolves the destination's data (GetData(true)) to its micro object; both the invocation
        /// copy and the text block copy go through here.
        /// </summary>
        private IMicroObject GetDestination()
        {
            return DataHelper.ToMicroObject(m_Context.DestinationRoot.GetData(true));
        }
        #endregion

        #region Private fields

        private MicroCopyLookupContainer m_CopyLookup;

        #endregion
    }
}
