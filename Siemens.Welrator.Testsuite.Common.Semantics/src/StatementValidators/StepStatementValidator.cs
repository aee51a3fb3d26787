using System;
using System.Collections.Generic;
using System.Linq;
using Siemens.Automation.CommonServices.TextEditor;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.ValueNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;

namespace Siemens.Welrator.Testsuite.Common.Semantics.StatementValidators
{
    /// <summary>
    /// This class validates step statement
    /// </summary>
    internal class StepStatementValidator
    {
        /// <summary>
        /// Stores AliasStatementProperties
        /// </summary>
        private readonly SemanticData m_SemanticData;
        /// <summary>
        /// Refers to ReportError and GetLineInfo functionality
        /// </summary>
        private readonly IParserResult m_ParserResult;

        /// <summary>
        /// Parameterized Constructor
        /// </summary>
        /// <param name="semanticData">Semantic data set</param>
        /// <param name="parserResult">Parser result for report error</param>
        public StepStatementValidator(SemanticData semanticData, IParserResult parserResult)
        {
            m_SemanticData = semanticData;
            m_ParserResult = parserResult;
        }
        
        /// <summary>
        /// This method validates step statement
        /// </summary>
        /// <param name="stepNode">Step statement node</param>
        internal void ValidateStepNode(StatementStepNode stepNode)
        {
            // All three checks always run, and none stops the others. ValidateStepName records the
            // name, so a later step with the same name is reported as a duplicate.
            ValidateStepName(stepNode);
            ValidateSequence(stepNode);
            ValidateRunStatementCount(stepNode);
        }

        /// <summary>
        /// Check step name is present and return error collection when it is not present
        /// </summary>
        /// <param name="stepNode">step node</param>
        private void ValidateStepName(StatementStepNode stepNode)
        {
            string stepName = stepNode.GetStepName();
            // Names are compared without regard to case, so "Step1" and "STEP1" clash. The first
            // occurrence is stored and never reported; each later one is reported.
            if (m_SemanticData.StepNameList.Any(s => s.ToLower().Equals(stepName.ToLower())))
            {
                // The error is attached to the step's identifier node. A step without one throws
                // instead of reporting an error.
                var identifierNode = ((PLINode)stepNode).FirstChild.GetNextSibOf(typeof(IdentifierNode));
                if (identifierNode == null)
                {
                    throw new InvalidOperationException(nameof(identifierNode));
                }
                m_ParserResult.ReportError(nameof(ErrorCodes.DuplicateStepName), identifierNode, new string[] { identifierNode.DeepText.Trim() }, false);
            }
            else
            {
                // Names are stored with their original case. Only names not already present are
                // added, so the list never holds two names that differ only by case.
                m_SemanticData.StepNameList.Add(stepName);
            }
        }
        /// <summary>
        /// Validates run and assert sequence in step statement
        /// </summary>
        /// <param name="node">step node</param>
        private void ValidateSequence(StatementStepNode node)
        {
            ValidateRunSequence(node);
            ValidateAssertSequence(node);
        }

        /// <summary>
        /// Validates whether any assign statement is present after run statement in the step statement
        /// </summary>
        /// <param name="node">step node</param>
        private void ValidateRunSequence(StatementStepNode node)
        {
            // Only the first run statement among the step's children is used. Scanning begins
            // after it and stops at EndStepNode, so statements past the end of the step are not
            // checked.
            var runNode = ((PLINode)node).FirstChild.GetNextSibOf<StatementRunNode>();
            if (runNode != null)
            {
                for (var curNode = runNode.Next; curNode != null; curNode = curNode.Next)
                {
                    if (curNode is EndStepNode)
                    {
                        break;
                    }
                    if ((curNode as StatementAssignNode) != null)
                    {
                        // Every assign statement after the first run is reported, one error each.
                        m_ParserResult.ReportError(nameof(ErrorCodes.AssignStatementNotExpected), curNode.FirstChild, new[] { (curNode).DeepText.Trim() }, false);
                    }
                }
            }
        }

        /// <summary>
        /// Validates whether any run/asign statement is present after assert statement in the step statement
        /// </summary>
        /// <param name="node">step node</param>
        private void ValidateAssertSequence(StatementStepNode node)
        {
            // Both run and assign statements after the first assert are reported, each with its
            // own error code.
            var assertNode = ((PLINode)node).FirstChild.GetNextSibOf<StatementAssertNode>();
            if (assertNode != null)
            {
                for (var curNode = assertNode.Next; curNode != null; curNode = curNode.Next)
                {
                    if (curNode is EndStepNode)
                    {
                        break;
                    }
                    if ((curNode as StatementRunNode) != null)
                    {
                        m_ParserResult.ReportError(nameof(ErrorCodes.RunStatementAfterAssertStatement), curNode.FirstChild, new[] { (curNode).DeepText.Trim() }, false);
                    }
                    if ((curNode as StatementAssignNode) != null)
                    {
                        m_ParserResult.ReportError(nameof(ErrorCodes.AssignStatementAfterAssertStatement), curNode.FirstChild, new[] { (curNode).DeepText.Trim() }, false);
                    }
                }
            }
        }

        /// <summary>
        /// Valedates whether there atleast one RUN or more RUN statement is present in the step
        /// </summary>
        /// <param name="stepNode">Step node</param>
        private void ValidateRunStatementCount(StatementStepNode stepNode)
        {
            Queue<PLINode> runStatementQueue = new Queue<PLINode>();
            // This walk starts at the step node's first child and follows Next until EndStepNode. The run
            // statements are kept in document order.
            for (var node = ((PLINode)stepNode).FirstChild; node != null; node = node.Next)
            {
                if (node is EndStepNode)
                {
                    break;
                }
                var runStatement = node as StatementRunNode;
                if (runStatement != null)
                {
                    runStatementQueue.Enqueue(runStatement);
                }
            }
            // A step with no run statement gets one RunStatementMissingInStep error on its first
            // child. The error has no argument text.
            if (runStatementQueue.Count == 0)
            {    
                m_ParserResult.ReportError(nameof(ErrorCodes.RunStatementMissingInStep), ((PLINode)stepNode).FirstChild, new[] { string.Empty }, false);
            }
            // The first run statement is allowed and dropped from the queue. Each remaining one is
            // reported as RepeatedRunStatement. For example, three runs give two errors, on the
            // second and the third.
            if (runStatementQueue.Any())
            {
                runStatementQueue.Dequeue();
            }
            while (runStatementQueue.Count > 0)
            {
                var node = runStatementQueue.Dequeue();
                m_ParserResult.ReportError(nameof(ErrorCodes.RepeatedRunStatement), node.FirstChild, new[] { node.DeepText.Trim() }, false);
            }
        }
    }
}
