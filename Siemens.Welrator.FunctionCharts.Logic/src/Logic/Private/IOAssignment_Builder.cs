/*
 * Builds IOAssignment objects within the domain creation pipeline. Built without endpoints, it
 * derives them from IOAssignmentParams and validates them: neither end may be deleted, the Source
 * role must be present, DetermineEnvironment must return this builder's parent, and
 * CanCreateAssignment must pass. Endpoints given to the constructor skip these checks. PrePersist
 * touches the sink side when it lies outside the parent. PostPersist notifies the endpoints, adds
 * the links and computes connectors.
 */
namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
internal abstract partial class IOAssignment
{
    internal sealed class Builder : DomainBuilder
    {
        private IOAssignmentSetup.Endpoint m_Source;

        private IOAssignmentSetup.Endpoint m_Sink;

        public Builder(Siemens.Welrator.FunctionCharts.Logic.Interfaces.ObjectParams objectParams, DomainObject parent, int aggregationId)
            : base(objectParams, parent, aggregationId, AttributeMode.Init)
        {
        }

        public Builder(Siemens.Welrator.FunctionCharts.Logic.Interfaces.ObjectParams objectParams, DomainObject parent, int aggregationId, IOAssignmentSetup.Endpoint source, IOAssignmentSetup.Endpoint sink)
            : base(objectParams, parent, aggregationId, AttributeMode.Init)
        {
            m_Source = source;
            m_Sink = sink;
        }

        public override Siemens.Welrator.ES.ErrorHandling.IEsResult CreateDomainObject(CreateHookContext hookContext)
        {
            // Only the params-only path fills and validates the endpoints here.
            if (m_Source == null || m_Sink == null)
            {
                if (ObjectParams is not Siemens.Welrator.FunctionCharts.Logic.Interfaces.IOAssignmentParams assignmentParams)
                {
                    return DomainHelper.InvalidInitializer<Siemens.Welrator.FunctionCharts.Logic.Interfaces.IOAssignmentParams>();
                }

                m_Source = new IOAssignmentSetup.Endpoint(assignmentParams.Source as Expression);
                m_Sink = new IOAssignmentSetup.Endpoint(assignmentParams.Sink as Expression);
                if (m_Source.IsDeleted || m_Sink.IsDeleted)
                {
                    return new Siemens.Welrator.FunctionCharts.Logic.Common.EsResult(Siemens.Welrator.FunctionCharts.Logic.Interfaces.ResultCode.ElementDeleted);
                }

                IOAssignmentSetup.Roles roles = IOAssignmentSetup.DetermineRoles(m_Source, m_Sink);
                // Roles is a flag set, and a result without the Source flag is reported as
                // ElementCrossTarget.
                if ((roles & IOAssignmentSetup.Roles.Source) == 0)
                {
                    return new Siemens.Welrator.FunctionCharts.Logic.Common.EsResult(Siemens.Welrator.FunctionCharts.Logic.Interfaces.ResultCode.ElementCrossTarget);
                }

                Siemens.Welrator.ES.ErrorHandling.IEsResult esResult = IOAssignmentSetup.DetermineEnvironment(m_Source, m_Sink, out var parent);
                if (!esResult.IsOK)
                {
                    return esResult;
                }

                // The builder's parent must equal the environment computed for the endpoints,
                // otherwise the result is ElementIllegalSection.
                if (!Parent.Equals(parent))
                {
                    return new Siemens.Welrator.FunctionCharts.Logic.Common.EsResult(Siemens.Welrator.FunctionCharts.Logic.Interfaces.ResultCode.ElementIllegalSection);
                }

                esResult = IOAssignmentSetup.CanCreateAssignment(m_Source, m_Sink);
                if (!esResult.IsOK)
                {
                    return esResult;
                }
            }

            IOAssignment obj = IOAssignmentSetup.CreateDomainObject(Parent, m_Sink);
            return InitDomainObject(obj, hookContext);
        }

        protected override Siemens.Welrator.ES.ErrorHandling.IEsResult PrePersist()
        {
            // Both expressions must be set, whether they came from the constructor or from the
            // params.
            if (m_Source.Expression == null || m_Sink.Expression == null)
            {
                return Siemens.Welrator.FunctionCharts.Logic.Common.EsResult.InvalidArgument("Source/Sink have not been set to valid instances");
            }

            // Uses the sink's unit, or its representative when it has no unit, and touches it
            // unless it is the parent's own representative.
            DomainObject obj = m_Sink.Unit ?? m_Sink.Representative;
            if (!obj.Equals(Parent.GetRepresentative()))
            {
                Siemens.Welrator.ES.ErrorHandling.IEsResult esResult = obj.Touch(Siemens.Welrator.FunctionCharts.Targets.AccessArea.CfcData);
                if (!esResult.IsOK)
                {
                    return esResult;
                }
            }

            return base.PrePersist();
        }

        protected override Siemens.Welrator.ES.ErrorHandling.IEsResult PostPersist()
        {
            // Endpoints are notified before the links are inserted. The ids are 30503 for the
            // source expression, 30504 for the sink expression, and 30501 and 30502 for the unit
            // bodies.
            m_Source.Expression.OnReferenceAdding(RefTypes.SourceAssignment, m_Sink.Expression);
            m_Sink.Expression.OnReferenceAdding(RefTypes.SinkAssignment, m_Source.Expression);
            this.DomainObject.InsertLink(30503, m_Source.Expression, -1);
            this.DomainObject.InsertLink(30504, m_Sink.Expression, -1);
            if (m_Source.Unit != null)
            {
                this.DomainObject.InsertLink(30501, m_Source.Unit.Body, -1);
            }

            if (m_Sink.Unit != null)
            {
                this.DomainObject.InsertLink(30502, m_Sink.Unit.Body, -1);
            }

            ((IOAssignment)this.DomainObject).UpdateConnectors(reset: false);
            // A sink inside a Loupe triggers optimization of its body. A failure returns before
            // the base PostPersist runs.
            if (m_Sink.Unit is Loupe)
            {
                Siemens.Welrator.ES.ErrorHandling.IEsResult esResult = Optimizer_Main.Optimize_Chart(m_Sink.Unit.Body);
                if (!esResult.IsOK)
                {
                    return esResult;
                }
            }

            return base.PostPersist();
        }

        /// <summary>
        /// Answers the four relation ids from the builder's endpoints instead of stored links.
        /// Other ids go to the base.
        /// </summary>
        public override DomainObject GetLinkedObject(DomainObject obj, int relationId)
        {
            switch (relationId)
            {
                case 30501:
                    return m_Source.Unit?.Body;
                case 30502:
                    return m_Sink.Unit?.Body;
                case 30503:
                    return m_Source.Expression;
                case 30504:
                    return m_Sink.Expression;
            }

            return base.GetLinkedObject(obj, relationId);
        }
    }
}
}
