using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ExpressionNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.Resources.DataType;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.VarSection
{
    /// <summary>
    /// This class deals with the inference of the var statements.
    /// </summary>
    /// <seealso cref="BaseStatementInference" />
    internal class VarStatementInference : BaseStatementInference
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="VarStatementInference"/> class.
        /// </summary>
        /// <param name="testcaseInterpreter">The test case interpreter.</param>
        internal VarStatementInference(TestcaseInterpreter testcaseInterpreter)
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
            // A null node is also rejected; BaseStatementInference relies on this when the root
            // holds no statement.
            if (!(node is StatementVarNode))
            {
                return false;
            }

            for (var child = node.FirstChild; child != null; child = child.NextNonWhitespaceSib)
            {
                // Only alias statements are processed; other children are ignored, and true is
                // returned even if there are none.
                if (child is StatementAliasNode)
                {
                    new AliasStatementInference(TestcaseInterpreter).Interpret(child);
                }
            }
            return true;
        }
    }
}
