/*
 * Dispatches pre-semantic checks by statement kind. Alias statements go to a
 * PreAliasStatementValidator and step statements to a PreStepStatementValidator. Each validator is
 * built new for every visited node over the same semantic data and parser result, so findings
 * across nodes meet in those two shared objects.
 */
using Siemens.Automation.CommonServices.TextEditor.Tree;
using Siemens.Welrator.Testsuite.Common.Entity.Semantic;
using Siemens.Welrator.Testsuite.Common.NodeCreator.Interfaces;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.KeywordNodes;
using Siemens.Welrator.Testsuite.Common.NodeCreator.TreeNodes.StatementNodes;
using Siemens.Welrator.Testsuite.Common.ParserServiceLibrary.Interfaces;
using Siemens.Welrator.Testsuite.Common.Semantics.PreStatementValidators;

namespace Siemens.Welrator.Testsuite.Common.Semantics.TreeVisitors
{
    internal class PreSemanticTreeVisitor : IPreSemanticTreeVisitor
    {
        private readonly ST_SemanticData m_SemanticData;
        private readonly IParserResult m_ParserResult;

        public PreSemanticTreeVisitor(ST_SemanticData semanticData, IParserResult parserResult)
        {
            m_SemanticData = semanticData ?? throw new System.ArgumentNullException(nameof(semanticData));
            m_ParserResult = parserResult ?? throw new System.ArgumentNullException(nameof(parserResult));
        }

        /// <summary>
        /// Nothing is kept in this visitor between nodes. Anything carried from one alias statement
        /// to the next must live in the shared semantic data or parser result.
        /// </summary>
        public void Visit(StatementAliasNode node)
        {
            var statementValidator = new PreAliasStatementValidator(m_SemanticData, m_ParserResult);
            statementValidator.ValidateAliasStatement(node);
        }

        public void Visit(StatementStepNode node)
        {
            var statementValidator = new PreStepStatementValidator(m_SemanticData, m_ParserResult);
            statementValidator.ValidateStepNode(node);
        }
    }
}
