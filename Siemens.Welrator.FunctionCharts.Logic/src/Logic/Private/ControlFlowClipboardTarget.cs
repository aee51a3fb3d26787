/*
 * Supplies the shared clipboard target base with its view name and a paste position. A targeted
 * statement gives its own index in its parent, a targeted variable is redirected to its owning
 * statement, and a wiring chart gives the position after its last statement.
 */
using Siemens.Automation.Basics;
using Siemens.Welrator.ES.Interfaces;

namespace Siemens.Welrator.FunctionCharts.Logic.Private
{
    internal sealed class ControlFlowClipboardTarget : CfcClipboardTarget
    {
        private const int StatementsAggregationId = 503;

        public ControlFlowClipboardTarget(IWorkingContext workingContext) : base(workingContext)
        {
        }

        protected override string GetViewName()
        {
            return "ControlFlow";
        }

        protected override (DomainObject, int, object) GetInsertPosition(IDomainObject targetObject)
        {
            var targetVariable = targetObject as VariableRoot;

            if (targetVariable != null)
            {
                targetObject = targetVariable.Statement;
            }

            if (targetObject is Statement targetStatement)
            {
                return (targetStatement.Parent, targetStatement.GetIndex(), null);
            }

            if (targetObject is WiringChart targetChart)
            {
                // The count of objects linked under StatementsAggregationId is the next free
                // index. For example, a chart with three statements yields index 3, which appends
                // the pasted objects at the end.
                int lastIndex = DomainObjectTools.GetLinkedObjectCount(targetChart, StatementsAggregationId, null);
                return (targetChart, lastIndex, null);
            }

            // Any other target, including null, yields no parent and index -1.
            return (null, -1, null);
        }
    }
}
