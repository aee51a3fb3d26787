/*
 * Interprets a run step and raises a single execute-PLC event describing how the PLC should run. A
 * cycle expression gives single-step mode with its cycle count and an optional stop condition
 * built from a member and its assigned value. Without one, a time expression switches to
 * timespan-synchronized mode with its time value. With neither, the event carries single-step
 * mode, an empty range and no condition.
 */
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.ApplicationTest.Common.DataModel;
using Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.Public;
using Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.Public.Enums;
using Siemens.Welrator.Testsuite.Common.NodeCreator;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.StepSection
{
    /// <summary>
    /// This class interprets the Run statements.
    /// </summary>
    internal class RunStatementInference : StepStatementInference
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RunStatementInference"/> class.
        /// </summary>
        /// <param name="testcaseInterpreter">The test case interpreter.</param>
        internal RunStatementInference(TestcaseInterpreter testcaseInterpreter)
            : base(testcaseInterpreter)
        {
        }

        /// <summary>
        /// Interprets the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        internal override bool Interpret(PLINode node)
        {
            // Any other node type returns false and raises no event.
            if (!(node is StatementRunNode))
            {
                return false;
            }
            // These defaults are what a bare run statement sends.
            var executionMode = PlcExecutionModes.SingleStep;
            string executionRange = string.Empty;
            RunConditionalParams conditionalParams = null;
            // A cycle expression takes precedence; the time expression is searched for only when
            // no cycle expression is found.
            var runCycleExpressionNode = node.FirstChild.GetNextSibOf<ExpressionRunCycleNode>();
            if (runCycleExpressionNode != null)
            {
                executionRange = GetCycleCount(runCycleExpressionNode);
                conditionalParams = GetConditionalExpressionValue(runCycleExpressionNode);
            }
            else
            {
                var runTimeExpressionNode = node.FirstChild.GetNextSibOf<ExpressionRunTimeNode>();
                if (runTimeExpressionNode != null)
                {
                    // The mode changes only when a time expression is present.
                    executionMode = PlcExecutionModes.TimespanSynchronized;
                    executionRange = GetTimeExpressionValue(runTimeExpressionNode);
                }
            }

            // The event is raised even when executionRange is still empty.
            TestcaseInterpreter.OnExecutePlcHandler(new PlcExecuteEventArgs(executionMode, executionRange, conditionalParams));
            return true;
        }

        /// <summary>
        /// Gets the cycle count.
        /// </summary>
        /// <param name="cycleExpressionNode">The cycle expression node.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown if the cycle expression node is not provided.
        /// </exception>
        private string GetCycleCount(ExpressionRunCycleNode cycleExpressionNode)
        {
            // Takes the first value node after the expression's first child and strips underscores
            // from any value kind, so "1_000" becomes "1000". Returns an empty string when no
            // value is found.
            if (cycleExpressionNode == null)
            {
                throw new System.ArgumentNullException(nameof(cycleExpressionNode));
            }
            var valueNode = cycleExpressionNode.FirstChild.GetNextSibOf<ValueNode>();
            if (valueNode != null)
            {
                return valueNode.DeepText.Replace("_", "");
            }
            return string.Empty;
        }

        /// <summary>
        /// Builds the stop condition of a cycle run: the identifier is resolved the same way as in
        /// assignments, and its assigned value comes from NodeUtility.GetAssignedValue.
        /// </summary>
        private RunConditionalParams GetConditionalExpressionValue(ExpressionRunCycleNode cycleExpressionNode)
        {
            if (cycleExpressionNode == null)
            {
                throw new System.ArgumentNullException(nameof(cycleExpressionNode));
            }
            string memberName;
            DataType memberType;
            var expressionIdentifierNode = cycleExpressionNode.FirstChild.GetNextSibOf<ExpressionIdentifierNode>();
            // Without an identifier there is no condition, so conditionalParams stays null.
            if (expressionIdentifierNode == null)
            {
                return null;
            }
            TestcaseInterpreter.GetMemberInformation(expressionIdentifierNode, out memberName, out memberType);
            var memberValue = new NodeUtility().GetAssignedValue(expressionIdentifierNode);
            // The value is null when no assigned value is found; otherwise its underscores are
            // removed.
            return new RunConditionalParams(memberName, memberType,
                memberValue?.DeepText.Replace("_", ""));
        }

        /// <summary>
        /// Gets the time expression value.
        /// </summary>
        /// <param name="runExpressionNode">The run expression node.</param>
        /// <returns></returns>
        /// <exception cref="System.ArgumentNullException">
        /// Thrown if the run time expression node is not provided.
        /// </exception>
        private string GetTimeExpressionValue(PLINode runExpressionNode)
        {
            // Returns the first value child's text without underscores, for example "5_00" becomes
            // "500", or an empty string when the expression has no value child.
            if (runExpressionNode == null)
            {
                throw new System.ArgumentNullException(nameof(runExpressionNode));
            }
            for (PLINode child = runExpressionNode.FirstChild; child != null; child = child.NextNonWhitespaceSib)
            {
                if (child is ValueNode)
                {
                    return child.DeepText.Replace("_", "");
                }
            }
            return string.Empty;
        }
    }
}
