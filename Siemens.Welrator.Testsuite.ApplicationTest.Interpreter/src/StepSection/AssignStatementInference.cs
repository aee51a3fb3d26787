/*
 * Interprets an assignment step: the identifier child gives the target member and its type, the
 * value child gives the text to write, and together they are raised as one write-to-PLC event. Any
 * other node type returns false.
 */
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.Public;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.StepSection
{
    /// <summary>
    /// This class interprets the Assignment statements.
    /// </summary>
    internal class AssignStatementInference : StepStatementInference
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AssignStatementInference"/> class.
        /// </summary>
        /// <param name="testcaseInterpreter">The test case interpreter.</param>
        internal AssignStatementInference(TestcaseInterpreter testcaseInterpreter)
            : base(testcaseInterpreter)
        {}

        /// <summary>
        /// Interprets the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        internal override bool Interpret(PLINode node)
        {
            if (!(node is StatementAssignNode))
            {
                return false;
            }
           
            var child = node.FirstChild;
            string memberName = string.Empty;
            DataType memberType = default(DataType);
            // This stays null when the statement has no value child, and a null value is then
            // passed to the write event.
            string memberValue = null;

            for (; child != null; child = child.NextNonWhitespaceSib)
            {
                if (child is ExpressionIdentifierNode)
                {
                    // An alias is matched first, ignoring case; otherwise the PLC member list is
                    // searched, and an unmatched name throws InvalidOperationException.
                    TestcaseInterpreter.GetMemberInformation(child, out memberName, out memberType);
                }

                if (child is ValueNode)
                {
                    // If there are several value children, the last one wins.
                    memberValue = child.DeepText;
                    // Underscore separators are removed only from these literal kinds, so "1_000"
                    // is written as "1000".
                    if (child is BoolNode or NumberNode or TimeFormatNode)
                    {
                        memberValue = memberValue.Replace("_", "");
                    }
                }
            }
            TestcaseInterpreter.OnWriteToPlcHandler(memberName, memberType, memberValue);
            return true;
        }
    }
}
