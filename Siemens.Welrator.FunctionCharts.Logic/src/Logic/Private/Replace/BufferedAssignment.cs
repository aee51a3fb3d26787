/*
 * Backs up an existing I/O assignment so that it can be recreated. The constructor captures the
 * assignment's two expressions, delegates that restore their reference-related state, and the
 * attribute values that carry individual values. Restore later checks and creates a new assignment
 * with those attributes, then replays the saved source and sink state onto the expressions of the
 * created assignment. The flags decide which side counts as source and which connector attributes
 * are left out, so a reset side gets its own values.
 */
using System;
using Siemens.Welrator.ES;
using Siemens.Welrator.ES.ErrorHandling;
using Siemens.Welrator.ES.Interfaces;
using Siemens.Welrator.FunctionCharts.Logic.Common;
using Siemens.Welrator.FunctionCharts.Logic.DataExchange;
using Siemens.Welrator.FunctionCharts.Logic.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private.Replace
{
    /// <summary>
    /// The <see cref="BufferedAssignment" /> class contains information about an existing <see cref="IOAssignment" /> instance in
    /// terms of attribute s values, source expression and sink expression.
    /// The class is used to back up existing <see cref="IOAssignment" /> instances in order to restore them later on.
    /// </summary>
    /// <seealso cref="Siemens.Welrator.FunctionCharts.Logic.Expressions.Expression" />
    /// <seealso cref="Siemens.Welrator.FunctionCharts.Logic.Interfaces.IAssignmentSnapshot" />
    internal class BufferedAssignment
    {
        private const int AccessExternalRelationId = 47501;

        private const int ConverterOperatorId = 30001;

        private const int ConstantConverterOperatorId = 30002;

        private const int LimitationId = 30003;

        private const int OutConstantConverterOperatorId = 30004;

        private const int OutLimitationId = 30005;

        private const int OutConverterOperatorId = 30008;

        /// <summary>
        /// Saved before any HardReference substitution, so it restores the state of the expression
        /// that was originally attached; it is null when that expression was null.
        /// </summary>
        private Func<IDomainObject, IEsResult> m_RestoreSourceState;

        private Func<IDomainObject, IEsResult> m_RestoreSinkState;

        /// <summary>
        /// Created when the first attribute is kept. It stays null when no requested attribute
        /// carries an individual value, and is then passed as null in the creation parameters.
        /// </summary>
        private DictionaryList<int, object> m_Attributes;

        public BufferedAssignment(IOAssignment assignment, bool sourceInCloud)
            : this(assignment, sourceInCloud, false, false)
        {
        }

        public BufferedAssignment(IOAssignment assignment, bool sourceInCloud, bool resetInConnector, bool resetOutConnector)
        {
            OriginalAssignment = assignment;
            InExpression = (Expression)assignment.GetExpression(sourceInCloud);
            OutExpression = (Expression)assignment.GetExpression(!sourceInCloud);

            // With sourceInCloud true the in expression is the source; with false the roles swap,
            // so the source state comes from the out expression.
            m_RestoreSourceState = (sourceInCloud ? InExpression : OutExpression)?.SaveReferenceRelatedState(RefTypes.SourceAssignment);
            m_RestoreSinkState = (sourceInCloud ? OutExpression : InExpression)?.SaveReferenceRelatedState(RefTypes.SinkAssignment);

            // I/O-Assignment can never reference to HardReferences, substitute by AccessExternals
            if (InExpression is HardReference)
            {
                InExpression = (Expression)InExpression.GetLinkedObject(AccessExternalRelationId);
            }

            if (OutExpression is HardReference)
            {
                OutExpression = (Expression)OutExpression.GetLinkedObject(AccessExternalRelationId);
            }

            AddAttribute(assignment, ConverterOperatorId);
            AddAttribute(assignment, OutConverterOperatorId);
            // The in side keeps its constant converter and limitation values only when its reset
            // flag is clear. For example, sourceInCloud true with resetInConnector true drops
            // ConstantConverterOperatorId and LimitationId, while the Out pair still depends on
            // resetOutConnector.
            if (!(sourceInCloud ? resetInConnector : resetOutConnector))
            {
                AddAttribute(assignment, ConstantConverterOperatorId);
                AddAttribute(assignment, LimitationId);
            }

            if (!(sourceInCloud ? resetOutConnector : resetInConnector))
            {
                AddAttribute(assignment, OutConstantConverterOperatorId);
                AddAttribute(assignment, OutLimitationId);
            }
        }

        public IOAssignment OriginalAssignment { get; }

        public Expression InExpression { get; }

        public Expression OutExpression { get; }

        public ICreationResult Restore(Expression expressionToBeAssigned, object partner, HookCallContext callContext)
        {
            // A missing partner yields a NotSupported failure result without touching the model.
            if (partner == null)
            {
                return new CreationResult(null, new EsResult(ResultCode.MethodFailed_NotSupported));
            }

            var args = new IOAssignmentParams { Attributes = m_Attributes };
            // CanCreate runs first, so a refused creation returns its result without creating
            // anything; the saved states are replayed only after Create succeeded.
            ICreationResult result = IOAssignment.CanCreate(expressionToBeAssigned, partner, null, args, callContext);
            if (result.IsOK)
            {
                result = IOAssignment.Create(expressionToBeAssigned, partner, null, args, callContext);
                if (result.IsOK)
                {
                    m_RestoreSourceState?.Invoke(ConnectorHelper.GetAssignedExpression(args.CreatedObject, true));
                    m_RestoreSinkState?.Invoke(ConnectorHelper.GetAssignedExpression(args.CreatedObject, false));
                }
            }

            return result;
        }

        private void AddAttribute(IOAssignment assignment, int attributeId)
        {
            AttributeExportInfo info = assignment.GetAttributeExportInfo(attributeId);
            // Only attributes whose export quality is IndividualValue are recorded; the others are
            // omitted, so the new assignment gets its own values for them.
            if (info.Quality == AttributeExportQuality.IndividualValue)
            {
                if (m_Attributes == null)
                {
                    m_Attributes = new DictionaryList<int, object>();
                }

                m_Attributes.Add(attributeId, info.Value);
            }
        }
    }
}
