/*
 * Shared builder for objects that reference a watched variable, with subclasses only supplying the
 * new domain object. CreateDomainObject(hookContext) must run first: it checks the parameters and
 * stores the expression in m_Expression, which PrePersist, PostPersist and GetLinkedObject read
 * later. A null expression passes that first check but is refused in PrePersist. After persisting,
 * the new core object is marked active and linked to the expression.
 */
using Siemens.Automation.ObjectFrame;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;
using Siemens.Welrator.FunctionCharts.TrendWatchModel;
using Siemens.Welrator.FunctionCharts.Logic.Private.DomainMeta;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    /// <summary>
    /// base builder for watch references (curves, watch table entries)
    /// </summary>
    internal abstract class WatchReferenceBuilder : DomainBuilder
    {
        public WatchReferenceBuilder(ObjectParams objectParams, DomainObject parent, int aggregationId)
            : base(objectParams, parent, aggregationId, AttributeMode.Init)
        {
        }

        public override IEsResult CreateDomainObject(CreateHookContext hookContext)
        {
            // Parameters of any other type are rejected as an invalid initializer before anything
            // is stored.
            var args = ObjectParams as ExpressionReferenceParams;
            if (args == null)
            {
                return DomainHelper.InvalidInitializer<ExpressionReferenceParams>();
            }
            m_Expression = args.Expression as VariableMember;
            if (m_Expression == null)
            {
                m_Expression = args.Expression as IOVariable;
            }

            // A non-null expression that is neither VariableMember nor IOVariable is refused. So
            // is one whose core target differs from the parent's core target, which returns
            // AnotherHierarchyScopeObjects.
            if (args.Expression != null)
            {
                if (m_Expression == null)
                {
                    return EsResult.InvalidArgument(@"Referenced expression must be VariableMember or IOVariable");
                }
                if (!object.Equals(Parent.GetCoreTarget(), m_Expression.GetCoreTarget()))
                {
                    return new EsResult(ResultCode.AnotherHierarchyScopeObjects);
                }
            }
            return InitDomainObject(CreateDomainObject(), hookContext);
        }

        protected abstract DomainObject CreateDomainObject();

        protected override IEsResult PrePersist()
        {
            if (m_Expression == null)
            {
                return EsResult.InvalidArgument(@"Object cannot be created without expression reference");
            }
            return base.PrePersist();
        }

        protected override IEsResult PostPersist()
        {
            var expression = m_Expression;

            var watched = DomainObject.CoreObject;
            // The Active flag on the watched core object's IWatchValueAttributes is set before the
            // variable link is made.
            Tools.GetAttributeSet<IWatchValueAttributes>(watched).Active = true;

            TrendWatchHelper.WatchValueLinkVariable(watched, (IDomainObject)expression);

            return base.PostPersist();
        }

        public override DomainObject GetLinkedObject(DomainObject obj, int relationId)
        {
            // For relation id 70501 the builder returns its stored expression instead of using the
            // base lookup.
            if (relationId == 70501)
            {
                return m_Expression;
            }

            return base.GetLinkedObject(obj, relationId);
        }

        /// <summary>
        /// Holds the checked expression, or null when none was given. It is assigned only in
        /// CreateDomainObject(hookContext).
        /// </summary>
        private Expression m_Expression;
    }
}
