/*
 * Runs the pre-semantic checks for one test step. Its name must be unique among the step names
 * kept in the shared ST_SemanticData. Assignments may not follow its wait, and neither waits nor
 * assignments may follow its assert. It must contain exactly one wait statement. ValidateStepNode
 * runs the three checks in a fixed order, and none of them stops the others, so one statement can
 * draw errors from more than one check. A unique step name is added to the shared list, which
 * makes later steps with the same name fail.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;

using Constants = Siemens.Welrator.Testsuite.Common.Resources.Constants;
namespace Siemens.Welrator.Testsuite.Common.Semantics.PreStatementValidators
{
    internal class PreStepStatementValidator
    {
        #region Private.Members

        private readonly ST_SemanticData m_SemanticData;
        private readonly IParserResult m_ParserResult;

        #endregion Private.Members

        #region Constructor

        public PreStepStatementValidator(ST_SemanticData semanticData, IParserResult parserResult)
        {
            m_SemanticData = semanticData ?? throw new ArgumentNullException("semanticData");
            m_ParserResult = parserResult ?? throw new ArgumentNullException("parserResult");
        }

        #endregion Constructor

        #region Internal.Methods

        internal void ValidateStepNode(StatementStepNode stepNode)
        {
            if (stepNode == null)
            {
                throw new ArgumentNullException("stepNode");
            }

            ValidateStepName(stepNode);

            ValidateSequence(stepNode);

            ValidateWaitStatementCount(stepNode);
        }

        #endregion Internal.Methods

        #region Private.Methods

        #region Validate.Step.Name

        private void ValidateStepName(StatementStepNode stepNode)
        {
            // An empty or null name is not recorded and cannot collide.
            string stepName = stepNode.GetStepName();

            if (string.IsNullOrEmpty(stepName))
            {
                return;
            }

            // Comparison ignores case but not spaces or quotes, so Step1 and STEP1 collide; the
            // duplicate is reported and not added again.
            if (m_SemanticData.StepNameList.Any(s => s.ToLower().Equals(stepName.ToLower())))
            {
                // The error is placed on the IdentifierNode after the step's first child and
                // quotes that node's trimmed text; a step without one throws.
                var identifierNode = stepNode.FirstChild.GetNextSibOf(typeof(IdentifierNode));
                if (identifierNode == null)
                {
                    throw new InvalidOperationException("identifierNode");
                }

                m_ParserResult.ReportError(Constants.ErrorCodes.ST_ERR_STEP_HAS_BEEN_DECLARED.ToString(), identifierNode,
                    new[] { identifierNode.DeepText.Trim() }, false);
                return;
            }

            m_SemanticData.StepNameList.Add(stepName);
        }

        #endregion Validate.Step.Name

        #region Validate.Sequence

        private void ValidateSequence(StatementStepNode node)
        {
            ValidateWaitSequence(node);
            ValidateAssertSequence(node);
        }

        #region Validate.Wait.Sequence

        private void ValidateWaitSequence(StatementStepNode node)
        {
            // Only the first wait of the step anchors this check; later waits are handled by
            // ValidateWaitStatementCount.
            var waitNode = node.FirstChild.GetNextSibOf<StatementWaitNode>();

            if (waitNode == null)
            {
                return;
            }

            // Walks forward by Next from the wait until the step's EndStepNode or the end of the
            // chain, reporting each assignment found after the wait.
            for (var siblingNode = ((PLINode)waitNode).Next; siblingNode != null; siblingNode = siblingNode.Next)
            {
                if (siblingNode is EndStepNode)
                {
                    break;
                }

                var assignNode = siblingNode as StatementAssignNode;
                if (assignNode != null)
                {
                    m_ParserResult.ReportError(Constants.ErrorCodes.WAIT_STATEMENT_EXPECTED.ToString(),
                        ((PLINode)assignNode).FirstChild, new[] { ((PLINode)assignNode).DeepText.Trim() }, false);
                }

            }
        }

        #endregion Validate.Wait.Sequence

        #region Validate.Assert.Sequence

        private void ValidateAssertSequence(StatementStepNode node)
        {
            // From the first assert onward, any wait or assignment before EndStepNode is out of
            // order. Example: wait, assert, wait reports the last wait here, and again as an extra
            // wait in ValidateWaitStatementCount.
            var assertNode = node.FirstChild.GetNextSibOf<StatementAssertNode>();

            if (assertNode == null)
            {
                return;
            }

            for (var siblingNode = assertNode.Next; siblingNode != null; siblingNode = siblingNode.Next)
            {
                if (siblingNode is EndStepNode)
                {
                    break;
                }

                var waitNode = siblingNode as StatementWaitNode;
                if (waitNode != null)
                {
                    m_ParserResult.ReportError(Constants.ErrorCodes.ST_ERR_ASSERT_EXPECTED.ToString(),
                        waitNode.FirstChild, new[] { waitNode.DeepText.Trim() }, false);
                }

                var assignNode = siblingNode as StatementAssignNode;
                if (assignNode != null)
                {
                    m_ParserResult.ReportError(Constants.ErrorCodes.ST_ERR_ALIAS_ASSIGN_EXPECTED.ToString(),
                        assignNode.FirstChild, new[] { assignNode.DeepText.Trim() }, false);
                }

            }

        }

        #endregion Validate.Assert.Sequence

        #endregion Validate.Sequence

        #region Validate.Wait.Statement.Count

        private void ValidateWaitStatementCount(StatementStepNode stepNode)
        {
            // Collects every wait between the step node itself and EndStepNode, in order, so the
            // first one written is dequeued first.
            Queue<PLINode> queue = new Queue<PLINode>();


            for (PLINode node = stepNode; node != null; node = node.Next)
            {
                if (node is EndStepNode)
                {
                    break;
                }

                var waitNode = node as StatementWaitNode;
                {
                    if (waitNode != null)
                    {
                        queue.Enqueue(waitNode);
                    }
                }
            }

            if (queue.Count == 0)
            {
                // A step with no wait gets one error on its first child with an empty argument.
                m_ParserResult.ReportError(Constants.ErrorCodes.ST_ERR_WAIT_NOT_FOUND.ToString(), stepNode.FirstChild, new[]
                    {
                        string.Empty,
                    }, false);
            }

            //dequeue first node
            if (queue.Any())
            {
                // The first wait is the valid one and is dropped without a report.
                queue.Dequeue();
            }

            //other nodes are invalid
            while (queue.Count > 0)
            {
                // Each remaining wait is reported once at its first child; with three waits, the
                // second and third give two errors.
                var node = queue.Dequeue();
                m_ParserResult.ReportError(Constants.ErrorCodes.ST_ERR_EXTRA_WAIT_STATEMENT.ToString(),
                    node.FirstChild, new[]
                    {
                        node.DeepText.Trim()
                    }, false);
            }
        }

        #endregion Validate.Wait.Statement.Count

        #endregion Private.Methods
    }
}
