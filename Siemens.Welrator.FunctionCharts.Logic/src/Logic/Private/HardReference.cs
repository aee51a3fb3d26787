/*
 * A hard reference is a domain object that stands in for a target expression reached through one
 * relation. Its merge id, type info, redirected attributes and reference callbacks are all taken
 * from that target. The nested Builder checks the requested target during creation and holds it in
 * a field until persistence. Only after persisting does it insert the link and notify the
 * organization unit, and until then its GetLinkedObject override answers for the relation from
 * that field. Lookup works the other way round, scanning a loupe's hard references for the one
 * whose target matches.
 */
using System;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class HardReference : Expression
    {
        /// <summary>
        /// Relation id under which the target expression is linked; the object, its Builder and the
        /// nested relation and attribute controllers all use it.
        /// </summary>
        private const int TargetExpressionRelationId = 47501;
        /// <summary>
        /// Attribute id read from the target by the Builder; a stored false value blocks creating
        /// the reference.
        /// </summary>
        private const int ReferencingAllowedAttributeId = 16;

        public HardReference()
        {
        }

        public override string ToString()
        {
            // Format index 2 comes before index 1, so the output is the type name, then the debug
            // tag, then the linked target inside "(-> ...)".
            return string.Format("{0}{2}(-> {1})", DomainType.Name, GetLinkedObject(TargetExpressionRelationId), Implementation.GetDebugTag());
        }

        public override DomainMergeId GetMergeId()
        {
            // The reference reuses its target's merge id; with no linked target it has no merge id
            // and null is returned.
            DomainObject linkedObject = GetLinkedObject(TargetExpressionRelationId);
            if (linkedObject == null)
                return null;
            return linkedObject.GetMergeId();
        }

        public override bool IsDeleteEnabled()
        {
            return true;
        }

        public override Siemens.Welrator.ES.ErrorHandling.IEsResult PrepareDelete(DeleteSet deleteSet)
        {
            SfcDeleteHandler sfcDeleteHandler = new SfcDeleteHandler(deleteSet);
            // The handler is given only the underlying micro object, and OK is returned whatever
            // the handler does.
            sfcDeleteHandler.PrepareHardReference(MicroObject);
            return Welrator.FunctionCharts.Logic.Common.EsResult.OK;
        }

        public override Interfaces.IIecTypeInfo GetTypeInfo()
        {
            Expression expression = (Expression)GetLinkedObject(TargetExpressionRelationId);
            // Without a target, a type info built from the default IecDataType value is returned
            // rather than null.
            if (expression == null)
                return new Welrator.FunctionCharts.Logic.Common.IecTypeInfo(default(Interfaces.IecDataType));
            return expression.GetTypeInfo();
        }

        public override void OnReferenceAdding(RefTypes type, Expression partner)
        {
            // Reference callbacks are forwarded to the target with the type always replaced by
            // HardRef, whatever type the caller passed.
            Expression expression = (Expression)GetLinkedObject(TargetExpressionRelationId);
            expression.OnReferenceAdding(RefTypes.HardRef, partner);
        }

        public override void OnReferenceRemoved(RefTypes type, bool hooksEnabled)
        {
            Expression expression = (Expression)GetLinkedObject(TargetExpressionRelationId);
            expression.OnReferenceRemoved(RefTypes.HardRef, hooksEnabled);
            // The target is told first, then an UnassignedDeletionJob for this reference is
            // scheduled with the monitor instead of acting within the removal.
            Monitor.ScheduleMaintenanceJob(new UnassignedDeletionJob(this));
        }

        public override Func<Siemens.Welrator.ES.Interfaces.IDomainObject, Siemens.Welrator.ES.ErrorHandling.IEsResult> SaveReferenceRelatedState(RefTypes type)
        {
            Expression expression = (Expression)GetLinkedObject(TargetExpressionRelationId);
            // The returned delegate comes from the target, so the state saved is the target's,
            // recorded as a HardRef reference.
            return expression.SaveReferenceRelatedState(RefTypes.HardRef);
        }

        protected override Siemens.Automation.Basics.DataBinding.IPropertyContainer CreatePropertyContainer()
        {
            return new PropertyContainerHardReference(this);
        }

        /// <summary>
        /// Returns null when either argument is null, when the loupe yields no HardReferences
        /// collection, or when no entry's TargetExpression link equals the target. Otherwise the
        /// first match is mapped to its domain object. The using block disposes the collection,
        /// also on the early return.
        /// </summary>
        public static HardReference Lookup(Siemens.Automation.MicroFrame.IMicroObject loupe, Siemens.Automation.MicroFrame.IMicroObject targetExpression)
        {
            if (loupe != null && targetExpression != null)
            {
                using (Siemens.Automation.MicroFrame.IMicroObjectCollection microObjectCollection = loupe.TryGetLinkedObjects(MicroModel.LoupeData.Relations.HardReferences))
                {
                    if (microObjectCollection != null)
                    {
                        foreach (Siemens.Automation.MicroFrame.IMicroObject microObject in microObjectCollection)
                        {
                            if (targetExpression.Equals(microObject.GetLinkedObject(MicroModel.HardReferenceData.Relations.TargetExpression)))
                                return DomainFactory.Map<HardReference>(microObject, true);
                        }
                    }
                }
            }
            return null;
        }

        #region Types

        /// <summary>
        /// Builder that checks the target in CreateDomainObject, rejects a missing one in
        /// PrePersist and links it in PostPersist; the field carries the target across those steps.
        /// </summary>
        public sealed class Builder : DomainBuilder
        {
            private Expression m_TargetExpression;

            public Builder(Welrator.FunctionCharts.Logic.Interfaces.ObjectParams objectParams, DomainObject parent, int aggregationId)
                : base(objectParams, parent, aggregationId, AttributeMode.Init)
            {
            }

            public override Welrator.ES.ErrorHandling.IEsResult CreateDomainObject(CreateHookContext hookContext)
            {
                // Only ExpressionReferenceParams are accepted; any other params give an
                // invalid-initializer result.
                Welrator.FunctionCharts.Logic.Interfaces.ExpressionReferenceParams parameters = this.ObjectParams as Welrator.FunctionCharts.Logic.Interfaces.ExpressionReferenceParams;
                if (parameters == null)
                    return DomainHelper.InvalidInitializer<Welrator.FunctionCharts.Logic.Interfaces.ExpressionReferenceParams>();

                // The target is kept only if it is a VariableMember or, failing that, an
                // IOVariable; any other expression leaves the field null.
                m_TargetExpression = parameters.Expression as VariableMember;
                if (m_TargetExpression == null)
                    m_TargetExpression = parameters.Expression as IOVariable;

                // A null expression skips these checks and the object is still initialised;
                // PrePersist then rejects it, because the field stays null.
                if (parameters.Expression != null)
                {
                    // A non-null expression of another type ends up here as a null field and is
                    // rejected; an accepted one must also have an OrganizationUnitMain as
                    // representative.
                    if (m_TargetExpression == null || !(m_TargetExpression.GetRepresentative() is OrganizationUnitMain))
                        return Welrator.FunctionCharts.Logic.Common.EsResult.InvalidArgument("Referenced expression must be VariableMember or IOVariable of a CFC or SFC");

                    // Parent and target must share the same core target; object.Equals also counts
                    // two nulls as equal.
                    if (!object.Equals(Parent.GetCoreTarget(), m_TargetExpression.GetCoreTarget()))
                        return new Welrator.FunctionCharts.Logic.Common.EsResult(Welrator.FunctionCharts.Logic.Interfaces.ResultCode.IncompatibleReference);

                    // Only a stored boxed false blocks the reference; a null or true attribute
                    // value lets it through, because false.Equals is true only for false.
                    if (false.Equals(m_TargetExpression.GetAttribute(ReferencingAllowedAttributeId)))
                        return new Welrator.FunctionCharts.Logic.Common.EsResult(Welrator.FunctionCharts.Logic.Interfaces.ResultCode.ReferencingNotAllowed, Welrator.FunctionCharts.Logic.Common.PathHelper.GetPath(m_TargetExpression));
                }
                return InitDomainObject(new HardReference(), hookContext);
            }

            protected override Siemens.Welrator.ES.ErrorHandling.IEsResult PrePersist()
            {
                if (m_TargetExpression == null)
                    return Welrator.FunctionCharts.Logic.Common.EsResult.InvalidArgument("Object cannot be created without expression reference");
                return base.PrePersist();
            }

            protected override Welrator.ES.ErrorHandling.IEsResult PostPersist()
            {
                // The link exists only from here on, after persisting; the organization unit is
                // then told about the target's micro object.
                DomainObject.InsertLink(TargetExpressionRelationId, m_TargetExpression);
                OrganizationUnit.OnHardReferenceAdded(m_TargetExpression.MicroObject);
                return base.PostPersist();
            }

            #region implIController

            public override DomainObject GetLinkedObject(DomainObject obj, int relationId)
            {
                // Lookups on the target relation are answered from the held field, because the
                // stored link is inserted only in PostPersist.
                if (relationId == TargetExpressionRelationId)
                    return m_TargetExpression;
                return base.GetLinkedObject(obj, relationId);
            }

            #endregion
        }

        /// <summary>
        /// Each listed attribute id is read from the linked target when asked; with no target the
        /// value is null.
        /// </summary>
        [DomainMeta.Implements(9)]
        [DomainMeta.Implements(10)]
        [DomainMeta.Implements(21)]
        [DomainMeta.Implements(22)]
        [DomainMeta.Implements(12)]
        [DomainMeta.Implements(13)]
        private sealed class RedirectedAttribute : DomainAttribute
        {
            #region implIController

            public override object GetValue(DomainObject obj)
            {
                DomainObject reference = obj.GetLinkedObject(TargetExpressionRelationId);
                if (reference == null)
                    return null;
                return reference.GetAttribute(Id);
            }

            #endregion
        }

        /// <summary>
        /// The relation is stored in the micro model's HardReferenceData TargetExpression relation,
        /// the same relation Lookup compares against.
        /// </summary>
        [DomainMeta.Implements(TargetExpressionRelationId)]
        private sealed class TargetExpressionRelation : DomainRelation
        {
            #region implIController

            public override RelationDataAccess CreateDataAccess(Siemens.Automation.Basics.IWorkingContext workingContext)
            {
                return new MicroRelationAccess(MicroModel.HardReferenceData.Relations.TargetExpression);
            }

            #endregion
        }

        #endregion
    }
}
