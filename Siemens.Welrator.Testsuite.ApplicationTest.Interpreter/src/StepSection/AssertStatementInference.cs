/*
 * Interprets an assertion step: it stores the statement node on the interpreter, walks the
 * children in order to collect the assert operator, the member name and type, and the expected
 * value or values, then raises the read-from-PLC event. A range assert with two values is sent as
 * a pair of bounds; every other case is sent as one expected value. Underscores are stripped from
 * bool, number and time literals before sending.
 */
using System;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.Public;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Enums;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.StepSection
{
    /// <summary>
    /// This class interprets the Assertion statements.
    /// </summary>
    internal class AssertStatementInference : StepStatementInference
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AssertStatementInference"/> class.
        /// </summary>
        /// <param name="testcaseInterpreter">The test case interpreter.</param>
        internal AssertStatementInference(TestcaseInterpreter testcaseInterpreter)
            : base(testcaseInterpreter)
        {
        }

        /// <summary>
        /// Interprets the specified node.
        /// </summary>
        /// <param name="node">The node.</param>
        internal override bool Interpret(PLINode node)
        {
            // Any other node type returns false without touching the interpreter state.
            if (!(node is StatementAssertNode))
            {
                return false;
            }

            // This is set before the children are read, so it is already updated if parsing the
            // operator throws later.
            TestcaseInterpreter.AssertInformation = node;

            var child = node.FirstChild;
            string memberValue = string.Empty, memberName = string.Empty;
            DataType memberType = default(DataType);
            AssertTypes operationType = default(AssertTypes);

            for (; child != null; child = child.NextNonWhitespaceSib)
            {
                if (child is IdentifierNode)
                {
                    // Enum.Parse ignores case here, so "range" and "RANGE" both give
                    // AssertTypes.Range; text that is not an enum name throws ArgumentException.
                    operationType = RetrieveOperationInformation(child.DeepText);
                }
                if (child is ExpressionIdentifierNode)
                {
                    TestcaseInterpreter.GetMemberInformation(child, out memberName, out memberType);
                }
                if (child is ValueNode)
                {
                    // The second value of a Range assert is sent at once together with the first
                    // as the two bounds, and any later children are ignored. For example, values
                    // 1_0 and 20 give bounds "10" and "20". For other operators, a later value
                    // simply overwrites memberValue.
                    if (!string.IsNullOrEmpty(memberValue) && (operationType == AssertTypes.Range))
                    {
                        TestcaseInterpreter.OnReadFromPlcHandler(new MultipleExpectedOutputArgs(memberName, memberType, operationType, memberValue, ReplaceExpectedValue(child, child.DeepText)));
                        return true;
                    }

                    memberValue = child.DeepText;

                    memberValue = ReplaceExpectedValue(child, memberValue);

                }
            }

            // Reached when no range pair was sent. With no value child memberValue is empty, and
            // with no member identifier memberName is empty and memberType is its default.
            TestcaseInterpreter.OnReadFromPlcHandler(new SingleExpectedOutputArgs(memberName, memberType, operationType, memberValue));

            return true;
        }

        /// <summary>
        /// Only bool, number and time literals lose their underscore separators, for example
        /// "1_000" becomes "1000"; other value kinds such as strings keep the text as written.
        /// </summary>
        private static string ReplaceExpectedValue(PLINode processNode, string expectedValue)
        {
            if (processNode is BoolNode or NumberNode or TimeFormatNode)
            {
                expectedValue = expectedValue.Replace("_", "");
            }

            return expectedValue;
        }

        /// <summary>
        /// Retrieves the operation information.
        /// </summary>
        /// <param name="compareOperator">The assertion operator.</param>
        /// <returns></returns>
        private AssertTypes RetrieveOperationInformation(string compareOperator)
        {
            return (AssertTypes)Enum.Parse(typeof(AssertTypes), compareOperator, true);
        }
    }
}
