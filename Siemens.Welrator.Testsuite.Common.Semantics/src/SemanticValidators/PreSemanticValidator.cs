/*
 * Checks a parsed top-level node chain before full semantic analysis. The validator walks the root
 * and each following sibling and hands every node that supports pre-semantic checks to one shared
 * PreSemanticTreeVisitor. It reports a missing-test-step error when no StepNode appears in that
 * chain.
 */
using System;
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.NodeCreator.Interfaces;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Resources.Constants;
using Siemens.Welrator.Testsuite.Common.Semantics.Interfaces;
using Siemens.Welrator.Testsuite.Common.Semantics.TreeVisitors;

namespace Siemens.Welrator.Testsuite.Common.Semantics.SemanticValidators
{
    internal class PreSemanticValidator : IPreSemanticValidator
    {
        private readonly ST_SemanticData m_SemanticData;
        private readonly IParserResult m_ParserResult;

        public PreSemanticValidator(ST_SemanticData semanticData, IParserResult parserResult)
        {
            m_SemanticData = semanticData ?? throw new ArgumentNullException(nameof(semanticData));
            m_ParserResult = parserResult ?? throw new ArgumentNullException(nameof(parserResult));
        }

        /// <summary>
        ///    Validates semantics for pre semantic analysis
        /// </summary>
        /// <param name="logicalRoot">Root of the logical tree</param>
        public void ValidateSemantics(PLINode logicalRoot)
        {
            // Set by any StepNode in the sibling chain. Only nodes reached through Next count, so
            // a StepNode nested under a child of the root does not satisfy the check.
            bool containsStepNode = false;
            if (logicalRoot is null)
            {
                throw new ArgumentNullException(nameof(logicalRoot));
            }

            var visitor = new PreSemanticTreeVisitor(m_SemanticData, m_ParserResult);

            for (var node = logicalRoot; node != null; node = node.Next)
            {
                if (node is StepNode)
                {
                    containsStepNode = true;
                }

                (node as IPreSemanticNodeElement)?.Accept(visitor);
            }

            if (!containsStepNode)
            {
                // The error is anchored on the root's first child when it has one, otherwise on
                // the root itself. The message arguments are a single empty string.
                var token = logicalRoot.FirstChild ?? logicalRoot;
                m_ParserResult.ReportError(ErrorCodes.ERR0017_TestStepMissing.ToString(), token, new string[] { string.Empty }, true);
            }
        }
    }
}
