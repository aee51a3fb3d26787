using System;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.StepSection;
using Siemens.Welrator.Testsuite.ApplicationTest.Interpreter.VarSection;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.WhiteSpaceNodes.CommentNodes;

namespace Siemens.Welrator.Testsuite.ApplicationTest.Interpreter
{
    /// <summary>
    /// Root of the inference hierarchy. Interpret offers the first statement child to the var
    /// inference, then every following sibling to the step inference.
    /// </summary>
    internal class BaseStatementInference
    {
        #region Properties

        /// <summary>
        /// Gets the test case interpreter.
        /// </summary>
        /// <value>
        /// The test case interpreter.
        /// </value>
        public TestcaseInterpreter TestcaseInterpreter { get; }

        #endregion

        #region Construction

        /// <summary>
        /// Initializes a new instance of the <see cref="BaseStatementInference" /> class.
        /// This is the base class from which all the other classes must get inherited
        /// in order to inject the action specific to each inherited class.
        /// </summary>
        /// <param name="testcaseInterpreter">The test case interpreter.</param>
        /// <exception cref="ArgumentNullException"></exception>
        internal BaseStatementInference(TestcaseInterpreter testcaseInterpreter)
        {
            if (testcaseInterpreter == null)
            {
                throw new ArgumentNullException(nameof(testcaseInterpreter));
            }

            TestcaseInterpreter = testcaseInterpreter;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Interprets the specified node. This function must be overridden by all the classes
        /// containing their own implementation of the test case evaluation and must also be
        /// called in each of the overridden class in order to evaluate the child nodes present
        /// for each technical nodes in order to properly interpret the test case.
        /// </summary>
        /// <param name="node">The node.</param>
        /// <returns></returns>
        internal virtual bool Interpret(PLINode node)
        {
            if (node == null)
            {
                throw new ArgumentNullException(nameof(node));
            }

            // Children before the first statement are skipped; if there is none, node ends up null
            // and the var inference returns false for it.
            node = node.FirstChild;

            while (node != null && !(node is StatementNode))
            {
                node = node.NextNonWhitespaceSib;
            }

            bool isNodeInferred = new VarStatementInference(TestcaseInterpreter).Interpret(node);
            if (isNodeInferred)
            {
                // After a var section, skip ahead to the first step statement; null here ends the
                // walk.
                node = node?.GetNextSibOf<StatementStepNode>();
            }

            while (node != null)
            {
                isNodeInferred = new StepStatementInference(TestcaseInterpreter).Interpret(node);
                // Any node that is not inferred stops the walk with false, except line comments,
                // which are passed over.
                if (!isNodeInferred && node is not LineCommentNode)
                {
                    return false;
                }

                isNodeInferred = true;
                node = node.NextNonWhitespaceSib;
            }

            // Line comments that are passed over count as inferred, so a trailing line comment
            // does not change the result. With no step statements, it is the var section result.
            return isNodeInferred;
        }

        #endregion
    }
}
